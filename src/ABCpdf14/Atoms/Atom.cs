using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// A PDF object: the base class of every atom type.
	/// </summary>
	[Category("Component")]
	[Description("A PDF object: the base class of every atom type.")]
	[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
	public abstract class Atom : IDisposable, IEquatable<Atom>, IComparable<Atom>, INPtrCapsule<NAtom> {
		/// <summary>
		/// Names of members that are looked up by name.
		/// </summary>
		internal static class Names {
			/// <summary>The name of the non-public property giving the address of the native atom.</summary>
			public const string Unwrapped = nameof(Atom.Unwrapped);
		}

		/// <summary>
		/// The native atom.
		/// </summary>
		internal NAtom mAtom;

		/// <summary>
		/// Create an atom; the derived class sets the native atom.
		/// </summary>
		protected Atom() { }

		/// <summary>
		/// Wraps an existing native atom.
		/// </summary>
		internal Atom(NAtom inAtom) {
			mAtom = inAtom;
		}

		NAtom INPtrCapsule<NAtom>.NPtr { get { return mAtom; } }

		/// <summary>
		/// The address of the native atom.
		/// </summary>
		internal IntPtr Unwrapped {
			get { return XUtils.KeepAlive(this, mAtom.P); }
		}

		/// <summary>
		/// The type of the PDF object.
		/// </summary>
		internal AtomType Type {
			get { return XUtils.KeepAlive(this, mAtom.Type); }
		}

		/// <summary>
		/// Creates the atom of the right class for a native atom.
		/// </summary>
		internal static Atom CreateFromIntPtr(NAtom atom) {
			return CreateFromIntPtr(atom, false, false);
		}

		/// <summary>
		/// Creates the atom of the right class for a native atom. In a content stream an operator
		/// becomes an OpAtom; so does it anywhere else.
		/// </summary>
		internal static Atom CreateFromIntPtr(NAtom atom, bool isContentStream, bool opsAsOps) {
			if (atom.IsNull) return null;
			switch (atom.Type) {
				case AtomType.Bool: return new BoolAtom(atom);
				case AtomType.Num: return new NumAtom(atom);
				case AtomType.String: return new StringAtom(atom);
				case AtomType.Name: return new NameAtom(atom);
				case AtomType.Array: return new ArrayAtom(atom);
				case AtomType.Dict: return new DictAtom(atom);
				case AtomType.Ref: return new RefAtom(atom);
				case AtomType.Op: return new OpAtom(atom);
				default: return new NullAtom(atom);
			}
		}

		/// <summary>
		/// Create an atom from a string in PDF syntax. Returns null if the string is empty or is not
		/// valid PDF syntax.
		/// </summary>
		[Category("Settings")]
		[Description("Create an atom from a string in PDF syntax.")]
		public static Atom FromString(string value) {
			if (string.IsNullOrEmpty(value)) return null;
			return CreateFromIntPtr(NAtom.NewFromString(value), false, false);
		}

		/// <summary>
		/// The atom to put into a container: this atom when it stands alone, otherwise a copy.
		/// </summary>
		internal Atom GetInsertable() {
			if (mAtom.PropInt32(AtomMethod.Detached) != 0) return this;
			return Clone();
		}

		/// <summary>
		/// Get an entry from a dictionary atom. Returns null if the atom is not a dictionary or has no such entry.
		/// </summary>
		[Category("Settings")]
		[Description("Get an entry from a dictionary atom.")]
		public static Atom GetItem(Atom atom, string key) {
			DictAtom dict = atom as DictAtom;
			return dict != null ? dict[key] : null;
		}

		/// <summary>
		/// Get an item from an array atom. Returns null if the atom is not an array or the index is out of range.
		/// </summary>
		[Category("Settings")]
		[Description("Get an item from an array atom.")]
		public static Atom GetItem(Atom atom, int index) {
			ArrayAtom array = atom as ArrayAtom;
			if (array == null || index < 0 || index >= array.Count) return null;
			return array[index];
		}

		/// <summary>
		/// Get an entry from this atom if it is a dictionary. Returns null otherwise or if it has no such entry.
		/// </summary>
		[Category("Settings")]
		[Description("Get an entry from this atom if it is a dictionary.")]
		public Atom GetItem(string key) {
			return GetItem(this, key);
		}

		/// <summary>
		/// Set an entry in this atom if it is a dictionary. Returns the atom the entry now holds.
		/// </summary>
		[Category("Settings")]
		[Description("Set an entry in this atom if it is a dictionary.")]
		public Atom SetItem(string key, Atom value) {
			return SetItem(this, key, value);
		}

		/// <summary>
		/// Remove an entry from this atom if it is a dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Remove an entry from this atom if it is a dictionary.")]
		public void RemoveItem(string key) {
			RemoveItem(this, key);
		}

		/// <summary>
		/// Set an entry in a dictionary atom. Returns the atom the entry now holds: the value itself
		/// when it stood alone, otherwise its copy. Does nothing and returns null if the atom is not
		/// a dictionary; a null value removes the entry.
		/// </summary>
		[Category("Settings")]
		[Description("Set an entry in a dictionary atom. Returns the atom the entry now holds.")]
		public static Atom SetItem(Atom atom, string key, Atom value) {
			DictAtom dict = atom as DictAtom;
			if (dict == null) return null;
			dict[key] = value;
			if (value == null) return null;
			return value.mAtom.PropInt32(AtomMethod.Detached) == 0 && NAtom.NativeSame(dict.mAtom.get_NamedAtom(AtomMethod.Value, key), value.mAtom) ? value : dict[key];
		}

		/// <summary>
		/// Remove an entry from a dictionary atom. Does nothing if the atom is not a dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Remove an entry from a dictionary atom.")]
		public static void RemoveItem(Atom atom, string key) {
			DictAtom dict = atom as DictAtom;
			if (dict != null) dict.Remove(key);
		}

		/// <summary>
		/// The text of a name atom, or null if the atom is not a name.
		/// </summary>
		[Category("Settings")]
		[Description("The text of a name atom, or null if the atom is not a name.")]
		public static string GetName(Atom atom) {
			NameAtom name = atom as NameAtom;
			return name != null ? name.Text : null;
		}

		/// <summary>
		/// The text of a string atom, or null if the atom is not a string.
		/// </summary>
		[Category("Settings")]
		[Description("The text of a string atom, or null if the atom is not a string.")]
		public static string GetText(Atom atom) {
			if (atom == null || atom.mAtom.Type != AtomType.String) return null;
			return XUtils.KeepAlive(atom, atom.mAtom.get_PropString(AtomMethod.Text, 0));
		}

		/// <summary>
		/// The integer value of a number atom, or zero if the atom is not a number.
		/// </summary>
		[Category("Settings")]
		[Description("The integer value of a number atom, or zero if the atom is not a number.")]
		public static int GetInt(Atom atom) {
			NumAtom num = atom as NumAtom;
			return num != null ? num.Num : 0;
		}

		/// <summary>
		/// The value of a number atom, or zero if the atom is not a number.
		/// </summary>
		[Category("Settings")]
		[Description("The value of a number atom, or zero if the atom is not a number.")]
		public static double GetDouble(Atom atom) {
			NumAtom num = atom as NumAtom;
			return num != null ? num.Real : 0;
		}

		/// <summary>
		/// A deep copy of the atom, standing alone.
		/// </summary>
		[Category("Settings")]
		[Description("A deep copy of the atom, standing alone.")]
		public Atom Clone() {
			NAtom copy = mAtom.PropAtom(AtomMethod.Copy, 0);
			GC.KeepAlive(this);
			return CreateFromIntPtr(copy, false, false);
		}

		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		[Category("Settings")]
		[Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString() {
			return ToString(null);
		}

		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		[Category("Settings")]
		[Description("The string representation of the Atom as it would appear in a PDF.")]
		public virtual string ToString(string format) {
			return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, 0));
		}

		/// <summary>
		/// Test whether the two atoms hold the same PDF object.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two atoms hold the same PDF object.")]
		public bool Equals(Atom other) {
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(other, this)) return true;
			bool same = NAtom.ValueEquals(mAtom, other.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return same;
		}

		public override bool Equals(object obj) {
			return Equals(obj as Atom);
		}

		public override int GetHashCode() {
			return XUtils.KeepAlive(this, mAtom.PropInt32(AtomMethod.ValueHash));
		}

		/// <summary>
		/// Compare two atoms: by type first, then by value.
		/// </summary>
		public int CompareTo(Atom other) {
			if (ReferenceEquals(other, null)) return 1;
			int result = NAtom.Compare(mAtom, other.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}

		/// <summary>
		/// Release the atom.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if (!mAtom.IsNull && mAtom.PropInt32(AtomMethod.Detached) != 0) {
				mAtom.Delete();
			}
		}
	}
}
