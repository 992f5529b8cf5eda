/*
 * Wraps a PDF dictionary as a typed element. Its entries are exposed as properties that read and
 * write the underlying atoms, and Validate checks them. Array and sub-element entries are fetched
 * lazily into protected cache fields on the first get, replaced by each set, and dropped by
 * ClearCache. Validate walks the entries in a fixed order and opens each one with validation.Start
 * before reporting missing required entries, wrong item counts or out-of-range values. The shared
 * ValidationContext is lent to each cached array only while its items are read. GetEntryVersion
 * and GetRequiredEntries extend the base class results rather than replacing them.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    //// D3DCommentNoteElement

    public class D3DCommentNoteElement : D3DMeasurementElement
    {
        /// <summary>
        /// Cache for EntryA1. It is null until the getter first runs or after ClearCache, and each
        /// set replaces it with whatever SetAtomicArrayElement returns.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryA1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryTP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryTB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        /// <summary>
        /// Cache for EntryS, the only cached entry held as a nested element rather than a numeric
        /// array; Validate recurses into it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ProjectionAnnotationElement mEntryS;

        public D3DCommentNoteElement() : base()
        {
        }

        /// <summary>
        /// Binds an existing atom within its host object. If Assign rejects it, the constructor
        /// throws rather than leaving a half-built element.
        /// </summary>
        public D3DCommentNoteElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public D3DCommentNoteElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Creates a new element in the same host as relation, so relation must not be null.
        /// Indirect forces an indirect object and Direct forces a direct one; with Default, the
        /// Indirect value left by the base constructor is kept.
        /// </summary>
        public D3DCommentNoteElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct)   Indirect = false;
            Create(relation.Host);
        }

        override public object Clone()
        {
            // The clone keeps the same Indirect setting as this element.
            return Clone<D3DCommentNoteElement>(this, Indirect);
        }

        override internal void GetRequiredEntries(List<string> entries)
        {
            // The base required entries come first. The three added here are the keys read by
            // EntrySubtype, EntryA1 and EntryTP, which are the entries Validate reports as
            // missing.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{
                am.bkh(-420772616), 
                am.bkh(-420804932), 
                am.bkh(-420743405)});
        }

        override public PDFVersion GetEntryVersion(string entry)
        {
            // A version set by the base class (anything other than PDF10) wins, so only entries
            // the base leaves at PDF10 are checked here. Each of the ten listed keys then maps to
            // PDF17Extension3, and a null or unlisted key keeps PDF10.
            PDFVersion r = base.GetEntryVersion(entry);
            if (r != PDFVersion.PDF10) return r;

            if (entry != null && (
                entry == am.bkh(-420760090) ||
                entry == am.bkh(-420772616) ||
                entry == am.bkh(-420804932) ||
                entry == am.bkh(-420804986) ||
                entry == am.bkh(-420743405) ||
                entry == am.bkh(-420805333) ||
                entry == am.bkh(-420804876) ||
                entry == am.bkh(-420743548) ||
                entry == am.bkh(-420804883) ||
                entry == am.bkh(-420750033)))
                r = PDFVersion.PDF17Extension3;
            return r;
        }

        override public void Validate(Validation validation)
        {
            try
            {
                // If Start declines this element, nothing is checked. The finally block still
                // clears ValidationContext and calls Finish, so Start(this) is paired with Finish
                // on every path.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // This is set after the base check and cleared in finally, even if reading an
                // entry throws.
                ValidationContext = validation;

                validation.Start(am.bkh(-420760090));
                var _Type = EntryType;
                // Type is optional: null passes, and any value other than the one expected name is
                // reported.
                if (_Type != am.bkh(-420804909) && _Type != null) validation.ReportIncorrectEntryValue(_Type);

                validation.Start(am.bkh(-420772616));
                var _Subtype = EntrySubtype;
                // Subtype is required and must equal one fixed name. A missing entry produces only
                // the missing-entry report, not an incorrect-value report as well.
                if (_Subtype == null) validation.ReportMissingRequiredEntry();
                if (_Subtype != am.bkh(-420804732) && _Subtype != null) validation.ReportIncorrectEntryValue(_Subtype);

                validation.Start(am.bkh(-420804932));
                var _A1 = EntryA1;
                if (_A1 == null) validation.ReportMissingRequiredEntry();
                // The array's ValidationContext is set only while its items are read and is reset
                // in finally, so the cached array does not keep the context after this step.
                if (_A1 != null) { try { mEntryA1.ValidationContext = ValidationContext;
                    for (int n = 0, nn = _A1.Count; n < nn; ++n)
                    {
                        var _a1 = _A1[n];
                    }
                } finally { mEntryA1.ValidationContext = null; } }
                
                validation.Start(am.bkh(-420804986));
                var _N1 = EntryN1;
                
                validation.Start(am.bkh(-420743405));
                var _TP = EntryTP;
                if (_TP == null) validation.ReportMissingRequiredEntry();
                // TP must hold exactly three numbers. With two items,
                // ReportIncorrectNumberOfEntries(3, 2) is raised and the loop still reads both
                // items.
                if (_TP != null) { const int l = 3; var ll = _TP.Count; if (ll != l) validation.ReportIncorrectNumberOfEntries(l, ll);
                    try { mEntryTP.ValidationContext = ValidationContext;
                    for (int n = 0, nn = ll; n < nn; ++n)
                    {
                        var _tp = _TP[n];
                    }
                } finally { mEntryTP.ValidationContext = null; } }
                
                validation.Start(am.bkh(-420805333));
                var _TB = EntryTB;
                // TB is optional, but when present it must have exactly two items.
                if (_TB != null) { const int l = 2; var ll = _TB.Count; if (ll != l) validation.ReportIncorrectNumberOfEntries(l, ll);
                    try { mEntryTB.ValidationContext = ValidationContext;
                    for (int n = 0, nn = ll; n < nn; ++n)
                    {
                        var _tb = _TB[n];
                    }
                } finally { mEntryTB.ValidationContext = null; } }
                
                validation.Start(am.bkh(-420804876));
                var _TS = EntryTS;
                
                validation.Start(am.bkh(-420743548));
                var _C = EntryC;
                // C is optional; when present it needs three items, each between 0 and 1
                // inclusive. For C = [0.5, 1.2, 0], only 1.2 is reported, and no number can trip
                // both range checks.
                if (_C != null) { const int l = 3; var ll = _C.Count; if (ll != l) validation.ReportIncorrectNumberOfEntries(l, ll);
                    try { mEntryC.ValidationContext = ValidationContext;
                    for (int n = 0, nn = ll; n < nn; ++n)
                    {
                        var _c = _C[n];
                        if (_c < 0) { validation.ReportIncorrectEntryValue(_c.ToString()); }
                        if (_c > 1) { validation.ReportIncorrectEntryValue(_c.ToString()); }
                    }
                } finally { mEntryC.ValidationContext = null; } }
                
                validation.Start(am.bkh(-420804883));
                var _UT = EntryUT;
                
                validation.Start(am.bkh(-420750033));
                var _S = EntryS;
                if (_S != null)
                {
                    // EntryS is expected as an indirect object. A direct one (Ref is null) is
                    // reported, and its contents are validated either way.
                    if (_S.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    _S.Validate(validation);
                }
            }
            catch (Exception x)
            {
                // Any exception thrown while reading or checking entries is recorded against this
                // element instead of propagating out of Validate.
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public IList<double> EntryA1
        {
            get
            {
                // The array is read once and cached. Later gets return the same object until
                // ClearCache or the setter replaces it.
                if (mEntryA1 == null) mEntryA1 = GetAtomicArrayElement<double>(am.bkh(-420804932), false, AtomicTypes.Numbers);
                return mEntryA1;
            }
            set
            {
                
                // The setter passes the current cache along with the new value and keeps the
                // returned element as the new cache.
                mEntryA1 = SetAtomicArrayElement<double>(am.bkh(-420804932), AtomicTypes.Numbers, mEntryA1, value);
            }
        }
        
        public string EntryN1
        {
            get
            {
                // String and number entries such as N1 have no cache field, so they are read from
                // the dictionary on every get.
                return GetString(am.bkh(-420804986));
            }
            set
            {
                
                SetString(am.bkh(-420804986), value);
            }
        }
        public IList<double> EntryTP
        {
            get
            {
                if (mEntryTP == null) mEntryTP = GetAtomicArrayElement<double>(am.bkh(-420743405), false, AtomicTypes.Numbers);
                return mEntryTP;
            }
            set
            {
                
                mEntryTP = SetAtomicArrayElement<double>(am.bkh(-420743405), AtomicTypes.Numbers, mEntryTP, value);
            }
        }
        public IList<int> EntryTB
        {
            get
            {
                if (mEntryTB == null) mEntryTB = GetAtomicArrayElement<int>(am.bkh(-420805333), false, AtomicTypes.Numbers);
                return mEntryTB;
            }
            set
            {
                
                mEntryTB = SetAtomicArrayElement<int>(am.bkh(-420805333), AtomicTypes.Numbers, mEntryTB, value);
            }
        }
        
        public double? EntryTS
        {
            get
            {
                return GetReal(am.bkh(-420804876));
            }
            set
            {
                
                SetReal(am.bkh(-420804876), value);
            }
        }
        public IList<double> EntryC
        {
            get
            {
                if (mEntryC == null) mEntryC = GetAtomicArrayElement<double>(am.bkh(-420743548), false, AtomicTypes.Numbers);
                return mEntryC;
            }
            set
            {
                
                mEntryC = SetAtomicArrayElement<double>(am.bkh(-420743548), AtomicTypes.Numbers, mEntryC, value);
            }
        }
        
        public string EntryUT
        {
            get
            {
                return GetString(am.bkh(-420804883));
            }
            set
            {
                
                SetString(am.bkh(-420804883), value);
            }
        }
        
        public ProjectionAnnotationElement EntryS
        {
            get
            {
                if (mEntryS == null) mEntryS = GetElement<ProjectionAnnotationElement>(am.bkh(-420750033), true, null);
                return mEntryS;
            }
            set
            {
                
                mEntryS = SetElement<ProjectionAnnotationElement>(am.bkh(-420750033), true, null, value);
            }
        }
        override public void ClearCache()
        {
            base.ClearCache();
            // Clears every cached field after the base cache, so the next property get reads the
            // dictionary again. Uncached string and real entries are unaffected.
            mEntryA1 = null;
            mEntryTP = null;
            mEntryTB = null;
            mEntryC = null;
            mEntryS = null;
        }
    }
}
