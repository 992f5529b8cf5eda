/*
 * Models a launch action whose entries are read and written through properties keyed by encoded
 * names. Four of these properties cache the child element they return in protected fields until
 * ClearCache empties them. GetRequiredEntries and GetEntryVersion give the rules for each key.
 * Validate walks the keys in turn: it recurses into the file specification and the first platform
 * entry, only marks the other two platform entries as seen, and routes any exception to the
 * validation report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	public class LaunchActionElement : ActionElement {
		/// <summary>
		/// Filled lazily by EntryF; null means either not yet read or absent, so the getter queries
		/// again for as long as it stays null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF = default(FileSpecificationElement);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryWin = default(Element);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMac = default(Element);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryUnix = default(Element);
		public LaunchActionElement() { }
		public LaunchActionElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(EncodedStrings.Get(-420744256));
			}
		}
		public LaunchActionElement(Objects.IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(EncodedStrings.Get(-420744436));
			}
		}
		/// <summary>
		/// Only Indirect and Direct change the Indirect flag, and Default leaves it as it was. The
		/// new object is created in the relation's host, so a null relation throws
		/// NullReferenceException.
		/// </summary>
		public LaunchActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Adds the same two keys that Validate starts first and that GetEntryVersion maps to
			// PDF 1.0.
			entries.AddRange(new string[] { EncodedStrings.Get(-420750033), EncodedStrings.Get(-420757864) });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion eNVer_ = base.GetEntryVersion(entry);
			if (eNVer_ != 0) {
				return eNVer_;
			}
			if (entry == EncodedStrings.Get(-420750033)) {
				return PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(-420757864)) {
				return PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(-420794659)) {
				// For example, the key behind EntryWin lands here, so a base result of 0 yields
				// PDF10 combined with the PDF20Deprecated flag.
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			}
			else if (entry == EncodedStrings.Get(-420757874)) {
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			}
			else if (entry == EncodedStrings.Get(-420757884)) {
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			}
			else if (entry == EncodedStrings.Get(-420793000)) {
				return PDFVersion.PDF12;
			}
			// Reached only when the base returned 0, so any key not listed yields 0.
			return eNVer_;
		}
		public override void Validate(Validation validation) {
			try {
				// An early return still passes through finally, so Finish runs and
				// ValidationContext is reset even when Start declines.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(EncodedStrings.Get(-420750033));
				String eNS_;
				if ((eNS_ = EntryS) == null) {
					validation.ReportMissingRequiredEntry();
				}
				// The null test keeps an absent value from being reported twice, once as missing
				// and once as incorrect.
				if (eNS_ != EncodedStrings.Get(-420743979) && eNS_ != null) {
					validation.ReportIncorrectEntryValue(eNS_);
				}
				validation.Start(EncodedStrings.Get(-420757864));
				FileSpecificationElement eNF_;
				if ((eNF_ = EntryF) != null) {
					eNF_.Validate(validation);
				}
				validation.Start(EncodedStrings.Get(-420794659));
				Element eNTts_;
				if ((eNTts_ = EntryWin) != null) {
					eNTts_.Validate(validation);
				}
				validation.Start(EncodedStrings.Get(-420757874));
				Element eNTts_2;
				// The Mac and Unix values are not validated; only their Ref is recorded with the
				// context set above.
				if ((eNTts_2 = EntryMac) != null && ValidationContext != null) {
					ValidationContext.Seen(eNTts_2.Ref);
				}
				validation.Start(EncodedStrings.Get(-420757884));
				Element eNTts_3;
				if ((eNTts_3 = EntryUnix) != null && ValidationContext != null) {
					ValidationContext.Seen(eNTts_3.Ref);
				}
				validation.Start(EncodedStrings.Get(-420793000));
				// Read inside the try, so any exception raised while reading it is passed to
				// ReportException.
				bool? eNA_ = EntryNewWindow;
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public FileSpecificationElement EntryF {
			get {
				if (mEntryF == null) {
					mEntryF = GetElement<FileSpecificationElement>(EncodedStrings.Get(-420757864), false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryF;
			}
			set {
				// The cache takes what SetElement returns rather than value itself, so later reads
				// see the stored form.
				mEntryF = SetElement(EncodedStrings.Get(-420757864), false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		public Element EntryWin {
			get {
				if (mEntryWin == null) {
					mEntryWin = GetElement<Element>(EncodedStrings.Get(-420794659), false, null);
				}
				return mEntryWin;
			}
			set {
				mEntryWin = SetElement(EncodedStrings.Get(-420794659), false, null, value);
			}
		}

		public Element EntryMac {
			get {
				if (mEntryMac == null) {
					mEntryMac = GetElement<Element>(EncodedStrings.Get(-420757874), false, null);
				}
				return mEntryMac;
			}
			set {
				mEntryMac = SetElement(EncodedStrings.Get(-420757874), false, null, value);
			}
		}

		public Element EntryUnix {
			get {
				if (mEntryUnix == null) {
					mEntryUnix = GetElement<Element>(EncodedStrings.Get(-420757884), false, null);
				}
				return mEntryUnix;
			}
			set {
				mEntryUnix = SetElement(EncodedStrings.Get(-420757884), false, null, value);
			}
		}

		public bool? EntryNewWindow {
			get {
				return GetBool(EncodedStrings.Get(-420793000));
			}
			set {
				SetBool(EncodedStrings.Get(-420793000), value);
			}
		}
		/// <summary>
		/// Emptying the four caches makes the next getter call re-read its entry from the
		/// underlying data.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryF = null;
			mEntryWin = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
	}
}
