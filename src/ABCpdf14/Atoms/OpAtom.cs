using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom representing an operator in a content stream.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing an operator in a content stream.")]
	[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
	public sealed class OpAtom : Atom, IEquatable<OpAtom> {
		internal OpAtom(NAtom inAtom) : base(inAtom) { }
		/// <summary>
		/// Create an operator atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create an operator atom.")]
		public OpAtom(string value) : base() {
			mAtom = NAtom.NewFromType(AtomType.Op);
			mAtom.set_PropString(AtomMethod.Text, 0, value);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The operator, for example "cm".
		/// </summary>
		[Category("Settings")]
		[Description("The operator, for example \"cm\".")]
		public string Text {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod.Text, 0));
			}
		}
		/// <summary>
		/// Find the operators in an array of content stream atoms. Gives the operator and its index
		/// in the array for each operator named in the list (every operator when the list is null).
		/// </summary>
		[Category("Settings")]
		[Description("Find the operators in an array of content stream atoms.")]
		public static IList<Tuple<string, int>> Find(ArrayAtom array, params string[] operators) {
			string s = array.mAtom.get_NamedString(AtomMethod.OpAtoms, operators == null ? null : string.Join(",", operators));
			GC.KeepAlive(array);
			var result = new List<Tuple<string, int>>();
			for (int i = 0; i < s.Length; ) {
				// The result is a list of "index,operator" pairs joined by commas.
				int j = s.IndexOf(',', i);
				int k = s.IndexOf(',', j + 1);
				if (k < 0) k = s.Length;
				int index = int.Parse(s.Substring(i, j - i), CultureInfo.InvariantCulture);
				result.Add(new Tuple<string, int>(s.Substring(j + 1, k - (j + 1)), index));
				i = k < s.Length ? k + 1 : k;
			}
			return result;
		}
		/// <summary>
		/// The operands of the operator at the index: the atoms between the previous operator and it.
		/// </summary>
		[Category("Settings")]
		[Description("The operands of the operator at the index.")]
		public static Atom[] GetParameters(ArrayAtom array, int index) {
			int start = index;
			while (start > 0 && !(array[start - 1] is OpAtom))
				start--;
			Atom[] result = new Atom[index - start];
			for (int i = start; i < index; i++)
				result[i - start] = array[i];
			return result;
		}
		/// <summary>
		/// The first operand of the operator at the index, or null if it has none.
		/// </summary>
		[Category("Settings")]
		[Description("The first operand of the operator at the index, or null if it has none.")]
		public static Atom GetParameter(ArrayAtom array, int index) {
			Atom[] parameters = GetParameters(array, index);
			return parameters.Length > 0 ? parameters[0] : null;
		}
		/// <summary>
		/// Test whether the two OpAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two OpAtoms are the same.")]
		public bool Equals(OpAtom other) {
			return base.Equals(other);
		}
	}
}
