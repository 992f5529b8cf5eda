/*
 * Debugger proxy for a collection. Items copies the current contents into a new array on each
 * read, and RootHidden shows those elements directly.
 */
using System;
using am = WebAlvetor.ABCpdf12.Atoms;
using os = WebAlvetor.ABCpdf12.Objects;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Elements {
    public class ArrayElementDebugView<T> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ICollection<T> mCollection;

        public ArrayElementDebugView(ICollection<T> collection) {
            if (collection == null) throw new ArgumentNullException("collection");
            mCollection = collection;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
        public T[] Items {
            get {
                // The array is sized from Count at the moment of reading, and CopyTo fills it from
                // index 0.
                T[] items = new T[mCollection.Count];
                mCollection.CopyTo(items, 0);
                return items;
            }
        }
    }
}
