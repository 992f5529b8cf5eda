/*
 * Wraps a PDF dictionary of viewer preferences and exposes each key as a typed property that reads
 * and writes through the base Element helpers. The two array-valued keys, PrintPageRange and
 * Enforce, get wrapper objects that are built on first read, kept in fields, and dropped by
 * ClearCache so the next read rebuilds them from the dictionary. Validate visits the keys in a
 * fixed order, naming each one to the Validation object before reading it, and reports name values
 * outside the allowed set. GetEntryVersion asks the base class first and only falls back to this
 * class's key table when the base returns Unknown.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class ViewerPreferencesElement : Element
    {
        /// <summary>
        /// Cached wrapper for the PrintPageRange array. Null means it has not been read yet or was
        /// cleared; the EntryPrintPageRange getter fills it and the setter replaces it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryPrintPageRange;
        /// <summary>
        /// Cached wrapper for the Enforce array of names, managed the same way as
        /// mEntryPrintPageRange.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryEnforce;
        public ViewerPreferencesElement() : base() { }

        public ViewerPreferencesElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false when the atom is not a dictionary (see the override below) or
            // when the base refuses it, so a mismatched atom fails at construction.
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        public ViewerPreferencesElement(IndirectObject obj)
            : this()
        {
            // Throws when the indirect object cannot be assigned to this element.
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public ViewerPreferencesElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Indirect is settled before Create runs. Default leaves the value the parameterless
            // constructor set; Indirect and Direct override it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Both conditions must hold: the base must accept the atom, and the stored Atom must be a
        /// dictionary. An array or name atom makes this return false.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone() { return Element.Clone(this, Indirect); }

        /// <summary>
        /// Returns the PDF version that introduced a key. For example, "Enforce" yields
        /// PDF17Extension3, and an unlisted key stays Unknown.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion pdfver = base.GetEntryVersion(entry);
            if (pdfver != PDFVersion.Unknown) return pdfver;
            switch (entry)
            {
                case "HideToolbar": pdfver = PDFVersion.PDF10; break;
                case "HideMenubar": pdfver = PDFVersion.PDF10; break;
                case "HideWindowUI": pdfver = PDFVersion.PDF10; break;
                case "FitWindow": pdfver = PDFVersion.PDF10; break;
                case "CenterWindow": pdfver = PDFVersion.PDF10; break;
                case "DisplayDocTitle": pdfver = PDFVersion.PDF14; break;
                case "NonFullScreenPageMode": pdfver = PDFVersion.PDF10; break;
                case "Direction": pdfver = PDFVersion.PDF13; break;
                // The four box keys combine PDF14 with the PDF20Deprecated flag in a single value.
                case "ViewArea": pdfver = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated; break;
                case "ViewClip": pdfver = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated; break;
                case "PrintArea": pdfver = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated; break;
                case "PrintClip": pdfver = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated; break;
                case "PrintScaling": pdfver = PDFVersion.PDF16; break;
                case "Duplex": pdfver = PDFVersion.PDF17; break;
                case "PickTrayByPDFSize": pdfver = PDFVersion.PDF17; break;
                case "PrintPageRange": pdfver = PDFVersion.PDF17; break;
                case "NumCopies": pdfver = PDFVersion.PDF17; break;
                case "Enforce": pdfver = PDFVersion.PDF17Extension3; break;
            }
            return pdfver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return here still runs the finally block, so Finish(this) is called and
                // the context is cleared.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // The context is set only after base.Validate, so the reads below run with it
                // attached. It is cleared in finally, even when a read throws.
                ValidationContext = validation;
                // Boolean keys are only read. No value check is made here beyond whatever the
                // getter itself does.
                validation.Start("HideToolbar"); { bool? val = EntryHideToolbar; }
                validation.Start("HideMenubar"); { bool? val = EntryHideMenubar; }
                validation.Start("HideWindowUI"); { bool? val = EntryHideWindowUI; }
                validation.Start("FitWindow"); { bool? val = EntryFitWindow; }
                validation.Start("CenterWindow"); { bool? val = EntryCenterWindow; }
                validation.Start("DisplayDocTitle"); { bool? val = EntryDisplayDocTitle; }
                // Null means the key is absent and is accepted. Any other name outside the list is
                // reported; for example, "UseAttachments" would be flagged.
                validation.Start("NonFullScreenPageMode"); { string val = EntryNonFullScreenPageMode; if (val != "UseNone" && val != "UseOutlines" && val != "UseThumbs" && val != "UseOC" && val != null) validation.ReportIncorrectEntryValue(val); }
                validation.Start("Direction"); { string val = EntryDirection; if (val != "L2R" && val != "R2L" && val != null) validation.ReportIncorrectEntryValue(val); }
                // ViewArea, ViewClip, PrintArea and PrintClip all accept the same five page-box
                // names.
                validation.Start("ViewArea"); { string val = EntryViewArea; if (val != "MediaBox" && val != "CropBox" && val != "BleedBox" && val != "TrimBox" && val != "ArtBox" && val != null) validation.ReportIncorrectEntryValue(val); }
                validation.Start("ViewClip"); { string val = EntryViewClip; if (val != "MediaBox" && val != "CropBox" && val != "BleedBox" && val != "TrimBox" && val != "ArtBox" && val != null) validation.ReportIncorrectEntryValue(val); }
                validation.Start("PrintArea"); { string val = EntryPrintArea; if (val != "MediaBox" && val != "CropBox" && val != "BleedBox" && val != "TrimBox" && val != "ArtBox" && val != null) validation.ReportIncorrectEntryValue(val); }
                validation.Start("PrintClip"); { string val = EntryPrintClip; if (val != "MediaBox" && val != "CropBox" && val != "BleedBox" && val != "TrimBox" && val != "ArtBox" && val != null) validation.ReportIncorrectEntryValue(val); }
                validation.Start("PrintScaling"); { string val = EntryPrintScaling; if (val != "None" && val != "AppDefault" && val != null) validation.ReportIncorrectEntryValue(val); }
                validation.Start("Duplex"); { string val = EntryDuplex; if (val != "Simplex" && val != "DuplexFlipShortEdge" && val != "DuplexFlipLongEdge" && val != null) validation.ReportIncorrectEntryValue(val); }
                validation.Start("PickTrayByPDFSize"); { bool? val = EntryPickTrayByPDFSize; }
                validation.Start("PrintPageRange");
                {
                    // The getter fills mEntryPrintPageRange, so that field is non-null whenever
                    // val is non-null.
                    IList<int> val = EntryPrintPageRange;
                    if (val != null)
                    {
                        int val_len = val.Count;
                        try
                        {
                            // The array wrapper gets the context only while its elements are read.
                            // The finally block detaches it even if an element read throws.
                            mEntryPrintPageRange.ValidationContext = ValidationContext;
                            for (int i = 0; i < val_len; ++i)
                            {
                                // The element is read and discarded. No range or ordering check is
                                // applied to the page numbers.
                                int val_el = val[i];
                            }
                        }
                        finally
                        {
                            mEntryPrintPageRange.ValidationContext = null;
                        }
                    }
                }
                validation.Start("NumCopies"); { int? val = EntryNumCopies; }
                validation.Start("Enforce");
                {
                    IList<string> val = EntryEnforce;
                    if (val != null)
                    {
                        int val_len = val.Count;
                        try
                        {
                            // The Enforce array is handled like PrintPageRange, but each element
                            // must be the name "PrintScaling". Null elements are skipped and any
                            // other name is reported.
                            mEntryEnforce.ValidationContext = ValidationContext;
                            for (int i = 0; i < val_len; ++i)
                            {
                                string val_el = val[i];
                                if (val_el != "PrintScaling" && val_el != null) validation.ReportIncorrectEntryValue(val_el);
                            }
                        }
                        finally
                        {
                            mEntryEnforce.ValidationContext = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while reading entries is reported against this element
                // instead of propagating to the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish, so later property reads outside validation
                // run without it.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public bool? EntryHideToolbar
        {
            get { return GetBool("HideToolbar"); }
            set { SetBool("HideToolbar", value); }
        }

        public bool? EntryHideMenubar
        {
            get { return GetBool("HideMenubar"); }
            set { SetBool("HideMenubar", value); }
        }

        public bool? EntryHideWindowUI
        {
            get { return GetBool("HideWindowUI"); }
            set { SetBool("HideWindowUI", value); }
        }

        public bool? EntryFitWindow
        {
            get { return GetBool("FitWindow"); }
            set { SetBool("FitWindow", value); }
        }

        public bool? EntryCenterWindow
        {
            get { return GetBool("CenterWindow"); }
            set { SetBool("CenterWindow", value); }
        }

        public bool? EntryDisplayDocTitle
        {
            get { return GetBool("DisplayDocTitle"); }
            set { SetBool("DisplayDocTitle", value); }
        }

        /// <summary>
        /// This value and the other string-valued keys below are read and written as PDF names
        /// through GetName/SetName, not as PDF strings.
        /// </summary>
        public string EntryNonFullScreenPageMode
        {
            get { return GetName("NonFullScreenPageMode"); }
            set { SetName("NonFullScreenPageMode", value); }
        }

        public string EntryDirection
        {
            get { return GetName("Direction"); }
            set { SetName("Direction", value); }
        }

        public string EntryViewArea
        {
            get { return GetName("ViewArea"); }
            set { SetName("ViewArea", value); }
        }

        public string EntryViewClip
        {
            get { return GetName("ViewClip"); }
            set { SetName("ViewClip", value); }
        }

        public string EntryPrintArea
        {
            get { return GetName("PrintArea"); }
            set { SetName("PrintArea", value); }
        }

        public string EntryPrintClip
        {
            get { return GetName("PrintClip"); }
            set { SetName("PrintClip", value); }
        }

        public string EntryPrintScaling
        {
            get { return GetName("PrintScaling"); }
            set { SetName("PrintScaling", value); }
        }

        public string EntryDuplex
        {
            get { return GetName("Duplex"); }
            set { SetName("Duplex", value); }
        }

        public bool? EntryPickTrayByPDFSize
        {
            get { return GetBool("PickTrayByPDFSize"); }
            set { SetBool("PickTrayByPDFSize", value); }
        }

        public IList<int> EntryPrintPageRange
        {
            get
            {
                // Built once from the dictionary and then reused. Later reads return the same
                // wrapper until ClearCache or the setter replaces it.
                if (mEntryPrintPageRange == null) mEntryPrintPageRange = GetAtomicArrayElement<int>("PrintPageRange", false, AtomicTypes.Numbers);
                return mEntryPrintPageRange;
            }
            set
            {
                // Receives both the current cache and the new list. The wrapper it returns becomes
                // the new cache.
                mEntryPrintPageRange = SetAtomicArrayElement("PrintPageRange", AtomicTypes.Numbers, mEntryPrintPageRange, value);
            }
        }

        public int? EntryNumCopies
        {
            get { return GetNum("NumCopies"); }
            set { SetNum("NumCopies", value); }
        }

        public IList<string> EntryEnforce
        {
            get
            {
                if (mEntryEnforce == null) mEntryEnforce = GetAtomicArrayElement<string>("Enforce", false, AtomicTypes.Names);
                return mEntryEnforce;
            }
            set
            {
                mEntryEnforce = SetAtomicArrayElement("Enforce", AtomicTypes.Names, mEntryEnforce, value);
            }
        }

        /// <summary>
        /// Drops the cached array wrappers after the base clears its own cache, so the next access
        /// rebuilds them from the dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryPrintPageRange = null;
            mEntryEnforce = null;
        }
    }
}
