using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

	// ComboFieldElement
	//
	// A combo box field.
	public class ComboFieldElement : FieldElement {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryI;
		public ComboFieldElement() {
			// The element defaults to indirect. The relation constructor can still override this,
			// because its options are applied after this constructor has run.
			Indirect = true; 
		}
		public ComboFieldElement(Atom atom, IndirectObject host) : this() {

			if (!Assign(atom, host))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public ComboFieldElement(IndirectObject obj) : this() {

			if (!Assign(obj))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public ComboFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host); 

		}
		public override Object Clone() {
			return (ComboFieldElement) Element.Clone(this, Indirect);
		}
		
		/// <summary>
		/// I is added to the base field's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] {
				"I",
			});
		}
		public override PDFVersion GetEntryVersion(String entry) {
			var result = base.GetEntryVersion(entry);
			if (result != 0)
				return result;
			switch (entry) {
				case "TI":
				result = PDFVersion.PDF10;
				break;
				case "I":
				result = PDFVersion.PDF14;
				break;
				default: break;
			}
			return result;
		}

		// Validates element instance.
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("TI");
				// TI is only read, so just a failure while reading it is reported, through the
				// catch block.
				var v0 = EntryTI;

				validation.Start("I");
				// Although EntryI is listed as required, a missing one is not reported here, and
				// only existing items are read to surface conversion errors.
				var v1 = EntryI;
				if (v1 != null) {
					var l = v1.Count;
					try {
						// mEntryI is non-null here because reading EntryI filled it. The context
						// is removed in finally even if an item read throws.
						mEntryI.ValidationContext = ValidationContext;
						for (var i = 0; i < l; i++) {
							var t4 = v1[i];
						}
					} finally {
						mEntryI.ValidationContext = null;
					}
				}
			} catch (System.Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// TI
		//
		// Entry type is integer.
		public Int32? EntryTI {
			get { return GetNum("TI"); }
			set { SetNum("TI", value); }
		}

		// I
		//
		// Entry type is array of integer.
		public IList<int> EntryI {
			get {
				if (mEntryI == null) {
					// The list is built on first read and reused until the setter or ClearCache
					// replaces it.
					mEntryI = GetAtomicArrayElement<int>("I", false, AtomicTypes.Numbers);
				}
				return mEntryI;
			}
			// The setter passes the current cache and keeps the element that SetAtomicArrayElement
			// returns.
			set { mEntryI = SetAtomicArrayElement<int>("I", AtomicTypes.Numbers, mEntryI, value); }
		}
		public override void ClearCache() {
			base.ClearCache();
			mEntryI = null;
		}

	}//ComboFieldElement

}
