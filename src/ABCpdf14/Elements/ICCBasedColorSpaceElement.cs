/*
 * Describes an ICC-based colour space whose profile stream sits at index 1 of the colour space
 * array rather than under a dictionary key. Validation walks from this element into the profile
 * stream, and version queries raise any PDF 1.0 answer to PDF 1.3.
 */
namespace WebAlvetor.ABCpdf14.Elements {
	using System;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;


	public class ICCBasedColorSpaceElement : ColorSpaceElement {

	#region ** constructor: ICCBasedColorSpaceElement()
		public ICCBasedColorSpaceElement() : base(){ }
	#endregion

	#region ** constructor: ICCBasedColorSpaceElement(atom, host)
		public ICCBasedColorSpaceElement(Atom atom, IndirectObject host) : this() {
			// A failed Assign leaves the object unusable, so construction fails instead of
			// returning a half-bound element.
			if(!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)/*"atom"*/);
		}
	#endregion

	#region ** constructor: ICCBasedColorSpaceElement(obj)
		public ICCBasedColorSpaceElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)/*"obj"*/);
		}
	#endregion

	#region ** constructor: ICCBasedColorSpaceElement(relation, options)
		public ICCBasedColorSpaceElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this() {
			// With Default, neither branch runs and Indirect keeps the value set by the base
			// constructor.
			if(options == Element.CreationOptions.Indirect) Indirect = true;
			if(options == Element.CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
	#endregion


	#region ** method: GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry); if(version != PDFVersion.PDF10) return version;
			// Any entry the base class rates as PDF10 is reported as PDF13. For example, base
			// PDF10 gives PDF13, while base PDF15 was already returned unchanged above.
			return PDFVersion.PDF13;
		}
	#endregion

	#region ** method: Validate
		/// <summary>
		/// Validates (checks PDF standard compliance of) the element and its entries.
		/// </summary>
		/// <param name="validation">Shared validation state that records the problems found.</param>

		public override void Validate(Validation validation) {
			// Returning here still runs the finally block, so Finish is always paired with Start.
			try { if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation; //add context wrappers

				validation.Start(am.bkh(-420746503)/*"Attributes"*/); {
					ICCProfileStreamElement value = EntryAttributes;
				    // A missing profile is reported rather than thrown, so validation carries on
				    // to Finish.
				    if(value == null) validation.ReportMissingRequiredEntry();
					if(value != null) value.Validate(validation);
				}

			} catch(Exception e) { validation.ReportException(this, e);
			} finally { ValidationContext = null; validation.Finish(this);}
		}
	#endregion




	#region ** property: EntryAttributes
		/// <summary>
		/// (Required) 
		/// <para>A stream containing the ICC profile for the device whose colour space is being specified.</para>
		/// </summary>
		public ICCProfileStreamElement EntryAttributes {
			 // Slot 1 follows the colour space family name at slot 0.
			 get { return GetElement<ICCProfileStreamElement>(1, true, null);	}
			 set { SetElement<ICCProfileStreamElement>(1, true, null, value);	}
		}
	#endregion

	}
}
