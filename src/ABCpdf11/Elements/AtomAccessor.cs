/*
 * Uses reflection to read an IntPtr from an instance property of Atom, public or not, and turns
 * that pointer value into a numeric ID for the atom.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	internal class AtomAccessor {
		private static PropertyInfo uptr = typeof(Atom).GetProperty(am.bkh(-420747072), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		public static IntPtr GetUnwrappedAtom(Atom atom) {
			return (IntPtr)uptr.GetValue(atom, null);
		}
		public static long GetUniqueID(Atom atom) {
			// A null atom gets the ID 0.
			if(atom == null)
				return 0;
			return GetUnwrappedAtom(atom).ToInt64();
		}
	}
}
