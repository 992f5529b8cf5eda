/*
 * Converter reads typed values (booleans, numbers, strings, names and indirect-object references)
 * out of PDF atoms. It does this by passing a type flag to native getters on the atom, which also
 * resolve references against the soup. There are three overload families: lookup by array index,
 * lookup by dictionary key, and conversion of the atom itself. Bulk methods also turn a whole
 * array or dictionary atom into a managed collection. Each native call is followed by GC.KeepAlive
 * on the soup and the atom, so neither managed wrapper can be collected while its native member is
 * in use. A missing, mistyped or null input yields null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Objects {
    [Category("Component")]
    [Description("A class for converting Atoms to different types while resolving any references.")]
    public sealed class Converter {
        /// <summary>
        /// Bit flags that tell the native getter which kind of value to accept. The bulk array and
        /// dictionary methods pass the literals 2, 4 and 8, which equal kNumber, kString and kName.
        /// </summary>
        private const Int32 kBool = 1;
        private const Int32 kNumber = 2;
        private const Int32 kString = 4;
        private const Int32 kName = 8;
        private const Int32 kReference = 256;
        /// <summary>
        /// Top bit, OR'd with a type flag so the native getter treats the selector as an integer
        /// index rather than a string key. unchecked is needed because 0x80000000 is larger than
        /// Int32.MaxValue.
        /// </summary>
        private const Int32 kByIndex = unchecked((Int32)0x80000000);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectSoup mObjectSoup;

        /// <summary>
        /// Hidden so that construction has to go through the overload that takes a soup.
        /// </summary>
        private Converter() {
        }
        public Converter(ObjectSoup soup) {
            Soup = soup;
        }
        /// <summary>
        /// Its native handle is passed to every lookup. The index and key overloads dereference it
        /// as soon as the atom is non-null, so it must be set before they are called. Only the
        /// single-atom overloads check it for null.
        /// </summary>
        public ObjectSoup Soup {
            get {
                return mObjectSoup;
            }
            set {
                mObjectSoup = value;
            }
        }

        /// <summary>
        /// The native getter reports success and returns an integer, and any nonzero integer maps
        /// to true. A null atom short-circuits the &amp;&amp; so no native call is made, and it
        /// gives null just as a missing or mistyped element does.
        /// </summary>
        public Nullable<Boolean> ToBool(Atom atom, Int32 index) {

            Int32 v = 0;
            bool b = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kByIndex | kBool, index, ref v);
            // Keeps both wrappers reachable until after the native call above has returned,
            // because that expression uses only their native members.
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!b) return null;
            return (v != 0);
        }

        public Nullable<Int32> ToInt32(Atom atom, Int32 index) {

            Int32 v = 0;
            bool b = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kByIndex | kNumber, index, ref v);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!b) return null;
            return v;
        }

        public Nullable<Double> ToDouble(Atom atom, Int32 index) {

            Double v = 0d;
            bool b = atom != null && atom.mAtom.GetItemDouble(Soup.mSoup, kByIndex | kNumber, index, ref v);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!b) return null;
            return v;
        }

        public String ToString(Atom atom, Int32 index) {

            String v = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, kByIndex | kString, index) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        public String ToName(Atom atom, Int32 index) {

            String v = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, kByIndex | kName, index) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// The native getter yields an object number, which is then resolved through the soup's
        /// indexer. For example, an element referring to object 12 returns Soup[12].
        /// </summary>
        public IndirectObject ToIndirectObject(Atom atom, Int32 index) {

            Int32 v = 0;
            bool b = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kByIndex | kReference, index, ref v);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!b) return null;
            return Soup[v];
        }

        /// <summary>
        /// Converts every element of an array atom in one native call, using the number flag 2. def
        /// is passed through to the native converter as its default value.
        /// </summary>
        public Int32[] ToInt32Array(Atom atom, Int32 def) {

            Int32[] v = atom != null ? atom.mAtom.ToInt32Arr(Soup.mSoup, 2, def) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        public Double[] ToDoubleArray(Atom atom, Double def) {

            Double[] v = atom != null ? atom.mAtom.ToDoubleArr(Soup.mSoup, 2, def) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        public String[] ToStringArray(Atom atom) {

            String[] v = atom != null ? atom.mAtom.ToStringArr(Soup.mSoup, 4) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// Shares ToStringArr with ToStringArray; only the flag differs, 8 for names and 4 for
        /// strings.
        /// </summary>
        public String[] ToNameArray(Atom atom) {

            String[] v = atom != null ? atom.mAtom.ToStringArr(Soup.mSoup, 8) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// Key overloads mirror the index overloads but leave out kByIndex, so the selector is read
        /// as a dictionary key.
        /// </summary>
        public Nullable<Boolean> ToBool(Atom atom, String key) {

            Int32 v = 0;
            bool b = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kBool, key, ref v);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!b) return null;
            return (v != 0);
        }

        public Nullable<Int32> ToInt32(Atom atom, String key) {

            Int32 v = 0;
            bool b = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kNumber, key, ref v);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!b) return null;
            return v;
        }

        public Nullable<Double> ToDouble(Atom atom, String key) {

            Double v = 0d;
            bool b = atom != null && atom.mAtom.GetItemDouble(Soup.mSoup, kNumber, key, ref v);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!b) return null;
            return v;
        }

        public String ToString(Atom atom, String key) {

            String v = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, kString, key) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        public String ToName(Atom atom, String key) {

            String v = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, kName, key) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        public IndirectObject ToIndirectObject(Atom atom, String key) {

            Int32 v = 0;
            bool b = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kReference, key, ref v);
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            if (!b) return null;
            return Soup[v];
        }

        /// <summary>
        /// Builds a managed dictionary from a dictionary atom, keyed by entry name, with def passed
        /// through to the native converter.
        /// </summary>
        public Dictionary<String, Int32> ToInt32Dictionary(Atom atom, Int32 def) {

            Dictionary<String, Int32> v = atom != null ? atom.mAtom.ToInt32Dict(Soup.mSoup, 2, def) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        public Dictionary<String, Double> ToDoubleDictionary(Atom atom, Double def) {

            Dictionary<String, Double> v = atom != null ? atom.mAtom.ToDoubleDict(Soup.mSoup, 2, def) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        public Dictionary<String, String> ToStringDictionary(Atom atom) {

            Dictionary<String, String> v = atom != null ? atom.mAtom.ToStringDict(Soup.mSoup, 4) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        public Dictionary<String, String> ToNameDictionary(Atom atom) {

            Dictionary<String, String> v = atom != null ? atom.mAtom.ToStringDict(Soup.mSoup, 8) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
        }

        /// <summary>
        /// If the atom is a RefAtom and a soup is set, the reference is followed natively.
        /// Otherwise the atom is only cast to BoolAtom, and anything that is not one yields null.
        /// </summary>
        public Nullable<Boolean> ToBool(Atom atom) {
            if (atom is RefAtom && Soup != null) {
                Int32 v = 0;
                bool b = atom.mAtom.GetInt32(Soup.mSoup, kBool, ref v);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                if (!b) return null;
                return (v != 0);
            }
            else {
                BoolAtom ba = atom as BoolAtom;
                return ba == null ? (Nullable<Boolean>)null : ba.Truth;
            }
        }

        public Nullable<Int32> ToInt32(Atom atom) {
            if (atom is RefAtom && Soup != null) {
                Int32 v = 0;
                bool b = atom.mAtom.GetInt32(Soup.mSoup, kNumber, ref v);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                if (!b) return null;
                return v;
            }
            else {
                NumAtom n = atom as NumAtom;
                return n == null ? (Nullable<Int32>)null : n.Num;
            }
        }

        public Nullable<Double> ToDouble(Atom atom) {
            if (atom is RefAtom && Soup != null) {
                Double v = 0d;
                bool b = atom.mAtom.GetDouble(Soup.mSoup, kNumber, ref v);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                if (!b) return null;
                return v;
            }
            else {
                NumAtom n = atom as NumAtom;
                return n == null ? (Nullable<Double>)null : n.Real;
            }
        }

        public String ToString(Atom atom) {
            if (atom is RefAtom && Soup != null) {
                String v = atom.mAtom.GetString(Soup.mSoup, kString);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                return v;
            }
            else {
                StringAtom s = atom as StringAtom;
                return s == null ? null : s.Text;
            }
        }

        public String ToName(Atom atom) {
            if (atom is RefAtom && Soup != null) {
                String v = atom.mAtom.GetString(Soup.mSoup, kName);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                return v;
            }
            else {
                NameAtom n = atom as NameAtom;
                return n == null ? null : n.Text;
            }
        }

        /// <summary>
        /// Only a reference can produce an indirect object. A direct atom, or a reference with no
        /// soup to resolve it, returns null.
        /// </summary>
        public IndirectObject ToIndirectObject(Atom atom) {
            if (atom is RefAtom && Soup != null) {
                Int32 v = 0;
                bool b = atom.mAtom.GetInt32(Soup.mSoup, kReference, ref v);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                if (!b) return null;
                return Soup[v];
            }
            else {
                return null;
            }
        }
    }
}
