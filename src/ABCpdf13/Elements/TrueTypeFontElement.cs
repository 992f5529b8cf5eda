/*
 * Wraps a simple font dictionary and exposes its entries as typed properties that read and write
 * the underlying dictionary through base-class helpers such as GetName, SetNum and GetElement.
 * Array and sub-element entries are cached in protected fields on first read, and ClearCache drops
 * those caches so the next read goes back to the dictionary. Validate walks the entries in a fixed
 * order and calls validation.Start with each key before checking it, so every report is attached
 * to that key. It also recurses into the font descriptor, encoding and to-unicode elements.
 * GetRequiredEntries and GetEntryVersion list the required keys and the PDF version of each listed
 * key, deferring to the base class first.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Delegates;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Operations;
namespace WebAlvetor.ABCpdf13.Elements {
public class TrueTypeFontElement: FontElement {

		// *************************************************************************
		// Constructors
		// *************************************************************************

		public TrueTypeFontElement () {
			// New instances default to indirect; every other constructor chains here first, so the
			// relation constructor's options can still override this default.
			Indirect = true;
		}

		public TrueTypeFontElement (Atom atom, IndirectObject host): this () {
			// Assign returns false when the atom cannot be wrapped as this element, and that is
			// turned into an ArgumentException instead of leaving an unassigned object behind.
			if (!Assign (atom,host)) throw new ArgumentException (am.bkh(-420744256));
		}

		public TrueTypeFontElement (IndirectObject obj): this () {
			if (!Assign (obj))       throw new ArgumentException (am.bkh(-420744436));
		}

		public TrueTypeFontElement (Element relation, CreationOptions options = CreationOptions.Default): this () {
			// CreationOptions.Default leaves the indirect default untouched; only Indirect and
			// Direct change it.
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			// The new object is created in the same host as relation, so relation must not be
			// null.
			Create (relation.Host);
		}

		// *************************************************************************
		// Clone
		// *************************************************************************

		public override object Clone () {
			// Passing the current Indirect flag keeps the copy in the same direct or indirect form
			// as this element.
			return Element.Clone <TrueTypeFontElement> (this, Indirect);
		}

		// *************************************************************************
		// Get Required Entries
		// *************************************************************************

		internal override void GetRequiredEntries (List <string> entries) {
			base.GetRequiredEntries (entries);
			// These are the keys that Validate checks for EntryType, EntrySubtype, EntryName,
			// EntryBaseFont, EntryFirstChar, EntryLastChar, EntryWidths and EntryFontDescriptor;
			// the encoding and to-unicode keys are not listed, so they stay optional.
			entries.AddRange (new string [] {am.bkh(-420760090),am.bkh(-420772616),am.bkh(-420805212),am.bkh(-420746793),am.bkh(-420787586),am.bkh(-420787602),am.bkh(-420787623),am.bkh(-420772656)});
		}

		public override PDFVersion GetEntryVersion (string entry) {
			PDFVersion rc = base.GetEntryVersion (entry);
			// The base class answers first, and only when it returns PDFNone are this class's keys
			// tried; an unknown key falls through and PDFNone is returned.
			if (rc != PDFVersion.PDFNone) return rc;

			// Every key listed here maps to PDF10 except the key read by EntryToUnicode, which
			// maps to PDF12.
			if (entry == am.bkh(-420760090)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420772616)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420805212)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420746793)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420787586)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420787602)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420787623)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420773055)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420772656)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420757587)) rc = PDFVersion.PDF12;
			return rc;
		}

		// *************************************************************************
		// Validate
		// *************************************************************************

		public override void Validate (Validation validation) {
			try {
				// When Start refuses this element, the method returns at once, but the finally
				// block still runs, so Finish is paired with Start on every path.
				if (!validation.Start (this)) return;
				base.Validate (validation);
				// The context is set only after base.Validate, so the checks below report to this
				// run; the finally block clears it again.
				ValidationContext = validation;

				validation.Start (am.bkh(-420760090));
				string entryType = EntryType;
				// A null value counts as a missing entry; any other value that differs from the
				// expected name is reported together with the value found.
				if (entryType == null) validation.ReportMissingRequiredEntry ();
				else if (entryType != am.bkh(-420770329))   validation.ReportIncorrectEntryValue (entryType);

				validation.Start (am.bkh(-420772616));
				string entrySubtype = EntrySubtype;
				if (entrySubtype == null) validation.ReportMissingRequiredEntry ();
				else if (entrySubtype != am.bkh(-420753782))   validation.ReportIncorrectEntryValue (entrySubtype);

				validation.Start (am.bkh(-420805212)); string entryName = EntryName;
				validation.Start (am.bkh(-420746793)); if (EntryBaseFont == null) validation.ReportMissingRequiredEntry ();
				validation.Start (am.bkh(-420787586)); int? entryFirstChar = EntryFirstChar;
				validation.Start (am.bkh(-420787602)); int? entryLastChar = EntryLastChar;

				validation.Start (am.bkh(-420787623)); {
					IList <double> entryWidths = EntryWidths;
					if (entryWidths != null) {
						int n = entryWidths.Count;
						try {
							// The widths array shares this element's context while its items are
							// read, and the finally block clears it even if reading an item
							// throws.
							mEntryWidths.ValidationContext = ValidationContext;
							for (int ii = 0; ii < n; ii ++) {
								double v = entryWidths [ii];
							}
						}
						finally {
							mEntryWidths.ValidationContext = null;
						}
					}
				}

				validation.Start (am.bkh(-420772656)); {	// PDF 1.0
					FontDescriptorElement	entryFontDescriptor = EntryFontDescriptor;
					if (entryFontDescriptor != null) {
						// A descriptor stored directly in the dictionary, with no Ref, is reported
						// as not indirect but is still validated in full.
						if (entryFontDescriptor.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject ();
						entryFontDescriptor.Validate (validation);
					}
				}

				validation.Start (am.bkh(-420773055)); {
					Element entryEncoding = EntryEncoding;
					// Only a name-valued encoding is compared with the three accepted names, and a
					// null Text passes. A dictionary encoding skips this check and is validated as
					// an element below.
					if (entryEncoding != null && entryEncoding.Atom is NameAtom) {
						string entryEncodingName = (entryEncoding.Atom as NameAtom).Text;
						if (entryEncodingName != am.bkh(-420761244) && entryEncodingName != am.bkh(-420761265) && entryEncodingName != am.bkh(-420761476) && entryEncodingName != null) validation.ReportIncorrectEntryValue (entryEncodingName);
					}
					if (entryEncoding != null) entryEncoding.Validate (validation);
				}

				validation.Start (am.bkh(-420757587)); {	// PDF 1.2
					StreamElement	entryToUnicode = EntryToUnicode;
					if (entryToUnicode != null) {
						if (entryToUnicode.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject ();
						entryToUnicode.Validate (validation);
					}
				}
			}
			catch (Exception x) {
				// Any exception raised while reading entries is reported against this element
				// instead of propagating, so one malformed font does not end the whole validation
				// run.
				validation.ReportException (this, x);
			}
			finally {
				ValidationContext = null;
				validation.Finish (this);
			}
		}

		// *************************************************************************
		// Entries: Base
		// *************************************************************************

		public string EntrySubtype {
			get {
				// Validate treats a null result from this getter as a missing subtype.
				return GetName (am.bkh(-420772616));
			}
			set {
				SetName (am.bkh(-420772616), value);
			}
		}

		public string EntryName {
			get {
				return GetName (am.bkh(-420805212));
			}
			set {
				SetName (am.bkh(-420805212), value);
			}
		}

		public string EntryBaseFont {
			get {
				return GetName (am.bkh(-420746793));
			}
			set {
				SetName (am.bkh(-420746793), value);
			}
		}

		public int? EntryFirstChar {
			get {
				return GetNum (am.bkh(-420787586));
			}
			set {
				SetNum (am.bkh(-420787586), value);
			}
		}

		public int? EntryLastChar {
			get {
				return GetNum (am.bkh(-420787602));
			}
			set {
				SetNum (am.bkh(-420787602), value);
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected AtomicArrayElement <double>	mEntryWidths;
		public IList <double> EntryWidths {
			get {
				// The wrapper is fetched once and kept in mEntryWidths, and Validate relies on
				// that field being set after it reads EntryWidths.
				if (mEntryWidths == null) mEntryWidths = GetAtomicArrayElement <double>(am.bkh(-420787623), false, AtomicTypes.Numbers);
				return mEntryWidths;
			}
			set {
				// The current cached wrapper is passed in with the new value, and whatever the
				// helper returns becomes the new cache.
				mEntryWidths = SetAtomicArrayElement <double>(am.bkh(-420787623), AtomicTypes.Numbers, mEntryWidths, value);
			}
		}

		// *************************************************************************
		// Entries: Available from PDF 1.0
		// *************************************************************************

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected FontDescriptorElement	mEntryFontDescriptor;
		public FontDescriptorElement EntryFontDescriptor {
			get {
				if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement <FontDescriptorElement> (am.bkh(-420772656), true);
				return mEntryFontDescriptor;
			}
			set {
				mEntryFontDescriptor = SetElement <FontDescriptorElement> (am.bkh(-420772656), true, null, value);
			}
		}

		// *************************************************************************
		// Entries: Available from PDF 1.2
		// *************************************************************************

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected Element		mEntryEncoding;
		public Element EntryEncoding {
			get {
				if (mEntryEncoding == null) {
					// The raw atom is resolved through the host, so a name stored behind a
					// reference is still detected as a name.
					Atom atom = DictAtom [am.bkh(-420773055)];
					Atom resolved = Host.Resolve (atom);
					if (resolved != null) {
						// A name encoding is wrapped as a plain Element around the unresolved
						// atom; any other resolved value is read as an EncodingElement. When
						// nothing resolves, the cache stays null and the next read tries again.
						if (resolved is NameAtom) mEntryEncoding = new Element (atom, Host);
						else mEntryEncoding = GetElement <EncodingElement> (am.bkh(-420773055), false);
					}
				}
				return mEntryEncoding;
			}
			set {
				// Name atoms go through the autodetect factory, EncodingElement values are stored
				// with their own type, other non-null elements also go through autodetection, and
				// null is passed on with no factory. In each case the helper's result becomes the
				// cache.
				if (value != null && value.Atom is NameAtom) {
					mEntryEncoding = SetElement <Element> (am.bkh(-420773055), false, ElementFactories.AutodetectFactory, value); 
				}
				else if (value is EncodingElement) {
					mEntryEncoding = SetElement <EncodingElement> (am.bkh(-420773055), false, null, value as EncodingElement); 
				}
				else if (value != null) {
					mEntryEncoding = SetElement <Element> (am.bkh(-420773055), false, ElementFactories.AutodetectFactory, value); 
				}
				else {
					mEntryEncoding = SetElement <Element> (am.bkh(-420773055), false, null, null); 
				}
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected StreamElement	mEntryToUnicode;
		public StreamElement EntryToUnicode {
			get {
				if (mEntryToUnicode == null) mEntryToUnicode = GetElement <StreamElement> (am.bkh(-420757587), true);
				return mEntryToUnicode;
			}
			set {
				mEntryToUnicode = SetElement <StreamElement> (am.bkh(-420757587), true, null, value);
			}
		}

		// *************************************************************************
		// ClearCache
		// *************************************************************************

		public override void ClearCache () {
			// Each cached sub-element is reset so the next read refetches it from the dictionary.
			// Names and numbers are read fresh on every access and need no reset.
			base.ClearCache ();
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryEncoding = null;
			mEntryToUnicode = null;
		}
} // TrueTypeFontElement class
} // Namespace
