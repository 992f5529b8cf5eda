/*
 * Gives the debugger a flat array view of any collection, taking a fresh copy of its items each
 * time Items is read.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements {
	public class AtomicArrayElementDebugView<T> {
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		ICollection<T> collection;

		public AtomicArrayElementDebugView ( ICollection<T> collection ) {
			if ( collection == null )
				throw new System.ArgumentNullException( "collection" );

			this.collection = collection;
		}

		/// <summary>
		/// RootHidden lists the array's entries directly under the inspected object, without an
		/// Items node.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.RootHidden )]
		public T[] Items {
			get {
				// The array is sized from Count, so CopyTo must fill exactly that many items
				// starting at index 0.
				T[] items = new T[collection.Count];
				collection.CopyTo( items, 0 );
				return items;
			}
		}
	}
}
