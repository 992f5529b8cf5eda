using System;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// A pair of values.
	/// </summary>
	public sealed class XTuple<T1, T2>
	{
		/// <summary>
		/// Create a pair.
		/// </summary>
		public XTuple(T1 item1, T2 item2)
		{
			Item1 = item1;
			Item2 = item2;
		}

		/// <summary>The first value.</summary>
		public T1 Item1 { get; }

		/// <summary>The second value.</summary>
		public T2 Item2 { get; }
	}
}
