using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Ordering and arithmetic of values that wrap around (such as sequence numbers kept in a
	/// small integer type): Add wraps, and CompareAdjacent compares values known to be close.
	/// </summary>
	internal abstract class CyclicComparer<T> : IComparer<T>
	{
		public abstract int Compare(T v0, T v1);
		public abstract int CompareAdjacent(T v0, T v1);
		public abstract int Subtract(T v0, T v1);
		public abstract T Add(T v, int diff);
	}
}
