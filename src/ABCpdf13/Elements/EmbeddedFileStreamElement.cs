/*
 * Represents an embedded file as a PDF stream object rather than a plain dictionary, and defaults
 * to being indirect. It exposes the Type, Subtype, Params and EncryptionRevision entries, plus a
 * StreamElement for the stream's own keys. Only Params is cached in a field, and ClearCache drops
 * it. Version lookup tries the base class, then the stream element, then the local table. Validate
 * checks that the stream is present, checks the Type value, and recurses into Params.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.Drawing.Printing;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	// EmbeddedFileStreamElement
	// --------------------------------------------------------------------------------
	public class EmbeddedFileStreamElement: WebAlvetor.ABCpdf13.Elements.Element {

		#region accessors

		/// <summary>
		/// Computed through GetStreamElement on every access rather than cached.
		/// </summary>
		public StreamElement StreamElement { get { return GetStreamElement(); } } //StreamElement

		public string EntryType {
			get { return GetName("Type"); } set { SetName("Type", value); }
		} // EntryType

		public string EntrySubtype {
			get { return GetName("Subtype"); } set { SetName("Subtype", value); }
		} // EntrySubtype

		public EmbeddedFileParameterElement EntryParams {
			get {
				if (mEntryParams == null)
					mEntryParams = GetElement<EmbeddedFileParameterElement>("Params", false, null); return mEntryParams;
			} set { // EmbeddedFileParameterElement
				mEntryParams = SetElement<EmbeddedFileParameterElement>("Params", false, null, value);
			}
		} // EntryParams
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileParameterElement mEntryParams;

		public Int32? EntryEncryptionRevision {
			get { return GetNum("EncryptionRevision"); } set { SetNum("EncryptionRevision", value); }
		} // EntryEncryptionRevision

		#endregion //accessors

		#region creation

		/// <summary>
		/// Objects of this type default to indirect. The relation constructor can still switch this
		/// off with CreationOptions.Direct.
		/// </summary>
		public EmbeddedFileStreamElement () { //EmbeddedFileStreamElement
			Indirect = true;
		} //EmbeddedFileStreamElement

		public EmbeddedFileStreamElement (Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256)); } //exception 

		public EmbeddedFileStreamElement(IndirectObject obj): this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436)); } //exception 

		/// <summary>
		/// With Default, the Indirect value of true set by the parameterless constructor is kept.
		/// </summary>
		public EmbeddedFileStreamElement(Element relation, WebAlvetor.ABCpdf13.Elements.CreationOptions options = WebAlvetor.ABCpdf13.Elements.CreationOptions.Default): this() {
			if (options == WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect)
				Indirect = true;
			if (options == WebAlvetor.ABCpdf13.Elements.CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		} // EmbeddedFileStreamElement/1

		/// <summary>
		/// Allocates a fresh StreamObject in the host's Soup and assigns it, so elements built
		/// through the relation constructor are stream-backed instead of plain dictionaries.
		/// </summary>
		protected override void Create (IndirectObject host) {
			Assign(new StreamObject(host.Soup));
		} // Create

		/// <summary>
		/// Unlike the dictionary elements, this override tests Object rather than Atom: the
		/// assignment succeeds only when the backing object is a StreamObject.
		/// </summary>
		public override bool Assign (Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Object is StreamObject;
		} // Assign

		#endregion

		#region clone

		public override Object Clone () {
			return Clone<EmbeddedFileStreamElement>(this, Indirect);
		} // Clone

		#endregion

		#region retrieval

		/// <summary>
		/// Adds EncryptionRevision to whatever required entries the base class already lists.
		/// </summary>
		internal override void GetRequiredEntries (List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "EncryptionRevision" });
		} // GetRequiredEntries

		#endregion

		#region PDF version

		/// <summary>
		/// Lookup goes from the base class, to the stream element, to the local switch. For
		/// example, a key unknown to the base but known to the stream element returns the stream's
		/// version, and the switch is never consulted.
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
				case "Type": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "Params": return PDFVersion.PDF10;
				case "EncryptionRevision": return PDFVersion.PDF14|PDFVersion.PDF20Deprecated;
			} //switch
			return PDFVersion.PDFNone;
		} // GetEntryVersion

		#endregion //PDF version

		#region validation

		/// <summary>
		/// A missing stream element is reported as a missing required entry. The remaining keys are
		/// still checked.
		/// </summary>
		public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation) {
			try {
				if (!validation.Start(this)) return; //start
				base.Validate(validation);
				ValidationContext = validation;
				StreamElement streamElement = StreamElement; if (streamElement != null) streamElement.Validate(validation);
				if (streamElement == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Type");
				String type = EntryType; 
				// An absent Type is accepted. A present Type is reported as an incorrect value
				// unless it equals the expected name constant.
				if (type != am.bkh(-420759039)) if (type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start("Subtype");
				String subType = EntrySubtype;
				validation.Start("Params");
				// Params is validated recursively when present; EncryptionRevision below is only
				// read.
				EmbeddedFileParameterElement params_ = EntryParams; if (params_ != null) params_.Validate(validation);
				validation.Start("EncryptionRevision");
				Int32? encryptionRevision = EntryEncryptionRevision; 
			} catch (Exception e) { validation.ReportException(this, e); //catch
			} finally { ValidationContext = null; validation.Finish(this); } //finally
		} // Validate

		#endregion

		#region reset

		/// <summary>
		/// Drops the cached Params element so the next EntryParams read resolves it again.
		/// </summary>
		public override void ClearCache () {
			base.ClearCache();
			mEntryParams = null;
		} // ClearCache

		#endregion //reset

	} // EmbeddedFileStreamElement
} // root
