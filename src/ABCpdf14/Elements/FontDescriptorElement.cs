/*
 * Wraps a PDF font descriptor dictionary. Typed properties read and write its entries, and
 * GetEntryVersion maps each known key to the PDF version that introduced it. Validate walks the
 * keys in a fixed order and reports missing required values, unexpected names and non-indirect
 * embedded streams to the Validation object it is given. Object-valued entries (bounding box, font
 * files, Style, FD, CIDSet) are cached in protected fields after their first read, and ClearCache
 * drops them so the next read goes back to the dictionary. Setting ValidateAsType3Font before
 * calling Validate relaxes four of the required-entry checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class FontDescriptorElement : Element
    {
        //--- constructors -----------------------
        public FontDescriptorElement()
        {
            // Descriptors are indirect by default; the relation constructor can still turn this
            // off with CreationOptions.Direct.
            Indirect = true;
        }
        /// <summary>
        /// Binds to an existing atom inside host and throws ArgumentException when Assign rejects
        /// it, which the override below does for any atom that is not a dictionary, such as an
        /// array or a number.
        /// </summary>
        public FontDescriptorElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(T._("invalid atom type given"));
        }
        /// <summary>
        /// Binds to a whole indirect object; an ArgumentException is thrown if Assign returns
        /// false.
        /// </summary>
        public FontDescriptorElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(T._("invalid type given"));
        }
        /// <summary>
        /// Creates a new descriptor in the same host as relation. With CreationOptions.Default
        /// neither branch runs, so Indirect stays true from the parameterless constructor; Indirect
        /// and Direct set it explicitly before Create.
        /// </summary>
        public FontDescriptorElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }

        //--- assign -----------------------
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Base assignment must succeed first, and the dictionary test then runs on the Atom it
            // stored, so a non-dictionary atom gives false even when the base accepted it.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }
        public override object Clone()
        {
            // Clones as the same concrete type, passing the current Indirect flag so a direct
            // descriptor is cloned with false.
            return Element.Clone<FontDescriptorElement>(this, this.Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Keeps the base entries and appends the nine descriptor keys. This list does not look
            // at ValidateAsType3Font, so FontBBox, Ascent, Descent and StemV stay listed even when
            // Validate lets them be absent.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] 
            {
                Names.Type,
                Names.FontName,
                Names.Flags,
                Names.FontBBox,
                Names.ItalicAngle,
                Names.Ascent,
                Names.Descent,
                Names.CapHeight,
                Names.StemV,
            });
        }

        //--- version -----------------------
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Keys known to the base type take precedence: any non-zero answer is returned
            // unchanged and the switch is skipped.
            var result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;

            // Any key not listed here keeps the base's zero result.
            switch (entry)
            {
                case Names.Type: result = PDFVersion.PDF10; break;

                case Names.FontName: result = PDFVersion.PDF10; break;
                case Names.FontFamily: result = PDFVersion.PDF15; break;
                case Names.FontStretch: result = PDFVersion.PDF15; break;
                case Names.FontWeight: result = PDFVersion.PDF15; break;
                case Names.Flags: result = PDFVersion.PDF10; break;
                case Names.FontBBox: result = PDFVersion.PDF10; break;
                case Names.ItalicAngle: result = PDFVersion.PDF10; break;
                case Names.Ascent: result = PDFVersion.PDF10; break;
                case Names.Descent: result = PDFVersion.PDF10; break;
                case Names.Leading: result = PDFVersion.PDF10; break;
                case Names.CapHeight: result = PDFVersion.PDF10; break;
                case Names.XHeight: result = PDFVersion.PDF10; break;
                case Names.StemV: result = PDFVersion.PDF10; break;
                case Names.StemH: result = PDFVersion.PDF10; break;
                case Names.AvgWidth: result = PDFVersion.PDF10; break;
                case Names.MaxWidth: result = PDFVersion.PDF10; break;
                case Names.MissingWidth: result = PDFVersion.PDF10; break;

                case Names.FontFile: result = PDFVersion.PDF10; break;
                case Names.FontFile2: result = PDFVersion.PDF11; break;
                case Names.FontFile3: result = PDFVersion.PDF12; break;
                // Versions are combined as flags: CharSet needs PDF 1.1 and also carries the PDF
                // 2.0 deprecation marker, and CIDSet below does the same with PDF 1.0.
                case Names.CharSet: result = PDFVersion.PDF11|PDFVersion.PDF20Deprecated; break;
                case Names.Style: result = PDFVersion.PDF10; break;
                case Names.Lang: result = PDFVersion.PDF15; break;
                case Names.FD: result = PDFVersion.PDF10; break;
                case Names.CIDSet: result = PDFVersion.PDF10|PDFVersion.PDF20Deprecated; break;
            }

            return result;
        }

        /// <summary>
        /// Hidden from the debugger. When true, Validate does not report a missing FontBBox,
        /// Ascent, Descent or StemV; FontName, Flags and ItalicAngle are still required.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ValidateAsType3Font { get; set; }

        //--- validaion -----------------------
        public override void Validate(Validation validation)
        {
            try
            {
                // If Start returns false nothing is checked, but the return still passes through
                // the finally block, so ValidationContext is cleared and Finish is called.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);

                // Kept for the length of the walk so the font-file and CIDSet checks below can
                // report through it; the finally block sets it back to null.
                ValidationContext = validation;
                
                validation.Start(Names.Type);
                var str = this.EntryType;
                if (str == null)
                    validation.ReportMissingRequiredEntry();
                // An absent Type is reported only once, as missing, because null falls into the
                // empty branch. Only a present value other than FontDescriptor, for example Font,
                // is reported as incorrect.
                if (str == Names.FontDescriptor || str == null)
                { }
                else
                    validation.ReportIncorrectEntryValue(str);

                validation.Start(Names.FontName);
                if (EntryFontName == null)
                    validation.ReportMissingRequiredEntry();

                validation.Start(Names.FontFamily);
                var fontFamily = this.EntryFontFamily;

                validation.Start(Names.FontStretch);
                var fontStretch = this.EntryFontStretch;
                // Nine width names are accepted and an absent entry is allowed; any other name,
                // such as Wide, is reported as an incorrect value.
                switch (fontStretch)
                {
                    case Names.UltraCondensed:
                    case Names.ExtraCondensed:
                    case Names.Condensed:
                    case Names.SemiCondensed:
                    case Names.Normal:
                    case Names.SemiExpanded:
                    case Names.Expanded:
                    case Names.ExtraExpanded:
                    case Names.UltraExpanded:
                        break;
                    default:
                        if (fontStretch != null)
                            validation.ReportIncorrectEntryValue(fontStretch);
                        break;
                }

                validation.Start(Names.FontWeight);
                var fontWeight = this.EntryFontWeight;

                validation.Start(Names.Flags);
                // Flags is read as an integer, and only its absence is reported; the bits it holds
                // are not checked.
                if (!this.EntryFlags.HasValue)
                    validation.ReportMissingRequiredEntry();

                validation.Start(Names.FontBBox);
                var fontBBox = this.EntryFontBBox;
                // A missing box is excused for Type 3 fonts, but a box that is present is
                // validated as a rectangle whatever the flag says. Ascent, Descent and StemV below
                // share the same exemption.
                if (fontBBox == null && !ValidateAsType3Font)
                    validation.ReportMissingRequiredEntry();
                if (fontBBox != null)
                    fontBBox.Validate(validation);

                validation.Start(Names.ItalicAngle);
                // ItalicAngle stays required even when ValidateAsType3Font is set.
                if (!this.EntryItalicAngle.HasValue)
                    validation.ReportMissingRequiredEntry();

                validation.Start(Names.Ascent);
                if (!this.EntryAscent.HasValue && !ValidateAsType3Font)
                    validation.ReportMissingRequiredEntry();

                validation.Start(Names.Descent);
                if (!this.EntryDescent.HasValue && !ValidateAsType3Font)
                    validation.ReportMissingRequiredEntry();

                validation.Start(Names.Leading);
                var leading = this.EntryLeading;

                validation.Start(Names.CapHeight);
                var capHeight = this.EntryCapHeight;

                validation.Start(Names.XHeight);
                var xHeight = this.EntryXHeight;

                validation.Start(Names.StemV);
                if (!this.EntryStemV.HasValue && !ValidateAsType3Font)
                    validation.ReportMissingRequiredEntry();

                validation.Start(Names.StemH);
                var stemH = this.EntryStemH;

                validation.Start(Names.AvgWidth);
                var avgWidth = this.EntryAvgWidth;

                validation.Start(Names.MaxWidth);
                var maxWidth = this.EntryMaxWidth;

                validation.Start(Names.MissingWidth);
                var missingWidth = this.EntryMissingWidth;

                validation.Start(Names.FontFile);
                var fontFile = this.EntryFontFile;
                // An embedded font stream must be an indirect object. A null Ref is reported
                // through the stored context, and the stream is still validated afterwards, so
                // both kinds of finding can appear for one entry.
                if (fontFile != null)
                {
                    if (fontFile.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    fontFile.Validate(validation);
                }

                // FontFile2 and FontFile3 get the same indirect-object check and validation as
                // FontFile.
                validation.Start(Names.FontFile2);
                var fontFile2 = this.EntryFontFile2;
                if (fontFile2 != null)
                {
                    if (fontFile2.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    fontFile2.Validate(validation);
                }

                validation.Start(Names.FontFile3);
                var fontFile3 = this.EntryFontFile3;
                if (fontFile3 != null)
                {
                    if (fontFile3.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    fontFile3.Validate(validation);
                }

                validation.Start(Names.CharSet);
                var charSet = EntryCharSet;

                validation.Start(Names.Style);
                var style = this.EntryStyle;
                // Style and FD are validated only when present, and unlike the streams they have
                // no indirect-object check.
                if (style != null)
                    style.Validate(validation);

                validation.Start(Names.Lang);
                var lang = this.EntryLang;

                validation.Start(Names.FD);
                var fd = this.EntryFD;
                if (fd != null)
                    fd.Validate(validation);

                validation.Start(Names.CIDSet);
                var cidSet = this.EntryCIDSet;
                // CIDSet gets the same indirect-stream check as the font files.
                if (cidSet != null)
                {
                    if (cidSet.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    cidSet.Validate(validation);
                }
            }
            catch (Exception exception)
            {
                // An exception from any accessor or child validation ends the walk. The keys that
                // follow are not checked, and the exception is handed to ReportException along
                // with this element.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Runs on every exit path, including the early return and a caught exception, so
                // the context never outlives one Validate call and Finish runs even when Start
                // returned false.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        //--- properties -----------------------
        public string EntryType
        {
            // Name, string, number and real entries like this are read from the dictionary on
            // every access and never cached.
            get { return GetName(Names.Type); }
            set { SetName(Names.Type, value); }
        }
        public string EntryFontName
        {
            get { return GetName(Names.FontName); }
            set { SetName(Names.FontName, value); }
        }
        public string EntryFontFamily
        {
            get { return GetString(Names.FontFamily); }
            set { SetString(Names.FontFamily, value); }
        }
        public string EntryFontStretch
        {
            get { return GetName(Names.FontStretch); }
            set { SetName(Names.FontStretch, value); }
        }
        public int? EntryFontWeight
        {
            get { return GetNum(Names.FontWeight); }
            set { SetNum(Names.FontWeight, value); }
        }
        public int? EntryFlags
        {
            get { return GetNum(Names.Flags); }
            set { SetNum(Names.Flags, value); }
        }
        /// <summary>
        /// Cache behind EntryFontBBox. The getter fills it on first read and the setter replaces
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryFontBBox;
        public RectangleElement EntryFontBBox
        {
            // Uses the cached rectangle when there is one. A null result is never stored, so an
            // absent FontBBox is looked up again on every read.
            get { return mEntryFontBBox ?? (mEntryFontBBox = this.GetElement<RectangleElement>(Names.FontBBox, false)); }
            // Stores what SetElement returns so the cache stays in step with the dictionary.
            set { mEntryFontBBox = this.SetElement(Names.FontBBox, false, value); }
        }
        public double? EntryItalicAngle
        {
            get { return GetReal(Names.ItalicAngle); }
            set { SetReal(Names.ItalicAngle, value); }
        }
        public double? EntryAscent
        {
            get { return GetReal(Names.Ascent); }
            set { SetReal(Names.Ascent, value); }
        }
        public double? EntryDescent
        {
            get { return GetReal(Names.Descent); }
            set { SetReal(Names.Descent, value); }
        }
        public double? EntryLeading
        {
            get { return GetReal(Names.Leading); }
            set { SetReal(Names.Leading, value); }
        }
        public double? EntryCapHeight
        {
            get { return GetReal(Names.CapHeight); }
            set { SetReal(Names.CapHeight, value); }
        }
        public double? EntryXHeight
        {
            get { return GetReal(Names.XHeight); }
            set { SetReal(Names.XHeight, value); }
        }
        public double? EntryStemV
        {
            get { return GetReal(Names.StemV); }
            set { SetReal(Names.StemV, value); }
        }
        public double? EntryStemH
        {
            get { return GetReal(Names.StemH); }
            set { SetReal(Names.StemH, value); }
        }
        public double? EntryAvgWidth
        {
            get { return GetReal(Names.AvgWidth); }
            set { SetReal(Names.AvgWidth, value); }
        }
        public double? EntryMaxWidth
        {
            get { return GetReal(Names.MaxWidth); }
            set { SetReal(Names.MaxWidth, value); }
        }
        public double? EntryMissingWidth
        {
            get { return GetReal(Names.MissingWidth); }
            set { SetReal(Names.MissingWidth, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFontStreamElement mEntryFontFile;
        public EmbeddedFontStreamElement EntryFontFile
        {
            // The stream entries (the three font files and CIDSet) pass true as the second
            // argument to GetElement and SetElement, while FontBBox, Style and FD pass false.
            get { return mEntryFontFile ?? (mEntryFontFile = this.GetElement<EmbeddedFontStreamElement>(Names.FontFile, true)); }
            set { mEntryFontFile = this.SetElement(Names.FontFile, true, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFontStreamElement mEntryFontFile2;
        public EmbeddedFontStreamElement EntryFontFile2
        {
            get { return mEntryFontFile2 ?? (mEntryFontFile2 = this.GetElement<EmbeddedFontStreamElement>(Names.FontFile2, true)); }
            set { mEntryFontFile2 = this.SetElement(Names.FontFile2, true, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFontStreamElement mEntryFontFile3;
        public EmbeddedFontStreamElement EntryFontFile3
        {
            get { return mEntryFontFile3 ?? (mEntryFontFile3 = this.GetElement<EmbeddedFontStreamElement>(Names.FontFile3, true)); }
            set { mEntryFontFile3 = this.SetElement(Names.FontFile3, true, value); }
        }
        public string EntryCharSet
        {
            get { return GetString(Names.CharSet); }
            set { SetString(Names.CharSet, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryStyle;
        public Element EntryStyle
        {
            get { return mEntryStyle??(mEntryStyle = this.GetElement<Element>(Names.Style, false)); }
            set { mEntryStyle = this.SetElement(Names.Style, false, value); }
        }
        public string EntryLang
        {
            get { return GetName(Names.Lang); }
            set { SetName(Names.Lang, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryFD;
        public Element EntryFD
        {
            get { return mEntryFD ?? (mEntryFD = this.GetElement<Element>(Names.FD, false)); }
            set { mEntryFD = this.SetElement(Names.FD, false, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StreamElement mEntryCIDSet;
        public StreamElement EntryCIDSet
        {
            get { return mEntryCIDSet ?? (mEntryCIDSet = this.GetElement<StreamElement>(Names.CIDSet, true)); }
            set { mEntryCIDSet = this.SetElement(Names.CIDSet, true, value); }
        }

        //--- clear cache -----------------------
        public override void ClearCache()
        {
            // Drops every cached object entry, so reads after a change made straight to the
            // underlying dictionary fetch fresh elements. The scalar properties need no clearing
            // because they are never cached.
            base.ClearCache();
            this.mEntryFontBBox = null;
            this.mEntryFontFile = null;
            this.mEntryFontFile2 = null;
            this.mEntryFontFile3 = null;
            this.mEntryStyle = null;
            this.mEntryFD = null;
            this.mEntryCIDSet = null;
        }
    }
}
