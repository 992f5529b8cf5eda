using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom representing a boolean value.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a boolean value.")]
	[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
	public sealed class BoolAtom : Atom, IEquatable<BoolAtom>, IComparable<BoolAtom> {
		internal BoolAtom(NAtom inAtom) : base(inAtom) { }
		/// <summary>
		/// Create a boolean atom with the value false.
		/// </summary>
		[Category("Settings")]
		[Description("Create a boolean atom with the value false.")]
		public BoolAtom() : base() {
			mAtom = NAtom.NewFromType(AtomType.Bool);
		}
		/// <summary>
		/// Create a boolean atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a boolean atom.")]
		public BoolAtom(bool value) : base() {
			mAtom = NAtom.NewFromType(AtomType.Bool);
			mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The value of the atom.
		/// </summary>
		[Category("Settings")]
		[Description("The value of the atom.")]
		public bool Truth {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.BoolValue, 0) != 0);
			}
			set {
				mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Test whether the two BoolAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two BoolAtoms are the same.")]
		public bool Equals(BoolAtom other) {
			return base.Equals(other);
		}
		public int CompareTo(BoolAtom other) {
			return base.CompareTo(other);
		}
	}
}
