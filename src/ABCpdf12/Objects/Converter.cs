/*
 * Reads typed values out of PDF atoms held in an ObjectSoup, following indirect references where
 * needed. There are three overload families: by array index, by dictionary key, and on the atom
 * itself. The first two call into the native atom with a type flag. The third resolves only
 * RefAtoms natively and otherwise checks the managed atom type. Each conversion returns null,
 * rather than throwing, when the atom is null or the lookup fails. The index and key overloads
 * read Soup.mSoup directly, so Soup must be set before they are called with a non-null atom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using Atom = WebAlvetor.ABCpdf12.Atoms.Atom;

namespace WebAlvetor.ABCpdf12.Objects {
	/// <summary>
	/// A class for converting <see cref="Atom"/>s to different types while resolving any references.
	/// </summary>
	/// <remarks>
	/// If an atom is not compatible with the target type <see langword="null"/> will be returned.
	/// </remarks>
	[
		Category("Component"),
		Description("A class for converting Atoms to different types while resolving any references.")
	]
	public sealed class Converter {
		/// <summary>
		/// Type flags passed to the native getters to say which kind of value is wanted; each is a
		/// distinct bit, so any of them can be OR-ed with kIndexed.
		/// </summary>
		const int kBool = 1;
		const int kNumber = 2;
		const int kString = 4;
		const int kName = 8;
		const int kReference = 256;
		/// <summary>
		/// High bit that marks index-based lookups: for example ToInt32(atom, 3) passes 0x80000002,
		/// whereas ToInt32(atom, "Key") passes the plain 2.
		/// </summary>
		const int kIndexed = unchecked((int)0x80000000);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ObjectSoup _soup;

		/// <summary>
		/// Private, so outside callers have to go through the constructor that takes a soup.
		/// </summary>
		private Converter() { }
		public Converter(ObjectSoup soup) { Soup = soup; }

		/// <summary>
		/// Settable, so one converter can be pointed at another soup; every conversion reads it at
		/// call time.
		/// </summary>
		public ObjectSoup Soup {
			get => _soup;
			set => _soup = value;
		}

		public bool? ToBool(Atom atom, int index) {
			int intValue = 0;
			// A null atom short-circuits so no native call is made; a false result from the getter
			// gives null, and any nonzero int counts as true.
			bool value = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kIndexed | kBool, index, ref intValue);
			// Keeps both wrappers reachable until the native call has finished, so the garbage
			// collector can't reclaim them while their mSoup and mAtom handles are in use.
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value ? (bool?)(intValue != 0) : null;
		}
		public int? ToInt32(Atom atom, int index) {
			int intValue = 0;
			bool value = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kIndexed | kNumber, index, ref intValue);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value ? (int?)intValue : null;
		}
		public double? ToDouble(Atom atom, int index) {
			double dblValue = 0;
			bool value = atom != null && atom.mAtom.GetItemDouble(Soup.mSoup, kIndexed | kNumber, index, ref dblValue);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value ? (double?)dblValue : null;
		}
		public string ToString(Atom atom, int index) {
			string retVal = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, kIndexed | kString, index) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		public string ToName(Atom atom, int index) {
			string retVal = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, kIndexed | kName, index) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		public IndirectObject ToIndirectObject(Atom atom, int index) {
			int intValue = 0;
			bool value = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kIndexed | kReference, index, ref intValue);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			// The int read is an object id, mapped to the IndirectObject through the soup's
			// indexer.
			return value ? Soup[intValue] : (IndirectObject)null;
		}
		/// <summary>
		/// Converts a whole array in one native call with kNumber and no kIndexed bit; def is
		/// handed to ToInt32Arr unchanged.
		/// </summary>
		public int[] ToInt32Array(Atom atom, int def) {
			int[] retVal = atom != null ? atom.mAtom.ToInt32Arr(Soup.mSoup, kNumber, def) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		public double[] ToDoubleArray(Atom atom, double def) {
			double[] retVal = atom != null ? atom.mAtom.ToDoubleArr(Soup.mSoup, kNumber, def) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		public string[] ToStringArray(Atom atom) {
			string[] retVal = atom != null ? atom.mAtom.ToStringArr(Soup.mSoup, kString) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		public string[] ToNameArray(Atom atom) {
			string[] retVal = atom != null ? atom.mAtom.ToStringArr(Soup.mSoup, kName) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		/// <summary>
		/// Mirrors the index overloads but passes the type flag without kIndexed, so the same
		/// native getters look the item up by dictionary key.
		/// </summary>
		public bool? ToBool(Atom atom, string key) {
			int intValue = 0;
			bool value = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kBool, key, ref intValue);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value ? (bool?)(intValue != 0) : null;
		}
		public int? ToInt32(Atom atom, string key) {
			int intValue = 0;
			bool value = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kNumber, key, ref intValue);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value ? (int?)intValue : null;
		}
		public double? ToDouble(Atom atom, string key) {
			double dblValue = 0;
			bool value = atom != null && atom.mAtom.GetItemDouble(Soup.mSoup, kNumber, key, ref dblValue);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value ? (double?)dblValue : null;
		}
		public string ToString(Atom atom, string key) {
			string retVal = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, kString, key) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		public string ToName(Atom atom, string key) {
			string retVal = atom != null ? atom.mAtom.GetItemString(Soup.mSoup, kName, key) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		public IndirectObject ToIndirectObject(Atom atom, string key) {
			int intValue = 0;
			bool value = atom != null && atom.mAtom.GetItemInt32(Soup.mSoup, kReference, key, ref intValue);
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return value ? Soup[intValue] : (IndirectObject)null;
		}
		/// <summary>
		/// Builds a key-to-value map from a dictionary atom in one native call; def is handed to
		/// ToInt32Dict unchanged.
		/// </summary>
		public Dictionary<string, int> ToInt32Dictionary(Atom atom, int def) {
			Dictionary<string, int> retVal = atom != null ? atom.mAtom.ToInt32Dict(Soup.mSoup, kNumber, def) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		public Dictionary<string, double> ToDoubleDictionary(Atom atom, double def) {
			Dictionary<string, double> retVal = atom != null ? atom.mAtom.ToDoubleDict(Soup.mSoup, kNumber, def) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		public Dictionary<string, string> ToStringDictionary(Atom atom) {
			Dictionary<string, string> retVal = atom != null ? atom.mAtom.ToStringDict(Soup.mSoup, kString) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}
		public Dictionary<string, string> ToNameDictionary(Atom atom) {
			Dictionary<string, string> retVal = atom != null ? atom.mAtom.ToStringDict(Soup.mSoup, kName) : null;
			GC.KeepAlive(Soup);
			GC.KeepAlive(atom);
			return retVal;
		}

		public bool? ToBool(Atom atom) {
			// Only a RefAtom needs the soup to be resolved; with no soup set, a RefAtom falls to
			// the else branch and is handled like any other atom.
			if (atom is WebAlvetor.ABCpdf12.Atoms.RefAtom && Soup != null) {
				int intValue = 0;
				bool value = atom.mAtom.GetInt32(Soup.mSoup, kBool, ref intValue);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return value ? (bool?)(intValue != 0) : null;
			} else {
				// An unresolved atom converts only when it is itself a BoolAtom; any other type,
				// or null, yields null.
				WebAlvetor.ABCpdf12.Atoms.BoolAtom boolAtom = atom as WebAlvetor.ABCpdf12.Atoms.BoolAtom;
				return boolAtom != null ? (bool?)boolAtom.Truth : null;
			}
		}
		public int? ToInt32(Atom atom) {
			if (atom is WebAlvetor.ABCpdf12.Atoms.RefAtom && Soup != null) {
				int intValue = 0;
				bool value = atom.mAtom.GetInt32(Soup.mSoup, kNumber, ref intValue);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return value ? (int?)intValue : null;
			} else {
				WebAlvetor.ABCpdf12.Atoms.NumAtom numAtom = atom as WebAlvetor.ABCpdf12.Atoms.NumAtom;
				return numAtom != null ? (int?)numAtom.Num : null;
			}
		}
		public double? ToDouble(Atom atom) {
			if (atom is WebAlvetor.ABCpdf12.Atoms.RefAtom && Soup != null) {
				double dblValue = 0;
				bool value = atom.mAtom.GetDouble(Soup.mSoup, kNumber, ref dblValue);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return value ? (double?)dblValue : null;
			} else {
				WebAlvetor.ABCpdf12.Atoms.NumAtom numAtom = atom as WebAlvetor.ABCpdf12.Atoms.NumAtom;
				// Reads Real rather than Num, so a fractional number keeps its fraction here,
				// while ToInt32 reads Num.
				return numAtom != null ? (double?)numAtom.Real : null;
			}
		}
		public string ToString(Atom atom) {
			if (atom is WebAlvetor.ABCpdf12.Atoms.RefAtom && Soup != null) {
				string text = atom.mAtom.GetString(Soup.mSoup, kString);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return text;
			} else {
				WebAlvetor.ABCpdf12.Atoms.StringAtom stringAtom = atom as WebAlvetor.ABCpdf12.Atoms.StringAtom;
				return stringAtom != null ? stringAtom.Text : null;
			}
		}
		public string ToName(Atom atom) {
			if (atom is WebAlvetor.ABCpdf12.Atoms.RefAtom && Soup != null) {
				string text = atom.mAtom.GetString(Soup.mSoup, kName);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return text;
			} else {
				WebAlvetor.ABCpdf12.Atoms.NameAtom nameAtom = atom as WebAlvetor.ABCpdf12.Atoms.NameAtom;
				return nameAtom != null ? nameAtom.Text : null;
			}
		}
		/// <summary>
		/// Only a reference can become an indirect object, so anything that is not a RefAtom, or
		/// any call made with no soup, returns null.
		/// </summary>
		public IndirectObject ToIndirectObject(Atom atom) {
			if (atom is WebAlvetor.ABCpdf12.Atoms.RefAtom && Soup != null) {
				int intValue = 0;
				bool value = atom.mAtom.GetInt32(Soup.mSoup, kReference, ref intValue);
				GC.KeepAlive(Soup);
				GC.KeepAlive(atom);
				return value ? Soup[intValue] : (IndirectObject)null;
			} else
				return null;
		}
	}
}
