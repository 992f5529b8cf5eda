using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		/// <summary>
		/// The extension of a path or URL (without its dot), ignoring any query or fragment after
		/// it; empty when it has none.
		/// </summary>
		internal static string FindFileExtension(string path)
		{
			if (string.IsNullOrEmpty(path))
				return string.Empty;
			int end = path.IndexOfAny(new char[] { '?', '#' });
			if (end >= 0)
				path = path.Substring(0, end);
			int dot = path.LastIndexOf('.');
			int slash = path.LastIndexOfAny(new char[] { '/', '\\' });
			return dot > slash ? path.Substring(dot + 1) : string.Empty;
		}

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
