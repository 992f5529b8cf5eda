/*
 * Steps through a Fields collection by index, reading each item through the collection's indexer.
 * The count taken at construction is rechecked on every MoveNext, and Reset returns to the
 * position before the first item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf10.Objects {
	sealed class FieldEnumerator : IEnumerator<Field> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Fields mList;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Field mCurrent;

		public FieldEnumerator(Fields col) {
			this.mList = col;
			// -1 is before the first item; the first MoveNext moves to index 0.
			this.mIndex = -1;
			this.mCount = this.mList.Count;
			this.mCurrent = null;
		}
		void IDisposable.Dispose() {
		}

		public Field Current {
			get { if (this.mCurrent == null) throw new InvalidOperationException(); return this.mCurrent; }
		}
		object IEnumerator.Current {
			get { return this.Current; }
		}

		public bool MoveNext() {
			++this.mIndex;
			this.mCurrent = null;
			// A changed count means the collection was modified, so enumeration stops with an
			// exception.
			if (this.mCount != this.mList.Count) throw new InvalidOperationException();
			if (this.mIndex < 0 || this.mIndex >= this.mCount) return (false);
			this.mCurrent = this.mList[this.mIndex];
			return true;
		}

		public void Reset() {
			this.mIndex = -1;
			this.mCurrent = null;
		}
	}
}
