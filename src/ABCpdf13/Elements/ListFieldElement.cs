using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// A list field is a type of choice field that shall display a scrollable list of choices. The field may contain an additional entry field that allows free text entry.
	/// </summary>
	public class ListFieldElement : FieldElement {
		/// <summary>
		/// (Required when multiple fields are selected, otherwise optional) An array of integers, sorted in ascending order, that defines the indices in the Opt array of the currently selected option or options. It is also used if more than one option is selected. In the latter case, it is sorted in ascending order by index value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryI;

		/// <summary>
		/// Creates an empty <see cref="ListFieldElement"/> object.
		/// </summary>
		public ListFieldElement() : base() {
			// List fields default to indirect objects; the relation constructor can change this
			// before Create.
			Indirect = true;
		}
		/// <summary>
		/// Creates a <see cref="ListFieldElement"/> based on a <see cref="DictAtom"/>.
		/// </summary>
		/// <param name="atom"><see cref="Atom" /> to use.</param>
		/// <param name="host"><see cref="IndirectObject" /> that will host the element.</param>
		public ListFieldElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException("Atom " + atom.GetType() + " not supported by " + GetType());
			}
		}
		/// <summary>
		/// Creates a <see cref="ListFieldElement"/> based on a <see cref="DictAtom"/> stored in the specified <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj"><see cref="IndirectObject" /> to use.</param>
		public ListFieldElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException("IndirectObject " + obj.GetType() + " not supported by " + GetType());
			}
		}
		/// <summary>
		/// Creates a <see cref="ListFieldElement"/> inside the same <see cref="IndirectObject"/> as an existing element.
		/// </summary>
		/// <param name="relation">Existing <see cref="Element" />.</param>
		/// <param name="options"><see cref="T:WebAlvetor.ABCpdf13.Elements.CreationOptions"/> to use when creating the object.</param>
		public ListFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Create uses the Indirect flag chosen above, so the option checks must stay before
			// it.
			Create(relation.Host);
		}
		/// <summary>
		/// Returns a copy of this element.
		/// </summary>
		/// <returns>A new <see cref="WebAlvetor.ABCpdf13.Elements.Element"/> initialized to the same
		/// value as the instance.</returns>
		public override object Clone() {
			return Element.Clone<ListFieldElement>(this, Indirect);
		}
		/// <exclude/>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			if (((GetNum("Ff") ?? 0) & (1 << 21)) != 0) { // MultiSelect field flag (bit position 22)
				entries.AddRange(new string[]{ 
					"I", // [array] The indices in the Opt array of the currently selected option or options.
				});
			}
		}
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch (entry) {
			case "TI": return PDFVersion.PDF10;
			case "I": return PDFVersion.PDF14;
			default: return PDFVersion.None;
			}
		}
		/// <exclude/>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("TI"); // [integer] For scrollable list boxes, the top index (the index in the Opt array of the first option visible in the list).
				// TI is read without range checks; a read failure is still caught and reported
				// below.
				var entryTI = EntryTI;

				validation.Start("I"); // [array] (Required when multiple fields are selected, otherwise optional) An array of integers, sorted in ascending order, that defines the indices in the Opt array of the currently selected option or options. It is also used if more than one option is selected. In the latter case, it is sorted in ascending order by index value.
				var entryI = EntryI;
				if (entryI != null) {
					int entryICount = entryI.Count;
					try {
						// The selection array reports through this element's context only while
						// its items are read; the finally block always detaches it.
						mEntryI.ValidationContext = ValidationContext;
						for (int entryIIndex = 0; entryIIndex < entryICount; entryIIndex++) {
							var val = entryI[entryIIndex];
						}
					} finally { mEntryI.ValidationContext = null; }
				}
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// For scrollable list boxes, the top index (the index in the Opt array of the first option visible in the list).
		/// </summary>
		public int? EntryTI {
			get {
				return GetNum("TI");
			}
			set {
				SetNum("TI", value);
			}
		}
		/// <summary>
		/// (Required when multiple fields are selected, otherwise optional) An array of integers, sorted in ascending order, that defines the indices in the Opt array of the currently selected option or options. It is also used if more than one option is selected. In the latter case, it is sorted in ascending order by index value.
		/// </summary>
		public IList<int> EntryI {
			get {
				if (mEntryI == null) mEntryI = GetAtomicArrayElement<int>("I", false, AtomicTypes.Numbers);
				return mEntryI;
			}
			set {
				// The existing cached array is passed so the setter can update it in place or
				// replace it.
				mEntryI = SetAtomicArrayElement<int>("I", AtomicTypes.Numbers, mEntryI, value);
			}
		}

		/// <summary>
		/// Clears all the element caches.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Dropping the cached array makes the next read rebuild it from the dictionary.
			mEntryI = null;
		}
	}
}
