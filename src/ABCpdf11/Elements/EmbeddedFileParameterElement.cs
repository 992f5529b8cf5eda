using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// This class encapsulates the EmbeddedFileParameterElement interface element, which has the following
	/// description:
	/// <para>
	/// o Size -> Int (optional)
	/// </para>
	/// <para>
	/// o CreationDate -> String (optional)
	/// </para>
	/// <para>
	/// o ModDate -> String (optional)
	/// </para>
	/// <para>
	/// o Mac -> MacOSFileInformationElement (optional) [deprecated in 2.0]
	/// </para>
	/// <para>
	/// o CheckSum -> String (optional)
	/// </para>
	/// </summary>
	public class EmbeddedFileParameterElement : Element {
		/// <summary>
		/// Cached wrapper for the Mac entry. It is filled lazily by EntryMac and reset by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MacOSFileInformationElement mEntryMac;

		public EmbeddedFileParameterElement() {
		}

		/// <summary>
		/// Throws if the atom is not a dictionary, because Assign rejects anything but a DictAtom.
		/// </summary>
		public EmbeddedFileParameterElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(EncodedStrings.Decode(-420744256));
		}

		public EmbeddedFileParameterElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(EncodedStrings.Decode(-420744436));
		}

		/// <summary>
		/// The Indirect flag must be set before Create, because Create builds the object in the
		/// relation's host. Default leaves the flag as it is.
		/// </summary>
		public EmbeddedFileParameterElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host) {
			// The base assignment is kept even when the type test fails. The caller only learns of
			// the mismatch through the false return value.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		public override object Clone() {
			return Clone<EmbeddedFileParameterElement>(this, Indirect);
		}

		/// <summary>
		/// Gets information about when a property was defined.
		/// </summary>
		/// <param name="entry">The property name.</param>
		/// <returns>When the property was defined.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// A non-zero answer from the base class wins. The local table is consulted only for
			// keys the base does not know.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != 0)
				return ret;

			if (entry == EncodedStrings.Decode(-420745463)) return PDFVersion.PDF10;
			if (entry == EncodedStrings.Decode(-420745354)) return PDFVersion.PDF10;
			if (entry == EncodedStrings.Decode(-420745468)) return PDFVersion.PDF10;
			// The Mac entry is flagged deprecated in PDF 2.0 as well as dated 1.0. Combine flags
			// with | so both facts survive.
			if (entry == EncodedStrings.Decode(-420757874)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if (entry == EncodedStrings.Decode(-420793029)) return PDFVersion.PDF10;

			return ret;
		}

		/// <summary>
		/// Enables validation of a EmbeddedFileParameterElement utilizing a given validation context.
		/// </summary>
		/// <param name="validation">The validation context to apply.</param>
		public override void Validate(Validation validation) {
			try {
				// If Start returns false, this element is not validated. The finally block still
				// calls Finish, so Start and Finish stay paired.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Nested validations may read ValidationContext. The finally block clears it even
				// when an entry throws.
				ValidationContext = validation;
				validation.Start(EncodedStrings.Decode(-420745463));
				if (this.EntrySize != null) {
				} else {
				}
				validation.Start(EncodedStrings.Decode(-420745354));
				if (this.EntryCreationDate != null) {
				} else {
				}
				validation.Start(EncodedStrings.Decode(-420745468));
				if (this.EntryModDate != null) {
				} else {
				}
				validation.Start(EncodedStrings.Decode(-420757874));
				// Only the Mac entry is a sub-element, so it is the only entry validated
				// recursively. The other entries are just announced through Start.
				MacOSFileInformationElement entryElemToValidateMac = this.EntryMac; if (entryElemToValidateMac != null) {
					entryElemToValidateMac.Validate(validation);
				}
				validation.Start(EncodedStrings.Decode(-420793029));
				if (this.EntryCheckSum != null) {
				} else {
				}
			} catch (Exception e) {
				// Any exception is reported against this element instead of propagating. The
				// remaining entries of this element are skipped.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The employed Size (Size) of the embedded file (optional).
		/// </summary>
		public int? EntrySize {
			get {
				// Returns null when the Size entry is absent. Setting null goes through SetNum
				// with a null value.
				return GetNum(EncodedStrings.Decode(-420745463));
			}
			set {
				SetNum(EncodedStrings.Decode(-420745463), value);
			}
		}
		/// <summary>
		/// The employed CreationDate (CreationDate) of the embedded file (optional).
		/// </summary>
		public string EntryCreationDate {
			get {
				return GetString(EncodedStrings.Decode(-420745354));
			}
			set {
				SetString(EncodedStrings.Decode(-420745354), value);
			}
		}
		/// <summary>
		/// The employed ModDate (ModDate) of the embedded file (optional).
		/// </summary>
		public string EntryModDate {
			get {
				return GetString(EncodedStrings.Decode(-420745468));
			}
			set {
				SetString(EncodedStrings.Decode(-420745468), value);
			}
		}
		/// <summary>
		/// The employed Mac (Mac) of the embedded file (optional).
		/// </summary>
		public MacOSFileInformationElement EntryMac {
			get {
				// Reads the dictionary once and caches the result. Later edits to the underlying
				// atom are not seen until ClearCache runs.
				if (mEntryMac == null)
					mEntryMac = GetElement<MacOSFileInformationElement>(EncodedStrings.Decode(-420757874), false, null);
				return mEntryMac;
			}
			set {
				// Keeps the cache in step with what SetElement stored. The false argument marks
				// the child as not indirect here.
				mEntryMac = SetElement<MacOSFileInformationElement>(EncodedStrings.Decode(-420757874), false, null, value);
			}
		}
		/// <summary>
		/// The employed CheckSum (CheckSum) of the embedded file (optional).
		/// </summary>
		public string EntryCheckSum {
			get {
				return GetString(EncodedStrings.Decode(-420793029));
			}
			set {
				SetString(EncodedStrings.Decode(-420793029), value);
			}
		}

		/// <summary>
		/// This method releases cached information about the element. Any changes made to underlying
		/// PDF objects will be respected, but changes to this element object will be lost. Although
		/// this method can be used at any time, it is primarily designed to enable fine tuning of
		/// memory consumption.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Drops the cached Mac wrapper, so the next EntryMac read rebuilds it from the
			// dictionary.
			mEntryMac = null;
		}
	}
}
