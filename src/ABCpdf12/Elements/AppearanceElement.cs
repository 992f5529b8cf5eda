/*
 * Wraps an appearance dictionary whose N, R and D entries may each hold either a single form
 * XObject or a dictionary of form XObjects. Each getter resolves the raw entry through the host
 * and checks the result for a BBox key to decide which wrapper to build. It caches that wrapper
 * until a setter replaces it or ClearCache resets it. GetRequiredEntries marks N as required.
 * Validate visits N, R and D in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using am = WebAlvetor.ABCpdf12.Atoms;
using os = WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
    public class AppearanceElement : Element {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryN;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryR;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD;

        public AppearanceElement() {
        }
        public AppearanceElement(Atom atom, os.IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException("assign appearanceelement");
        }
        public AppearanceElement(os.IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException("assign appearanceelement");
        }
        public AppearanceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            Create(relation.Host);
        }

        public override Boolean Assign(Atom atom, os.IndirectObject host) {
            // Accepts only atoms that the base assigns and that end up as a DictAtom.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override Object Clone() {
            return Clone<AppearanceElement>(this,Indirect);
        }

        /// <summary>
        /// The base entries come first, then N is appended.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[]{"N"});
        }

        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if(version != PDFVersion.Undefined) return version;
            switch(entry) {
            // All three appearance entries map to PDF10. Other keys fall through to the base
            // result.
            case "N": case "R": case "D":
                return PDFVersion.PDF10;
            }
            return version;
        }
        public override void Validate(Validation validation) {
            try {
                // As elsewhere, an early return still passes through finally, so Finish runs for
                // every Start.
                if(!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;
                validation.Start("N");
                {
                    Element entryN=EntryN;
                    if(entryN!=null) {
                        // Validation dispatches to whichever wrapper the getter built, either a
                        // single form XObject or a dictionary of them.
                        if(entryN!=null) entryN.Validate(validation);
                    }
                }
                validation.Start("R");
                {
                    Element entryR=EntryR;
                    if(entryR!=null) {
                        if(entryR!=null) entryR.Validate(validation);
                    }
                }
                validation.Start("D");
                {
                    Element entryD=EntryD;
                    if(entryD!=null) {
                        if(entryD!=null) entryD.Validate(validation);
                    }
                }
            } catch(Exception ex) {
                validation.ReportException(this,ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public Element EntryN {
            get {
                if (mEntryN == null) {
                    // The raw entry may be a reference, so it is resolved through Host before it
                    // is inspected. When the resolved atom is null, the cache stays null and the
                    // next get retries.
                    Atom atom = DictAtom["N"];
                    Atom atomR = Host.Resolve(atom);
                    if (atomR == null) mEntryN = null;
                    else if (atomR is DictAtom && ((DictAtom)atomR).Contains("BBox")) mEntryN = GetElement<FormXObjectElement>("N", true, ElementFactories.AutodetectFactory);
                    else mEntryN = GetDictElement<FormXObjectElement>("N", true, ElementFactories.AutodetectFactory);
                }
                return mEntryN;
            }
            set {
                // FormXObjectElement is tested before DictElement, and any other non-null element
                // is stored through the generic overload. Null is passed with no factory, and the
                // returned value becomes the cache.
                if (value is FormXObjectElement) mEntryN= SetElement<FormXObjectElement>("N", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
                else if (value is DictElement<FormXObjectElement>) mEntryN=SetDictElement<FormXObjectElement>("N", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
                else if (value != null) mEntryN=SetElement<Element>("N", true, ElementFactories.AutodetectFactory, value);
                else mEntryN=SetElement<Element>("N", true, null, null);
            }
        }
        public Element EntryR {
            get {
                if (mEntryR == null) {
                    Atom atom = DictAtom["R"];
                    // Same resolution and BBox test as EntryN, applied to the R entry.
                    Atom atomR = Host.Resolve(atom);
                    if (atomR == null) mEntryR = null;
                    else if (atomR is DictAtom && ((DictAtom)atomR).Contains("BBox")) mEntryR = GetElement<FormXObjectElement>("R", true, ElementFactories.AutodetectFactory);
                    else mEntryR = GetDictElement<FormXObjectElement>("R", true, ElementFactories.AutodetectFactory);
                }
                return mEntryR;
            }
            set {
                if (value is FormXObjectElement) mEntryR= SetElement<FormXObjectElement>("R", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
                else if (value is DictElement<FormXObjectElement>) mEntryR=SetDictElement<FormXObjectElement>("R", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
                else if (value != null) mEntryR=SetElement<Element>("R", true, ElementFactories.AutodetectFactory, value);
                else mEntryR=SetElement<Element>("R", true, null, null);
            }
        }
        public Element EntryD {
            get {
                if (mEntryD == null) {
                    Atom atom = DictAtom["D"];
                    // Same resolution and BBox test as EntryN, applied to the D entry.
                    Atom atomR = Host.Resolve(atom);
                    if (atomR == null) mEntryD = null;
                    else if (atomR is DictAtom && ((DictAtom)atomR).Contains("BBox")) mEntryD = GetElement<FormXObjectElement>("D", true, ElementFactories.AutodetectFactory);
                    else mEntryD = GetDictElement<FormXObjectElement>("D", true, ElementFactories.AutodetectFactory);
                }
                return mEntryD;
            }
            set {
                if (value is FormXObjectElement) mEntryD= SetElement<FormXObjectElement>("D", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
                else if (value is DictElement<FormXObjectElement>) mEntryD=SetDictElement<FormXObjectElement>("D", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
                else if (value != null) mEntryD=SetElement<Element>("D", true, ElementFactories.AutodetectFactory, value);
                else mEntryD=SetElement<Element>("D", true, null, null);
            }
        }
        public override void ClearCache() {
            // Resets all three wrappers so the next get re-resolves each entry and repeats the
            // BBox test.
            base.ClearCache();
            mEntryN = null;
            mEntryR = null;
            mEntryD = null;
        }
    }
}
