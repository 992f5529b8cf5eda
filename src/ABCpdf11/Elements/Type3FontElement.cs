/*
 * Wraps a PDF Type 3 font dictionary. Its typed properties read, write and cache the bounding box,
 * font matrix, character procedures, encoding, character range, widths, descriptor, resources and
 * ToUnicode entries. Each object-valued getter fetches its entry once through the base class
 * helpers and keeps it in a protected field until ClearCache drops all of them, while FirstChar
 * and LastChar are read fresh on every access. GetRequiredEntries and GetEntryVersion describe the
 * entry keys to the base class. Validate walks the same keys in the same order, calling
 * validation.Start before reporting missing or wrong values for each. New instances are indirect
 * unless the Direct creation option is given.
 */
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf11.Elements
{
    public class Type3FontElement : FontElement
    {
        /// <summary>
        /// Caches the rectangle read by EntryFontBBox. Null means it has not been read yet or the
        /// entry is absent, and ClearCache sets it back to null so the next read goes to the
        /// dictionary again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryFontBBox;

        /// <summary>
        /// This is the same cached array that EntryFontMatrix returns, so Validate can set its
        /// ValidationContext while reading the items it got through the property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryFontMatrix;

        /// <summary>
        /// Caches the dictionary of character procedure streams. Validate walks its values and
        /// validates each non-null stream.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<StreamElement> mEntryCharProcs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EncodingElement mEntryEncoding;

        /// <summary>
        /// Cached widths array. Like the font matrix, it holds the ValidationContext while Validate
        /// reads its items.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryWidths;

        /// <summary>
        /// Cached descriptor, fetched with the second flag set to true, as is the ToUnicode stream
        /// below. These are the two entries Validate reports when they are not indirect objects.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FontDescriptorElement mEntryFontDescriptor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ResourceElement mEntryResources;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StreamElement mEntryToUnicode;

        /// <summary>
        /// New fonts are indirect by default, so the Default creation option keeps the font as a
        /// separate indirect object.
        /// </summary>
        public Type3FontElement()
        {
            Indirect = true;
        }

        /// <summary>
        /// Binds to an existing atom inside its host. A false result from Assign becomes an
        /// ArgumentException, so a constructed instance is always bound.
        /// </summary>
        public Type3FontElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Binds to a whole indirect object and throws ArgumentException when Assign rejects it.
        /// </summary>
        public Type3FontElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Creates a new font in the same host as relation, which must be non-null because its Host
        /// is read. Indirect changes only for the Indirect and Direct options; with Default it
        /// stays true from the parameterless constructor.
        /// </summary>
        public Type3FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            Create(relation.Host);
        }

        public override object Clone()
        {
            // Copies through the shared Element.Clone helper and passes this instance's Indirect
            // flag along.
            return Element.Clone<Type3FontElement>(this, Indirect);
        }

        /// <summary>
        /// Appends this font's twelve keys after those of the base class. They are the keys
        /// Validate starts on, in the same order, except the final ToUnicode key.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{am.bkh(-420760090), am.bkh(-420772616), am.bkh(-420805212), am.bkh(-420757625), am.bkh(-420786702), am.bkh(-420786717), am.bkh(-420773055), am.bkh(-420787586), am.bkh(-420787602), am.bkh(-420787623), am.bkh(-420772656), am.bkh(-420760626)});
        }

        /// <summary>
        /// A non-default answer from the base class wins. Otherwise the keys of EntryResources and
        /// EntryToUnicode map to PDF12, the other eleven keys listed here map to PDF10, and any
        /// other key returns default(PDFVersion). For example, the key read by EntryToUnicode
        /// yields PDF12 when the base returns default.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion))
            {
                return version;
            }

            if (entry == am.bkh(-420760090))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420772616))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420805212))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420757625))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420786702))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420786717))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420773055))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420787586))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420787602))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420787623))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420772656))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420760626))
            {
                version = PDFVersion.PDF12;
            }
            else if (entry == am.bkh(-420757587))
            {
                version = PDFVersion.PDF12;
            }

            return version;
        }

        /// <summary>
        /// Checks each entry and reports problems through validation. An exception thrown while
        /// checking is reported against this element instead of escaping.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element the method returns at once. The finally block
                // still clears ValidationContext and calls Finish, so Start(this) here is always
                // paired with Finish(this).
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                // Set after the base validation and cleared in finally. The array checks below
                // copy it onto the cached arrays only for the duration of their reads.
                ValidationContext = validation;
                IList<double> fontMatrix;
                IList<double> widths;
                // Each Start call takes the same key as the property read right after it, ahead of
                // any report about that entry.
                validation.Start(am.bkh(-420760090));
                var entryType = EntryType;
                if (entryType == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                // A wrong value is reported only when the entry exists, so a missing entry gets
                // just the missing-entry report, not both.
                if (entryType != null && !(entryType == am.bkh(-420770329)))
                {
                    validation.ReportIncorrectEntryValue(entryType);
                }

                validation.Start(am.bkh(-420772616));
                var entrySubtype = EntrySubtype;
                if (entrySubtype == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if (entrySubtype != null && !(entrySubtype == am.bkh(-420793636)))
                {
                    validation.ReportIncorrectEntryValue(entrySubtype);
                }

                validation.Start(am.bkh(-420805212));
                // The name entry is read, but no rule is checked against it.
                var entryName = EntryName;
                validation.Start(am.bkh(-420757625));
                var entryFontBBox = EntryFontBBox;
                if (entryFontBBox == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if (entryFontBBox != null)
                {
                    entryFontBBox.Validate(validation);
                }

                validation.Start(am.bkh(-420786702));
                // fontMatrix is the cached mEntryFontMatrix returned by the getter. Whenever it is
                // non-null, the field used inside the try below is non-null too.
                fontMatrix = EntryFontMatrix;
                if (fontMatrix == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if (fontMatrix != null)
                {
                    int count = fontMatrix.Count;
                    // A wrong count is reported, but every present item is still read. A
                    // four-number matrix reports (6, 4) and then reads items 0 to 3.
                    if (count != 6)
                    {
                        validation.ReportIncorrectNumberOfEntries(6, count);
                    }

                    try
                    {
                        mEntryFontMatrix.ValidationContext = ValidationContext;
                        // Reading each item is the whole check; the values are discarded.
                        for (int i = 0; i < count; i++)
                        {
                            var item = fontMatrix[i];
                        }
                    }
                    finally
                    {
                        // Cleared even if a read throws, so the cached array does not keep this
                        // validation after the outer catch reports the exception.
                        mEntryFontMatrix.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420786717));
                // Character procedures are required. Null stream values in the dictionary are
                // skipped rather than reported.
                var entryCharProcs = EntryCharProcs;
                if (entryCharProcs == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if (entryCharProcs != null)
                {
                    foreach (var kvp in entryCharProcs)
                    {
                        var value = kvp.Value;
                        if (value != null)
                        {
                            value.Validate(validation);
                        }
                    }
                }

                validation.Start(am.bkh(-420773055));
                var entryEncoding = EntryEncoding;
                if (entryEncoding == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if (entryEncoding != null)
                {
                    entryEncoding.Validate(validation);
                }

                validation.Start(am.bkh(-420787586));
                var entryFirstChar = EntryFirstChar;
                // FirstChar and LastChar are checked for presence only.
                if (!entryFirstChar.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start(am.bkh(-420787602));
                var entryLastChar = EntryLastChar;
                if (!entryLastChar.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start(am.bkh(-420787623));
                widths = EntryWidths;
                if (widths == null)
                {
                    validation.ReportMissingRequiredEntry();
                }

                if (widths != null)
                {
                    // Unlike the font matrix, the widths array has no required length here. Its
                    // items are read one by one with the array's ValidationContext set.
                    int count = widths.Count;
                    try
                    {
                        mEntryWidths.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            var item = widths[i];
                        }
                    }
                    finally
                    {
                        mEntryWidths.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420772656));
                var entryFontDescriptor = EntryFontDescriptor;
                // Optional entry: absence is not reported. When present, a null Ref is reported as
                // a non-indirect object before the descriptor itself is validated.
                if (entryFontDescriptor != null)
                {
                    if (entryFontDescriptor.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }

                    entryFontDescriptor.Validate(validation);
                }

                validation.Start(am.bkh(-420760626));
                var entryResources = EntryResources;
                // Resources are optional and validated only when present.
                if (entryResources != null)
                {
                    entryResources.Validate(validation);
                }

                validation.Start(am.bkh(-420757587));
                // The optional ToUnicode stream gets the same indirect-object check as the
                // descriptor before its own validation.
                var entryToUnicode = EntryToUnicode;
                if (entryToUnicode != null)
                {
                    if (entryToUnicode.Ref == null && ValidationContext != null)
                    {
                        ValidationContext.ReportNotIndirectObject();
                    }

                    entryToUnicode.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks above is reported against this font rather than
                // thrown, and the finally block still runs.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Name-valued entries go straight to GetName and SetName with no cache, so ClearCache has
        /// nothing to reset for them.
        /// </summary>
        public string EntrySubtype
        {
            get
            {
                return GetName(am.bkh(-420772616));
            }

            set {
                SetName(am.bkh(-420772616), value);
            }
        }

        public string EntryName
        {
            get
            {
                return GetName(am.bkh(-420805212));
            }

            set {
                SetName(am.bkh(-420805212), value);
            }
        }

        /// <summary>
        /// Fetched once and cached. A null result from GetElement is not cached, so while the entry
        /// is absent every read asks the dictionary again. The setter stores whatever SetElement
        /// returns as the new cache.
        /// </summary>
        public RectangleElement EntryFontBBox
        {
            get
            {
                if (mEntryFontBBox == null)
                {
                    mEntryFontBBox = GetElement<RectangleElement>(am.bkh(-420757625), false, null);
                }

                return mEntryFontBBox;
            }

            set {
                mEntryFontBBox = SetElement<RectangleElement>(am.bkh(-420757625), false, null, value);
            }
        }

        /// <summary>
        /// Exposed as IList&lt;double&gt; but backed by the cached AtomicArrayElement, limited to
        /// numeric atoms. The setter passes the current cache to SetAtomicArrayElement and keeps
        /// its result.
        /// </summary>
        public IList<double> EntryFontMatrix
        {
            get
            {
                if (mEntryFontMatrix == null)
                {
                    mEntryFontMatrix = GetAtomicArrayElement<double>(am.bkh(-420786702), false, AtomicTypes.Numbers);
                }

                return mEntryFontMatrix;
            }

            set {
                mEntryFontMatrix = SetAtomicArrayElement<double>(am.bkh(-420786702), AtomicTypes.Numbers, mEntryFontMatrix, value);
            }
        }

        /// <summary>
        /// Builds the dictionary with ElementFactories.AutodetectFactory for its stream values and
        /// caches it like the other entries.
        /// </summary>
        public DictElement<StreamElement> EntryCharProcs
        {
            get
            {
                if (mEntryCharProcs == null)
                {
                    mEntryCharProcs = GetDictElement<StreamElement>(am.bkh(-420786717), false, ElementFactories.AutodetectFactory);
                }

                return mEntryCharProcs;
            }

            set {
                mEntryCharProcs = SetDictElement<StreamElement>(am.bkh(-420786717), false, ElementFactories.AutodetectFactory, value);
            }
        }

        public EncodingElement EntryEncoding
        {
            get
            {
                if (mEntryEncoding == null)
                {
                    mEntryEncoding = GetElement<EncodingElement>(am.bkh(-420773055), false, null);
                }

                return mEntryEncoding;
            }

            set {
                mEntryEncoding = SetElement<EncodingElement>(am.bkh(-420773055), false, null, value);
            }
        }

        /// <summary>
        /// Read through GetNum on every access and null when GetNum finds no value. A null assigned
        /// here is passed straight to SetNum.
        /// </summary>
        public int? EntryFirstChar
        {
            get
            {
                return GetNum(am.bkh(-420787586));
            }

            set {
                SetNum(am.bkh(-420787586), value);
            }
        }

        public int? EntryLastChar
        {
            get
            {
                return GetNum(am.bkh(-420787602));
            }

            set {
                SetNum(am.bkh(-420787602), value);
            }
        }

        public IList<double> EntryWidths
        {
            get
            {
                if (mEntryWidths == null)
                {
                    mEntryWidths = GetAtomicArrayElement<double>(am.bkh(-420787623), false, AtomicTypes.Numbers);
                }

                return mEntryWidths;
            }

            set {
                mEntryWidths = SetAtomicArrayElement<double>(am.bkh(-420787623), AtomicTypes.Numbers, mEntryWidths, value);
            }
        }

        /// <summary>
        /// Passes true as the second argument, unlike the other element getters here except
        /// EntryToUnicode. These two are the entries Validate requires to be indirect.
        /// </summary>
        public FontDescriptorElement EntryFontDescriptor
        {
            get
            {
                if (mEntryFontDescriptor == null)
                {
                    mEntryFontDescriptor = GetElement<FontDescriptorElement>(am.bkh(-420772656), true, null);
                }

                return mEntryFontDescriptor;
            }

            set {
                mEntryFontDescriptor = SetElement<FontDescriptorElement>(am.bkh(-420772656), true, null, value);
            }
        }

        public ResourceElement EntryResources
        {
            get
            {
                if (mEntryResources == null)
                {
                    mEntryResources = GetElement<ResourceElement>(am.bkh(-420760626), false, null);
                }

                return mEntryResources;
            }

            set {
                mEntryResources = SetElement<ResourceElement>(am.bkh(-420760626), false, null, value);
            }
        }

        public StreamElement EntryToUnicode
        {
            get
            {
                if (mEntryToUnicode == null)
                {
                    mEntryToUnicode = GetElement<StreamElement>(am.bkh(-420757587), true, null);
                }

                return mEntryToUnicode;
            }

            set {
                mEntryToUnicode = SetElement<StreamElement>(am.bkh(-420757587), true, null, value);
            }
        }

        /// <summary>
        /// Drops every cached entry object after the base cache is cleared, so later reads fetch
        /// fresh elements from the dictionary. Any new cached field needs a line here too.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryFontBBox = null;
            mEntryFontMatrix = null;
            mEntryCharProcs = null;
            mEntryEncoding = null;
            mEntryWidths = null;
            mEntryFontDescriptor = null;
            mEntryResources = null;
            mEntryToUnicode = null;
        }
    }
}
