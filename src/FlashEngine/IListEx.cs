using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A list view of one side of a key-value list. Items can be added to the view only when
	/// NewHiddenDefault is set: it makes the other side's value for each added item.
	/// </summary>
	internal interface IListEx<TItem, TOther> : IList<TItem> {

		Func<TOther> NewHiddenDefault { get; set; }
	}
}
