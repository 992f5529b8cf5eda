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
	/// what those strings look like by providing character glyphs. The <see cref="Type0FontElement"/> class is
	/// used to represent <b>"Type 0"</b> fonts in the PDF.  "Type 0" fonts are somewhat
	/// different from the simpler fonts structures.  The <see cref="TrueTypeFontElement">TrueType</see> and
	/// <see cref="Type1FontElement">Type 1</see> font structures, for example, are limited in
	/// the kinds of character glyphs they can show, the character set of such fonts is fairly limited,
	/// and the text vertical writing is left-to-right.  Many real and synthetic languages have more
	/// glyphs than fit in the keyboards English-speaking people enjoy, and there are many popular languages
	/// that write top-to-bottom or right-to-left.  "Type 0" can encode much more rich configurations.  In
	/// particular, "Type 0" fonts can encode more than 256 glyphs per page, and allow words/characters of
	/// a page to be written in different directions.</para>
	/// <para>"Type 0" fonts are composite font structures that consist of three parts.  One "Type 0" font element represents
	/// the whole font structure and contains information about encoding the characters of that font.  The second component
	/// of the structure is one or more "CIDFont" structures.  These structures describe character encodings and provide
	/// mapping from PDF character encodings to "Unicode" code points values.  "Unicode" is a standard for numbering
	/// and identifying the structure and reference glyphs of all kinds of languages.  Finally, "CMaps" are optional structures
	/// that simplify the mapping of character IDs between PDF character encodings and internal font character identifiers.  In some
	/// documents, "CMaps" are embedded as data inside PDF "Type 0" font structures.  In other cases, even more complicated
	/// composite fonts that reference glyphs outside the PDF itself, these "CMaps" are described in the standard as external
	/// files.  In that case, the "Type 0" font structure refers to the external "CMap" by reference.  External "CMaps," when
	/// provided, are always pre-defined by the PDF standard.</para>
	/// </remarks>
	public class Type0FontElement : FontElement
	{
		/** @name Inner Entries */
		/*@{*/
		/// <summary>
		/// The entry <c>/Encoding</c>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryEncoding;
		/// <summary>
		/// The entry <c>/DescendantFonts</c>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<CIDFontElement> mEntryDescendantFonts;
		/// <summary>
		/// The entry <c>/ToUnicode</c>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode;
		/*@}*/

		///<summary>Construct a new blank Type0 font element.</summary>
		public Type0FontElement()
		{
			// Font dictionaries default to indirect objects; the relation constructor below may
			// override this before Create runs.
			Indirect = true;
		}
		///<summary>Construct from an atom in an object soup.</summary>
		public Type0FontElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false when the atom does not describe a Type 0 font, so a failed
			// match throws.
			if (!Assign(atom, host))
				throw new ArgumentException("not Type0Font");
		}
		///<summary>Construct from an indirect object in an object soup.</summary>
		public Type0FontElement(IndirectObject obj)
			: this()
		{
			// Same rule for an indirect object: a failed assignment throws an ArgumentException.
			if (!Assign(obj))
				throw new ArgumentException("not Type0Font");
		}
		///<summary>Construct with identical host to another element.</summary>
		public Type0FontElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default keeps the indirect setting from the parameterless constructor; only explicit
			// options change it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new font is created in the related element's host so both live in one object
			// soup.
			Create(relation.Host);
		}

		/// <summary>Performs a deep copy of the element.</summary>
		public override object Clone() { return Element.Clone(this, Indirect); }

		// Documented in Element.cs
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Inherited required keys are added before the Type 0 ones.
			base.GetRequiredEntries(entries);
			// Encoding and DescendantFonts are required for a composite font, unlike the simple
			// TrueType font where Encoding is optional.
			entries.AddRange(new string[] { Keys.Type, Keys.Subtype, Keys.BaseFont, Keys.Encoding, Keys.DescendantFonts });
		}
		// Documented in Element.cs
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version from the base class wins; the switch covers only entries it reports as
			// Unknown.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			switch (entry)
			{
				case Keys.Type: return PDFVersion.PDF10;
				case Keys.Subtype: return PDFVersion.PDF10;
				case Keys.BaseFont: return PDFVersion.PDF10;
				case Keys.Encoding: return PDFVersion.PDF10;
				case Keys.DescendantFonts: return PDFVersion.PDF10;
				// Unlike the TrueType font, ToUnicode is reported here as a 1.0 entry.
				case Keys.ToUnicode: return PDFVersion.PDF10;
			}
			return ret;
		}
		// Documented in Element.cs
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false ends validation early; the finally block still clears the
				// context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Validation
				ValidationContext = validation;
				Element y;
				validation.Start(Keys.Type); { string _r = EntryType; if (_r == null) validation.ReportMissingRequiredEntry(); if (_r != TextNames.Font) if (_r != null) validation.ReportIncorrectEntryValue(_r); }
				// Subtype must be exactly Type0; a missing and a wrong value are reported
				// separately.
				validation.Start(Keys.Subtype); { string _r = EntrySubtype; if (_r == null) validation.ReportMissingRequiredEntry(); if (_r != TextNames.Type0) if (_r != null) validation.ReportIncorrectEntryValue(_r); }
				validation.Start(Keys.BaseFont); if (EntryBaseFont == null) validation.ReportMissingRequiredEntry();
				// A name encoding is read but no particular name is required; any present encoding
				// is validated.
				validation.Start(Keys.Encoding); { var _r = y = EntryEncoding; if (_r != null && _r.Atom is NameAtom) { string _z = ((NameAtom)_r.Atom).Text; } if (_r != null) _r.Validate(validation); }
				// DescendantFonts is required; each non-null font in it is validated under the
				// borrowed context, which is always cleared afterwards.
				validation.Start(Keys.DescendantFonts); { var _r = EntryDescendantFonts; if (_r == null) validation.ReportMissingRequiredEntry(); if (_r != null) { int ____iM = _r.Count; try { mEntryDescendantFonts.ValidationContext = ValidationContext; for (int ____i = 0; ____i < ____iM; ____i++) { var _z = _r[____i]; if (_z != null) _z.Validate(validation); } } finally { mEntryDescendantFonts.ValidationContext = null; } } }
				// ToUnicode must be indirect; a direct stream is reported but still validated.
				validation.Start(Keys.ToUnicode); { var _r = y = EntryToUnicode; if (_r != null) { if (_r.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); _r.Validate(validation); } }
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		// Documented in FontElement.cs
		/// <summary>The standard font or custom font program used to draw glyphs.  For a <see cref="Type0FontElement"/> it will
		/// always be <c>"Type0"</c>.</summary>
		public string EntrySubtype { get { return GetName(Keys.Subtype); } set { SetName(Keys.Subtype, value); } }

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

		/// <summary>The character encoding of the font.  Can be a name or CMap stream.</summary>
		/// <remarks>
		/// <para>A name of a predefined CMap, or a stream containing a CMap that maps character codes to font numbers
		/// and CIDs.  </para>
		/// </remarks>
		public Element EntryEncoding
		{
			get
			{
				// The cached element is reused until ClearCache; an absent entry returns null.
				if (mEntryEncoding == null) {
					var ax = DictAtom[Keys.Encoding];
					// The atom may be a reference, so it is resolved before testing whether it is
					// a name.
					var m = Host.Resolve(ax);
					if (m != null)
					{
						// A name stays a plain Element over the raw atom; anything else is read as
						// a stream.
						if (m is NameAtom) mEntryEncoding = new Element(ax, Host);
						else mEntryEncoding = GetElement<StreamElement>(Keys.Encoding, true, null);
					}
				}
				return mEntryEncoding;
			}
			// Names are stored directly, while streams and other elements are stored indirectly;
			// null removes the entry.
			set { if (value != null && value.Atom is NameAtom) mEntryEncoding = SetElement<Element>(Keys.Encoding, false, ElementFactories.AutodetectFactory, value); else if (value is StreamElement) mEntryEncoding = SetElement<StreamElement>(Keys.Encoding, true, null, value as StreamElement); else if (value != null) mEntryEncoding = SetElement<Element>(Keys.Encoding, true, ElementFactories.AutodetectFactory, value); else mEntryEncoding = SetElement<Element>(Keys.Encoding, false, null, null); }
		}

		/// <summary>The descendant font of this composite font.</summary>
		/// <remarks>
		/// <para>An array that contains a single element, which is <a href="CIDFontElement.html">CIDFont</a>
		/// element representing a CIDFont.</para>
		/// </remarks>
		public ArrayElement<CIDFontElement> EntryDescendantFonts { get { if (mEntryDescendantFonts == null) mEntryDescendantFonts = GetArrayElement<CIDFontElement>(Keys.DescendantFonts, false, false, false, null); return mEntryDescendantFonts; } set { mEntryDescendantFonts = SetArrayElement<CIDFontElement>(Keys.DescendantFonts, false, false, false, null, value); } }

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
			// Base caches are cleared first, then the cached entries so later reads return to the
			// dictionary.
			base.ClearCache();
			mEntryEncoding = null;
			mEntryDescendantFonts = null;
			mEntryToUnicode = null;
		}
	}
}
