using System;
using System.Linq;
using System.Xml.XPath;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// This class encapsulates the EmbeddedFileSetElement interface element, which has the following
	/// description:
	/// <para>
	/// o F -> EmbeddedFileStreamElement (optional) [1.3]<br />
	/// An embedded file stream, stored as an indirect object.
	/// </para>
	/// <para>
	/// o UF -> EmbeddedFileStreamElement (optional) [1.7]<br />
	/// An embedded file stream, stored as an indirect object.
	/// </para>
	/// <para>
	/// o DOS -> EmbeddedFileStreamElement (optional) [1.3, obsolescent in 1.7, deprecated in 2.0]<br />
	/// An embedded file stream, stored as an indirect object.
	/// </para>
	/// <para>
	/// o Mac -> EmbeddedFileStreamElement (optional) [1.3, obsolescent in 1.7, deprecated in 2.0]<br />
	/// An embedded file stream, stored as an indirect object.
	/// </para>
	/// <para>
	/// o Unix -> EmbeddedFileStreamElement (optional) [1.3, obsolescent in 1.7, deprecated in 2.0]<br />
	/// An embedded file stream, stored as an indirect object.
	/// </para>
	/// </summary>
	public class EmbeddedFileSetElement : Element {
		/// <summary>
		/// One cache field per file-stream entry. ClearCache must null every one of them, or stale
		/// wrappers will survive.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryUF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryDOS;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryMac;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected EmbeddedFileStreamElement mEntryUnix;

		/// <summary>
		/// Creates an EmbeddedFileSetElement.
		/// </summary>
		public EmbeddedFileSetElement() {
		}

		/// <summary>
		/// Creates an instance of the EmbeddedFileSetElement class, based on an Atom and associated host.
		/// </summary>
		/// <param name="atom">The Atom to use as the Atom field.</param>
		/// <param name="host">The IndirectObject to use as the Host field.</param>
		public EmbeddedFileSetElement(Atom atom, IndirectObject host) : this() {
			// Throws if the atom is not a dictionary, because Assign requires a DictAtom.
			if (!Assign(atom, host))
				throw new ArgumentException(EncodedStrings.Decode(-420744256));
		}

		/// <summary>
		/// Creates an instance of the EmbeddedFileSetElement class, based on an IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject to use as the basis for the element.</param>
		public EmbeddedFileSetElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(EncodedStrings.Decode(-420744436));
		}

		/// <summary>
		/// Creates an instance of the EmbeddedFileSetElement class, based on an existing relation element,
		/// using the host from the original.
		/// </summary>
		/// <param name="relation">The element to use as the basis for the new element.</param>
		/// <param name="options">Specify if object should be created indirect (else default to original).</param>
		public EmbeddedFileSetElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			// Indirect must be decided before Create runs. Default keeps the current setting.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Change the current object to be defined by a given Atom and Host.
		/// </summary>
		/// <param name="atom">The Atom to use.</param>
		/// <param name="host">The host that owns the Atom.</param>
		/// <returns>True on success, false on failure.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Accepts only dictionaries. On failure, the base assignment has still happened, and
			// false is returned.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of the EmbeddedFileSetElement.
		/// </summary>
		/// <returns>A copy of the EmbeddedFileSetElement.</returns>
		public override object Clone() {
			return Clone<EmbeddedFileSetElement>(this, Indirect);
		}

		/// <summary>
		/// Gets information about when a property was defined.
		/// </summary>
		/// <param name="entry">The property name.</param>
		/// <returns>When the property was defined.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base-class entries take precedence over this table. A zero result means the key is
			// unknown here.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != 0)
				return ret;

			if (entry == EncodedStrings.Decode(-420757864)) return PDFVersion.PDF13;
			if (entry == EncodedStrings.Decode(-420757853)) return PDFVersion.PDF17;
			// The DOS, Mac and Unix keys share the same flags: introduced in 1.3, obsolescent in
			// 1.7, deprecated in 2.0. UF alone dates from 1.7.
			if (entry == EncodedStrings.Decode(-420757872)) return PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			if (entry == EncodedStrings.Decode(-420757874)) return PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			if (entry == EncodedStrings.Decode(-420757884)) return PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			return ret;
		}

		/// <summary>
		/// Enables validation of a EmbeddedFileSetElement utilizing a given validation context.
		/// </summary>
		/// <param name="validation">The validation context to apply.</param>
		public override void Validate(Validation validation) {
			try {
				// Start and Finish must pair up. Returning here still reaches Finish in the
				// finally block.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Each file stream must be an indirect object. A null Ref is reported but not
				// fatal, and the stream is still validated.
				validation.Start(EncodedStrings.Decode(-420757864)); EmbeddedFileStreamElement entryElemToValidateF = this.EntryF; if (entryElemToValidateF != null) { if (entryElemToValidateF.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryElemToValidateF.Validate(validation);
				}
				validation.Start(EncodedStrings.Decode(-420757853)); EmbeddedFileStreamElement entryElemToValidateUF = this.EntryUF; if (entryElemToValidateUF != null) { if (entryElemToValidateUF.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryElemToValidateUF.Validate(validation);
				}
				validation.Start(EncodedStrings.Decode(-420757872)); EmbeddedFileStreamElement entryElemToValidateDOS = this.EntryDOS; if (entryElemToValidateDOS != null) { if (entryElemToValidateDOS.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryElemToValidateDOS.Validate(validation);
				}
				validation.Start(EncodedStrings.Decode(-420757874)); EmbeddedFileStreamElement entryElemToValidateMac = this.EntryMac; if (entryElemToValidateMac != null) { if (entryElemToValidateMac.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryElemToValidateMac.Validate(validation);
				}
				validation.Start(EncodedStrings.Decode(-420757884)); EmbeddedFileStreamElement entryElemToValidateUnix = this.EntryUnix; if (entryElemToValidateUnix != null) { if (entryElemToValidateUnix.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryElemToValidateUnix.Validate(validation);
				}
			} catch (Exception e) {
				// Report the exception and end validation of this set. The entries after the
				// failing one are not visited.
				validation.ReportException(this, e);
			} finally {
				// Clear the context before Finish, so no child keeps using it once this element is
				// done.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The employed F (F) of the EmbeddedFileSet (optional).
		/// </summary>
		public EmbeddedFileStreamElement EntryF {
			get {
				if (mEntryF == null)
					mEntryF = GetElement<EmbeddedFileStreamElement>(EncodedStrings.Decode(-420757864), true, null);
				return mEntryF;
			}
			set {
				// The setter stores the element as indirect, so the wrapper returned by SetElement
				// replaces the cached one.
				mEntryF = SetElement<EmbeddedFileStreamElement>(EncodedStrings.Decode(-420757864), true, null, value);
			}
		}
		/// <summary>
		/// The employed UF (UF) of the EmbeddedFileSet (optional).
		/// </summary>
		public EmbeddedFileStreamElement EntryUF {
			get {
				if (mEntryUF == null)
					mEntryUF = GetElement<EmbeddedFileStreamElement>(EncodedStrings.Decode(-420757853), true, null);
				return mEntryUF;
			}
			set {
				mEntryUF = SetElement<EmbeddedFileStreamElement>(EncodedStrings.Decode(-420757853), true, null, value);
			}
		}
		/// <summary>
		/// The employed DOS (DOS) of the EmbeddedFileSet (optional).
		/// </summary>
		public EmbeddedFileStreamElement EntryDOS {
			get {
				if (mEntryDOS == null)
					mEntryDOS = GetElement<EmbeddedFileStreamElement>(EncodedStrings.Decode(-420757872), true, null);
				return mEntryDOS;
			}
			set {
				mEntryDOS = SetElement<EmbeddedFileStreamElement>(EncodedStrings.Decode(-420757872), true, null, value);
			}
		}
		/// <summary>
		/// The employed Mac (Mac) of the EmbeddedFileSet (optional).
		/// </summary>
		public EmbeddedFileStreamElement EntryMac {
			get {
				if (mEntryMac == null)
					mEntryMac = GetElement<EmbeddedFileStreamElement>(EncodedStrings.Decode(-420757874), true, null);
				return mEntryMac;
			}
			set {
				mEntryMac = SetElement<EmbeddedFileStreamElement>(EncodedStrings.Decode(-420757874), true, null, value);
			}
		}
		/// <summary>
		/// The employed Unix (Unix) of the EmbeddedFileSet (optional).
		/// </summary>
		public EmbeddedFileStreamElement EntryUnix {
			get {
				if (mEntryUnix == null)
					mEntryUnix = GetElement<EmbeddedFileStreamElement>(EncodedStrings.Decode(-420757884), true, null);
				return mEntryUnix;
			}
			set {
				mEntryUnix = SetElement<EmbeddedFileStreamElement>(EncodedStrings.Decode(-420757884), true, null, value);
			}
		}

		/// <summary>
		/// This method releases cached information about the element. Any changes made to underlying
		/// PDF objects will be respected, but changes to this element object will be lost. Although
		/// this method can be used at any time, it is primarily designed to enable fine tuning of
		/// memory consumption.
		/// </summary>
		public override void ClearCache() {
			// All five cached stream wrappers are dropped. Any unsaved state in the wrappers is
			// lost, and the dictionary stays authoritative.
			base.ClearCache();
			mEntryF = null;
			mEntryUF = null;
			mEntryDOS = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
	}
}
