/*
 * Debugger proxy that shows a collection as a flat array of its items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
	public class ArrayElementDebugView<T>
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ICollection<T> mKind;
		public ArrayElementDebugView(ICollection<T> collection)
		{
			// A null collection is rejected at construction.
			if (collection == null) throw new ArgumentNullException(@"collection");
			mKind = collection;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public T[] Items
		{
			get
			{
				// A fresh copy is made on every evaluation, so the view reflects the collection at
				// that moment.
				T[] result = new T[mKind.Count];
				mKind.CopyTo(result, 0);
				return result;
			}
		}
	}
}
