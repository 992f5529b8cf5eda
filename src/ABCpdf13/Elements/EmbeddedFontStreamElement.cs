/*
 * Represents an embedded font program as a PDF stream object that defaults to indirect. It exposes
 * the Length1, Length2, Length3 and Subtype entries through the base numeric and name helpers, so
 * it keeps no cached fields of its own. Version lookup tries the base class, then the stream
 * element, then a local table that also covers Metadata. Validate checks that the stream is
 * present and limits Subtype to a fixed set of names. It also reports a Metadata stream that is
 * not indirect before validating that stream.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;
	using System.Drawing.Printing;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	// EmbeddedFontStreamElement
	// --------------------------------------------------------------------------------
	public class EmbeddedFontStreamElement: WebAlvetor.ABCpdf13.Elements.Element {

		#region accessors

		/// <summary>
		/// Recomputed through GetStreamElement on each access.
		/// </summary>
		public StreamElement StreamElement { get { return GetStreamElement(); } } //StreamElement

		public Int32? EntryLength1 {
			get { return GetNum("Length1"); } set { SetNum("Length1", value); }
		} // EntryLength1

		public Int32? EntryLength2 {
			get { return GetNum("Length2"); } set { SetNum("Length2", value); }
		} // EntryLength2

		public Int32? EntryLength3 {
			get { return GetNum("Length3"); } set { SetNum("Length3", value); }
		} // EntryLength3

		public string EntrySubtype {
			get { return GetName("Subtype"); } set { SetName("Subtype", value); }
		} // EntrySubtype

		#endregion //accessors

			#region creation

		/// <summary>
		/// Defaults to indirect; CreationOptions.Direct in the relation constructor is the only
		/// path here that turns this off.
		/// </summary>
		public EmbeddedFontStreamElement () { //EmbeddedFontStreamElement
			Indirect = true;
		} //EmbeddedFontStreamElement

		public EmbeddedFontStreamElement (Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256)); } //exception 

		public EmbeddedFontStreamElement(IndirectObject obj): this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436)); } //exception 

		public EmbeddedFontStreamElement(Element relation, WebAlvetor.ABCpdf13.Elements.CreationOptions options = WebAlvetor.ABCpdf13.Elements.CreationOptions.Default): this() {
			if (options == WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect)
				Indirect = true;
			if (options == WebAlvetor.ABCpdf13.Elements.CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		} // EmbeddedFontStreamElement/1

		/// <summary>
		/// Creates a new StreamObject in the host's Soup, so fonts built from a relation are
		/// stream-backed.
		/// </summary>
		protected override void Create (IndirectObject host) {
			Assign(new StreamObject(host.Soup));
		} // Create

		/// <summary>
		/// Fails unless the backing object is a StreamObject, so a plain dictionary cannot be
		/// wrapped as a font stream.
		/// </summary>
		public override bool Assign (Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Object is StreamObject;
		} // Assign

		#endregion

		#region clone

		public override Object Clone () {
			return Clone<EmbeddedFontStreamElement>(this, Indirect);
		} // Clone

		#endregion

		#region retrieval

		/// <summary>
		/// Adds the three length keys and Subtype to the base list of required entries.
		/// </summary>
		internal override void GetRequiredEntries (List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "Length1", "Length2", "Length3", "Subtype" });
		} // GetRequiredEntries

		#endregion

		#region PDF version

		/// <summary>
		/// Base versions take precedence, then versions from the stream element. Only then does the
		/// local table apply, where Subtype dates from PDF12 and Metadata from PDF14.
		/// </summary>
		public override PDFVersion GetEntryVersion (string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFNone)
				return version;

			StreamElement se = StreamElement; if (se != null) {
				version = se.GetEntryVersion(entry);
				if (version != PDFVersion.PDFNone)
				return version; }

			switch (entry) {
				case "Length1": return PDFVersion.PDF10;
				case "Length2": return PDFVersion.PDF10;
				case "Length3": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF12;
				case "Metadata": return PDFVersion.PDF14;
			} //switch
			return PDFVersion.PDFNone;
		} // GetEntryVersion

		#endregion //PDF version

		#region validation

		/// <summary>
		/// The finally block clears ValidationContext and calls Finish even when Start declines the
		/// element or a read throws.
		/// </summary>
		public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation) {
			try {
				if (!validation.Start(this)) return; //start
				base.Validate(validation);
				ValidationContext = validation;
				StreamElement streamElement = StreamElement; if (streamElement != null) streamElement.Validate(validation);
				if (streamElement == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Length1");
				Int32? length1 = EntryLength1;
				validation.Start("Length2");
				Int32? length2 = EntryLength2;
				validation.Start("Length3");
				Int32? length3 = EntryLength3;
				validation.Start("Subtype");
				String subtype = EntrySubtype;
				// Subtype passes when it is absent or equals one of three name constants. Any
				// other value is reported as incorrect.
				if (subtype != am.bkh(-420772811) && subtype != am.bkh(-420772826) && subtype != am.bkh(-420792983) && subtype != null) validation.ReportIncorrectEntryValue(subtype);
				validation.Start("Metadata");
				// A Metadata stream with no Ref is reported as not indirect but is still
				// validated.
				MetadataStreamElement mdse = EntryMetadata; if (mdse != null) { if (mdse.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); mdse.Validate(validation); }
			} catch (Exception e) { validation.ReportException(this, e); //catch
			} finally { ValidationContext = null; validation.Finish(this); } //finally
		} // Validate

		#endregion

		#region reset

		/// <summary>
		/// Only the base cache is cleared, because this class holds no cached entry fields.
		/// </summary>
		public override void ClearCache () {
			base.ClearCache();
		} // ClearCache

		#endregion //reset
	} // EmbeddedFontStreamElement
} // root
