// Replacement of UnityScript's Array and runtime services, as the converted scripts call them.
using System;
using System.Collections;
using System.Reflection;

namespace UnityScript.Lang
{
	[Serializable]
	public class Array : CollectionBase
	{
		public void Add(object value) => List.Add(value);
		public void Remove(object value) => List.Remove(value);
		protected override void OnValidate(object value) { }

		// Setting past the end grows the array, as UnityScript's does.
		public object this[int index]
		{
			get => List[index];
			set
			{
				while (Count <= index) List.Add(null);
				List[index] = value;
			}
		}
	}

	public static class UnityRuntimeServices
	{
		public static object GetProperty(object target, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
			PropertyInfo property = target.GetType().GetProperty(name, flags);
			if (property != null) return property.GetValue(target);
			FieldInfo field = target.GetType().GetField(name, flags);
			if (field != null) return field.GetValue(target);
			throw new MissingMemberException(target.GetType().Name, name);
		}

		public static IEnumerator GetEnumerator(object collection) =>
			collection is IList list ? new ListEnumerator(list) : ((IEnumerable)collection).GetEnumerator();

		// Writes the enumerator's current item back into its list.
		public static void Update(IEnumerator enumerator, object newValue)
		{
			if (enumerator is ListEnumerator e) e.List[e.Index] = newValue;
		}

		class ListEnumerator : IEnumerator
		{
			public readonly IList List;
			public int Index = -1;
			public ListEnumerator(IList list) { List = list; }
			public object Current => List[Index];
			public bool MoveNext() => ++Index < List.Count;
			public void Reset() => Index = -1;
		}
	}
}
