/*
 * Wraps a PDF dictionary of embedded-file parameters and exposes its Size, CreationDate, ModDate,
 * Mac and CheckSum keys as typed properties. The properties read and write the underlying atom
 * through the base Element helpers. The nested Mac dictionary is cached in a field on first read
 * and dropped by ClearCache. GetEntryVersion and Validate walk the same five keys: the first
 * reports the PDF version tied to each key, and the second reads each key in turn and recurses
 * into the Mac element.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Diagnostics;
	using System.Drawing.Printing;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	// EmbeddedFileParameterElement
	// --------------------------------------------------------------------------------
	public class EmbeddedFileParameterElement: WebAlvetor.ABCpdf13.Elements.Element {

		#region accessors

		public System.Nullable<int> EntrySize {
			get { return GetNum("Size"); } set { SetNum("Size", value); }
		} // EntrySize

		public string EntryCreationDate {
			get { return GetString("CreationDate"); } set { SetString("CreationDate", value); }
		} // EntryCreationDate

		public string EntryModDate {
			get { return GetString("ModDate"); } set { SetString("ModDate", value); }
		} // EntryModDate

		/// <summary>
		/// Resolves the Mac entry on the first read and keeps it in mEntryMac. Later reads return
		/// the cached element until ClearCache runs, even if the dictionary has changed underneath.
		/// The setter stores whatever SetElement returns, so the cache matches what was written.
		/// </summary>
		public MacOSFileInformationElement EntryMac {
			get {
				if (mEntryMac == null)
					mEntryMac = GetElement<MacOSFileInformationElement>("Mac", false, null); return mEntryMac;
			} set { // MacOSFileInformationElement
				mEntryMac = SetElement<MacOSFileInformationElement>("Mac", false, null, value);
			}
		} // EntryMac
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MacOSFileInformationElement mEntryMac;

		public string EntryCheckSum {
			get { return GetString("CheckSum"); } set { SetString("CheckSum", value); }
		} // EntryCheckSum

		#endregion //accessors

			#region creation

		public EmbeddedFileParameterElement () {} //EmbeddedFileParameterElement

		/// <summary>
		/// Wraps an existing atom and throws when Assign rejects it; the override below makes any
		/// atom that is not a dictionary a rejection.
		/// </summary>
		public EmbeddedFileParameterElement (Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256)); } //exception 

		public EmbeddedFileParameterElement(IndirectObject obj): this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436)); } //exception 

		/// <summary>
		/// Builds a new dictionary in the same host as relation. Default leaves the Indirect flag
		/// as the parameterless constructor set it, while Indirect or Direct forces the flag before
		/// Create runs.
		/// </summary>
		public EmbeddedFileParameterElement(Element relation, WebAlvetor.ABCpdf13.Elements.CreationOptions options = WebAlvetor.ABCpdf13.Elements.CreationOptions.Default): this() {
			if (options == WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect)
				Indirect = true;
			if (options == WebAlvetor.ABCpdf13.Elements.CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		} // EmbeddedFileParameterElement/1

		public override bool Assign (Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		} // Assign

		#endregion

		#region clone

		public override Object Clone () {
			return Clone<EmbeddedFileParameterElement>(this, Indirect);
		} // Clone

		#endregion

		#region PDF version

		/// <summary>
		/// Versions known to the base class take precedence, and the local table is used only when
		/// the base returns PDFNone. Mac combines PDF10 with PDF20Deprecated, so one value carries
		/// both flags. Keys not listed here give PDFNone.
		/// </summary>
		public override PDFVersion GetEntryVersion (string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFNone)
				return version;

			switch (entry) {
				case "Size": return PDFVersion.PDF10;
				case "CreationDate": return PDFVersion.PDF10;
				case "ModDate": return PDFVersion.PDF10;
				case "Mac": return PDFVersion.PDF10|PDFVersion.PDF20Deprecated;
				case "CheckSum": return PDFVersion.PDF10;
			} //switch
			return PDFVersion.PDFNone;
		} // GetEntryVersion

		#endregion //PDF version

		#region validation

		/// <summary>
		/// The early return when Start declines the element still runs the finally block, so Finish
		/// and the ValidationContext reset happen on every path. Each Start names the key being
		/// checked before its value is read, and an exception from any read is caught and reported
		/// against this element.
		/// </summary>
		public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation) {
			try {
				if (!validation.Start(this)) return; //start
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Size");
				Int32? value = EntrySize;
				validation.Start("CreationDate");
				String creationDate = EntryCreationDate;
				validation.Start("ModDate");
				String modDate = EntryModDate;
				validation.Start("Mac");
				MacOSFileInformationElement mac = EntryMac; if (mac != null) mac.Validate(validation);
				validation.Start("CheckSum");
				String checkSum = EntryCheckSum;
			} catch (Exception e) { validation.ReportException(this, e); //catch
			} finally { ValidationContext = null; validation.Finish(this); } //finally
		} // Validate

		#endregion

		#region reset

		/// <summary>
		/// Clears the base cache, then drops the cached Mac element so the next EntryMac read
		/// resolves it again from the dictionary.
		/// </summary>
		public override void ClearCache () {
			base.ClearCache();
			mEntryMac = null;
		} // ClearCache

		#endregion //reset
	} // EmbeddedFileParameterElement
} // root
