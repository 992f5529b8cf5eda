using System;
using System.Reflection;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements {
	internal class AtomAccessor {
		public AtomAccessor () {
		}

		/// <summary>
		/// Reflection is used because Unwrapped may be non-public; the lookup is done once for the
		/// type.
		/// </summary>
		static PropertyInfo _GetUnwrappedPropertyInfo = typeof( Atom ).GetProperty( Atom.Names.Unwrapped, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );

		public static IntPtr GetUnwrappedAtom ( Atom atom ) {
			return (IntPtr)_GetUnwrappedPropertyInfo.GetValue( atom, null );
		}

		/// <summary>
		/// Returns a long that uniquely identifies an Atom (only valid until it's discarded)
		/// </summary>
		/// <param name="atom"></param>
		/// <returns></returns>
		public static long GetUniqueID ( Atom atom ) {
			// A null atom maps to 0, and an ID can be reused once its atom is discarded, so IDs
			// should not be kept past the atom's life.
			return atom == null ? 0 : GetUnwrappedAtom( atom ).ToInt64();
		}

	}
}
