/*
 * Reads a non-public pointer property of Atom through reflection, giving callers a raw handle or a
 * numeric ID taken from it.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	internal class AtomAccessor
	{
		public AtomAccessor() { }
		/// <summary>
		/// Looked up once for the type and reused by every call; public and non-public instance
		/// properties both match.
		/// </summary>
		private static System.Reflection.PropertyInfo _pUnwrappedAtomAccessor = typeof(Atom).GetProperty(Internal.am.bkh(-420747072), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
		public static IntPtr GetUnwrappedAtom(Atom atom)
		{
			return (IntPtr)_pUnwrappedAtomAccessor.GetValue(atom, null);
		}
		public static long GetUniqueID(Atom atom)
		{
			// A null atom returns 0 without calling the reflection accessor.
			if (atom == null) return 0;
			return GetUnwrappedAtom(atom).ToInt64();
		}
	}
}
