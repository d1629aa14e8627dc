// Replacement of UnityScript's Array, as the scripts use it.
using System;
using System.Collections;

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
}
