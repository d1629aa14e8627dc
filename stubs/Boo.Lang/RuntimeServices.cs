// Replacement of Boo's runtime services, as the converted UnityScript code calls them: the real
// conversions, written from those calls.
using System;
using System.Linq;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs) => lhs + Convert.ToString(rhs, System.Globalization.CultureInfo.InvariantCulture);

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			var cast = value.GetType().GetMethods().Concat(toType.GetMethods())
				.FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType
					&& m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
			if (cast != null) return cast.Invoke(null, new[] { value });
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		public static int UnboxInt32(object value) => value is int i ? i : Convert.ToInt32(value);

		static bool IsNumber(object o) => o is int || o is long || o is float || o is double || o is short || o is byte || o is decimal;
	}
}
