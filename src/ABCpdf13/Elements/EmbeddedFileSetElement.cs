/*
 * Models a dictionary whose F, UF, DOS, Mac and Unix keys each hold an EmbeddedFileStreamElement.
 * Each property resolves its stream on first read and caches it in a matching field, and
 * ClearCache resets all five fields together. GetEntryVersion dates F to PDF 1.3 and UF to 1.7. It
 * flags DOS, Mac and Unix as obsolescent in 1.7 and deprecated in 2.0. Validate visits the keys in
 * that order, reports any stream that is not an indirect object, and then validates the stream
 * itself.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Diagnostics;
	using System.Drawing.Printing;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Objects;

	// EmbeddedFileSetElement
	// --------------------------------------------------------------------------------
	public class EmbeddedFileSetElement: WebAlvetor.ABCpdf13.Elements.Element {

		#region accessors

		/// <summary>
		/// All five stream entries pass true as the second argument of GetElement and SetElement,
		/// where the Mac dictionary of EmbeddedFileParameterElement passes false. The resolved
		/// stream is cached in mEntryF until ClearCache or the setter replaces it.
		/// </summary>
		public EmbeddedFileStreamElement EntryF {
			get {
				if (mEntryF == null)
					mEntryF = GetElement<EmbeddedFileStreamElement>("F", true, null); return mEntryF;
			} set { // EmbeddedFileStreamElement
				mEntryF = SetElement<EmbeddedFileStreamElement>("F", true, null, value);
			}
		} // EntryF
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryF;

		/// <summary>
		/// Same caching pattern as EntryF, kept in its own field so each key is resolved
		/// independently.
		/// </summary>
		public EmbeddedFileStreamElement EntryUF {
			get {
				if (mEntryUF == null)
					mEntryUF = GetElement<EmbeddedFileStreamElement>("UF", true, null); return mEntryUF;
			} set { // EmbeddedFileStreamElement
				mEntryUF = SetElement<EmbeddedFileStreamElement>("UF", true, null, value);
			}
		} // EntryUF
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryUF;

		public EmbeddedFileStreamElement EntryDOS {
			get {
				if (mEntryDOS == null)
					mEntryDOS = GetElement<EmbeddedFileStreamElement>("DOS", true, null); return mEntryDOS;
			} set { // EmbeddedFileStreamElement
				mEntryDOS = SetElement<EmbeddedFileStreamElement>("DOS", true, null, value);
			}
		} // EntryDOS
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryDOS;

		public EmbeddedFileStreamElement EntryMac {
			get {
				if (mEntryMac == null)
					mEntryMac = GetElement<EmbeddedFileStreamElement>("Mac", true, null); return mEntryMac;
			} set { // EmbeddedFileStreamElement
				mEntryMac = SetElement<EmbeddedFileStreamElement>("Mac", true, null, value);
			}
		} // EntryMac
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryMac;

		public EmbeddedFileStreamElement EntryUnix {
			get {
				if (mEntryUnix == null)
					mEntryUnix = GetElement<EmbeddedFileStreamElement>("Unix", true, null); return mEntryUnix;
			} set { // EmbeddedFileStreamElement
				mEntryUnix = SetElement<EmbeddedFileStreamElement>("Unix", true, null, value);
			}
		} // EntryUnix
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryUnix;

		#endregion //accessors

			#region creation

		public EmbeddedFileSetElement () {} //EmbeddedFileSetElement

		/// <summary>
		/// Wraps an existing atom and throws if Assign rejects it, including when the atom is not a
		/// dictionary.
		/// </summary>
		public EmbeddedFileSetElement (Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256)); } //exception 

		public EmbeddedFileSetElement(IndirectObject obj): this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436)); } //exception 

		/// <summary>
		/// Creates a new dictionary in relation's host. Only the Indirect and Direct options change
		/// the Indirect flag; Default keeps it as it was.
		/// </summary>
		public EmbeddedFileSetElement(Element relation, WebAlvetor.ABCpdf13.Elements.CreationOptions options = WebAlvetor.ABCpdf13.Elements.CreationOptions.Default): this() {
			if (options == WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect)
				Indirect = true;
			if (options == WebAlvetor.ABCpdf13.Elements.CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		} // EmbeddedFileSetElement/1

		/// <summary>
		/// Accepts the atom only if the base assignment succeeds and the resulting Atom is a
		/// DictAtom.
		/// </summary>
		public override bool Assign (Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		} // Assign

		#endregion

		#region clone

		public override Object Clone () {
			return Clone<EmbeddedFileSetElement>(this, Indirect);
		} // Clone

		#endregion

		#region PDF version

		/// <summary>
		/// Base versions win, and the local table is consulted only when the base returns PDFNone.
		/// For example, "UF" yields PDF17 alone, while "DOS" yields PDF13 together with the
		/// PDF17Obsolescent and PDF20Deprecated flags. Any other key yields PDFNone.
		/// </summary>
		public override PDFVersion GetEntryVersion (string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFNone)
				return version;

			switch (entry) {
				case "F": return PDFVersion.PDF13;
				case "UF": return PDFVersion.PDF17;
				case "DOS": return PDFVersion.PDF13|PDFVersion.PDF17Obsolescent|PDFVersion.PDF20Deprecated;
				case "Mac": return PDFVersion.PDF13|PDFVersion.PDF17Obsolescent|PDFVersion.PDF20Deprecated;
				case "Unix": return PDFVersion.PDF13|PDFVersion.PDF17Obsolescent|PDFVersion.PDF20Deprecated;
			} //switch
			return PDFVersion.PDFNone;
		} // GetEntryVersion

		#endregion //PDF version

		#region validation

		/// <summary>
		/// Finish and the ValidationContext reset run in finally, so they happen even on the early
		/// return and after a caught exception.
		/// </summary>
		public override void Validate(WebAlvetor.ABCpdf13.Elements.Validation validation) {
			try {
				if (!validation.Start(this)) return; //start
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("F");
				// A stream with no Ref is reported as not being an indirect object but is still
				// validated, so its own problems are also listed. The four lines below apply the
				// same rule to UF, DOS, Mac and Unix.
				EmbeddedFileStreamElement f = EntryF; if (f != null) { if (f.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); f.Validate(validation); }
				validation.Start("UF");
				EmbeddedFileStreamElement uf = EntryUF; if (uf != null) { if (uf.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); uf.Validate(validation); }
				validation.Start("DOS");
				EmbeddedFileStreamElement dos = EntryDOS; if (dos != null) { if (dos.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); dos.Validate(validation); }
				validation.Start("Mac");
				EmbeddedFileStreamElement mac = EntryMac; if (mac != null) { if (mac.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); mac.Validate(validation); }
				validation.Start("Unix");
				EmbeddedFileStreamElement unix = EntryUnix; if (unix != null) { if (unix.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); unix.Validate(validation); }
			} catch (Exception e) { validation.ReportException(this, e); //catch
			} finally { ValidationContext = null; validation.Finish(this); } //finally
		} // Validate

		#endregion

		#region reset

		/// <summary>
		/// Resets all five cached streams after the base cache, so every entry is resolved again on
		/// its next read.
		/// </summary>
		public override void ClearCache () {
			base.ClearCache();
			mEntryF = null;
			mEntryUF = null;
			mEntryDOS = null;
			mEntryMac = null;
			mEntryUnix = null;
		} // ClearCache

		#endregion //reset
	} // EmbeddedFileSetElement
} // root
