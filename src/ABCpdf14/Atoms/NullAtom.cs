using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom representing the PDF null object.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing the PDF null object.")]
	[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
	public sealed class NullAtom : Atom, IEquatable<NullAtom> {
		internal NullAtom(NAtom inAtom) : base(inAtom) { }
		/// <summary>
		/// Create a null atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a null atom.")]
		public NullAtom() : base() {
			mAtom = NAtom.NewFromType(AtomType.Null);
		}
		/// <summary>
		/// Test whether the two NullAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two NullAtoms are the same.")]
		public bool Equals(NullAtom other) {
			return base.Equals(other);
		}
	}
}
