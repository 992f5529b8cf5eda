using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A text showing font element.
	/// </summary>
	/// <remarks>
	/// <para>A font element represents a font object in the PDF. A font object describes
	/// how to show <b>text strings</b> that appear in the document and also defines
	/// what those strings look like by providing character glyphs. The <see cref="TrueTypeFontElement"/> class is
	/// used to represent <b>"TrueType"</b> fonts in the PDF.  "TrueType" objects are a very
	/// simple font structure introduced in version 1.0 of the PDF standard along with "Type1"
	/// fonts.  There are other font structures in the PDF standard, the most important being
	/// <see cref="Type0FontElement">Type 0</see> fonts.  <see cref="Type1FontElement">Type 1</see> fonts are similarly simple, but
	/// TrueType fonts are generally the better choice for new documents.  <see cref="Type0FontElement">Type 0</see> fonts
	/// are able to implement more complex features of the PDF specification, such as a large set of characters or writing
	/// direction (left-to-right or right-to-left).</para>
	/// </remarks>
	public class TrueTypeFontElement : FontElement
	{
		/** @name Inner Entries */
		/*@{*/
		/// <summary>
		/// The entry <c>/Widths</c>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWidths;
		/// <summary>
		/// The entry <c>/FontDescriptor</c>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;
		/// <summary>
		/// The entry <c>/Encoding</c>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryEncoding;
		/// <summary>
		/// The entry <c>/ToUnicode</c>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode;
		/*@}*/

		///<summary>Construct a new blank TrueType font element.</summary>
		public TrueTypeFontElement()
		{
			// Font dictionaries default to indirect objects; the relation constructor below may
			// override this before Create runs.
			Indirect = true;
		}
		///<summary>Construct from an atom in an object soup.</summary>
		public TrueTypeFontElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false when the atom does not describe a TrueType font, so a failed
			// match throws rather than leaving a half-bound element.
			if (!Assign(atom, host))
				throw new ArgumentException("not TrueTypeFont");
		}
		///<summary>Construct from an indirect object in an object soup.</summary>
		public TrueTypeFontElement(IndirectObject obj)
			: this()
		{
			// Same rule as the atom constructor: an indirect object that cannot be assigned is
			// rejected with an ArgumentException.
			if (!Assign(obj))
				throw new ArgumentException("not TrueTypeFont");
		}
		///<summary>Construct with identical host to another element.</summary>
		public TrueTypeFontElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves the indirect setting from the parameterless constructor unchanged;
			// only explicit Indirect or Direct options change it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new font is created in the same host as the related element, so both share one
			// object soup.
			Create(relation.Host);
		}

		/// <summary>Performs a deep copy of the element.</summary>
		public override object Clone() { return Element.Clone(this, Indirect); }

		// Documented in Element.cs
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries come first, so the list holds the inherited required keys followed by
			// the TrueType ones.
			base.GetRequiredEntries(entries);
			// Name, FirstChar, LastChar, Widths and FontDescriptor are listed as required here
			// even though Validate reports only Type, Subtype and BaseFont as missing.
			entries.AddRange(new string[] { Keys.Type, Keys.Subtype, Keys.Name, Keys.BaseFont, Keys.FirstChar, Keys.LastChar, Keys.Widths, Keys.FontDescriptor });
		}
		// Documented in Element.cs
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; this switch is consulted only for entries
			// the base reports as Unknown.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
				case Keys.Type: return PDFVersion.PDF10;
				case Keys.Subtype: return PDFVersion.PDF10;
				case Keys.Name: return PDFVersion.PDF10;
				case Keys.BaseFont: return PDFVersion.PDF10;
				case Keys.FirstChar: return PDFVersion.PDF10;
				case Keys.LastChar: return PDFVersion.PDF10;
				case Keys.Widths: return PDFVersion.PDF10;
				case Keys.FontDescriptor: return PDFVersion.PDF10;
				case Keys.Encoding: return PDFVersion.PDF10;
				// ToUnicode is the only entry here that needs a later version than 1.0, so a file
				// using it needs at least PDF 1.2.
				case Keys.ToUnicode: return PDFVersion.PDF12;
			}
			// Entries not listed fall through as Unknown.
			return ret;
		}
		// Documented in Element.cs
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false ends validation at once; the finally block still clears
				// the context and calls Finish.
				if (!validation.Start(this)) return;
				// Inherited entries are validated before this class sets ValidationContext and
				// checks its own entries.
				base.Validate(validation);
				// Validation
				ValidationContext = validation;
				Element y;
				// A missing Type and a wrong Type are reported separately; a null value is never
				// also reported as incorrect.
				validation.Start(Keys.Type); { string _r = EntryType; if (_r == null) validation.ReportMissingRequiredEntry(); if (_r != TextNames.Font) if (_r != null) validation.ReportIncorrectEntryValue(_r); }
				// Subtype must be exactly TrueType; any other present name is reported as
				// incorrect.
				validation.Start(Keys.Subtype); { string _r = EntrySubtype; if (_r == null) validation.ReportMissingRequiredEntry(); if (_r != TextNames.TrueType) if (_r != null) validation.ReportIncorrectEntryValue(_r); }
				// Name is read but not checked, so only a read that throws is reported through the
				// catch block.
				validation.Start(Keys.Name); { string _r = EntryName; }
				validation.Start(Keys.BaseFont); if (EntryBaseFont == null) validation.ReportMissingRequiredEntry();
				validation.Start(Keys.FirstChar); { int? _r = EntryFirstChar; }
				validation.Start(Keys.LastChar); { int? _r = EntryLastChar; }
				// The widths array borrows the validation context only for the read loop and
				// always has it cleared in the finally, even if reading an item throws.
				validation.Start(Keys.Widths); { var _w = EntryWidths; if (_w != null) { int ____iM = _w.Count; try { mEntryWidths.ValidationContext = ValidationContext; for (int ____i = 0; ____i < ____iM; ____i++) { var _r = _w[____i]; } } finally { mEntryWidths.ValidationContext = null; } } }
				// The font descriptor must be an indirect object; a direct one is reported and
				// still validated.
				validation.Start(Keys.FontDescriptor); { var _r = y = EntryFontDescriptor; if (_r != null) { if (_r.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); _r.Validate(validation); } }
				// A name encoding must be one of the three standard names; a dictionary encoding
				// is not name-checked and is only validated.
				validation.Start(Keys.Encoding); { var _r = y = EntryEncoding; if (_r != null && _r.Atom is NameAtom) { string _z = ((NameAtom)_r.Atom).Text; if (_z != TextNames.MacRomanEncoding && _z != TextNames.MacExpertEncoding && _z != TextNames.WinAnsiEncoding) if (_z != null) validation.ReportIncorrectEntryValue(_z); } if (_r != null) _r.Validate(validation); }
				// ToUnicode must be an indirect stream; a direct one is reported but validation of
				// it continues.
				validation.Start(Keys.ToUnicode); { var _r = y = EntryToUnicode; if (_r != null) { if (_r.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); _r.Validate(validation); } }
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		// Documented in FontElement.cs
		/// <summary>The standard font or custom font program used to draw glyphs.  For a <see cref="TrueTypeFontElement"/> it will
		/// always be <c>"TrueType"</c>.</summary>
		public string EntrySubtype { get { return GetName(Keys.Subtype); } set { SetName(Keys.Subtype, value); } }

		// Documented in FontElement.cs
		/// <summary>The name by which this font is referenced in text.</summary>
		public string EntryName { get { return GetName(Keys.Name); } set { SetName(Keys.Name, value); } }

		// Documented in FontElement.cs
		/// <summary>The PostScript name of the font program.</summary>
		/// <remarks>
		/// <para>The names abide by the rules in section 5.3 of the PDF specification, which, in general, form
		/// a subset of names allowed by the corresponding font program to prevent spaces, parentheses, brackets,
		/// and other "special" characters in the names. The effect of the reserved characters is defined in
		/// section 3.2.4 of the PDF specification.</para>
		/// <para>While the actual font natively has a PostScript name, for embedded fonts this name can be arbitrary.
		/// This means that multiple TrueType or Type1 fonts may appear with the same name, even if their natural font
		/// names, described in the font program itself, are different.  Such cases are allowed by the PDF specification,
		/// but may require special handling in the application.  This problem can occur, for example, in the case of
		/// two embedded fonts, each having a subset of a real font.</para>
		/// </remarks>
		public string EntryBaseFont { get { return GetName(Keys.BaseFont); } set { SetName(Keys.BaseFont, value); } }

		/// <summary>The first character code in the text that is defined in the font.</summary>
		public int? EntryFirstChar { get { return GetNum(Keys.FirstChar); } set { SetNum(Keys.FirstChar, value); } }

		/// <summary>The last character code in the text that is defined in the font.</summary>
		public int? EntryLastChar { get { return GetNum(Keys.LastChar); } set { SetNum(Keys.LastChar, value); } }

		/// <summary>An array providing widths for single bytes in character codes in the range <c>FirstChar</c> to <c>LastChar</c>, in user space units.</summary>
		public IList<double> EntryWidths { get { if (mEntryWidths == null) mEntryWidths = GetAtomicArrayElement<double>(Keys.Widths, false, AtomicTypes.Numbers); return mEntryWidths; } set { mEntryWidths = SetAtomicArrayElement<double>(Keys.Widths, AtomicTypes.Numbers, mEntryWidths, value); } }

		/// <summary>The font descriptor describing the font's size, name, and other characteristics.</summary>
		/// <remarks>
		/// <para>Standard fonts do not require their own font descriptors because they are already known to the host program,
		/// but embedded fonts are represented as a font descriptor that includes the font program.  Standard fonts and font programs
		/// can be mixed within a document, which results in text that uses a mixture of standard encodings and font encodings.
		/// This practice, while allowed by the PDF standard, is not always recommended.  Instead, wholly embedding all fonts
		/// required in the document is preferred.</para>
		/// </remarks>
		public FontDescriptorElement EntryFontDescriptor { get { if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement<FontDescriptorElement>(Keys.FontDescriptor, true, null); return mEntryFontDescriptor; } set { mEntryFontDescriptor = SetElement<FontDescriptorElement>(Keys.FontDescriptor, true, null, value); } }
		
		/// <summary>Specifies the font's character encoding; required if the encoding differs from the font's built-in encoding.</summary>
		/// <remarks>
		/// <para>A font contains a built-in encoding that maps abstract character codes to the font's glyphs.  Character codes are a per-font identity
		/// for the characters of the font.  Each font defines its own set of character codes by which the font is refrences in text strings.
		/// The font's built-in encoding is the one resulting from the encoding indicated by the font's program.  For example, embedded TrueType
		/// fonts encode which character code yields which Unicode code point inside the font.</para>
		/// <para>This entry is used, along with the built-in encoding of a font, to produce glyphs for a given character code.  This entry,
		/// if present, can either be a name or a dictionary, in either case indicating the encoding.</para>
		/// </remarks>
		public Element EntryEncoding
		{
			get
			{
				// The element is cached after the first read; ClearCache resets it so a changed
				// Encoding entry is read again.
				if (mEntryEncoding == null) {
					var ax = DictAtom[Keys.Encoding];
					// The raw atom may be a reference, so it is resolved before its kind is
					// tested.
					var m = Host.Resolve(ax);
					// An absent Encoding leaves the cache null and the getter returns null.
					if (m != null)
					{
						// A name is wrapped as a plain Element over the unresolved atom rather
						// than as an EncodingElement.
						if (m is NameAtom) mEntryEncoding = new Element(ax, Host);
						else mEntryEncoding = GetElement<EncodingElement>(Keys.Encoding, false, null);
					}
				}
				return mEntryEncoding;
			}
			// Name values are stored through the autodetect factory, EncodingElement values as
			// encoding dictionaries, other elements through autodetect, and null removes the
			// entry; none of these forms is stored indirectly.
			set { if (value != null && value.Atom is NameAtom) mEntryEncoding = SetElement<Element>(Keys.Encoding, false, ElementFactories.AutodetectFactory, value); else if (value is EncodingElement) mEntryEncoding = SetElement<EncodingElement>(Keys.Encoding, false, null, value as EncodingElement); else if (value != null) mEntryEncoding = SetElement<Element>(Keys.Encoding, false, ElementFactories.AutodetectFactory, value); else mEntryEncoding = SetElement<Element>(Keys.Encoding, false, null, null); }
		}

		/// <summary>A CMap that describes how a character stream is to be mapped into Unicode.</summary>
		/// <remarks>
		/// <para>This entry is meant to allow applications to mostly draw text outside of the context that generated
		/// the text, in such a case as when the user wants to copy and paste text out of the document.</para>
		/// <para>The Acrobat viewer, for instance, uses this entry when the user invokes a find command.  Likewise,
		/// when the user selects text, the Unicode text of the selection is copied to the clipboard, which can then
		/// be pasted into a text-based program (which can use the character code text directly.</para>
		/// </remarks>
		public StreamElement EntryToUnicode { get { if (mEntryToUnicode == null) mEntryToUnicode = GetElement<StreamElement>(Keys.ToUnicode, true, null); return mEntryToUnicode; } set { mEntryToUnicode = SetElement<StreamElement>(Keys.ToUnicode, true, null, value); } }

		/// <summary>Clears internal cache and propagates a cache clear down the element tree.</summary>
		public override void ClearCache()
		{
			// Base caches are cleared first, then each cached entry so later reads go back to the
			// dictionary.
			base.ClearCache();
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryEncoding = null;
			mEntryToUnicode = null;
		}
	}
}
