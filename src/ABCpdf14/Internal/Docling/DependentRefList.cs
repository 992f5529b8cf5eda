using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// The wrappers of the items of a Python list attribute, made together and released together.
	/// </summary>
	internal sealed class DependentRefList<T> : List<T>, IDisposable where T : CachingDependentRef
	{
		public void Dispose()
		{
			foreach (T item in this)
				item?.Dispose();
			Clear();
		}
	}
}
