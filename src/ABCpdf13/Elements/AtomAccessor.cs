/*
 * Reads the UnwrappedAtom property of an Atom through reflection, whether public or not, and
 * returns its IntPtr value as a long identifier. The PropertyInfo is looked up once, in the static
 * initializer.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
    class AtomAccessor
    {
        static System.Reflection.PropertyInfo unwrappedAtomInfo = typeof(Atom).GetProperty("UnwrappedAtom", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);

        public static IntPtr GetUnwrappedAtom(Atom atom)
        {
            return (IntPtr)unwrappedAtomInfo.GetValue(atom, null);
        }

        public static long GetUniqueID(Atom atom)
        {
            // A null atom gets 0.
            if (atom == null)
            {
                return 0;
            }
            return GetUnwrappedAtom(atom).ToInt64();
        }
    }
}
