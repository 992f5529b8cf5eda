/*
 * Wraps a composite font dictionary, whose glyphs come from an array of CID fonts, with typed
 * properties over the dictionary entries. Encoding, descendant fonts and to-unicode are fetched
 * lazily into protected cache fields, and ClearCache resets them. The encoding may be a name or a
 * stream, and both getter and setter branch on which one is present. Validate checks the type,
 * subtype and base font, then validates the encoding, each descendant font and the to-unicode
 * stream in that order. GetRequiredEntries and GetEntryVersion declare which keys must exist and
 * their PDF version after the base class has answered.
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
public class Type0FontElement: FontElement {

		// *************************************************************************
		// Constructors
		// *************************************************************************

		public Type0FontElement () {
			// Defaults to indirect before any chained constructor runs; only the relation
			// constructor's options can change it.
			Indirect = true;
		}

		public Type0FontElement (Atom atom, IndirectObject host): this () {
			// A false result from Assign is turned into an ArgumentException.
			if (!Assign (atom,host)) throw new ArgumentException (am.bkh(-420744256));
		}

		public Type0FontElement (IndirectObject obj): this () {
			if (!Assign (obj))       throw new ArgumentException (am.bkh(-420744436));
		}

		public Type0FontElement (Element relation, CreationOptions options = CreationOptions.Default): this () {
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			// The new object is created in relation's host, so relation must not be null.
			Create (relation.Host);
		}

		// *************************************************************************
		// Clone
		// *************************************************************************

		public override object Clone () {
			return Element.Clone <Type0FontElement> (this, Indirect);
		}

		// *************************************************************************
		// Get Required Entries
		// *************************************************************************

		internal override void GetRequiredEntries (List <string> entries) {
			base.GetRequiredEntries (entries);
			// These keys are the ones Validate checks for EntryType, EntrySubtype, EntryBaseFont,
			// EntryEncoding and EntryDescendantFonts; the to-unicode key is not listed and stays
			// optional.
			entries.AddRange (new string [] {am.bkh(-420760090),am.bkh(-420772616),am.bkh(-420746793),am.bkh(-420773055),am.bkh(-420772714)});
		}

		public override PDFVersion GetEntryVersion (string entry) {
			PDFVersion rc = base.GetEntryVersion (entry);
			// Only when the base class returns PDFNone are the local keys tried, and here each of
			// them, including the to-unicode key, maps to PDF10.
			if (rc != PDFVersion.PDFNone) return rc;

			if (entry == am.bkh(-420760090)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420772616)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420746793)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420773055)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420772714)) rc = PDFVersion.PDF10;
			else if (entry == am.bkh(-420757587)) rc = PDFVersion.PDF10;
			return rc;
		}

		// *************************************************************************
		// Validate
		// *************************************************************************

		public override void Validate (Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish always pairs with Start.
				if (!validation.Start (this)) return;
				base.Validate (validation);
				ValidationContext = validation;

				validation.Start (am.bkh(-420760090));
				string entryType = EntryType;
				if (entryType == null) validation.ReportMissingRequiredEntry ();
				else if (entryType != am.bkh(-420770329))   validation.ReportIncorrectEntryValue (entryType);

				validation.Start (am.bkh(-420772616));
				string entrySubtype = EntrySubtype;
				if (entrySubtype == null) validation.ReportMissingRequiredEntry ();
				else if (entrySubtype != am.bkh(-420793656))   validation.ReportIncorrectEntryValue (entrySubtype);

				validation.Start (am.bkh(-420746793)); if (EntryBaseFont == null) validation.ReportMissingRequiredEntry ();

				validation.Start (am.bkh(-420773055)); {
					Element entryEncoding = EntryEncoding;
					if (entryEncoding != null && entryEncoding.Atom is NameAtom) {
						string entryEncodingName = (entryEncoding.Atom as NameAtom).Text;
					}
					// The encoding is validated whether it holds a name or a stream; unlike
					// TrueTypeFontElement, no list of accepted names is checked.
					if (entryEncoding != null) entryEncoding.Validate (validation);
				}

				validation.Start (am.bkh(-420772714)); {
					ArrayElement <CIDFontElement> entryDescendantFonts = EntryDescendantFonts;
					// A missing array is reported; when the array is present, each non-null font
					// in it is validated and null items are skipped.
					if (entryDescendantFonts == null) validation.ReportMissingRequiredEntry ();
					if (entryDescendantFonts != null) {
						int n = entryDescendantFonts.Count;
						try {
							// mEntryDescendantFonts is safe to dereference here because reading
							// EntryDescendantFonts just filled it with the same non-null array.
							mEntryDescendantFonts.ValidationContext = ValidationContext;
							for (int ii = 0; ii < n; ii ++) {
								CIDFontElement v = entryDescendantFonts [ii];
								if (v != null) v.Validate (validation);
							}
						}
						finally {
							mEntryDescendantFonts.ValidationContext = null;
						}
					}
				}

				validation.Start (am.bkh(-420757587)); {
					StreamElement	entryToUnicode = EntryToUnicode;
					if (entryToUnicode != null) {
						if (entryToUnicode.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject ();
						entryToUnicode.Validate (validation);
					}
				}
			}
			catch (Exception x) {
				// Exceptions are recorded against this font instead of ending the surrounding
				// validation run.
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
				return GetName (am.bkh(-420772616));
			}
			set {
				SetName (am.bkh(-420772616), value);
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

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected Element		mEntryEncoding;
		public Element EntryEncoding {
			get {
				if (mEntryEncoding == null) {
					Atom atom = DictAtom [am.bkh(-420773055)];
					Atom resolved = Host.Resolve (atom);
					if (resolved != null) {
						if (resolved is NameAtom) mEntryEncoding = new Element (atom, Host);
						else mEntryEncoding = GetElement <StreamElement> (am.bkh(-420773055), true);
					}
				}
				return mEntryEncoding;
			}
			set {
				// Name values are stored through the autodetect factory with false, StreamElement
				// values with their own type and true, other non-null elements through
				// autodetection with true, and null with false and no factory.
				if (value != null && value.Atom is NameAtom) {
					mEntryEncoding = SetElement <Element> (am.bkh(-420773055), false, ElementFactories.AutodetectFactory, value); 
				}
				else if (value is StreamElement) {
					mEntryEncoding = SetElement <StreamElement> (am.bkh(-420773055), true, null, value as StreamElement); 
				}
				else if (value != null) {
					mEntryEncoding = SetElement <Element> (am.bkh(-420773055), true, ElementFactories.AutodetectFactory, value); 
				}
				else {
					mEntryEncoding = SetElement <Element> (am.bkh(-420773055), false, null, null); 
				}
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected ArrayElement <CIDFontElement> mEntryDescendantFonts;
		public ArrayElement <CIDFontElement> EntryDescendantFonts {
			get {
				// The array of CID fonts is cached until ClearCache or the setter replaces it.
				if (mEntryDescendantFonts == null) mEntryDescendantFonts = GetArrayElement <CIDFontElement>(am.bkh(-420772714), false, false, false);
				return mEntryDescendantFonts;
			}
			set {
				mEntryDescendantFonts = SetArrayElement <CIDFontElement>(am.bkh(-420772714), false, false, false, null, value);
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
			// Resets every cached sub-element so that the next read refetches it from the
			// dictionary.
			base.ClearCache ();
			mEntryEncoding = null;
			mEntryDescendantFonts = null;
			mEntryToUnicode = null;
		}
} // Type0FontElement class
} // Namespace
