using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		/// <summary>The items as an object array, for COM clients; null gives null.</summary>
		internal static object[] ToObjectArray<T>(IEnumerable<T> items)
		{
			if (items == null)
				return null;
			List<object> list = new List<object>();
			foreach (T item in items)
				list.Add(item);
			return list.ToArray();
		}
	}
}
