using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents PDF a *Type1* font, which is compact and efficient to embed.
	/// See https://wwww.adobe.com/go/pdfstandards viz. 9.6.2 Type 1 Fonts
	/// </summary>
	public class Type1FontElement : FontElement
	{
		/// <summary>
		/// private map for the also just 'derived class used entry Widths' -see specialized Type3 font
		/// see https://wwww.adobe.com/go/pdfstandards viz. 9.6.2 Type 1 Fonts - 9.6.4 Type3 Fonts
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWidths = null;

		/// <summary>
		/// private map for field EntryFontDescriptor -see Table 110 of 1.7 spec for Type 1 fonts
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor = null;

		/// <summary>
		/// private map for field EntryEncoding -see Table 110 of 1.7 spec for Type 1 fonts
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryEncoding = null;

		/// <summary>
		/// private map for field EntryToUnicode -see Table 110 of 1.7 spec for Type 1 fonts
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode = null;

		/// <summary>
		/// Initializes a new instance of the Type1FontElement class.
		/// </summary>
		public Type1FontElement()
		{
			// Font dictionaries are created as indirect objects by default; the relation
			// constructor can still make one direct.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the Type1FontElement class that wraps the given atom held by host IndirectObject.
		/// </summary>
		/// <param name="atom">An Atom.</param>
		/// <param name="host">An IndirectObject.</param>
		public Type1FontElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom cannot back this element; the constructor then
			// throws, so no half-bound instance escapes.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(StringTable.Get(-420744256));
			}
		}

		/// <summary>
		/// Initializes a new instance of the Type1FontElement class with the specified indirect object.
		/// </summary>
		/// <param name="obj">An IndirectObject.</param>
		public Type1FontElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(StringTable.Get(-420744436));
			}
		}

		/// <summary>
		/// Initializes a new instance of the Type1FontElement class using the given element and creation options.
		/// </summary>
		/// <param name="relation">An Element.</param>
		/// <param name="options">The binding options.</param>
		public Type1FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Runs after the default constructor, so Default keeps Indirect true and only Direct
			// makes the font dictionary direct.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones an Element.
		/// </summary>
		/// <returns>A new, cloned Element.</returns>
		public override object Clone()
		{
			return Element.Clone<Type1FontElement>(this, Indirect);
		}

		/// <summary>
		/// Adds names of required entries to the given list.
		/// </summary>
		/// <param name="entries">A list of strings.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// This list also includes entries that Validate does not report as missing, such as
			// Name, FirstChar, LastChar, Widths and FontDescriptor.
			entries.AddRange(new[] { StringTable.Get(-420760090), StringTable.Get(-420772616), StringTable.Get(-420805212), StringTable.Get(-420746793), StringTable.Get(-420787586), StringTable.Get(-420787602), StringTable.Get(-420787623), StringTable.Get(-420772656) });
		}

		/// <summary>
		/// Gets the PDF version in which specified entry is specified in the PDF Reference.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			if (entry == StringTable.Get(-420760090) ||
				entry == StringTable.Get(-420772616) ||
				entry == StringTable.Get(-420746793) ||
				entry == StringTable.Get(-420787586) ||
				entry == StringTable.Get(-420787602) ||
				entry == StringTable.Get(-420787623) ||
				entry == StringTable.Get(-420772656) ||
				entry == StringTable.Get(-420773055))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == StringTable.Get(-420805212))
			{
				// This entry is dated PDF 1.0 but also carries the PDF 1.7 obsolescent and PDF 2.0
				// deprecated flags, combined as bit flags.
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			}
			else if (entry == StringTable.Get(-420757587))
			{
				// ToUnicode is the only entry in this class dated later, at PDF 1.2.
				version = PDFVersion.PDF12;
			}
			return version;
		}

        /// <summary>
        /// Validates this Element and all its children.
        /// </summary>
        /// <param name="validation">The current validation state.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;

                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(StringTable.Get(-420760090));

                string EntryType = this.EntryType;
                // A missing Type is reported as missing, and a present value other than the one
                // allowed name is reported as incorrect.
                if (EntryType == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (EntryType != StringTable.Get(-420770329) && EntryType != null)
                {
                    validation.ReportIncorrectEntryValue(EntryType);
                }

                validation.Start(StringTable.Get(-420772616));

                string EntrySubtype = this.EntrySubtype;
                if (EntrySubtype == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (EntrySubtype != StringTable.Get(-420772630) && EntrySubtype != null)
                {
                    validation.ReportIncorrectEntryValue(EntrySubtype);
                }

                validation.Start(StringTable.Get(-420805212));
                var EntryName = this.EntryName;

                validation.Start(StringTable.Get(-420746793));
                if (this.EntryBaseFont == null) validation.ReportMissingRequiredEntry();

                validation.Start(StringTable.Get(-420787586));
                var EntryFirstChar = this.EntryFirstChar;

                validation.Start(StringTable.Get(-420787602));
                var EntryLastChar = this.EntryLastChar;

                validation.Start(StringTable.Get(-420787623));
                var EntryWidths = this.EntryWidths;
                // Reading each item through the indexer with the context set lets the array report
                // bad items itself; the values are not checked here.
                if (EntryWidths != null)
                {
                    int Widths_idx = 0, Widths_count = EntryWidths.Count;
                    try
                    {
                        // The getter above has just filled mEntryWidths, so it matches EntryWidths
                        // here, and the finally block clears its context.
                        mEntryWidths.ValidationContext = ValidationContext;
                        for (; Widths_idx < Widths_count; Widths_idx++)
                        {
                            var value14_ = EntryWidths[Widths_idx];
                        }
                    }
                    finally
                    {
                        mEntryWidths.ValidationContext = null;
                    }
                }

                validation.Start(StringTable.Get(-420772656));
                var EntryFontDescriptor = this.EntryFontDescriptor;
                if (EntryFontDescriptor != null)
                {
                    // A FontDescriptor that has no Ref is stored direct, and that is reported, but
                    // its contents are still validated.
                    if (EntryFontDescriptor.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    EntryFontDescriptor.Validate(validation);
                }

                validation.Start(StringTable.Get(-420773055));
                var EntryEncoding = this.EntryEncoding;

                if (EntryEncoding != null && EntryEncoding.Atom is NameAtom)
                {
                    string value26_ = ((NameAtom)EntryEncoding.Atom).Text;
                    // A name Encoding must be one of three allowed names; a dictionary Encoding is
                    // checked by its own Validate.
                    if (value26_ != StringTable.Get(-420761244) && value26_ != StringTable.Get(-420761265) && value26_ != StringTable.Get(-420761476) && value26_ != null)
                    {
                        validation.ReportIncorrectEntryValue(value26_);
                    }
                }
                if (EntryEncoding != null)
                {
                    EntryEncoding.Validate(validation);
                }

                validation.Start(StringTable.Get(-420757587));
                var EntryToUnicode = this.EntryToUnicode;
                if (EntryToUnicode != null)
                {
                    // ToUnicode is a stream and must be indirect, so a stream with no Ref is
                    // reported.
                    if (EntryToUnicode.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    EntryToUnicode.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded against this element rather than thrown, so one bad
                // entry does not stop the rest of the validation.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

		/// <summary>
		/// Gets or sets a <b>Subtype</b> being a PDF name object, which is required. (Either *Type1* or *MMType1*)
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName(StringTable.Get(-420772616)); ; }
			set { SetName(StringTable.Get(-420772616), value); }
		}

		/// <summary>
		/// Gets or sets a <b>Name</b> being a PDF name object, which is required.
		/// </summary>
		public string EntryName
		{
			get { return GetName(StringTable.Get(-420805212)); ; }
			set { SetName(StringTable.Get(-420805212), value); }
		}

		/// <summary>
		/// Gets or sets a <b>BaseFont</b> being a PDF name object, which is required.
		/// </summary>
		public string EntryBaseFont
		{
			get { return GetName(StringTable.Get(-420746793)); ; }
			set { SetName(StringTable.Get(-420746793), value); }
		}

		/// <summary>
		/// Gets or sets a <b>FirstChar</b> being an integer, which is optional for standard fonts.
		/// It specifies the first character code defined in the font's Widths array.
		/// </summary>
		public int? EntryFirstChar
		{
			get { return GetNum(StringTable.Get(-420787586)); ; }
			set { SetNum(StringTable.Get(-420787586), value); }
		}

		/// <summary>
		/// Gets or sets a <b>LastChar</b> being an integer, which is optional for standard fonts.
		/// It specifies the last character code defined in the font's Widths array.
		/// </summary>
		public int? EntryLastChar
		{
			get { return GetNum(StringTable.Get(-420787602)); ; }
			set { SetNum(StringTable.Get(-420787602), value); }
		}

		/// <summary>
		/// Gets or sets an array  <b>Widths</b> being a <see cref="IList{double}"/> of numbers.
		/// Each of these numbers gives the glyph width for the corresponding character code.
		/// </summary>
		public IList<double> EntryWidths
		{
			get
			{
				if (mEntryWidths == null)
				{
					// The array is fetched once and cached, and it is null while the entry is
					// absent.
					mEntryWidths = GetAtomicArrayElement<double>(StringTable.Get(-420787623), false, AtomicTypes.Numbers);
				}
				return mEntryWidths;
			}
			set
			{
				// The setter passes the current cache in and stores the result, so the wrapper and
				// the dictionary entry stay in step.
				mEntryWidths = SetAtomicArrayElement(StringTable.Get(-420787623), AtomicTypes.Numbers, mEntryWidths, value);
			}
		}

		/// <summary>
		/// Gets or sets a <b>FontDescriptor</b> of type <see cref="FontDescriptorElement"/>,
		/// being a font descriptor that describes the font's metrics other than its glyph widths.
		/// It is required unless explicitly MAY be omitted any member of a standard font defined in Table 110 of 1.7 spec,PDF Refernce Manual
		/// </summary>
		public FontDescriptorElement EntryFontDescriptor
		{
			get
			{
				if (mEntryFontDescriptor == null)
				{
					// The true flag matches the stored-indirect rule that Validate checks for
					// FontDescriptor.
					mEntryFontDescriptor = this.GetElement<FontDescriptorElement>(StringTable.Get(-420772656), true);
				}
				return mEntryFontDescriptor;
			}
			set
			{
				mEntryFontDescriptor = this.SetElement<FontDescriptorElement>(StringTable.Get(-420772656), true, null, value);
			}
		}

		/// <summary>
		/// Gets or sets an <b>Encoding</b> of tpye <b><see cref="EncodingElement"/></b> or <b><see cref="Element"/></b> as name,  being the character encoding used in the font's glyphs
		/// See Section 9.6.6.1
		/// </summary>
		public Element EntryEncoding
		{
			get
			{
				if (mEntryEncoding == null)
				{
					Atom atom = DictAtom[StringTable.Get(-420773055)];
					// The entry may be an indirect reference, so the resolved atom decides between
					// the name form and the dictionary form.
					Atom atomCheck = Host.Resolve(atom);
					if (atomCheck != null)
					{
						if (atomCheck is NameAtom)
						{
							mEntryEncoding = new Element(atom, Host);
						}
						else
						{
							mEntryEncoding = GetElement<EncodingElement>(StringTable.Get(-420773055), false);
						}
					}
				}
				return mEntryEncoding;
			}
			set
			{
				if (value != null && value.Atom is NameAtom)
				{
					mEntryEncoding = SetElement(StringTable.Get(-420773055), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is EncodingElement)
				{
					// An EncodingElement is set with no factory, unlike the name and generic
					// branches, which pass the autodetect factory.
					mEntryEncoding = SetElement(StringTable.Get(-420773055), false, null, value as EncodingElement);
				}
				else if (value != null)
				{
					mEntryEncoding = SetElement(StringTable.Get(-420773055), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					// Assigning null removes the Encoding entry and leaves the cache null.
					mEntryEncoding = SetElement<Element>(StringTable.Get(-420773055), false, null, null);
				}
			}
		}

		/// <summary>
		/// Gets or sets an <b>EntryToUnicode</b> as a <see cref="StreamElement"/>, which is a stream containing a CMap file that maps character codes to Unicode values.
		/// This entry is optional.
		/// </summary>
		public StreamElement EntryToUnicode
		{
			get
			{
				if (mEntryToUnicode == null)
				{
					// The true flag matches the indirect-stream rule that Validate checks for
					// ToUnicode.
					mEntryToUnicode = this.GetElement<StreamElement>(StringTable.Get(-420757587), true);
				}
				return mEntryToUnicode;
			}
			set
			{
				mEntryToUnicode = this.SetElement<StreamElement>(StringTable.Get(-420757587), true, null , value );
			}
		}
		/// <summary>
		/// Clears any direct objects held by this Element.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Every cached wrapper is dropped so the next read rebuilds it from the current
			// dictionary.
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryEncoding = null;
			mEntryToUnicode = null;
		}       
    }
}
