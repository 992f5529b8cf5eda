using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// The values of a Python list of pairs, read into .NET pairs; items that are wrappers are
	/// released by Dispose.
	/// </summary>
	internal sealed class DependentTupleList<T1, T2> : List<Tuple<T1, T2>>, IDisposable
	{
		public void Dispose()
		{
			foreach (Tuple<T1, T2> item in this)
			{
				(item.Item1 as IDisposable)?.Dispose();
				(item.Item2 as IDisposable)?.Dispose();
			}
			Clear();
		}
	}
}
