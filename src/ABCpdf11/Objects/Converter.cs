/*
 * Reads typed values from PDF atoms by asking the native atom for a value of a given type, either
 * at an array index, under a dictionary key, or from the atom itself. Each lookup returns a
 * nullable value or null, so a failed native call can be told apart from a zero or false value.
 * After each native call, GC.KeepAlive holds both the soup and the atom until the call returns.
 * REF lookups give object ids that are turned into IndirectObjects through the same soup.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Objects
{
    internal sealed class Converter
    {
		/// <summary>
		/// The sign bit, set only by the index-based overloads when building the type code; the
		/// key-based overloads pass the bare type.
		/// </summary>
		private const int ItemIndexFlag = unchecked((int)0x80000000);

		private ObjectSoup m_soup;

		/// <summary>
		/// Keeps the class from being built without a soup through a parameterless constructor.
		/// </summary>
		private Converter() { }

		public Converter(ObjectSoup soup)
		{
			Soup = soup;
		}

		/// <summary>
		/// Must be non-null before any lookup on a non-null atom, because Soup.mSoup is
		/// dereferenced there; the setter lets a single Converter be pointed at another soup.
		/// </summary>
		public ObjectSoup Soup
		{
			get { return m_soup; }
			set { m_soup = value; }
		}

		public bool? ToBool(Atom atom, int index)
		{
			int i = 0;
			// A null atom returns null without a native call; otherwise the native boolean arrives
			// as an integer and any nonzero value means true.
			bool b = atom != null ? atom.mAtom.GetItemInt32(Soup.mSoup, (int)EAtomType.BOOL | ItemIndexFlag, index, ref i) : false;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return b ? (bool?)(i != 0) : null;
		}

		public Int32? ToInt32(Atom atom, int index)
		{
			int i = 0;
			// The native call reports success separately from the value, so a stored 0 gives 0
			// rather than null.
			bool b = atom != null ? atom.mAtom.GetItemInt32(Soup.mSoup, (int)EAtomType.NUM | ItemIndexFlag, index, ref i) : false;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return b ? (int?)i : null;
		}

		public Double? ToDouble(Atom atom, int index)
		{
			double d = 0;
			// Unlike ToInt32, reads the number as a double, so a value such as 2.5 keeps its
			// fraction.
			bool b = atom != null ? atom.mAtom.GetItemDouble(Soup.mSoup, (int)EAtomType.NUM | ItemIndexFlag, index, ref d) : false;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return b ? (double?)d : null;
		}

		public string ToString(Atom atom, int index)
		{
			// String and name lookups return the native result unchanged; null means a null atom
			// or whatever the native side returns for no match.
			string s = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, (int)EAtomType.STRING | ItemIndexFlag, index) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return s;
		}

		public string ToName(Atom atom, int index)
		{
			string s = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, (int)EAtomType.NAME | ItemIndexFlag, index) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return s;
		}

		public IndirectObject ToIndirectObject(Atom atom, int index)
		{
			int i = 0;
			// A REF item is read as an object id and looked up in Soup, so the result depends on
			// that object being in this soup.
			bool b = atom != null ? atom.mAtom.GetItemInt32(Soup.mSoup, (int)EAtomType.REF | ItemIndexFlag, index, ref i) : false;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return b ? Soup[i] : null;
		}

		public int[] ToInt32Array(Atom atom, int def)
		{
			// The whole atom is converted in a single native call; def is passed through with the
			// NUM type code.
			int[] i = atom != null ? atom.mAtom.ToInt32Arr(Soup.mSoup, (int)EAtomType.NUM, def) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return i;
		}

		public double[] ToDoubleArray(Atom atom, double def)
		{
			double[] d = atom != null ? atom.mAtom.ToDoubleArr(Soup.mSoup, (int)EAtomType.NUM, def) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return d;
		}

		public string[] ToStringArray(Atom atom)
		{
			// STRING and NAME use the same native array conversion and differ only in the type
			// code.
			string[] s = atom != null ? atom.mAtom.ToStringArr(Soup.mSoup, (int)EAtomType.STRING) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return s;
		}

		public string[] ToNameArray(Atom atom)
		{
			string[] s = atom != null ? atom.mAtom.ToStringArr(Soup.mSoup, (int)EAtomType.NAME) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return s;
		}

		public bool? ToBool(Atom atom, string key)
		{
			int i = 0;
			// The key-based overloads mirror the index-based ones but without ItemIndexFlag, so
			// the native lookup is by dictionary key.
			bool b = atom != null ? atom.mAtom.GetItemInt32(Soup.mSoup, (int)EAtomType.BOOL, key, ref i) : false;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return b ? (bool?)(i != 0) : null;
		}

		public Int32? ToInt32(Atom atom, string key)
		{
			int i = 0;
			bool b = atom != null ? atom.mAtom.GetItemInt32(Soup.mSoup, (int)EAtomType.NUM, key, ref i) : false;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return b ? (int?)i : null;
		}

		public Double? ToDouble(Atom atom, string key)
		{
			double d = 0;
			bool b = atom != null ? atom.mAtom.GetItemDouble(Soup.mSoup, (int)EAtomType.NUM, key, ref d) : false;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return b ? (double?)d : null;
		}

		public string ToString(Atom atom, string key)
		{
			string s = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, (int)EAtomType.STRING, key) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return s;
		}

		public string ToName(Atom atom, string key)
		{
			string s = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, (int)EAtomType.NAME, key) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return s;
		}

		public IndirectObject ToIndirectObject(Atom atom, string key)
		{
			int i = 0;
			bool b = atom != null ? atom.mAtom.GetItemInt32(Soup.mSoup, (int)EAtomType.REF, key, ref i) : false;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return b ? Soup[i] : null;
		}

		public Dictionary<string, Int32> ToInt32Dictionary(Atom atom, int def)
		{
			// Converts a whole dictionary atom to a key-to-value map in a single native call; def
			// is passed through as for the array conversions.
			Dictionary<string, int> v = atom != null ? atom.mAtom.ToInt32Dict(Soup.mSoup, (int)EAtomType.NUM, def) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
		}

		public Dictionary<string, double> ToDoubleDictionary(Atom atom, double def)
		{
			Dictionary<string, double> v = atom != null ? atom.mAtom.ToDoubleDict(Soup.mSoup, (int)EAtomType.NUM, def) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
		}

		public Dictionary<string, string> ToStringDictionary(Atom atom)
		{
			Dictionary<string, string> v = atom != null ? atom.mAtom.ToStringDict(Soup.mSoup, (int)EAtomType.STRING) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
		}

		public Dictionary<string, string> ToNameDictionary(Atom atom)
		{
			Dictionary<string, string> v = atom != null ? atom.mAtom.ToStringDict(Soup.mSoup, (int)EAtomType.NAME) : null;
            GC.KeepAlive(Soup);
            GC.KeepAlive(atom);
            return v;
		}

		public bool? ToBool(Atom atom)
		{
			// An indirect reference is resolved natively through the soup; a RefAtom without a
			// soup falls through to the direct cast below.
			if (atom is RefAtom && Soup != null)
			{
				int i = 0;
				bool b = atom.mAtom.GetInt32(Soup.mSoup, (int)EAtomType.BOOL, ref i);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
				return b ? (bool?)(i != 0) : null;
			}
			BoolAtom v = atom as BoolAtom;
			// A direct BoolAtom is read in managed code without a native call; any other atom type
			// gives null.
			return v != null ? (bool?)v.Truth : null;
		}

		public Int32? ToInt32(Atom atom)
		{
			if (atom is RefAtom && Soup != null)
			{
				int i = 0;
				bool b = atom.mAtom.GetInt32(Soup.mSoup, (int)EAtomType.NUM, ref i);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
				return b ? (Int32?)i : null;
			}
			NumAtom v = atom as NumAtom;
			return v != null ? (int?)v.Num : null;
		}

		public Double? ToDouble(Atom atom)
		{
			if (atom is RefAtom && Soup != null)
			{
				double d = 0;
				bool b = atom.mAtom.GetDouble(Soup.mSoup, (int)EAtomType.NUM, ref d);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
				return b ? (double?)d : null;
			}
			NumAtom v = atom as NumAtom;
			return v != null ? (double?)v.Real : null;
		}

		public string ToString(Atom atom)
		{
			if (atom is RefAtom && Soup != null)
			{
				string s = atom.mAtom.GetString(Soup.mSoup, (int)EAtomType.STRING);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
				return s;
			}
			StringAtom v = atom as StringAtom;
			// A direct StringAtom yields its Text; a NameAtom passed here is not converted and
			// gives null.
			return v != null ? v.Text : null;
		}

		public string ToName(Atom atom)
		{
			if (atom is RefAtom && Soup != null)
			{
				string s = atom.mAtom.GetString(Soup.mSoup, (int)EAtomType.NAME);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
				return s;
			}
			NameAtom v = atom as NameAtom;
			return v != null ? v.Text : null;
		}

		public IndirectObject ToIndirectObject(Atom atom)
		{
			// Only a RefAtom with a soup can produce an object; every other atom, including a
			// RefAtom without a soup, gives null.
			if (atom is RefAtom && Soup != null)
			{
				int i = 0;
				bool b = atom.mAtom.GetInt32(Soup.mSoup, (int)EAtomType.REF, ref i);
                GC.KeepAlive(Soup);
                GC.KeepAlive(atom);
                return b ? Soup[i] : null;
			}
			return null;
		}
	}
}
