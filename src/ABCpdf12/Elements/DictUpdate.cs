/*
 * Holds one pending dictionary assignment of an atom to a key; Commit applies it when given a
 * non-null update and always returns null, so callers can clear their reference in one statement.
 */
using System;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements
{
    internal class DictUpdate
    {
        DictAtom _dict;
        string _entry;
        Atom _value;
        private DictUpdate(){ }
        public DictUpdate(DictAtom dict, String entry, Atom atom) { _dict = dict;  _entry = entry; _value = atom; }
        public static DictUpdate Commit(DictUpdate update) { if (update != null) update._dict[update._entry] = update._value; return null; }
    }
}
