/*
 * Walks a Bookmark's children by position, using its Count and its indexer. It throws when the
 * Count differs from the value read at construction.
 */
using WebAlvetor.ABCpdf14.Atoms;
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14;
using System.Linq;
namespace WebAlvetor.ABCpdf14.Objects
{
	sealed class BookmarkEnumerator : IEnumerator<Bookmark>
	{
		// Fields
		Bookmark collection;
		/// <summary>
		/// count is read once, in the constructor, and every MoveNext compares it with the
		/// bookmark's current Count. index starts at -1, so the first MoveNext lands on 0.
		/// </summary>
		int index, count;
		Bookmark current;

		// Methods
		public BookmarkEnumerator (Bookmark col)
		{
			collection = col;
			index = -1;
			count = collection.Count;
			current = null;
		}

		// IDisposable.Dispose
		void IDisposable.Dispose ()
		{
		}

		// IEnumerator<Bookmark>.Current
		public Bookmark Current
		{
			get
			{
				// current is null before the first MoveNext, after the last item, and after Reset,
				// so reading Current in any of those states throws.
				if (current == null) {
					throw new InvalidOperationException ();
				}
				return current;
			}
		}

		// IEnumerator.Current
		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		// IEnumerator.MoveNext
		public bool MoveNext ()
		{
			index++;
			current = null;
			// If the bookmark's Count no longer matches the value read at construction, MoveNext
			// throws and current stays null.
			if (count != collection.Count) {
				throw new InvalidOperationException ();
			}
			// Past the end, index keeps growing with each further call, and MoveNext keeps
			// returning false.
			if (index < 0 || index >= count) {
				return false;
			}
			current = collection[index];
			return true;
		}

		// IEnumerator.Reset
		public void Reset ()
		{
			// Reset does not read Count again, so later MoveNext calls still compare against the
			// count taken at construction.
			index = -1;
			current = null;
		}
	}
}
