/*
 * Wraps a PDF dictionary and exposes its entries as typed properties. The R, TP, CA, RC and AC
 * entries are read from or written to the dictionary on every access. The BC, BG, I, RI, IX and IF
 * entries are wrapped on first get and cached in the protected fields; setters replace the cache
 * with the wrapper the base helper returns, and ClearCache drops the cache so the next get
 * rebuilds it. Validate visits the entries in a fixed order between validation.Start and Finish.
 * It reports BC and BG components outside 0..1, and reports I, RI or IX when they have no Ref.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using am = WebAlvetor.ABCpdf12.Atoms;
using os = WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements {
    public class AppearanceCharacteristicsElement : Element {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBG;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryRI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryIX;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected IconFitElement mEntryIF;

        public AppearanceCharacteristicsElement() {
        }
        /// <summary>
        /// Throws when Assign rejects the atom, for example when the atom is not a dictionary.
        /// </summary>
        public AppearanceCharacteristicsElement(Atom atom, os.IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException("assign appearancecharacteristicselement");
        }
        public AppearanceCharacteristicsElement(os.IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException("assign appearancecharacteristicselement");
        }
        /// <summary>
        /// Default leaves Indirect at its existing value. Creating against relation.Host places the
        /// new dictionary in the same host as the related element.
        /// </summary>
        public AppearanceCharacteristicsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;

            Create(relation.Host);
        }

        public override Boolean Assign(Atom atom, os.IndirectObject host) {
            // Both conditions must hold: the base must accept the atom, and the resulting Atom
            // must be a DictAtom. A rejected array atom returns false, which the constructors turn
            // into an ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override Object Clone() {
            return Clone<AppearanceCharacteristicsElement>(this,Indirect);
        }

        /// <summary>
        /// A version defined by the base takes precedence. Every listed key maps to PDF10, and any
        /// other key returns the Undefined value obtained from the base.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if(version != PDFVersion.Undefined) return version;
            switch(entry) {
            case "CA":case "BC":case "BG":case "I":case "R":
            case "RI":case "IX":case "RC":case "AC":case "TP":
            case "IF":

                return PDFVersion.PDF10;
            }
            return version;
        }
        public override void Validate(Validation validation) {
            try {
                // A return here still runs the finally block, so ValidationContext is cleared and
                // Finish is called even when Start declines this element.
                if(!validation.Start(this)) return;
                base.Validate(validation);

                // Set so the ReportNotIndirectObject calls below go to this validation. It is
                // reset to null in the finally block.
                ValidationContext = validation;
                validation.Start("R");
                {
                    Int32? entryR=EntryR;
                }
                validation.Start("BC");
                {
                    IList<Double> entryBC=EntryBC;
                    if(entryBC!=null) {
                        int len=entryBC.Count;
                        try {
                            // mEntryBC is non-null here because EntryBC returns that cached field.
                            // The context is attached only for the loop and is detached in finally
                            // even if reporting throws.
                            mEntryBC.ValidationContext = ValidationContext;

                            for(int a = 0;a<len;a++) {
                                // Each component must lie within 0.0 to 1.0. For example, [0, 1.2,
                                // -0.1] reports "1.2" and "-0.1" once each through two separate
                                // checks.
                                Double item=entryBC[a]; if(item<0.0) validation.ReportIncorrectEntryValue(item.ToString());
                                if(item>1.0) validation.ReportIncorrectEntryValue(item.ToString());
                            }
                        } finally { 
                            mEntryBC.ValidationContext = null;
                        }
                    }
                }
                validation.Start("BG");
                {
                    IList<Double> entryBG=EntryBG;
                    if(entryBG!=null) {
                        int len=entryBG.Count;
                        try {
                            // Same range check and context handling as BC, applied to the BG
                            // array.
                            mEntryBG.ValidationContext = ValidationContext;

                            for(int a = 0;a<len;a++) {
                                Double item=entryBG[a]; if(item<0.0) validation.ReportIncorrectEntryValue(item.ToString());
                                if(item>1.0) validation.ReportIncorrectEntryValue(item.ToString());
                            }
                        } finally { 
                            mEntryBG.ValidationContext = null;
                        }
                    }
                }
                validation.Start("CA");
                {
                    String entryCA=EntryCA;
                }
                validation.Start("RC");
                {
                    String entryRC=EntryRC;
                }
                validation.Start("AC");
                {
                    String entryAC=EntryAC;
                }
                validation.Start("I");
                {   
                    FormXObjectElement entryI = EntryI;
                    if(entryI!=null) {
                        // A null Ref means the form XObject is embedded directly rather than
                        // referenced, which is reported. The object is still validated afterwards.
                        if(entryI.Ref==null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        entryI.Validate(validation);
                    }
                }
                validation.Start("RI");
                {
                    FormXObjectElement entryRI=EntryRI;
                    if(entryRI!=null) {
                        if(entryRI.Ref==null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        entryRI.Validate(validation);
                    }
                }
                validation.Start("IX");
                {   
                    FormXObjectElement entryIX= EntryIX;
                    if(entryIX!=null) {
                        if(entryIX.Ref==null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();;
                        entryIX.Validate(validation);
                    }
                }
                validation.Start("IF");
                {   
                    IconFitElement entryIF= EntryIF;
                    // IF has no indirect check, which matches its getter and setter not passing
                    // true.
                    if(entryIF!=null) entryIF.Validate(validation);
                }
                validation.Start("TP");
                {
                    Int32? entryTP=EntryTP;
                }
            } catch(Exception ex) {
                // Any exception thrown during validation is reported against this element rather
                // than propagated to the caller.
                validation.ReportException(this,ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public System.Nullable<Int32> EntryR {
            // Read from the dictionary on every get with no caching. A null result means the entry
            // is absent or not numeric.
            get { return GetNum("R"); }
            set { SetNum("R", value); }
        }
        public IList<Double> EntryBC {
            get {
                // A null result is not cached, so every later get repeats the lookup until the
                // entry exists.
                if (mEntryBC == null) mEntryBC = GetAtomicArrayElement<Double>("BC", false, AtomicTypes.Numbers);
                return mEntryBC;
            }
            // The helper receives the current cached wrapper and returns the new one, which
            // becomes the cache. Assigning through this property keeps the cache and the
            // dictionary in step.
            set { mEntryBC = SetAtomicArrayElement<Double>("BC", AtomicTypes.Numbers, mEntryBC, value); }
        }
        public IList<Double> EntryBG {
            get {
                if (mEntryBG == null) mEntryBG = GetAtomicArrayElement<Double>("BG",false,AtomicTypes.Numbers);
                return mEntryBG;
            }
            set { mEntryBG = SetAtomicArrayElement<Double>("BG", AtomicTypes.Numbers, mEntryBG, value); }
        }
        public String EntryCA {
            get { return GetString("CA"); }
            set { SetString("CA", value); }
        }
        public String EntryRC {
            get { return GetString("RC"); }
            set { SetString("RC", value); }
        }
        public String EntryAC {
            get { return GetString("AC"); }
            set { SetString("AC", value); }
        }
        public FormXObjectElement EntryI {
            get {
                // I, RI and IX pass true here and to SetElement, whereas IF does not.
                if (mEntryI == null) mEntryI = GetElement<FormXObjectElement>("I", true);
                return mEntryI;
            }
            set { mEntryI = SetElement<FormXObjectElement>("I",true,null,value); }
        }
        public FormXObjectElement EntryRI {
            get {
                if (mEntryRI == null) mEntryRI = GetElement<FormXObjectElement>("RI", true);
                return mEntryRI;
            }
            set { mEntryRI = SetElement<FormXObjectElement>("RI", true, null, value); }
        }
        public FormXObjectElement EntryIX {
            get {
                if (mEntryIX == null) mEntryIX = GetElement<FormXObjectElement>("IX", true);
                return mEntryIX;
            }
            set { mEntryIX = SetElement<FormXObjectElement>("IX", true, null, value); }
        }
        public IconFitElement EntryIF {
            get {
                if (mEntryIF == null) mEntryIF = GetElement<IconFitElement>("IF");
                return mEntryIF;
            }
            // Passes false and no factory, unlike the form XObject entries.
            set { mEntryIF = SetElement<IconFitElement>("IF", false, null, value); }
        }
        public System.Nullable<Int32> EntryTP {
            get { return GetNum("TP"); }
            set { SetNum("TP", value); }
        }
        public override void ClearCache() {
            // Only the wrapper caches need resetting. The numeric and string entries are read
            // afresh on each get.
            base.ClearCache();

            mEntryBC = null;
            mEntryBG = null;
            mEntryI = null;
            mEntryRI = null;
            mEntryIX = null;
            mEntryIF = null;
        }
    }
}
