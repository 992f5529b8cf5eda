using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Typed view of a collection item dictionary; any extra keys are allowed since they carry the
	/// item's field values.
	/// </summary>
	public class CollectionItemElement : Element {
		public CollectionItemElement() : base() {
			// New items default to indirect, though the Direct creation option still overrides
			// this afterwards.
			Indirect = true;
			AnyEntryOK = true;
		}

		public CollectionItemElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public CollectionItemElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		public CollectionItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone(this, Indirect);
		}
		#region Entries

		/// <summary>
		/// Required (should be an indirect reference—see 7.3.10, "Indirect objects"). Specifies the type of dictionary that is being represented. It shall be CollectionItem.
		/// </summary>
		public string EntryType { 
			get { return GetName(am.bkh(-420760090)); } 
			set { SetName(am.bkh(-420760090), value); } 
		}
		#endregion
		#region Validation
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Required (should be an indirect reference—see 7.3.10, "Indirect objects"). Specifies the type of dictionary that is being represented. It shall be CollectionItem.
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				// Only the type name is checked; a missing type is not reported, and the other
				// keys are not validated here.
				if (entryType != am.bkh(-420745394) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;
			// Only the type key has a version here; field keys fall back to the base result.
			if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
			return v;
		}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
