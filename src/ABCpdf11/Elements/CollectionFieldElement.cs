using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Typed view of one field in a collection schema; all its entries are simple values, so
	/// nothing is cached.
	/// </summary>
	public class CollectionFieldElement : Element {
		public CollectionFieldElement() : base() { }
		public CollectionFieldElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public CollectionFieldElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		public CollectionFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
		/// <summary>
		/// Subtype and N are listed as required; the type entry is not added here.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] {am.bkh(-420772616)	,
am.bkh(-420743424)
			});
		}
		#region Entries

		/// <summary>
		/// Required. Specifies the type of dictionary that is being represented. It shall be CollectionField.
		/// </summary>
		public string EntryType { 
			get { return GetName(am.bkh(-420760090)); } 
			set { SetName(am.bkh(-420760090), value); } 
		}
		/// <summary>
		/// Required. Specifies the type of field that the CI refers to (see Table 28)
		/// </summary>
		public string EntrySubtype { 
			get { return GetName(am.bkh(-420772616)); } 
			set { SetName(am.bkh(-420772616), value); } 
		}
		/// <summary>
		/// Required. A human-readable name for the field in the user interface.
		/// </summary>
		public string EntryN { 
			get { return GetString(am.bkh(-420743424)); } 
			set { SetString(am.bkh(-420743424), value); } 
		}
		/// <summary>
		/// Optional. A sequential non-negative, 0 based number specifying the order that the field should appear in the navigator UI.
		/// </summary>
		public int? EntryO { 
			get { return GetNum(am.bkh(-420747089)); } 
			set { SetNum(am.bkh(-420747089), value); } 
		}
		/// <summary>
		/// Optional. If true, then the field should be visible to the user in the navigator. If false, then the value of that field is only programmatically visible.
		/// </summary>
		public bool? EntryV { 
			get { return GetBool(am.bkh(-420746856)); } 
			set { SetBool(am.bkh(-420746856), value); } 
		}
		/// <summary>
		/// Optional. If true, then the field should be editable in the navigator by the user. The Subtype of the field may itself provide additional constraints.
		/// </summary>
		public bool? EntryE { 
			get { return GetBool(am.bkh(-420743893)); } 
			set { SetBool(am.bkh(-420743893), value); } 
		}
		#endregion
		#region Validation
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// Required. Specifies the type of dictionary that is being represented. It shall be CollectionField.
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				if (entryType != am.bkh(-420745432) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				// Required. Specifies the type of field that the CI refers to (see Table 28)
				validation.Start(am.bkh(-420772616));
				string entrySubtype = EntrySubtype;
				// A missing subtype is reported as missing, never as incorrect, because the value
				// check below runs only when present.
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();
				if (entrySubtype != null) {
					bool knownSubtype;
					// Length and first letter select the candidate before any full compare; a
					// one-letter subtype is valid only as D, F, N or S.
					switch (entrySubtype.Length) {
						case 1:
							char first = entrySubtype[0];
							knownSubtype = first == 'D' || first == 'F' || first == 'N' || first == 'S';
							break;
						case 4:
							switch (entrySubtype[0]) {
								case 'D':
									knownSubtype = entrySubtype == am.bkh(-420745454);
									break;
								case 'S':
									knownSubtype = entrySubtype == am.bkh(-420745463);
									break;
								// Four-letter values beginning with another letter cannot match,
								// so they count as unknown without a string compare.
								default:
									knownSubtype = false;
									break;
							}
							break;
						case 7:
							knownSubtype = entrySubtype == am.bkh(-420745468);
							break;
						case 12:
							knownSubtype = entrySubtype == am.bkh(-420745354);
							break;
						case 14:
							knownSubtype = entrySubtype == am.bkh(-420745371);
							break;
						// Lengths other than 1, 4, 7, 12 and 14 are always unknown.
						default:
							knownSubtype = false;
							break;
					}
					if (!knownSubtype) validation.ReportIncorrectEntryValue(entrySubtype);
				}
				// Required. A human-readable name for the field in the user interface.
				validation.Start(am.bkh(-420743424));
				var entryN = EntryN;
				if (entryN == null) validation.ReportMissingRequiredEntry();
				// Optional. A sequential non-negative, 0 based number specifying the order that the field should appear in the navigator UI.
				validation.Start(am.bkh(-420747089));
				// O, V and E are only read, so an entry of the wrong type shows up through the
				// exception handler; no range check applies to O.
				var entryO = EntryO;
				// Optional. If true, then the field should be visible to the user in the navigator. If false, then the value of that field is only programmatically visible.
				validation.Start(am.bkh(-420746856));
				var entryV = EntryV;
				// Optional. If true, then the field should be editable in the navigator by the user. The Subtype of the field may itself provide additional constraints.
				validation.Start(am.bkh(-420743893));
				var entryE = EntryE;
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;
			// Every key this class knows needs PDF 1.0; unknown keys return the base result.
			if (entry == am.bkh(-420760090)
				|| entry == am.bkh(-420772616)
				|| entry == am.bkh(-420743424)
				|| entry == am.bkh(-420747089)
				|| entry == am.bkh(-420746856)
				|| entry == am.bkh(-420743893)) return PDFVersion.PDF10;
			return v;
		}
		/// <summary>
		/// No cached members exist here, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
