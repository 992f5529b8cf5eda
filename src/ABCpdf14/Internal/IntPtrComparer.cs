using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Orders and compares native addresses, for dictionaries and sorted collections keyed by
	/// <see cref="IntPtr"/>.
	/// </summary>
	internal sealed class IntPtrComparer : IComparer<IntPtr>, IEqualityComparer<IntPtr>
	{
		public int Compare(IntPtr x, IntPtr y) { return x.ToInt64().CompareTo(y.ToInt64()); }
		public bool Equals(IntPtr x, IntPtr y) { return x == y; }
		public int GetHashCode(IntPtr obj) { return obj.GetHashCode(); }
	}
}
