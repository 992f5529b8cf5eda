using System;
using System.Collections.Generic;
using System.Collections;

namespace WebAlvetor.ABCpdf12.Elements
{
	//-------------------------------------------------------
	/// <summary>
	/// Represents an redaction annotation dictionary. Redaction annotations enable the marking of page content for redaction, which removes all content identified by the annotation as well as applying other presentation changes in the area denoted by the annotation. Redaction operates with other tools and user interface elements to enable the following workflow:  1. Identification of the content intended to be redacted. Redaction annotations identify a specified region of a page intended to be redacted.  2. Review of the identified content. Rollover text associated with each redaction annotation assists a user in evaluating the content of the marked region.  3. Removal of the content identified in the previous step. New command operators remove all content, not just the content displayed in but also metadata, that intersects with the quadrilaterals defined by the redaction annotation.  4. Subsequent preservation of the informational intent of the content that was removed. Overlay text and appearance characteristics may be requested when a redacted annotation is generated.
	/// </summary>
	public partial class RedactionAnnotationElement : MarkupAnnotationElement
	{

		

#region Protected State

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryRO;
		#endregion

#region Construction

		/// <summary>
		/// RedactionAnnotationElement Constructor
		/// </summary>
		/// <para>Required. The value shall be Redact.</para>
		public RedactionAnnotationElement()
		{
			// Redaction annotations are indirect by default; the relation constructor can still
			// make one direct.
			Indirect = true;
		}

		/// <summary>
		/// RedactionAnnotationElement Constructor
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Host IndirectObject</param>
		public RedactionAnnotationElement(Atoms.Atom atom, Objects.IndirectObject host): this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException("atom");
		}

		/// <summary>
		/// RedactionAnnotationElement Constructor
		/// </summary>
		/// <param name="obj">IndirectObject to be assigned</param>
		public RedactionAnnotationElement(Objects.IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("obj");
		}


