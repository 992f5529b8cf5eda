using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		/// <summary>
		/// Searches a sorted list with a comparison. Returns the index of a matching item, or the
		/// bitwise complement of the index at which the item would be inserted, like
		/// List.BinarySearch.
		/// </summary>
		public static int BinarySearch<T>(IList<T> list, T value, Comparison<T> comparison)
		{
			int lo = 0, hi = list.Count - 1;
			while (lo <= hi)
			{
				int mid = lo + ((hi - lo) >> 1);
				int c = comparison(list[mid], value);
				if (c == 0)
					return mid;
				if (c < 0)
					lo = mid + 1;
				else
					hi = mid - 1;
			}
			return ~lo;
		}
	}
}
