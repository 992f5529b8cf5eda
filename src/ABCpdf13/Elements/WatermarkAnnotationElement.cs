/*
 * Models a watermark annotation by extending the general annotation element with a required
 * Subtype and an optional FixedPrint sub-dictionary. New instances start as indirect objects
 * unless CreationOptions.Direct is passed. Validate runs the inherited checks first, then requires
 * Subtype to be "Watermark" and validates FixedPrint when present.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class WatermarkAnnotationElement : AnnotationElement
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FixedPrintElement mEntryFixedPrint;
        /// <summary>
        /// Defaults to an indirect object. The relation constructor keeps this with
        /// CreationOptions.Default and clears it only with Direct.
        /// </summary>
        public WatermarkAnnotationElement() : base() { Indirect = true; }

        public WatermarkAnnotationElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        public WatermarkAnnotationElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public WatermarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override object Clone() { return Element.Clone(this, Indirect); }
        /// <summary>
        /// Adds Subtype to whatever the annotation base already requires.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Subtype" });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion pdfver = base.GetEntryVersion(entry);
            if (pdfver != PDFVersion.Unknown) return pdfver;
            switch (entry)
            {
                case "Subtype": pdfver = PDFVersion.PDF10; break;
                case "FixedPrint": pdfver = PDFVersion.PDF10; break;
            }
            return pdfver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // An absent Subtype is reported once as missing. The value check skips null, so
                // only a present name other than "Watermark" is reported as incorrect.
                validation.Start("Subtype"); { string val = EntrySubtype; if (val == null) validation.ReportMissingRequiredEntry(); if (val != "Watermark" && val != null) validation.ReportIncorrectEntryValue(val); }
                validation.Start("FixedPrint"); { FixedPrintElement val = EntryFixedPrint; if (val != null) val.Validate(validation); }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public FixedPrintElement EntryFixedPrint
        {
            get
            {
                // The FixedPrint wrapper is built on first read and cached until ClearCache or the
                // setter replaces it.
                if (mEntryFixedPrint == null) mEntryFixedPrint = GetElement<FixedPrintElement>("FixedPrint", false, null);
                return mEntryFixedPrint;
            }
            set { mEntryFixedPrint = SetElement<FixedPrintElement>("FixedPrint", false, null, value); }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // Drops the cached FixedPrint wrapper after the base clears its cache.
            mEntryFixedPrint = null;
        }
    }
}