		/// <summary>
		/// RedactionAnnotationElement Constructor
		/// </summary>
		/// <param name="relation">Relation from this Element</param>
		/// <param name="options">Creation Options</param>
		public RedactionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the Element.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
#endregion

#region Common


		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// DA is required here even though a missing DA is not reported during validation.
			entries.AddRange(new string[] { "Subtype" , "DA" });
		}


 

		
		/// <summary>
		/// Returns the PDF version number in which an entry was introduced. PDF10 is the earliest possible PDF version number which may be returned by this function.
		/// </summary>
		/// <param name="entry">Entry name. The empty string "" is used to test for type validity. If the type is valid, PDF10 will be returned.</param>
		/// <returns>PDF version number enumeration.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) return result;
			switch (entry) {

				case "Subtype": 

				case "QuadPoints": 

				case "IC": 

				case "RO": 

				case "OverlayText": 

				case "Repeat": 

				case "DA": 

				case "Q": result = PDFVersion.PDF10; break;
				 
			}
			return result;
		}


		/// <summary>
		///  Validates ABCpdf object model.
		/// </summary>
		/// <param name="validation">Validation object.</param>
		public override void Validate(Validation validation)
		{
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Subtype");
				string tempSubtype = EntrySubtype; 
				// Subtype must be present and must equal Redact.
				if (tempSubtype == null) validation.ReportMissingRequiredEntry();
				if (tempSubtype != "Redact" && tempSubtype != null) validation.ReportIncorrectEntryValue(tempSubtype);
				validation.Start("QuadPoints");
				if (EntryQuadPoints != null) {
					// QuadPoints is only read; neither its length nor a multiple of eight is
					// checked.
					int length = (mEntryQuadPoints as ICollection<double>).Count;
					try {
						mEntryQuadPoints.ValidationContext = ValidationContext;
						for(int i = 0; i < length; i++) {
							double value = (mEntryQuadPoints as IList<double>)[i];
						}
					}
					finally {
						mEntryQuadPoints.ValidationContext = null;
					}
				}
				validation.Start("IC");
				if (EntryIC != null) {
					int length = (mEntryIC as ICollection<double>).Count;
					// IC must hold three components, each from 0 to 1; for example [1 0 0.5]
					// passes and [1.2 0 0] gives one report.
					if (length != 3) validation.ReportIncorrectNumberOfEntries(3, length);
					try {
						mEntryIC.ValidationContext = ValidationContext;
						for(int i = 0; i < length; i++) {
							double value = (mEntryIC as IList<double>)[i];
							if (value < 0) validation.ReportIncorrectEntryValue(value.ToString());
							if (value > 1) validation.ReportIncorrectEntryValue(value.ToString());
						}
					}
					finally {
						mEntryIC.ValidationContext = null;
					}
				}
				validation.Start("RO");
				if (EntryRO != null) {
					// RO must be an indirect object; a direct form XObject is reported but is
					// still validated.
					if (mEntryRO.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					mEntryRO.Validate(validation);
				}
				validation.Start("OverlayText");
				string tempOverlayText = EntryOverlayText;
				validation.Start("Repeat");
				bool? tempRepeat = EntryRepeat;
				validation.Start("DA");
				string tempDA = EntryDA;
				validation.Start("Q");
				int? tempQ = EntryQ;
				// A missing Q is null, and comparing null gives false, so only a present value
				// outside 0 to 2 is reported.
				if(tempQ < 0) validation.ReportIncorrectEntryValue(tempQ.ToString());
				if(tempQ > 2) validation.ReportIncorrectEntryValue(tempQ.ToString());
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
#endregion


#region QuadPoints

		/// <summary>
		/// An array of 8 × n numbers specifying the areas to be redacted. The quadrilaterals can be specified in any order though it is strongly requested that the order of elements within each quadrilateral be counterclockwise, starting with the bottom-left point
		/// </summary>
		/// <para>PDF 1.7.</para>
		/// <para>Optional. Used to support redacting text that is not horizontal (Horizontal text is recommended). If absent, the areas defined by the Rect array is redacted.</para>
		public IList<double> EntryQuadPoints {
			get { 
				if (mEntryQuadPoints == null) mEntryQuadPoints = GetAtomicArrayElement<double>("QuadPoints", false, AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			set { 
				mEntryQuadPoints = SetAtomicArrayElement<double>("QuadPoints", AtomicTypes.Numbers, mEntryQuadPoints, value);				
			}
		}
				
#endregion

#region IC

		/// <summary>
		/// An array of numbers in the range 0.0 to 1.0 representing a colour used for filling the area denoted by the Rect entry after redaction has been applied.
		/// </summary>
		/// <para>Since 2.0. PDF 1.7.</para>
		/// <para>Optional; PDF 2.0 if absent the region shall be filled with an opaque black colour after redaction has been applied.</para>
		public IList<double> EntryIC {
			get { 
				if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);
				return mEntryIC;
			}
			set { 
				mEntryIC = SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value);				
			}
		}
				
#endregion

#region RO

		/// <summary>
		/// A form XObject specifying the content to be presented when the annotation is being used for its non-markup purpose, as a marker indicating where content has been removed (or is going to be removed) and possibly providing a description of the removed content.
		/// </summary>
		/// <para>PDF 2.0.</para>
		/// <para>Optional.</para>
		public FormXObjectElement EntryRO {
			get { 
				// The true argument makes RO be read as a reference, which matches the indirect
				// check in Validate.
				if (mEntryRO == null) mEntryRO = GetElement<FormXObjectElement>("RO", true, null);
				return mEntryRO;
			}
			set { 
				mEntryRO = SetElement<FormXObjectElement>("RO", true, null, value);				
			}
		}
				
#endregion

#region OverlayText

		/// <summary>
		/// A byte string specifying text (encoded as either PDFDocEncoding or UTF-16BE) that should be displayed over redacted regions. If Repeat is true, the text may be repeated when displayed over redacted regions of the page. The overall length of the byte string shall be less than the value of Rect.width plus Rect.height; otherwise it should be suppressed. // eg. "REDACTED"
		/// </summary>
		/// <para>Optional; if absent, no text is presented on the redacted region.</para>
		public string EntryOverlayText {
			get { 
				return GetString("OverlayText");								
			}
			set { 
				SetString("OverlayText", value);								
			}
		}
				
#endregion

#region Repeat

		/// <summary>
		/// If true, the overlay text should be repeatedly displayed to fill the new space for which content has been removed. Ignored if OverlayText is a null byte string.
		/// </summary>
		/// <para>Since 2.0. PDF 2.0.</para>
		/// <para>Default value: false (overlay text is only presented once, not repeated).</para>
		public bool? EntryRepeat {
			get { 
				return GetBool("Repeat");								
			}
			set { 
				SetBool("Repeat", value);								
			}
		}
				
#endregion

#region DA

		/// <summary>
		/// The default appearance string to be used in formatting the overlay text. // eg. "/Helvetica 10 Tf 0 g"
		/// </summary>
		/// <para>Since 2.0. PDF 1.7.</para>
		/// <para>Required.</para>
		public string EntryDA {
			get { 
				return GetString("DA");								
			}
			set { 
				SetString("DA", value);								
			}
		}
				
#endregion

#region Q

		/// <summary>
		/// A number indicating the alignment to use when displaying the overlay text. Ignored if OverlayText is a null byte string.
		/// </summary>
		/// <para>PDF 1.7.</para>
		/// <para>Optional; if absent, a default value of 0 (left-aligned text) is used.</para>
		public int? EntryQ {
			get { 
				return GetNum("Q");								
			}
			set { 
				SetNum("Q", value);								
			}
		}
				
#endregion
		/// <summary>
		/// Clears the cache of variables in this Element. Override as required in derived classes.
		/// </summary>

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryQuadPoints = null;
			mEntryIC = null;
			mEntryRO = null;
		}
	}
}
