using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements 
{
	
	/// <summary>
	/// Provides a view of a collection suitable for viewing in a debugger.
	/// </summary>
    /// <typeparam name="T">Collection element type.</typeparam>
	public class ArrayElementDebugView<T>
	{
        /// <summary>
        /// Constructs the view.
        /// </summary>
        /// <param name="collection">Collection to view.</param>
		public ArrayElementDebugView(ICollection<T> collection)
		{
			// A null collection is rejected here so the Items getter can use mC without checking.
			if (collection == null)
			{
				throw new ArgumentNullException(LocalizableText.mArgNull);
			}
			mC = collection;
		}
        /// <summary>
        /// Items in the collection.
        /// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public T[] Items
		{
			get
			{
				// A snapshot copy is returned so the debugger lists the items at this moment;
				// RootHidden shows them directly under the collection instead of under an Items
				// node.
				T[] arr = new T[mC.Count];
				mC.CopyTo(arr, 0);
				return arr;
			}
		}
        #region Backing
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ICollection<T> mC;
        #endregion
	}
}
