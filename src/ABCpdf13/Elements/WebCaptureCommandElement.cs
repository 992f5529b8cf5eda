/*
 * Wraps a web capture command dictionary whose only required key is URL. It exposes string, number
 * and sub-dictionary entries as properties. The P entry can hold either a string or a stream, so
 * its getter and setter branch on the atom type, while S is a cached settings sub-element.
 * Validate checks that URL is present and recursively validates P and S when they exist.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class WebCaptureCommandElement : Element
    {
        /// <summary>
        /// Holds either a plain Element around a string atom or a StreamElement, depending on what
        /// P resolves to.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected WebCaptureCommandSettingsElement mEntryS;
        /// <summary>
        /// Instances default to indirect unless created with CreationOptions.Direct.
        /// </summary>
        public WebCaptureCommandElement() : base() { Indirect = true; }

        public WebCaptureCommandElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        public WebCaptureCommandElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public WebCaptureCommandElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone() { return Element.Clone(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // URL is added to the base's required keys. Validate below checks only that it is
            // present.
            entries.AddRange(new string[] { "URL" });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion pdfver = base.GetEntryVersion(entry);
            if (pdfver != PDFVersion.Unknown) return pdfver;
            switch (entry)
            {
                case "URL": pdfver = PDFVersion.PDF10; break;
                case "L": pdfver = PDFVersion.PDF10; break;
                case "F": pdfver = PDFVersion.PDF10; break;
                case "P": pdfver = PDFVersion.PDF10; break;
                case "CT": pdfver = PDFVersion.PDF10; break;
                case "H": pdfver = PDFVersion.PDF10; break;
                case "S": pdfver = PDFVersion.PDF10; break;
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
                validation.Start("URL"); { string val = EntryURL; if (val == null) validation.ReportMissingRequiredEntry(); }
                validation.Start("L"); { int? val = EntryL; }
                validation.Start("F"); { int? val = EntryF; }
                // When P is a string, its text is read and discarded. In either form, a present P
                // is then validated.
                validation.Start("P"); { Element val = EntryP; if (val != null && val.Atom is StringAtom) { string val_p = ((StringAtom)val.Atom).Text; }; if (val != null) val.Validate(validation); }
                validation.Start("CT"); { string val = EntryCT; }
                validation.Start("H"); { string val = EntryH; }
                validation.Start("S"); { WebCaptureCommandSettingsElement val = EntryS; if (val != null) val.Validate(validation); }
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

        public string EntryURL
        {
            get { return GetString("URL"); }
            set { SetString("URL", value); }
        }

        public int? EntryL
        {
            get { return GetNum("L"); }
            set { SetNum("L", value); }
        }

        public int? EntryF
        {
            get { return GetNum("F"); }
            set { SetNum("F", value); }
        }

        public Element EntryP
        {
            get
            {
                if (mEntryP == null)
                {
                    // The raw entry may be a reference, so it is resolved first and the type of
                    // the resolved atom decides the branch.
                    Atom atom = DictAtom["P"];
                    Atom resatom = Host.Resolve(atom);
                    if (resatom != null)
                    {
                        if (resatom is StringAtom)
                        {
                            // Wraps the unresolved atom, not resatom, so a string reached through
                            // a reference keeps its reference.
                            mEntryP = new Element(atom, Host);
                        }
                        else
                        {
                            // Any non-string resolved value is treated as a stream. A missing P
                            // leaves the cache null, so the next read resolves it again.
                            mEntryP = GetElement<StreamElement>("P", true, null);
                        }
                    }
                }
                return mEntryP;
            }
            set
            {
                // A string atom is stored with false as the second argument. A StreamElement, or
                // any other non-null element, is stored with true, matching the stream lookup in
                // the getter.
                if (value != null && value.Atom is StringAtom)
                {
                    mEntryP = SetElement<Element>("P", false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is StreamElement)
                {
                    mEntryP = SetElement<StreamElement>("P", true, null, value as StreamElement);
                }
                else if (value != null)
                {
                    mEntryP = SetElement<Element>("P", true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    // Null goes through SetElement with a null value and no factory, and its
                    // result becomes the cache.
                    mEntryP = SetElement<Element>("P", false, null, null);
                }
            }
        }

        public string EntryCT
        {
            get { return GetString("CT"); }
            set { SetString("CT", value); }
        }

        public string EntryH
        {
            get { return GetString("H"); }
            set { SetString("H", value); }
        }

        public WebCaptureCommandSettingsElement EntryS
        {
            get
            {
                // The settings sub-element is built on first read and cached until ClearCache or
                // the setter replaces it.
                if (mEntryS == null) mEntryS = GetElement<WebCaptureCommandSettingsElement>("S", false, null);
                return mEntryS;
            }
            set { mEntryS = SetElement<WebCaptureCommandSettingsElement>("S", false, null, value); }
        }

        public override void ClearCache()
        {
            // Clears both caches, so a P whose type changed in the dictionary is re-detected on
            // the next read.
            base.ClearCache();
            mEntryP = null;
            mEntryS = null;
        }
    }
}
