/*
 * Wraps a viewport dictionary, with BBox as its only required key, and exposes its five keys as
 * properties. The three sub-dictionaries (BBox, Measure, PtData) are wrapped on first read and
 * cached until ClearCache or a setter replaces them. Validate reports a wrong Type or a missing
 * BBox, then validates each sub-element that is present, inside this element's own Start/Finish
 * pass.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class ViewportElement : Element
    {
        /// <summary>
        /// Cached sub-element wrappers. Null means not yet read or cleared.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PointDataElement mEntryPtData;
        public ViewportElement() : base() { }

        public ViewportElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        public ViewportElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public ViewportElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Accepts the atom only if the base does and it is a dictionary.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone() { return Element.Clone(this, Indirect); }
        /// <summary>
        /// Appends BBox after the base class's required keys, so the combined list keeps the
        /// inherited ones.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "BBox" });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion pdfver = base.GetEntryVersion(entry);
            // Base versions take precedence. Here only PtData maps to PDF17Extension3; the other
            // four keys map to PDF10.
            if (pdfver != PDFVersion.Unknown) return pdfver;
            switch (entry)
            {
                case "Type": pdfver = PDFVersion.PDF10; break;
                case "BBox": pdfver = PDFVersion.PDF10; break;
                case "Name": pdfver = PDFVersion.PDF10; break;
                case "Measure": pdfver = PDFVersion.PDF10; break;
                case "PtData": pdfver = PDFVersion.PDF17Extension3; break;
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
                // Type may be absent, but if present it must be the name "Viewport".
                validation.Start("Type"); { string val = EntryType; if (val != "Viewport" && val != null) validation.ReportIncorrectEntryValue(val); }
                // A missing BBox is reported. A present one is validated recursively through its
                // own Start/Finish pass.
                validation.Start("BBox"); { RectangleElement val = EntryBBox; if (val == null) validation.ReportMissingRequiredEntry(); if (val != null) val.Validate(validation); }
                validation.Start("Name"); { string val = EntryName; }
                validation.Start("Measure"); { MeasureElement val = EntryMeasure; if (val != null) val.Validate(validation); }
                validation.Start("PtData"); { PointDataElement val = EntryPtData; if (val != null) val.Validate(validation); }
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

        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        public RectangleElement EntryBBox
        {
            get
            {
                if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>("BBox", false, null);
                return mEntryBBox;
            }
            set { mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value); }
        }

        public string EntryName
        {
            get { return GetString("Name"); }
            set { SetString("Name", value); }
        }

        public MeasureElement EntryMeasure
        {
            get
            {
                // Measure is the only sub-element built with an explicit factory; BBox and PtData
                // pass null.
                if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory);
                return mEntryMeasure;
            }
            set { mEntryMeasure = SetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory, value); }
        }

        public PointDataElement EntryPtData
        {
            get
            {
                if (mEntryPtData == null) mEntryPtData = GetElement<PointDataElement>("PtData", false, null);
                return mEntryPtData;
            }
            set { mEntryPtData = SetElement<PointDataElement>("PtData", false, null, value); }
        }

        /// <summary>
        /// Drops all three cached sub-elements so the next read rebuilds them from the dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryBBox = null;
            mEntryMeasure = null;
            mEntryPtData = null;
        }
    }
}
