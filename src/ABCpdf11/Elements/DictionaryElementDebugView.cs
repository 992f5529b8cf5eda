/*
 * Lets a debugger show a collection as a flat array: the constructor keeps the collection, and
 * each read of Items copies its current contents into a new array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class DictionaryElementDebugView<TVal>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<TVal> mCollection;

        public DictionaryElementDebugView(ICollection<TVal> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(am.bkh(-420791160));
            }

            mCollection = collection;
        }

        /// <summary>
        /// RootHidden makes the debugger list the array's elements directly instead of showing an
        /// Items node.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public TVal[] Items
        {
            get
            {
                TVal[] items = new TVal[mCollection.Count];
                mCollection.CopyTo(items, 0);
                return items;
            }
        }
    }
}
