/*
 * Walks a Fields collection by index, reading its Count once at construction. Each MoveNext
 * fetches the next item by index and throws if the count has since changed.
 */
namespace WebAlvetor.ABCpdf12.Objects
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Internal;

	sealed class FieldEnumerator : IEnumerator<Field>
	{
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		Fields	mCol;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		int		mIndex;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		int		mCount;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		Field	mCurrent;

		public FieldEnumerator(Fields col)
		{
			mCol = col;
			mIndex = -1;
			mCount = mCol.Count;
			mCurrent = null;
		}
		void IDisposable.Dispose() { }
		/// <summary>
		/// Throws before the first MoveNext (index -1) and after MoveNext has returned false.
		/// </summary>
		public Field Current { get { if (mIndex >= 0 && mIndex < mCount)  return mCurrent; throw new InvalidOperationException(); } }
		object IEnumerator.Current { get { return Current; } }
		public bool MoveNext()
		{
			mIndex++;
			mCurrent = null;
			// This check runs before the bounds check, so a changed count throws even past the
			// end.
			if (mCount != mCol.Count) throw new InvalidOperationException(am.bkh(-420789455));
			if (mIndex < 0 || mIndex >= mCount) return false;
			mCurrent = mCol[mIndex];
			return true;
		}
		/// <summary>
		/// Keeps the count read at construction.
		/// </summary>
		public void Reset() { mIndex = -1; mCurrent = null; }
	}
}
