using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A class for converting Atoms to different types while resolving any references.
	/// </summary>
	[Category("Component"), Description(
		"A class for converting Atoms to different types while resolving any references.")]
	public sealed class Converter
	{
		/// <summary>
		/// Holds the soup whose native handle every conversion passes down, so references inside an
		/// atom resolve against this soup and no other.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectSoup mObjectSoup;
		/// <summary>
		/// A converter constructor.
		/// </summary>
		private Converter()
		{
		}
		/// <summary>
		/// A converter constructor.
		/// </summary>
		/// <param name="soup">An ObjectSoup used for resolving references.</param>
		public Converter(ObjectSoup soup)
		{
			// Goes through the property so that any later logic in the setter also runs on
			// construction.
			Soup = soup;
		}
		/// <summary>
		/// The ObjectSoup used for resolving references.
		/// </summary>
		public ObjectSoup Soup
		{
			get
			{
				return mObjectSoup;
			}
			set
			{
				mObjectSoup = value;
			}
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an bool if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="index">An atom array index.</param>
		/// <returns>The bool value represented by the atom, or NULL.</returns>
		public bool? ToBool(Atom atom, int index)
		{
			// Stays zero when the lookup fails, and is then discarded because the null result is
			// returned instead.
			int value = 0;
			// A null atom is never dereferenced; it gives false here and so null below. A null
			// Soup is not checked in the indexed and keyed overloads, so it throws here.
			bool found = ((atom != null)
				? atom.mAtom.GetItemInt32(mObjectSoup.mSoup, -2147483647, index, ref value)
				: false);
			// Keeps the soup and the atom reachable until the native call has returned, so the
			// collector cannot free the native objects they wrap while that call still uses them.
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			// Any non-zero native value counts as true, so 1 and 2 both give true.
			return found? new bool?(value != 0) : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an int if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="index">An atom array index.</param>
		/// <returns>The int value represented by the atom, or NULL.</returns>
		public int? ToInt32(Atom atom, int index)
		{
			int value = 0;
			// The array overloads pass a large negative selector while the matching keyed
			// overloads pass a small positive one, such as 2 for a number. The two sets must stay
			// paired for each result type.
			bool found = ((atom != null)
				? atom.mAtom.GetItemInt32(mObjectSoup.mSoup, -2147483646, index, ref value)
				: false);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return found? new int?(value) : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an double if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="index">An atom array index.</param>
		/// <returns>The double value represented by the atom, or NULL.</returns>
		public double? ToDouble(Atom atom, int index)
		{
			double value = 0.0;
			// Uses the same selector as ToInt32, so either overload can read the same numeric item
			// as an int or as a double.
			bool found = ((atom != null)
				? atom.mAtom.GetItemDouble(mObjectSoup.mSoup, -2147483646, index, ref value)
				: false);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return found? new double?(value) : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a C# string if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="index">An atom array index.</param>
		/// <returns>The string represented by the atom, or NULL.</returns>
		public string ToString(Atom atom, int index)
		{
			// The native call returns null when nothing can be read, so no separate success flag
			// is needed.
			string value = (atom != null)
				? atom.mAtom.GetItemString(mObjectSoup.mSoup, -2147483644, index)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a C# name if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="index">An atom array index.</param>
		/// <returns>The name represented by the atom, or NULL.</returns>
		public string ToName(Atom atom, int index)
		{
			// Uses a different selector from ToString, so that text and names read from the same
			// item are kept apart.
			string value = (atom != null)
				? atom.mAtom.GetItemString(mObjectSoup.mSoup, -2147483640, index)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an IndirectObject if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="index">An atom array index.</param>
		/// <returns>The IndirectObject represented by the atom, or NULL.</returns>
		public IndirectObject ToIndirectObject(Atom atom, int index)
		{
			int value = 0;
			// The native call yields an object number, which is then looked up in the soup.
			bool found = ((atom != null)
				? atom.mAtom.GetItemInt32(mObjectSoup.mSoup, -2147483392, index, ref value)
				: false);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			// Resolves the object number through the soup indexer, so the result belongs to this
			// converter's soup.
			return found? Soup[value] : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an array of ints if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="def">A default value to return if the atom cannot be converted.</param>
		/// <returns>The array represented by the atom, or NULL.</returns>
		public int[] ToInt32Array(Atom atom, int def)
		{
			// The whole atom is converted, and def fills in elements that cannot be read as ints.
			// A null atom gives null, not an empty array.
			int[] value = (atom != null)
				? atom.mAtom.ToInt32Arr(mObjectSoup.mSoup, 2, def)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an array of doubles if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="def">A default value to return if the atom cannot be converted.</param>
		/// <returns>The array represented by the atom, or NULL.</returns>
		public double[] ToDoubleArray(Atom atom, double def)
		{
			double[] value = (atom != null)
				? atom.mAtom.ToDoubleArr(mObjectSoup.mSoup, 2, def)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an array of strings if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <returns>The array represented by the atom, or NULL.</returns>
		public string[] ToStringArray(Atom atom)
		{
			// No default is taken here, so the native side decides what an unreadable element
			// becomes.
			string[] value = (atom != null)
				? atom.mAtom.ToStringArr(mObjectSoup.mSoup, 4)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an array of names if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <returns>The array represented by the atom, or NULL.</returns>
		public string[] ToNameArray(Atom atom)
		{
			string[] value = (atom != null)
				? atom.mAtom.ToStringArr(mObjectSoup.mSoup, 8)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an bool if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="key">A dictionary key.</param>
		/// <returns>The bool value represented by the atom, or NULL.</returns>
		public bool? ToBool(Atom atom, string key)
		{
			int value = 0;
			// A key lookup uses the same selector numbers as the whole-atom overloads below, so
			// both resolve an item the same way.
			bool found = ((atom != null)
				? atom.mAtom.GetItemInt32(mObjectSoup.mSoup, 1, key, ref value)
				: false);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return found? new bool?(value != 0) : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an int if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="key">A dictionary key.</param>
		/// <returns>The int value represented by the atom, or NULL.</returns>
		public int? ToInt32(Atom atom, string key)
		{
			int value = 0;
			bool found = ((atom != null)
				? atom.mAtom.GetItemInt32(mObjectSoup.mSoup, 2, key, ref value)
				: false);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return found? new int?(value) : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an double if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="key">A dictionary key.</param>
		/// <returns>The double value represented by the atom, or NULL.</returns>
		public double? ToDouble(Atom atom, string key)
		{
			double value = 0.0;
			bool found = ((atom != null)
				? atom.mAtom.GetItemDouble(mObjectSoup.mSoup, 2, key, ref value)
				: false);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return found? new double?(value) : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a C# string if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="key">A dictionary key.</param>
		/// <returns>The string represented by the atom, or NULL.</returns>
		public string ToString(Atom atom, string key)
		{
			string value = (atom != null)
				? atom.mAtom.GetItemString(mObjectSoup.mSoup, 4, key)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a C# name if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="key">A dictionary key.</param>
		/// <returns>The name represented by the atom, or NULL.</returns>
		public string ToName(Atom atom, string key)
		{
			string value = (atom != null)
				? atom.mAtom.GetItemString(mObjectSoup.mSoup, 8, key)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an IndirectObject if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="key">A dictionary key.</param>
		/// <returns>The IndirectObject represented by the atom, or NULL.</returns>
		public IndirectObject ToIndirectObject(Atom atom, string key)
		{
			int value = 0;
			// The selector 256 is also used by the whole-atom ToIndirectObject, so both read a
			// reference the same way.
			bool found = ((atom != null)
				? atom.mAtom.GetItemInt32(mObjectSoup.mSoup, 256, key, ref value)
				: false);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return found? Soup[value] : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a dictionary of ints if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="def">A default value to return if the atom cannot be converted.</param>
		/// <returns>The dictionary represented by the atom, or NULL.</returns>
		public Dictionary<string, int> ToInt32Dictionary(Atom atom, int def)
		{
			// The value type is fixed by the native converter, and def stands in for entries that
			// cannot be read as ints.
			Dictionary<string, int> value = (atom != null)
				? atom.mAtom.ToInt32Dict(mObjectSoup.mSoup, 2, def)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a dictionary of doubles if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="def">A default value to return if the atom cannot be converted.</param>
		/// <returns>The dictionary represented by the atom, or NULL.</returns>
		public Dictionary<string, double> ToDoubleDictionary(Atom atom, double def)
		{
			Dictionary<string, double> value = (atom != null)
				? atom.mAtom.ToDoubleDict(mObjectSoup.mSoup, 2, def)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a dictionary of strings if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <returns>The dictionary represented by the atom, or NULL.</returns>
		public Dictionary<string, string> ToStringDictionary(Atom atom)
		{
			Dictionary<string, string> value = (atom != null)
				? atom.mAtom.ToStringDict(mObjectSoup.mSoup, 4)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a dictionary of names if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <returns>The dictionary represented by the atom, or NULL.</returns>
		public Dictionary<string, string> ToNameDictionary(Atom atom)
		{
			Dictionary<string, string> value = (atom != null)
				? atom.mAtom.ToStringDict(mObjectSoup.mSoup, 8)
				: null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a bool if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <returns>The bool value represented by the atom, or NULL.</returns>
		public bool? ToBool(Atom atom)
		{
			// Only a reference needs the soup to resolve it. Without a soup even a reference falls
			// through to the direct casts below and so gives null.
			if ((atom is RefAtom) && Soup != null)
			{
				int value = 0;
				bool found = atom.mAtom.GetInt32(
					Soup.mSoup, 1, ref value);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return found? new bool?(value != 0) : null;
			}
			// A direct atom of any other kind gives null; there is no cross-type conversion in
			// this path.
			BoolAtom boolAtom = atom as BoolAtom;
			return (boolAtom != null)? new bool?(boolAtom.Truth) : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a int if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <returns>The int value represented by the atom, or NULL.</returns>
		public int? ToInt32(Atom atom)
		{
			if ((atom is RefAtom) && Soup != null)
			{
				int value = 0;
				bool found = atom.mAtom.GetInt32(
					Soup.mSoup, 2, ref value);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return found? new int?(value) : null;
			}
			NumAtom numAtom = atom as NumAtom;
			// Returns NumAtom.Num, so any rounding of a real number is whatever Num does.
			return (numAtom != null)? new int?(numAtom.Num) : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a double if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <returns>The double value represented by the atom, or NULL.</returns>
		public double? ToDouble(Atom atom)
		{
			if ((atom is RefAtom) && Soup != null)
			{
				double value = 0.0;
				bool found = atom.mAtom.GetDouble(
					Soup.mSoup, 2, ref value);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return found? new double?(value) : null;
			}
			NumAtom numAtom = atom as NumAtom;
			return (numAtom != null)? new double?(numAtom.Real) : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a C# string if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <returns>The string represented by the atom, or NULL.</returns>
		public string ToString(Atom atom)
		{
			// Checks the soup itself before using Soup.mSoup, unlike the indexed and keyed
			// overloads.
			if ((atom is RefAtom) && Soup != null)
			{
				string value = atom.mAtom.GetString(
					Soup.mSoup, 4);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return value;
			}
			StringAtom stringAtom = atom as StringAtom;
			return (stringAtom != null)? stringAtom.Text : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to a C# name if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <returns>The name represented by the atom, or NULL.</returns>
		public string ToName(Atom atom)
		{
			if ((atom is RefAtom) && Soup != null)
			{
				string value = atom.mAtom.GetString(
					Soup.mSoup, 8);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return value;
			}
			NameAtom nameAtom = atom as NameAtom;
			return (nameAtom != null)? nameAtom.Text : null;
		}
		/// <summary>
		/// Convert a (possibly dereferenced) atom to an IndirectObject if possible.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <returns>The IndirectObject represented by the atom, or NULL.</returns>
		public IndirectObject ToIndirectObject(Atom atom)
		{
			// A direct atom can never be an indirect object, so only the reference branch can
			// return non-null.
			if ((atom is RefAtom) && Soup != null)
			{
				int value = 0;
				bool found = atom.mAtom.GetInt32(
					Soup.mSoup, 256, ref value);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return found? Soup[value] : null;
			}
			return null;
		}
	}
}
