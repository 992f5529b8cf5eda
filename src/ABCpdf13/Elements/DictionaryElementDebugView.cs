/*
 * Shows a collection to the debugger as an array, copying the wrapped collection's items into a
 * new array each time Items is read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class DictionaryElementDebugView<TVal>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICollection<TVal> _list;

		public DictionaryElementDebugView(ICollection<TVal> collection)
		{
			if (collection == null) throw new ArgumentNullException("collection");
			_list = collection;
		}

		/// <summary>
		/// RootHidden lists the array's elements directly, without an Items node above them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public TVal[] Items
		{
			get {
				var items = new TVal[_list.Count];
				_list.CopyTo(items, 0);
				return items;
			}
		}
	}
}
