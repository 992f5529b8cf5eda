using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// MatrixElement can hold a six-element array that shall represent a matrix H.
	/// As defined in 8.3.3 Common Transformations, 10.3.4 Extended Pattern Matrix.
	/// </summary>
	public class MatrixElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mLST;

		/// <summary>
		/// Create empty MatrixElement.
		/// </summary>
		public MatrixElement() { }

		/// <summary>
		/// Create MatrixElement by wrapping atom.
		/// </summary>
		/// <param name="atom">the atom to wrap</param>
		/// <param name="host">the host</param>
		public MatrixElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				 throw new ArgumentException(S.TO_WRAPPER_ELEMENT);
			}
		}

		/// <summary>
		/// Create MatrixElement with an IndirectObject wrapper.
		/// "ArrayElement" is the default entry name.
		/// </summary>
		/// <param name="obj">the object</param>
		public MatrixElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				 throw new ArgumentException(S.TO_ELEMENT_WRAPPER_INDIRECT);
			}
		}

		/// <summary>
		/// Create MatrixElement. 
		/// "ArrayElement" is the default entry name.
		/// </summary>
		/// <param name="relation">dictionary to create in</param>
		/// <param name="options">creation options</param>
		public MatrixElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <inheritdoc/>
		protected override void Create(IndirectObject host) {
			// A matrix is an array, so creation assigns an empty ArrayAtom instead of the
			// dictionary used by other elements.
			Assign(new ArrayAtom(), host);
		}

		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Only array atoms are accepted, matching the list view exposed by Elements.
			return (base.Assign(atom, host) && (Atom as ArrayAtom) != null);
		}

		/// <inheritdoc/>
		public override void ClearCache() {
			base.ClearCache();
			mLST = null;
		}

		/// <summary>
		/// Checks the element for compliance with PDF standards.
		/// </summary>
		/// <param name="validation">where validation info is recorded</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(S.H);
				IList<double> vH = Elements;
				if (vH == null) {
					validation.ReportMissingRequiredEntry();
				}
				else if (vH.Count != 6) {
					validation.ReportIncorrectNumberOfEntries(6, vH.Count);
				}

			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
		  ValidationContext = null;
		  validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets a list containing the items of the array element.
		/// </summary>
		public IList<double> Elements {
			get {
				if (mLST == null) {
					// The list view is created once per assigned atom, so edits through it change
					// the underlying array directly.
					mLST = new AtomicArrayElement<double>(Atom, Host);

					if (mLST != null) {
						mLST.AtomicTypes = AtomicTypes.Numbers;
					}
				}
				return mLST;
			}
			set {
				if (mLST == null) {
					// Reading Elements forces the list view to exist before it is replaced.
					var elements = this.Elements;
				}
				if (mLST == null) {
					return;
				}

				// Setting replaces every item: the array is cleared first, and a null value leaves
				// it empty.
				mLST.Clear();

				if (value != null) {
					foreach (var y in value) {
						mLST.Add(y);
					}
				}

			}
		}
	}
}
