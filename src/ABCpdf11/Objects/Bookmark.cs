/*
 * Steps through a Bookmark's items by index, returning each through Current. The item count is
 * recorded at construction, and MoveNext throws if the count later differs. Current throws before
 * the first MoveNext and once the end is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
    internal sealed class BookmarkEnumerator : IEnumerator<Bookmark>, IDisposable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Bookmark mCol;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int32 mI;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Int32 mEnd;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Bookmark mCur;

        /// <summary>
        /// Starts at index -1, before the first item, so the first MoveNext moves to item 0.
        /// </summary>
        public BookmarkEnumerator(Bookmark col)
        {
            mCol = col;
            mI = -1;
            mEnd = mCol.Count;
            mCur = null;
        }

        #region IDisposable implementation
        void IDisposable.Dispose()
        {
        }
        #endregion

        #region IEnumerator implementation
        public Bookmark Current
        {
            get
            {
                if (mCur == null) throw new InvalidOperationException();
                return mCur;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        public Boolean MoveNext()
        {

            ++mI;
            // Clearing mCur before the checks makes Current throw after a failed move or past the
            // end.
            mCur = null;
            if (mEnd != mCol.Count) throw new InvalidOperationException();    //collection changed
            // With Count 3, MoveNext returns true for indexes 0, 1 and 2, then false.
            if (mI < 0 || mI >= mEnd) return false;
            mCur = mCol[mI];
            return true;
        }

        /// <summary>
        /// mEnd is not refreshed here, so a count changed before Reset still makes MoveNext throw.
        /// </summary>
        public void Reset()
        {
            mI = -1;
            mCur = null;
        }

        #endregion
    }
}
