using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom representing a PDF name.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a PDF name.")]
	[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
	public sealed class NameAtom : Atom, IEquatable<NameAtom>, IComparable<NameAtom> {
		internal NameAtom(NAtom inAtom) : base(inAtom) { }
		/// <summary>
		/// Create a name atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a name atom.")]
		public NameAtom() : base() {
			mAtom = NAtom.NewFromType(AtomType.Name);
		}
		/// <summary>
		/// Create a name atom from the text of the name (without the leading slash).
		/// </summary>
		[Category("Settings")]
		[Description("Create a name atom from the text of the name (without the leading slash).")]
		public NameAtom(string value) : base() {
			mAtom = NAtom.NewFromType(AtomType.Name);
			mAtom.set_PropString(AtomMethod.Name, 0, value);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The text of the name, without the leading slash.
		/// </summary>
		[Category("Settings")]
		[Description("The text of the name, without the leading slash.")]
		public string Text {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Name, 0));
			}
			set {
				mAtom.set_PropString(AtomMethod.Name, 0, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Encode the text of a name as it appears in a PDF after the slash, with characters that
		/// cannot stand in a name written as #xx.
		/// </summary>
		[Category("Settings")]
		[Description("Encode the text of a name as it appears in a PDF after the slash.")]
		public static string Encode(string text) {
			return NAtomWriter.EncodeName(text);
		}
		/// <summary>
		/// Test whether the two NameAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two NameAtoms are the same.")]
		public bool Equals(NameAtom other) {
			return base.Equals(other);
		}
		public int CompareTo(NameAtom other) {
			return base.CompareTo(other);
		}
	}
}
