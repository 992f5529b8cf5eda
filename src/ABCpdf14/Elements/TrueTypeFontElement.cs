using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a TrueType font.
	/// </summary>
	public class TrueTypeFontElement : FontElement
	{
		#region constructor

		/// <summary>
		/// Creates an empty element.
		/// </summary>
		public TrueTypeFontElement()
		{
			// New TrueType font wrappers default to indirect, so a created element becomes its own
			// object unless a constructor overrides this.
			Indirect = true;
		}

		/// <summary>
		/// Wraps an atom in an element.
		/// </summary>
		/// <param name="atom">The atom to wrap.</param>
		/// <param name="host">The parent indirect object.</param>
		/// <exception cref="System.ArgumentException">The atom cannot be wrapped by the element.</exception>
		public TrueTypeFontElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
			: this()
		{
			// Assign returns false when the atom does not fit this element, and the constructor
			// turns that into an ArgumentException instead of leaving a half-built wrapper.
			if (!Assign(atom, host))
				throw new System.ArgumentException(
StringTable.Get(-420744256));
		}

		/// <summary>
		/// Wraps an indirect object in an element.
		/// </summary>
		/// <param name="obj">The object to wrap.</param>
		/// <exception cref="System.ArgumentException">The object cannot be wrapped by the element.</exception>
		public TrueTypeFontElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new System.ArgumentException(
StringTable.Get(-420744436));
		}

		/// <summary>
		/// Creates an element based on another element.
		/// </summary>
		/// <param name="relation">The related element.</param>
		/// <param name="options">Indicates whether an indirect element should be created.</param>
		public TrueTypeFontElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves the indirect setting from the parameterless constructor in place.
			// Only an explicit Indirect or Direct option changes it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new element is created in the same host as the related element, so both belong
			// to one document.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new element based on the current element.
		/// </summary>
		/// <returns>A copy of the current element.</returns>
		public override object Clone()
		{
			// The copy keeps the indirect or direct state of this element.
			return Clone<TrueTypeFontElement>(this, Indirect);
		}

		#endregion

		#region DictValidation

		/// <summary>
		/// Adds this font's required keys to those of the base class. The list matches the entries
		/// read by Validate: Type, Subtype, Name, BaseFont, FirstChar, LastChar, Widths and
		/// FontDescriptor.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				StringTable.Get(-420760090),
				StringTable.Get(-420772616),
				StringTable.Get(-420805212),
				StringTable.Get(-420746793),
				StringTable.Get(-420787586),
				StringTable.Get(-420787602),
				StringTable.Get(-420787623),
				StringTable.Get(-420772656)
			});
		}

		/// <summary>
		/// Returns the minimum PDF version required by an entry.
		/// </summary>
		/// <param name="entry">The entry's dictionary key.</param>
		/// <returns>The minimum PDF Version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins. The local table is used only for keys the
			// base leaves at Default.
			var result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Default)
				return result;
			// Every key listed here needs version 1.0, except the ToUnicode key, which needs 1.2.
			// An unknown key returns Default.
			if (entry == StringTable.Get(-420760090))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420772616))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420805212))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420746793))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420787586))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420787602))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420787623))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420772656))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420773055))
				result = PDFVersion.PDF10;
			else if (entry == StringTable.Get(-420757587))
				result = PDFVersion.PDF12;
			return result;
		}

		/// <summary>
		/// Validates the element against a specified standard. Results are stored in the supplied Validation object.
		/// </summary>
		/// <param name="validation">Records the validation result.</param>
		public override void Validate(Validation validation)
		{
			// The finally block clears ValidationContext and calls Finish even when Start declines
			// or an entry throws. Any exception is recorded against this element and not rethrown.
			try
			{
				// Start returns false when validation should not go ahead for this element. The
				// finally block still calls Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Set after base.Validate, so the base runs without this class's context. It is
				// cleared in the finally block.
				ValidationContext = validation;
				validation.Start(StringTable.Get(-420760090));
				var TypeEntryValue = EntryType;
				if (TypeEntryValue == null)
					validation.ReportMissingRequiredEntry();
				// A missing Type is reported once, as missing. The null test stops it being
				// reported a second time as an incorrect value.
				if (TypeEntryValue != StringTable.Get(-420770329) && TypeEntryValue != null)
					validation.ReportIncorrectEntryValue(TypeEntryValue);
				validation.Start(StringTable.Get(-420772616));
				var SubtypeEntryValue = EntrySubtype;
				if (SubtypeEntryValue == null)
					validation.ReportMissingRequiredEntry();
				// Subtype must equal one fixed name. A null value was already reported above.
				if (SubtypeEntryValue != StringTable.Get(-420753782) && SubtypeEntryValue != null)
					validation.ReportIncorrectEntryValue(SubtypeEntryValue);
				validation.Start(StringTable.Get(-420805212));
				var NameEntryValue = EntryName;
				validation.Start(StringTable.Get(-420746793));
				// BaseFont is the only required name here that is checked for presence alone.
				if (EntryBaseFont == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(StringTable.Get(-420787586));
				var FirstCharEntryValue = EntryFirstChar;
				validation.Start(StringTable.Get(-420787602));
				var LastCharEntryValue = EntryLastChar;
				validation.Start(StringTable.Get(-420787623));
				var WidthsEntryValue = EntryWidths;
				if (WidthsEntryValue != null)
				{
					var count = WidthsEntryValue.Count;
					try
					{
						// The array wrapper reports problems through this context while it is
						// read. It is reset in the finally block so it does not outlive this pass.
						mEntryWidths.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var WidthsEntryItem = WidthsEntryValue[i];
						}
					}
					finally
					{
						mEntryWidths.ValidationContext = null;
					}
				}
				validation.Start(StringTable.Get(-420772656));
				var FontDescriptorEntryValue = EntryFontDescriptor;
				if (FontDescriptorEntryValue != null)
				{
					// The font descriptor must be an indirect object. A direct dictionary is
					// reported, and its contents are still validated.
					if (FontDescriptorEntryValue.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					FontDescriptorEntryValue.Validate(validation);
				}
				validation.Start(StringTable.Get(-420773055));
				var EncodingEntryValue = EntryEncoding;
				// Only a name value is checked against the three allowed encoding names. A
				// dictionary encoding goes on to its own Validate.
				if (EncodingEntryValue != null && EncodingEntryValue.Atom is NameAtom)
				{
					var EncodingNameValue = ((NameAtom)EncodingEntryValue.Atom).Text;
					if (
EncodingNameValue != StringTable.Get(-420761244) &&
EncodingNameValue != StringTable.Get(-420761265) &&
EncodingNameValue != StringTable.Get(-420761476) &&
EncodingNameValue != null)
						validation.ReportIncorrectEntryValue(EncodingNameValue);
				}
				if (EncodingEntryValue != null && EncodingEntryValue != null)
					EncodingEntryValue.Validate(validation);
				validation.Start(StringTable.Get(-420757587));
				var ToUnicodeEntryValue = EntryToUnicode;
				if (ToUnicodeEntryValue != null)
				{
					// ToUnicode must be an indirect stream. A direct one is reported and then
					// validated.
					if (ToUnicodeEntryValue.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					ToUnicodeEntryValue.Validate(validation);
				}
			}
			catch (System.Exception exception)
			{
				// Turns any failure while reading entries into a validation result, so one bad
				// entry does not abort validation of the whole document.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region DictEntries

			/// <summary>
			/// Gets or sets the font’s Subtype value.
            /// </summary>
            /// <value>The font’s Subtype value.</value>
		public System.String EntrySubtype
		{
			get
			{
				return GetName(StringTable.Get(-420772616));
			}
			set
			{
				SetName(StringTable.Get(-420772616), value);
			}
		}

			/// <summary>
			/// Gets or sets a name that is specific to the PDF producer.
            /// Nonstandard fonts that are embedded in a PDF document
            /// (see <see cref="WebAlvetor.ABCpdf14.Elements.FontElement.EntryFontFile"/>, <see cref="WebAlvetor.ABCpdf14.Elements.FontElement.EntryFontFile2"/>, <see cref="WebAlvetor.ABCpdf14.Elements.FontElement.EntryFontFile3"/>) should always have a name.
            /// </summary>
            /// <value>A name that is specific to the PDF producer.</value>
		public System.String EntryName
		{
			get
			{
				return GetName(StringTable.Get(-420805212));
			}
			set
			{
				SetName(StringTable.Get(-420805212), value);
			}
		}

			/// <summary>
			/// Gets or sets the font’s base font name, that is, the PostScript name of the font.
            /// For a Type0 font, this should be the value of the <see cref="WebAlvetor.ABCpdf14.Elements.FontElement.EntryName"/> key in its descendant <see cref="WebAlvetor.ABCpdf14.Elements.CIDFontElement"/>.
            /// </summary>
            /// <value>The font’s base font name, that is, the PostScript name.</value>
		public System.String EntryBaseFont
		{
			get
			{
				return GetName(StringTable.Get(-420746793));
			}
			set
			{
				SetName(StringTable.Get(-420746793), value);
			}
		}

			/// <summary>
			/// Gets or sets the first character code defined in Widths.
            /// </summary>
            /// <value>The first character code defined in Widths.</value>
		public System.Int32? EntryFirstChar
		{
			get
			{
				return GetNum(StringTable.Get(-420787586));
			}
			set
			{
				SetNum(StringTable.Get(-420787586), value);
			}
		}

			/// <summary>
			/// Gets or sets the last character code defined in Widths.
            /// </summary>
            /// <value>The last character code defined in Widths.</value>
		public System.Int32? EntryLastChar
		{
			get
			{
				return GetNum(StringTable.Get(-420787602));
			}
			set
			{
				SetNum(StringTable.Get(-420787602), value);
			}
		}

			/// <summary>
			/// Gets or sets an array of <see cref="System.Double"/> containing the widths of the characters in the font.
            /// The array’s length should be one more than the difference
            /// between <see cref="WebAlvetor.ABCpdf14.Elements.FontElement.EntryLastChar"/> and
            /// <see cref="WebAlvetor.ABCpdf14.Elements.FontElement.EntryFirstChar"/>.
            /// For the standard 14 fonts, width  information is required only for characters other than space (character code 32).
            /// </summary>
            /// <value>An array of <see cref="System.Double"/> containing the widths of the characters in the font.</value>
		public System.Collections.Generic.IList<System.Double> EntryWidths
		{
			get
			{
				// The wrapper is created on first read and cached. ClearCache drops it so the next
				// read sees the current dictionary.
				if (mEntryWidths == null)
					mEntryWidths = GetAtomicArrayElement<System.Double>(StringTable.Get(-420787623), false, AtomicTypes.Numbers);
				return mEntryWidths;
			}
			set
			{
				// The setter stores the wrapper it gets back, so the cache stays in step with the
				// dictionary entry.
				mEntryWidths = SetAtomicArrayElement<System.Double>(StringTable.Get(-420787623), AtomicTypes.Numbers, mEntryWidths, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<System.Double> mEntryWidths = null;

			/// <summary>
			/// Gets or sets a font descriptor describing the font’s metrics other than its glyph widths.
            /// </summary>
            /// <value>A font descriptor describing the font’s metrics other than its glyph widths.</value>
		public FontDescriptorElement EntryFontDescriptor
		{
			get
			{
				if (mEntryFontDescriptor == null)
					mEntryFontDescriptor = GetElement<FontDescriptorElement>(StringTable.Get(-420772656), true, null);
				return mEntryFontDescriptor;
			}
			set
			{
				mEntryFontDescriptor = SetElement<FontDescriptorElement>(StringTable.Get(-420772656), true, null, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor = null;

			/// <summary>
			/// Gets or sets the font’s character-encoding scheme, if it differs from that of the embedded TrueType font.
            /// If the font program is nonsymbolic, the value must be either
            /// MacRomanEncoding or WinAnsiEncoding.
            /// </summary>
            /// <value>The font’s character-encoding scheme.</value>
		public Element EntryEncoding
		{
			get
			{
				if (mEntryEncoding == null)
				{
					// Encoding may be a name or a dictionary. The resolved atom decides which
					// wrapper is built.
					var atom = DictAtom[StringTable.Get(-420773055)];
					var resolvedAtom = Host.Resolve(atom);
					if (resolvedAtom != null)
					{
						// A name is wrapped as a plain Element around the unresolved atom, so an
						// indirect reference is kept as it is.
						if ((object)resolvedAtom is NameAtom)
							mEntryEncoding = new Element(atom, Host);
						else
							mEntryEncoding = GetElement<EncodingElement>(StringTable.Get(-420773055), false, null);
					}
				}
				return mEntryEncoding;
			}
			set
			{
				// A name value is stored directly. An EncodingElement is stored as an encoding
				// dictionary. Any other element goes through the autodetect factory. Null clears
				// the entry.
				if (value != null && value.Atom is NameAtom)
					mEntryEncoding = SetElement<Element>(StringTable.Get(-420773055), false, ElementFactories.AutodetectFactory, value);
				else if (value as EncodingElement != null)
					mEntryEncoding = SetElement<EncodingElement>(StringTable.Get(-420773055), false, null, value as EncodingElement);
				else if (value != null)
					mEntryEncoding = SetElement<Element>(StringTable.Get(-420773055), false, ElementFactories.AutodetectFactory, value);
				else
					mEntryEncoding = SetElement<Element>(StringTable.Get(-420773055), false, null, null);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryEncoding = null;

			/// <summary>
			/// Gets or sets a stream containing a CMap file that maps character codes to Unicode values.
            /// </summary>
            /// <value>A stream containing a CMap file that maps character codes to Unicode values.</value>
		public StreamElement EntryToUnicode
		{
			get
			{
				if (mEntryToUnicode == null)
					mEntryToUnicode = GetElement<StreamElement>(StringTable.Get(-420757587), true, null);
				return mEntryToUnicode;
			}
			set
			{
				mEntryToUnicode = SetElement<StreamElement>(StringTable.Get(-420757587), true, null, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode = null;

		#endregion

		#region ClearCache

		/// <summary>
		/// Clear the object's internal cache of wrapper objects. This method is used internally.
		/// </summary>
		public override void ClearCache()
		{
			// Only cached wrappers are dropped. Scalar entries are read from the dictionary on
			// every access and have nothing to clear.
			base.ClearCache();
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryEncoding = null;
			mEntryToUnicode = null;
		}

		#endregion

	}
}
