using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// MarkedContentReferenceElement can hold a Marked Content Reference dictionary.
	/// As defined in 14.8.5.1 Marked Content References.
	/// </summary>
	public class MarkedContentReferenceElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryStm;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryStmOwn;

		/// <summary>
		/// Create empty MarkedContentReferenceElement.
		/// </summary>
		public MarkedContentReferenceElement() { }

		/// <summary>
		/// Create MarkedContentReferenceElement by wrapping atom.
		/// </summary>
		/// <param name="atom">the atom to wrap</param>
		/// <param name="host">the host</param>
		public MarkedContentReferenceElement(Atom atom, IndirectObject host) : this() {
			// Construction fails unless the atom is a dictionary that the base Assign accepts.
			if (!Assign(atom, host)) {
				 throw new ArgumentException(S.TO_WRAPPER_ELEMENT);
			}
		}

		/// <summary>
		/// Create MarkedContentReferenceElement with an IndirectObject wrapper.
		/// "Marked Content Reference" is the default entry name.
		/// </summary>
		/// <param name="obj">the object</param>
		public MarkedContentReferenceElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				 throw new ArgumentException(S.TO_ELEMENT_WRAPPER_INDIRECT);
			}
		}

		/// <summary>
		/// Create MarkedContentReferenceElement. 
		/// "Marked Content Reference" is the default entry name.
		/// </summary>
		/// <param name="relation">dictionary to create in</param>
		/// <param name="options">creation options</param>
		public MarkedContentReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host) {
			return (base.Assign(atom, host) && (Atom as DictAtom) != null);
		}

		/// <inheritdoc/>
		public override object Clone() {
			return Element.Clone<MarkedContentReferenceElement>(this, Indirect);
		}

		/// <summary>
		/// Type and MCID are added to whatever the base class requires; both are also reported as
		/// missing by Validate.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				S.Type,
				S.MCID,
			});
		}

		/// <summary>
		/// Returns the earliest PDF version in which the specified entry is defined.
		/// </summary>
		/// <param name="entry">the entry name</param>
		/// <returns>the PDF version</returns>
		public override PDFVersion GetEntryVersion(string entry) {

			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) {
				return ret;
			}

			switch (entry) {
				case S.Type:
				case S.Pg:
				case S.Stm:
				case S.StmOwn:
				case S.MCID:
				ret = PDFVersion.PDF10;
				break;
			}

			return ret;
		}

		/// <summary>
		/// Checks the element for compliance with PDF standards.
		/// </summary>
		/// <param name="validation">where validation info is recorded</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(S.Type);
				string vType = EntryType;
				if (vType == null) {
					validation.ReportMissingRequiredEntry();
				}
				// A Type that is present but not mcr is reported as incorrect; an absent Type was
				// already reported as missing above, so it is not reported twice.
				if (!(vType == S.MCR) && vType != null) {
					validation.ReportIncorrectEntryValue(vType);
				}

				validation.Start(S.Pg);
				PageObjectElement vPg = EntryPg;
				if (vPg != null) {
					// Pg must be an indirect reference; a direct page dictionary is reported but
					// still validated for its own contents.
					if (vPg.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					((Element)vPg).Validate(validation);
				}

				validation.Start(S.Stm);
				FormXObjectElement vStm = EntryStm;
				if (vStm != null) {
					// Stm follows the same rule as Pg: reported when direct, then validated
					// recursively.
					if (vStm.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					((Element)vStm).Validate(validation);
				}

				validation.Start(S.StmOwn);
				Element vStmOwn = EntryStmOwn;
				// StmOwn is not validated recursively, only marked as seen, since it may be an
				// annotation or an XObject of any kind.
				if (vStmOwn != null && ValidationContext != null) {
					ValidationContext.Seen(vStmOwn.Ref);
				}

				validation.Start(S.MCID);
				int? vMCID = EntryMCID;
				if (vMCID == null) {
					validation.ReportMissingRequiredEntry();
				}

			}
			catch (Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
		  ValidationContext = null;
		  validation.Finish(this);
			}
		}

		/// <summary>
		/// Entry "Type".
		/// The value shall be mcr.
		/// Standard.
		/// </summary>
		public string EntryType {
			get {
				return GetName(S.Type);
			}
			set {
				SetName(S.Type, value);
			}
		}

		/// <summary>
		/// Entry "Pg".
		/// A page object representing a page on which some or all of the contents of the content stream associated with a structure element are rendered.
		/// Standard.
		/// </summary>
		public PageObjectElement EntryPg {
			get {
				// Each element entry is resolved once and cached; ClearCache must drop these
				// fields whenever the underlying dictionary may have changed.
				if (mEntryPg == null) {
					mEntryPg = GetElement<PageObjectElement>(S.Pg, true);
				}
				return mEntryPg;
			}
			set {
				// The setter refreshes the cache with the element actually stored, so a later get
				// returns it without re-reading the dictionary.
				mEntryPg = SetElement<PageObjectElement>(S.Pg, true, null, value);
			}
		}

		/// <summary>
		/// Entry "Stm".
		/// A content stream containing marked content operations.
		/// Standard.
		/// </summary>
		public FormXObjectElement EntryStm {
			get {
				if (mEntryStm == null) {
					mEntryStm = GetElement<FormXObjectElement>(S.Stm, true);
				}
				return mEntryStm;
			}
			set {
				mEntryStm = SetElement<FormXObjectElement>(S.Stm, true, null, value);
			}
		}

		/// <summary>
		/// Entry "StmOwn".
		/// An indirect reference to an annotation or an XObject which owns the content stream.
		/// Standard.
		/// </summary>
		public Element EntryStmOwn {
			get {
				if (mEntryStmOwn == null) {
					// Passing false stores and reads StmOwn without forcing an indirect reference,
					// unlike Pg and Stm.
					mEntryStmOwn = GetElement<Element>(S.StmOwn, false);
				}
				return mEntryStmOwn;
			}
			set {
				mEntryStmOwn = SetElement<Element>(S.StmOwn, false, null, value);
			}
		}

		/// <summary>
		/// Entry "MCID".
		/// An integer value specifying the marked-content identifier associated with the corresponding page object or annotation.
		/// Standard.
		/// </summary>
		public int? EntryMCID {
			get {
				return GetNum(S.MCID);
			}
			set {
				SetNum(S.MCID, value);
			}
		}

		/// <inheritdoc/>
		public override void ClearCache() {
			base.ClearCache();
			// All cached entry wrappers are dropped so the next access re-reads the dictionary.
			mEntryPg = null;
			mEntryStm = null;
			mEntryStmOwn = null;
		}
	}
}
