/*
 * Holds an Atom and an IndirectObject together in one pair of settable properties, so both can be
 * passed or returned as one value.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations {

	public class AtomAndObject {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Atom _atom;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject _obj;

		public AtomAndObject(Atom atom, IndirectObject obj) {
			this.Atom = atom;
			this.Object = obj;
		}

		/// <summary>
		/// Both members start as null.
		/// </summary>
		public AtomAndObject() : this(null, null) { }

		public Atom Atom {
			get {
				return _atom;
			}
			set {
				this._atom = value;
			}
		}

		public IndirectObject Object {
			get {
				return _obj;
			}
			set {
				this._obj = value;
			}
		}
	}
}
