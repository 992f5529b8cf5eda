/*
 * Steps through an ObjectSoup by position, from index zero up to the count read when the
 * enumerator is built, and exposes each entry as Current. Reset rewinds to the start but keeps
 * that same count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Objects
{
	sealed internal class IndirectObjectEnumerator : IEnumerator<IndirectObject>, System.Collections.IEnumerator, IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ObjectSoup objects;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int index;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int count;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IndirectObject current;

		public IndirectObjectEnumerator(ObjectSoup col)
		{
			objects = col;
			index = -1;
			count = objects.Count;
			current = null;
		}

		// Dispose
		void IDisposable.Dispose()
		{
		}
		public IndirectObject Current => current;
		object IEnumerator.Current => Current;

		public bool MoveNext()
		{
			index++;
			current = null;

			// The count is fixed at construction, so this throws if the soup has since shrunk
			// below it. Objects added later are never visited.
			if (count > objects.Count)
				throw new InvalidOperationException();

			if (index < 0 || index >= count)
				return false;
			else
				current = objects[index];

			return true;
		}
		public void Reset()
		{
			index = -1;
			current = null;
		}
	}
}
