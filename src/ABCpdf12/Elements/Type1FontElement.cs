/*
 * Wraps a PDF Type 1 font dictionary and exposes its entries as typed properties, caching the
 * wrappers for Widths, FontDescriptor, Encoding and ToUnicode. New instances default to indirect,
 * unlike an element that leaves Indirect unset. Validate reports missing or wrong entries to a
 * Validation object. It first decides from BaseFont whether the font is one of fourteen standard
 * names, and for those it does not require FirstChar, LastChar, Widths or FontDescriptor.
 * ClearCache resets all four cached wrappers so later reads go back to the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class Type1FontElement : FontElement
    {
        /// <summary>
        /// Cache for EntryWidths. Validate also uses this field directly, so it must be filled by
        /// the getter before it is dereferenced.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryWidths;
        /// <summary>
        /// Cache for EntryFontDescriptor. It stays null while the entry is absent.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FontDescriptorElement mEntryFontDescriptor;
        /// <summary>
        /// Cache for EntryEncoding, holding either a plain Element over a name or an
        /// EncodingElement.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryEncoding;
        /// <summary>
        /// Cache for EntryToUnicode. It stays null while the entry is absent.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryToUnicode;

        public Type1FontElement()
        {
            // Every constructor chains here, so a font is indirect unless CreationOptions.Direct
            // overrides it.
            Indirect = true;
        }

        public Type1FontElement(Atom atom, IndirectObject host) : this()
        {
            // Throws ArgumentException when Assign cannot bind, so a completed construction is
            // always bound.
            if (!Assign(atom, host))
                throw new ArgumentException(SR.GetString(SR.Exceptions_Format_DictionaryElementIncompatible));
        }

        public Type1FontElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(SR.GetString(SR.Exceptions_Format_DictionaryElementIncompatible));
        }

        /// <summary>
        /// With Default the font stays indirect, as set by the parameterless constructor. Only
        /// relation's host is used, and a null relation throws.
        /// </summary>
        public Type1FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        public override object Clone()
        {
            // The copy keeps this font's current direct or indirect form.
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // This is the full PDF list. Validate relaxes four of these names for standard fonts,
            // so the list and the validation can differ for those fonts.
            entries.AddRange(new[] { "Type", "Subtype", "Name", "BaseFont", "FirstChar", "LastChar", "Widths", "FontDescriptor" });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-default base result is returned unchanged. Unknown names fall through the
            // switch and return default.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion))
                return version;
            switch (entry)
            {
                case "Type": version = PDFVersion.PDF10; break;
                case "Subtype": version = PDFVersion.PDF10; break;
                // The flags are combined, so callers can see that Name is both available from 1.0
                // and marked as aging in later versions.
                case "Name": version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated; break;
                case "BaseFont": version = PDFVersion.PDF10; break;
                case "FirstChar": version = PDFVersion.PDF10; break;
                case "LastChar": version = PDFVersion.PDF10; break;
                case "Widths": version = PDFVersion.PDF10; break;
                case "FontDescriptor": version = PDFVersion.PDF10; break;
                case "Encoding": version = PDFVersion.PDF10; break;
                // ToUnicode is the only entry here with a later version than 1.0.
                case "ToUnicode": version = PDFVersion.PDF12; break;
            }

            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Returning early still runs finally, so Finish and the ValidationContext reset
                // always happen.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set after base validation so that reads below can report into it. The finally
                // block clears it.
                ValidationContext = validation;
                validation.Start("Type");
                var type = EntryType;
                if (type == null)
                    validation.ReportMissingRequiredEntry();
                if (type != "Font" && type != null)
                    validation.ReportIncorrectEntryValue(type);
                validation.Start("Subtype");
                var subtype = EntrySubtype;
                if (subtype == null)
                    validation.ReportMissingRequiredEntry();
                // MMType1 is accepted alongside Type1, and an absent Subtype is reported only as
                // missing.
                if (subtype != "Type1" && subtype != "MMType1" && subtype != null)
                    validation.ReportIncorrectEntryValue(subtype);
                validation.Start("Name");
                // Read only; Name is not checked beyond reading it.
                string name = EntryName;
                validation.Start("BaseFont");
                string baseFont = EntryBaseFont;
                if (baseFont == null)
                    validation.ReportMissingRequiredEntry();
                // Stays false when BaseFont is absent, so all the later required-entry checks then
                // apply.
                bool isStdFont = false;

                if (baseFont != null)
                {
                    // Switching on the length first limits each name to at most three string
                    // comparisons; each case must match the length of its names exactly or the
                    // font will never be recognised.
                    switch (baseFont.Length)
                    {
                        case 12:
                            // All three names have 12 characters, so they share a case.
                            isStdFont = "Courier-Bold" == baseFont || "Times-Italic" == baseFont || "ZapfDingbats" == baseFont;
                            break;
                        case 6:
                            isStdFont = "Symbol" == baseFont;
                            break;
                        case 11:
                            isStdFont = "Times-Roman" == baseFont;
                            break;
                        case 10:
                            isStdFont = "Times-Bold" == baseFont;
                            break;
                        case 16:
                            isStdFont = "Times-BoldItalic" == baseFont;
                            break;
                        case 9:
                            isStdFont = "Helvetica" == baseFont;
                            break;
                        case 14:
                            isStdFont = "Helvetica-Bold" == baseFont;
                            break;
                        case 17:
                            isStdFont = "Helvetica-Oblique" == baseFont;
                            break;
                        case 21:
                            isStdFont = "Helvetica-BoldOblique" == baseFont;
                            break;
                        case 7:
                            isStdFont = "Courier" == baseFont;
                            break;
                        case 15:
                            isStdFont = "Courier-Oblique" == baseFont;
                            break;
                        case 19:
                            isStdFont = "Courier-BoldOblique" == baseFont;
                            break;
                    }
                }

                validation.Start("FirstChar");
                var firstChar = EntryFirstChar;
                // Example: BaseFont Helvetica sets isStdFont, so a missing FirstChar goes
                // unreported; for BaseFont Arial it is reported missing.
                if (firstChar == null && !isStdFont)
                    validation.ReportMissingRequiredEntry();
                validation.Start("LastChar");
                var lastChar = EntryLastChar;
                if (lastChar == null && !isStdFont)
                    validation.ReportMissingRequiredEntry();
                validation.Start("Widths");
                var widths = EntryWidths;
                if (widths == null && !isStdFont)
                    validation.ReportMissingRequiredEntry();
                if (widths != null)
                {
                    // Reading each element with ValidationContext set lets bad array values report
                    // into this validation. The GetType call only forces the read.
                    var widthsCountXX = widths.Count;
                    try
                    {
                        // Uses the field rather than widths. This works because the EntryWidths
                        // getter just filled mEntryWidths and returned that same object.
                        mEntryWidths.ValidationContext = ValidationContext;
                        for (var i = 0; i < widthsCountXX; i++)
                            widths[i].GetType();
                    }
                    finally
                    {
                        // Cleared in finally so the array does not keep reporting into a finished
                        // validation.
                        mEntryWidths.ValidationContext = null;
                    }
                }
                validation.Start("FontDescriptor");
                var entryFontDescriptor = EntryFontDescriptor;
                if (entryFontDescriptor == null && !isStdFont)
                    validation.ReportMissingRequiredEntry();
                if (entryFontDescriptor != null)
                {
                    // The font descriptor must be an indirect object; a null Ref means it is
                    // stored directly in the font dictionary.
                    if (entryFontDescriptor.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    entryFontDescriptor.Validate(validation);
                }
                validation.Start("Encoding");
                Element encoding = EntryEncoding;
                // A name must be one of the three listed encodings, and a name with null text is
                // skipped. Dictionary encodings are not checked here but are still validated
                // below.
                if (encoding != null && encoding.Atom is NameAtom)
                {
                    var encodingName = ((NameAtom)encoding.Atom).Text;
                    if (encodingName != "MacRomanEncoding"
                        && encodingName != "MacExpertEncoding"
                        && encodingName != "WinAnsiEncoding" && encodingName != null)
                        validation.ReportIncorrectEntryValue(encodingName);
                }
                if (encoding != null && encoding != null)
                    encoding.Validate(validation);
                validation.Start("ToUnicode");
                var toUnicode = EntryToUnicode;
                if (toUnicode != null)
                {
                    // Like FontDescriptor, ToUnicode must be indirect, so a missing Ref is
                    // reported before the stream itself is validated.
                    if (toUnicode.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    toUnicode.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // An exception stops the remaining checks and is reported against the font instead
                // of reaching the caller.
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntrySubtype
        {
            // Subtype, Name and BaseFont are stored as PDF names, not strings.
            get { return GetName("Subtype"); }
            set { SetName("Subtype", value); }
        }
        public string EntryName
        {
            get { return GetName("Name"); }
            set { SetName("Name", value); }
        }
        public string EntryBaseFont
        {
            get { return GetName("BaseFont"); }
            set { SetName("BaseFont", value); }
        }
        public int? EntryFirstChar
        {
            get { return GetNum("FirstChar"); }
            set { SetNum("FirstChar", value); }
        }
        public int? EntryLastChar
        {
            get { return GetNum("LastChar"); }
            set { SetNum("LastChar", value); }
        }
        public IList<double> EntryWidths
        {
            get
            {
                // Built once through the numeric atomic-array reader. It stays null when Widths is
                // absent, so the lookup repeats then.
                if (mEntryWidths == null)
                    mEntryWidths = GetAtomicArrayElement<double>("Widths", false, AtomicTypes.Numbers);
                return mEntryWidths;
            }
            // The old wrapper is passed in along with the new values, so SetAtomicArrayElement can
            // work from the current array.
            set { mEntryWidths = SetAtomicArrayElement("Widths", AtomicTypes.Numbers, mEntryWidths, value); }
        }
        public FontDescriptorElement EntryFontDescriptor
        {
            get
            {
                if (mEntryFontDescriptor == null)
                    mEntryFontDescriptor = GetElement<FontDescriptorElement>("FontDescriptor", true);
                return mEntryFontDescriptor;
            }
            set { mEntryFontDescriptor = SetElement("FontDescriptor", true, null, value); }
        }
        // When setting, if value is NameElement it must be a MacRomanEncoding, and so on. Otherwise
        // you can use a EncodingElement if you really want to be set a reference or dictionary encoding.
        public Element EntryEncoding
        {
            get
            {
                // Resolves the raw atom through the host. A name becomes a plain Element over the
                // unresolved atom; anything else is read as an EncodingElement without a factory.
                if (mEntryEncoding == null)
                {
                    Atom atom = DictAtom["Encoding"];
                    Atom atomResolved = Host.Resolve(atom);
                    if (atomResolved != null)
                    {
                        if (atomResolved is NameAtom)
                            mEntryEncoding = new Element(atom, Host);
                        else
                            mEntryEncoding = GetElement<EncodingElement>("Encoding", false);
                    }
                }
                return mEntryEncoding;
            }
            set
            {
                // A name atom goes through the autodetecting factory, an EncodingElement is stored
                // without a factory, any other element is autodetected, and null removes the
                // entry. The cache takes SetElement's result.
                if (value != null && value.Atom is NameAtom)
                    mEntryEncoding = SetElement("Encoding", false, ElementFactories.AutodetectFactory, value);
                else if (value is EncodingElement)
                    mEntryEncoding = SetElement("Encoding", false, null, value as EncodingElement);
                else if (value != null)
                    mEntryEncoding = SetElement("Encoding", false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryEncoding = SetElement<Element>("Encoding", false, null, null);
            }
        }
        public StreamElement EntryToUnicode
        {
            get
            {
                // Fetched with the same flag as FontDescriptor, and it stays null while the entry
                // is absent.
                if (mEntryToUnicode == null)
                    mEntryToUnicode = GetElement<StreamElement>("ToUnicode", true);
                return mEntryToUnicode;
            }
            set { mEntryToUnicode = SetElement("ToUnicode", true, null, value); }
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // All four caches are reset so the next reads rebuild their wrappers from the
            // dictionary.
            mEntryWidths = null;
            mEntryFontDescriptor = null;
            mEntryEncoding = null;
            mEntryToUnicode = null;
        }
    }
}
