/*
 * Gives the debugger a flattened view of a collection, exposing its values as one array snapshot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class NameOrNumberTreeDebugView<TVal>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<TVal> _collection;
		public NameOrNumberTreeDebugView(ICollection<TVal> collection)
		{
			if (collection is null)
				throw new ArgumentNullException(TR.kGetString(51037));
			_collection = collection;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public TVal[] Items
		{
			get
			{
				// The snapshot is taken fresh on each read; RootHidden makes the debugger list the
				// elements directly.
				TVal[] items = new TVal[_collection.Count];
				_collection.CopyTo(items, 0);
				return items;
			}
		}
	}
}
