/*
 * Maps a PDF dictionary to typed properties and checks it. It requires an O array of exactly three
 * numbers and allows optional C, PO, PC, IV, IC, ST and SC entries. Arrays are read lazily into
 * cache fields that the setters replace and ClearCache drops. Assign only accepts dictionary
 * atoms, so the atom constructor throws for anything else. Validate checks the entries in a fixed
 * order under one ValidationContext and recurses into each non-null element of the PC and IC
 * arrays.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    //// D3DCrossSectionElement

    public class D3DCrossSectionElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double?> mEntryO;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryPC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryIC;

        public D3DCrossSectionElement() : base()
        {
        }

        public D3DCrossSectionElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when Assign rejects the atom, which includes any atom that is not a
            // dictionary.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public D3DCrossSectionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public D3DCrossSectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct)   Indirect = false;
            Create(relation.Host);
        }

        override public bool Assign(Atom atom, IndirectObject host)
        {
            // Both conditions must hold: the base must accept the atom, and Atom must then be a
            // DictAtom.
            return (base.Assign(atom, host) && (Atom is DictAtom));
        }

        override public object Clone()
        {
            return Clone<D3DCrossSectionElement>(this, Indirect);
        }

        override internal void GetRequiredEntries(List<string> entries)
        {
            // O is the only entry added to the base list, matching the single missing-entry report
            // in Validate.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{
                am.bkh(-420747089)});
        }

        override public PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion r = base.GetEntryVersion(entry);
            // A non-PDF10 base version is returned unchanged, and a null entry keeps PDF10.
            if (r != PDFVersion.PDF10) return r;

            if (entry == null) return r;
            // The seven keys in the first group set PDF10, which r already holds, so only the
            // second group changes the result. For the key read by EntryST the method returns
            // PDF20, while an unlisted key stays PDF10.
            if (entry == am.bkh(-420760090) ||
                entry == am.bkh(-420743548) ||
                entry == am.bkh(-420747089) ||
                entry == am.bkh(-420743721) ||
                entry == am.bkh(-420743732) ||
                entry == am.bkh(-420804622) ||
                entry == am.bkh(-420745689))
                r = PDFVersion.PDF10;
            else if (entry == am.bkh(-420804629) ||
                entry == am.bkh(-420770801))
                r = PDFVersion.PDF20;
            return r;
        }

        override public void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkh(-420760090));
                var _Type = EntryType;
                // Type is optional, but when present it must equal one fixed name.
                if (_Type != am.bkh(-420804640) && _Type != null) validation.ReportIncorrectEntryValue(_Type);

                validation.Start(am.bkh(-420743548));
                var _C = EntryC;
                // C is optional but must have exactly three items when present. The items
                // themselves get no range check.
                if (_C != null) { const int l = 3; var ll = _C.Count; if (ll != l) validation.ReportIncorrectNumberOfEntries(l, ll);
                    try { mEntryC.ValidationContext = ValidationContext;
                    for (int n = 0, nn = ll; n < nn; ++n)
                    {
                        var _c = _C[n];
                    }
                } finally { mEntryC.ValidationContext = null; } }
                
                validation.Start(am.bkh(-420747089));
                var _O = EntryO;
                // O is required and must have three items; a missing O gives only the
                // missing-entry report. Its items are nullable doubles, and the loop does not
                // check their values.
                if (_O == null) validation.ReportMissingRequiredEntry();
                if (_O != null) { const int l = 3; var ll = _O.Count; if (ll != l) validation.ReportIncorrectNumberOfEntries(l, ll);
                    try { mEntryO.ValidationContext = ValidationContext;
                    for (int n = 0, nn = ll; n < nn; ++n)
                    {
                        var _o = _O[n];
                    }
                } finally { mEntryO.ValidationContext = null; } }
                
                validation.Start(am.bkh(-420743721));
                // PO is a nullable real. When it is absent, both comparisons with null are false,
                // so nothing is reported.
                var _PO = EntryPO;
                {
                    double v = 0;
                    if (_PO < v) { validation.ReportIncorrectEntryValue(_PO.ToString()); }
                }
                {
                    // A present PO must not exceed 1. For example, 1.5 fails here and is reported
                    // as text, while 0 and 1 pass both checks.
                    double v = 1;
                    if (_PO > v) { validation.ReportIncorrectEntryValue(_PO.ToString()); }
                }
                
                validation.Start(am.bkh(-420743732));
                var _PC = EntryPC;
                // Each non-null item of PC is validated with the same Validation run, and null
                // items are skipped.
                if (_PC != null) { try { mEntryPC.ValidationContext = ValidationContext;
                    for (int n = 0, nn = _PC.Count; n < nn; ++n)
                    {
                        var _pc = _PC[n];
                        if (_pc != null) _pc.Validate(validation);
                    }
                } finally { mEntryPC.ValidationContext = null; } }
                
                validation.Start(am.bkh(-420804622));
                // IV, ST and SC are optional booleans. Each is read under its own Start but not
                // checked further.
                var _IV = EntryIV;
                
                validation.Start(am.bkh(-420745689));
                var _IC = EntryIC;
                // IC is handled exactly like PC.
                if (_IC != null) { try { mEntryIC.ValidationContext = ValidationContext;
                    for (int n = 0, nn = _IC.Count; n < nn; ++n)
                    {
                        var _ic = _IC[n];
                        if (_ic != null) _ic.Validate(validation);
                    }
                } finally { mEntryIC.ValidationContext = null; } }
                
                validation.Start(am.bkh(-420804629));
                var _ST = EntryST;
                
                validation.Start(am.bkh(-420770801));
                var _SC = EntrySC;
            }
            catch (Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                // Runs after an early return, a normal finish or a caught exception alike.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType
        {
            get
            {
                return GetName(am.bkh(-420760090));
            }
            set
            {
                
                SetName(am.bkh(-420760090), value);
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
        public IList<double?> EntryO
        {
            get
            {
                // Unlike C, O is cached as an array of double?, so its items may be null.
                if (mEntryO == null) mEntryO = GetAtomicArrayElement<double?>(am.bkh(-420747089), false, AtomicTypes.Numbers);
                return mEntryO;
            }
            set
            {
                
                mEntryO = SetAtomicArrayElement<double?>(am.bkh(-420747089), AtomicTypes.Numbers, mEntryO, value);
            }
        }
        
        public double? EntryPO
        {
            get
            {
                return GetReal(am.bkh(-420743721));
            }
            set
            {
                
                SetReal(am.bkh(-420743721), value);
            }
        }
        public ArrayElement<Element> EntryPC
        {
            get
            {
                // Items are created through ElementFactories.AutodetectFactory rather than as a
                // fixed element type. This is why Validate calls Validate on each item as a plain
                // Element.
                if (mEntryPC == null) mEntryPC = GetArrayElement<Element>(am.bkh(-420743732), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryPC;
            }
            set
            {
                
                mEntryPC = SetArrayElement<Element>(am.bkh(-420743732), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        
        public bool? EntryIV
        {
            get
            {
                return GetBool(am.bkh(-420804622));
            }
            set
            {
                
                SetBool(am.bkh(-420804622), value);
            }
        }
        public ArrayElement<Element> EntryIC
        {
            get
            {
                if (mEntryIC == null) mEntryIC = GetArrayElement<Element>(am.bkh(-420745689), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryIC;
            }
            set
            {
                
                mEntryIC = SetArrayElement<Element>(am.bkh(-420745689), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        
        public bool? EntryST
        {
            get
            {
                return GetBool(am.bkh(-420804629));
            }
            set
            {
                
                SetBool(am.bkh(-420804629), value);
            }
        }
        
        public bool? EntrySC
        {
            get
            {
                return GetBool(am.bkh(-420770801));
            }
            set
            {
                
                SetBool(am.bkh(-420770801), value);
            }
        }
        override public void ClearCache()
        {
            base.ClearCache();
            // Drops every array cache after the base cache, so the next get re-reads the
            // dictionary. Boolean and real entries are read fresh each time and have no cache.
            mEntryC = null;
            mEntryO = null;
            mEntryPC = null;
            mEntryIC = null;
        }
        private static class FactoryCache
        {
            public static Element.Factory Autodetect;
        }
    }
}
