/*
 * Gives the debugger a flat view of a collection. The constructor keeps the collection and rejects
 * null. Items copies the current contents into a new array on each read.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Elements;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Provides a debugger display for array element type proxies.
    /// </summary>
    public class AtomicArrayElementDebugView<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<T> collection;

        public AtomicArrayElementDebugView(ICollection<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            this.collection = collection;
        }

        /// <summary>
        /// RootHidden makes the debugger list the array's items directly under the object instead
        /// of under an Items node.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public T[] Items { get { T[] ret = new T[this.collection.Count]; this.collection.CopyTo(ret, 0); return ret; } }
    }
}
