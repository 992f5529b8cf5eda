/*
 * Wraps a PDF 2.0 artifact attribute dictionary and exposes its Type, BBox and Subtype entries. It
 * adds O to the base class's required entries and gives a minimum PDF version for its own entries.
 * Validate checks O, Type and Subtype against fixed sets of allowed names and hands BBox to the
 * rectangle's own validation. The BBox wrapper is kept in a field that ClearCache empties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements {
	public class ArtifactAttributesElement : AttributesElement {//per new PDF 2.0 spec

		//inner
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;

		//constructor
		public ArtifactAttributesElement() {
		}
		public ArtifactAttributesElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this() {
			if(!Assign(atom, host))
				throw new System.ArgumentException(WebAlvetor.ABCpdf11.Objects.ErrorMessage.AtomWrongType);
		}
		public ArtifactAttributesElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this() {
			if(!Assign(obj))
				throw new System.ArgumentException(WebAlvetor.ABCpdf11.Objects.ErrorMessage.ObjectRequired);
		}
		/// <summary>
		/// The new dictionary is created on the host of the relation element.
		/// </summary>
		public ArtifactAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			//set creation option
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;

			//alloc dictionary
			Create(relation.Host);
		}

		//public
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}
		/// <summary>
		/// Base entries come first, then O is added as required.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				Names.O
			});
		}
		//per new documented implementation limits
		public override PDFVersion GetEntryVersion(string entry) {
			//check base
			PDFVersion minVersion = base.GetEntryVersion(entry);
			// A base result other than PDF10 wins; otherwise Type, BBox and Subtype report PDF20,
			// so asking for Type returns PDF20 when the base says PDF10.
			if(minVersion != PDFVersion.PDF10)
				return minVersion;

			//test
			if(entry == Names.O)
				minVersion = PDFVersion.PDF10;
			else if(entry == Names.Type)
				minVersion = PDFVersion.PDF20;
			else if(entry == Names.BBox)
				minVersion = PDFVersion.PDF20;
			else if(entry == Names.Subtype)
				minVersion = PDFVersion.PDF20;
			return minVersion;
		}
		//validation
		public override void Validate(Validation validation) {
			// The finally block clears ValidationContext and calls Finish even when Start returns
			// false and the method returns early.
			try {
				//start
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				// Set after base validation so the context is active while this class's own
				// entries are checked.
				ValidationContext = validation;

				//O
				validation.Start(Names.O);
				string O = this.EntryO;
				// A missing O is reported as a missing required entry; any other value outside the
				// allowed names is reported as incorrect.
				if(O == null)
					validation.ReportMissingRequiredEntry();
				else if((O != Names.Pagination) &&
					(O != Names.Layout) &&
					(O != Names.Page) &&
					(O != Names.Inline) &&
					(O != Names.Background) &&
					(O != null))
					validation.ReportIncorrectEntryValue(O);

				//Type
				validation.Start(Names.Type);
				string Type = this.EntryType;
				// Type is optional: null passes, and any other value must be one of the listed
				// names.
				if((Type != am.bkh(-420747011)) &&
					(Type != Names.Footer) &&
					(Type != Names.Header) &&
					(Type != Names.Pagination) &&
					(Type != Names.Watermark) &&
					(Type != null))
					validation.ReportIncorrectEntryValue(Type);

				//BBox
				validation.Start(Names.BBox);
				var bbox = this.EntryBBox;
				// BBox is optional and is validated only when present.
				if(bbox != null)
					bbox.Validate(validation);

				//Subtype
				validation.Start(Names.Subtype);
				string Subtype = this.EntrySubtype;
				// Subtype, when present, must be Image.
				if((Subtype != Names.Image) && (Subtype != null))
					validation.ReportIncorrectEntryValue(Subtype);
			} catch(Exception exp) {
				validation.ReportException(this, exp);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//properties
		public string EntryType {
			get { return this.GetName(Names.Type); }
			set { this.SetName(Names.Type, value); }
		}
		public RectangleElement EntryBBox {
			get {
				// Fetched once and kept until ClearCache or the setter replaces it.
				if(mEntryBBox == null)
					mEntryBBox = GetElement<RectangleElement>(Names.BBox, false, null);
				return mEntryBBox;
			}
			// The field keeps whatever SetElement returns, so later reads use that element.
			set { mEntryBBox = SetElement(Names.BBox, false, null, value); }
		}
		public string EntrySubtype {
			get { return this.GetName(Names.Subtype); }
			set { this.SetName(Names.Subtype, value); }
		}

		//cache management
		public override void ClearCache() {
			base.ClearCache();
			// Dropping the field makes the next EntryBBox read fetch the entry again.
			mEntryBBox = null;
		}
	}
}
