/*
 * Walks an ObjectSoup by position, reading each object through the soup's indexer. It snapshots
 * the soup's count when created, so objects added later are not visited. A soup that has shrunk
 * below that count makes MoveNext throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// Forward-only cursor over a soup; Current is null before the first MoveNext, after the end
	/// and after Reset.
	/// </summary>
	internal sealed class IndirectObjectEnumerator : IEnumerator<IndirectObject>, IEnumerator, IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectSoup mSoup;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject mCurrent;

		public IndirectObjectEnumerator(ObjectSoup col)
		{
			mSoup = col;
			mIndex = -1;
			mCount = mSoup.Count;
			mCurrent = null;
		}

		void IDisposable.Dispose()
		{
		}

		public IndirectObject Current
		{
			get { return mCurrent; }
		}

		object IEnumerator.Current
		{
			get { return Current; }
		}

		public bool MoveNext()
		{
			mIndex++;
			mCurrent = null;
			// A soup that shrank since construction fails here, but a soup that grew does not.
			if (mCount > mSoup.Count)
				throw new InvalidOperationException();
			// With three objects, the indices 0, 1 and 2 succeed and index 3 returns false.
			if (mIndex < 0 || mIndex >= mCount)
				return false;
			mCurrent = mSoup[mIndex];
			return true;
		}

		public void Reset()
		{
			// Only the position is rewound; mCount keeps its original snapshot.
			mIndex = -1;
			mCurrent = null;
		}
	}
}
