/*
 * Wraps a dictionary that holds a Type name and a required Subtype name, and accepts only
 * dictionary atoms. Validate reports a missing Subtype, a Subtype outside a fixed set of twelve
 * names, or a Type that is present but differs from the one expected name. No entries are cached,
 * so ClearCache only defers to the base class.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    //// D3DLightingSchemeElement

    public class D3DLightingSchemeElement : Element
    {

        public D3DLightingSchemeElement() : base()
        {
        }

        public D3DLightingSchemeElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public D3DLightingSchemeElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public D3DLightingSchemeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct)   Indirect = false;
            Create(relation.Host);
        }

        override public bool Assign(Atom atom, IndirectObject host)
        {
            // When the atom is not a dictionary, Assign returns false and the atom constructor
            // then throws.
            return (base.Assign(atom, host) && (Atom is DictAtom));
        }

        override public object Clone()
        {
            return Clone<D3DLightingSchemeElement>(this, Indirect);
        }

        override internal void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype is added as the one required entry on top of the base list.
            entries.AddRange(new string[]{
                am.bkh(-420772616)});
        }

        override public PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion r = base.GetEntryVersion(entry);
            if (r != PDFVersion.PDF10) return r;

            // Both keys listed here map to PDF10, which r already holds at this point, so the
            // result always equals the base class's version.
            if (entry == am.bkh(-420760090)) r = PDFVersion.PDF10;
            else if (entry == am.bkh(-420772616)) r = PDFVersion.PDF10;
            return r;
        }

        override public void Validate(Validation validation)
        {
            try
            {
                // Finish in the finally block runs even when Start declines this element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkh(-420760090));
                var _Type = EntryType;
                // Type is optional: null passes, and any other value than the expected name is
                // reported.
                if (_Type != am.bkh(-420804651) && _Type != null) validation.ReportIncorrectEntryValue(_Type);

                validation.Start(am.bkh(-420772616));
                var _Subtype = EntrySubtype;
                if (_Subtype == null) validation.ReportMissingRequiredEntry();
                // A present Subtype is compared by exact, case-sensitive string equality with each
                // allowed name. Any other value is reported once.
                if (_Subtype != null)
                {
                    bool known =
                        _Subtype == am.bkh(-420804804) ||
                        _Subtype == am.bkh(-420804818) ||
                        _Subtype == am.bkh(-420746559) ||
                        _Subtype == am.bkh(-420804840) ||
                        _Subtype == am.bkh(-420804841) ||
                        _Subtype == am.bkh(-420804862) ||
                        _Subtype == am.bkh(-420804743) ||
                        _Subtype == am.bkh(-420804747) ||
                        _Subtype == am.bkh(-420804767) ||
                        _Subtype == am.bkh(-420804769) ||
                        _Subtype == am.bkh(-420804779) ||
                        _Subtype == am.bkh(-420804797);
                    if (!known) validation.ReportIncorrectEntryValue(_Subtype);
                }
            }
            catch (Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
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
        public string EntrySubtype
        {
            get
            {
                // Read fresh on every get, so the value Validate checks is whatever the dictionary
                // holds at that moment.
                return GetName(am.bkh(-420772616));
            }
            set
            {
                
                SetName(am.bkh(-420772616), value);
            }
        }
        override public void ClearCache()
        {
            base.ClearCache();
        }
    }
}
