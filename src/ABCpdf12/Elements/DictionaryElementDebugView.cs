using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A representation of an element dictionary, for debug purposes.
    /// </summary>
    public class DictionaryElementDebugView<TVal>
    {
        /// <summary>
        /// Hidden so the debugger shows only the flattened Items array, not the wrapped collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<TVal> dictionary;
        /// <summary>
        /// Initializes a new instance of the DictionaryElementDebugView
        /// class.
        /// </summary>
        /// <param name="collection">
        /// The element collection to display.
        /// </param>
        public DictionaryElementDebugView(ICollection<TVal> collection)
        {
            // A null collection is rejected here so Items can read Count and CopyTo without its
            // own null check.
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            dictionary = collection; ;
        }
        /// <summary>
        /// RootHidden makes the debugger list the array's elements directly under the owning
        /// object, without an extra Items node.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public TVal[] Items
        {
            get
            {
                //get the elements in the dictionary
                TVal[] items = new TVal[dictionary.Count];
                // The array is sized from Count just before the copy, so each expansion in the
                // debugger shows a fresh snapshot of the current contents.
                dictionary.CopyTo(items, 0);
                return items;
            }
        }
    }
}
