using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom representing an integer or real number.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing an integer or real number.")]
	[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
	public sealed class NumAtom : Atom, IEquatable<NumAtom>, IComparable<NumAtom> {
		internal NumAtom(NAtom inAtom) : base(inAtom) { }
		/// <summary>
		/// Create a number atom with the value zero.
		/// </summary>
		[Category("Settings")]
		[Description("Create a number atom with the value zero.")]
		public NumAtom() : base() {
			mAtom = NAtom.NewFromType(AtomType.Num);
		}
		/// <summary>
		/// Create an integer number atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create an integer number atom.")]
		public NumAtom(int value) : base() {
			mAtom = NAtom.NewFromType(AtomType.Num);
			mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Create a real number atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a real number atom.")]
		public NumAtom(double value) : base() {
			mAtom = NAtom.NewFromType(AtomType.Num);
			mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The value as an integer; a real number is rounded to the nearest integer.
		/// </summary>
		[Category("Settings")]
		[Description("The value as an integer; a real number is rounded to the nearest integer.")]
		public int Num {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.IntValue, 0));
			}
			set {
				mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The value as a real number.
		/// </summary>
		[Category("Settings")]
		[Description("The value as a real number.")]
		public double Real {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropDouble(AtomMethod.DblValue, 0));
			}
			set {
				mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Whether the value is an integer.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the value is an integer.")]
		public bool IsInt {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.IsInt, 0) != 0);
			}
		}
		/// <summary>
		/// Encode a number as it appears in a PDF: an integer, or a real number with at most six
		/// decimal places and no exponent.
		/// </summary>
		[Category("Settings")]
		[Description("Encode a number as it appears in a PDF.")]
		public static string Encode(double value) {
			return NAtomWriter.FormatNumber(value);
		}
		/// <summary>
		/// Test whether the two NumAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two NumAtoms are the same.")]
		public bool Equals(NumAtom other) {
			return base.Equals(other);
		}
		public int CompareTo(NumAtom other) {
			return base.CompareTo(other);
		}
	}
}
