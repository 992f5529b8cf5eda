/*
 * Debugger proxy for a collection: Items copies the current contents into a new array on every
 * read, and RootHidden makes the debugger list those elements directly.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements {
	public class NameOrNumberTreeDebugView<TVal> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ICollection<TVal> mCollection;

		//
		// Methods
		//

		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public TVal[] Items {
			get {
				TVal[] tVals = new TVal[mCollection.Count];
				mCollection.CopyTo(tVals, 0);
				return tVals;
			}
		}

		public NameOrNumberTreeDebugView(ICollection<TVal> collection) {
			// A null collection is rejected up front, because Items reads its Count.
			if(collection == null)
				throw new ArgumentNullException(am.bkh(-420827972));
			mCollection = collection;
		}
	}
}
