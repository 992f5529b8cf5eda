namespace WebAlvetor.ABCpdf14.Elements {
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;


	/// <summary>
	/// Typed view of a halftone dictionary; the wrapped atom must be a dictionary, and HalftoneType
	/// is required.
	/// </summary>
	public class HalftoneElement : Element {

	#region ** constructor: HalftoneElement()
		public HalftoneElement() : base(){ }
	#endregion

	#region ** constructor: HalftoneElement(atom, host)
		public HalftoneElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)/*"atom"*/);
		}
	#endregion

	#region ** constructor: HalftoneElement(obj)
		public HalftoneElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)/*"obj"*/);
		}
	#endregion

	#region ** constructor: HalftoneElement(relation, options)
		public HalftoneElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this() {
			if(options == Element.CreationOptions.Indirect) Indirect = true;
			if(options == Element.CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
	#endregion

	#region ** method: Assign
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
	#endregion

	#region ** method: Clone
		public override object Clone() {
			return Element.Clone<HalftoneElement>(this, Indirect);
		}
	#endregion




	#region ** method: GetRequiredEntries
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries); entries.AddRange(
				new string[] {am.bkh(-420793130)/*"HalftoneType"*/
		});}
	#endregion

	#region ** method: GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry) {
			// The base version wins unless it is PDF10, in which case Type and HalftoneType stay
			// at PDF10.
			PDFVersion version = base.GetEntryVersion(entry); if(version != PDFVersion.PDF10) return version;
			if(entry == am.bkh(-420760090)/*"Type"*/
			||entry == am.bkh(-420793130)/*"HalftoneType"*/
			) version = PDFVersion.PDF10;
			return version;
		}
	#endregion

	#region ** method: Validate
		/// <summary>
		/// Validates (checks PDF standard compliance of) the element and its entries.
		/// </summary>
		/// <param name="validation">Shared validation state that records the problems found.</param>

		public override void Validate(Validation validation) {
			try { if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation; //add context wrappers

				validation.Start(am.bkh(-420760090)/*"Type"*/); {
				    string type = EntryType;
				    // A missing Type is allowed; only a present value other than Halftone is
				    // reported.
				    if(type != am.bkh(-420794943)/*"Halftone"*/ && type != null) validation.ReportIncorrectEntryValue(type);
				} validation.Start(am.bkh(-420793130)/*"HalftoneType"*/); {
				    // Only presence is checked; the number itself is not range-checked here.
				    if(EntryHalftoneType  == null) validation.ReportMissingRequiredEntry();
				}

			} catch(Exception e) { validation.ReportException(this, e);
			} finally { ValidationContext = null; validation.Finish(this);}
		}
	#endregion




	#region ** property: EntryType
		/// <summary>
		/// (Optional) 
		/// <para>The type of PDF object that this dictionary describes; must be Halftone for a halftone dictionary.</para>
		/// </summary>
		public string EntryType {
			 get { return GetName(am.bkh(-420760090)/*"Type"*/);	}
			 set { SetName(am.bkh(-420760090)/*"Type"*/, value);	}
		}
	#endregion

	#region ** property: EntryHalftoneType
		/// <summary>
		/// (Required) 
		/// <para>The halftone type (see Table 1.31 for details).</para>
		/// </summary>
		public int? EntryHalftoneType {
			 get { return GetNum(am.bkh(-420793130)/*"HalftoneType"*/);	}
			 set { SetNum(am.bkh(-420793130)/*"HalftoneType"*/, value);	}
		}
	#endregion

	#region ** method: ClearCache
		/// <summary>
		/// Clears any cached entry values so that values read afterwards are up to date if the underlying
		/// dictionary is changed outside the Element class implementation.
		/// </summary>

		public override void ClearCache() { base.ClearCache();
		}
	#endregion
    }
}
