using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// A debugging mechanism for viewing an ICollection element.
	/// </summary>
	public class ArrayElementDebugView<T> {
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ICollection<T> mCollection;

		/// <summary>
		/// Constructor
		/// </summary>
		public ArrayElementDebugView( ICollection<T> collection ) {
			// The check is made up front so a null collection fails at construction rather than
			// later when the debugger reads Items.
			if ( collection == null ) {
				throw new ArgumentNullException( "collection" );
			}
			mCollection = collection;
		}

		/// <summary>
		/// Gets array items.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.RootHidden )]
		public T[] Items {
			get {
				// A fresh array copy is made on every read; later changes to the collection are
				// not reflected in an array already returned.
				var res = new T[mCollection.Count];
				mCollection.CopyTo(res, 0);
				return res;
			}
		}
	}
}
