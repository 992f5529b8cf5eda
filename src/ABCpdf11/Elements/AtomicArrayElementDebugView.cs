/*
 * A debugger view that copies a collection into a new array each time Items is read, so that with
 * RootHidden the items show directly under the variable; the constructor rejects a null
 * collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements {
	public class AtomicArrayElementDebugView<T>	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<T> _collection;

		public AtomicArrayElementDebugView(ICollection<T> collection) {
			if(collection == null)
				throw new ArgumentNullException(am.bkh(-420747212));
			_collection = collection;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public T[] Items {
			get {
				T[] array = new T[_collection.Count];
				_collection.CopyTo(array, 0);
				return array;
			}
		}
	}
}
