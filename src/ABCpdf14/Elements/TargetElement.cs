/*
 * Wraps a dictionary element whose entries are two names or strings, two values that may be a
 * number or a string, and an optional nested element of the same type. The nested entry makes the
 * element a chain: Validate recurses into EntryT, which recurses into its own EntryT. The
 * number-or-string entries are built by hand rather than through a typed factory, so any other
 * value type reads as null. Cached wrappers live in fields until ClearCache.
 */
namespace WebAlvetor.ABCpdf14.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Objects;

    public class TargetElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryP;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryA;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected TargetElement mEntryT;

        /// <summary>
        /// Leaves Indirect at the base Element default, unlike elements that force it in their
        /// parameterless constructor.
        /// </summary>
        public TargetElement()
        {
        }

        public TargetElement(Atom atom, IndirectObject host) : this() 
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        public TargetElement(IndirectObject obj) : this() 
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        public TargetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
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

        /// <summary>
        /// &amp;&amp; binds tighter than ?:, so assignment succeeds only when the base accepts the
        /// atom and it is a DictAtom.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && (Atom is DictAtom)
                ? true
                : false;
        }

        public override object Clone()
        {
            return Element.Clone<TargetElement>(this, Indirect);
        }

        /// <summary>
        /// Adds four keys to the base list, the same keys read by EntryR, EntryN, EntryP and
        /// EntryA.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkh(-420750981),
                am.bkh(-420743424),
                am.bkh(-420773322),
                am.bkh(-420750951)
            });
        }

        /// <summary>
        /// Every key listed, including the one for the nested EntryT, maps to PDF10 unless the base
        /// class already gave a version.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown)
            {
                return version;
            }
            if (entry == am.bkh(-420750981) || entry == am.bkh(-420743424) || entry == am.bkh(-420773322) || entry == am.bkh(-420750951) || entry == am.bkh(-420746848))
            {
                return PDFVersion.PDF10;
            }
            return version;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420750981));
                string text = EntryR;
                if (text == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // A non-null value passes only if it equals one of two accepted names; null was
                // already reported as missing above.
                if (text != am.bkh(-420773322) && text != am.bkh(-420743548) && text != null)
                {
                    validation.ReportIncorrectEntryValue(text);
                }
                validation.Start(am.bkh(-420743424));
                string entryN = EntryN;
                validation.Start(am.bkh(-420773322));
                Element entryP = EntryP;
                if (entryP != null && entryP.Atom is NumAtom)
                {
                    _ = ((NumAtom)entryP.Atom).Num;
                }
                if (entryP != null && entryP.Atom is StringAtom)
                {
                    _ = ((StringAtom)entryP.Atom).Text;
                }
                validation.Start(am.bkh(-420750951));
                Element entryA = EntryA;
                if (entryA != null && entryA.Atom is NumAtom)
                {
                    _ = ((NumAtom)entryA.Atom).Num;
                }
                if (entryA != null && entryA.Atom is StringAtom)
                {
                    _ = ((StringAtom)entryA.Atom).Text;
                }
                validation.Start(am.bkh(-420746848));
                // Recursion follows the chain one link per call, so the depth of the chain sets
                // the depth of the call stack.
                TargetElement entryT = EntryT;
                if (entryT != null)
                {
                    entryT.Validate(validation);
                }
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

        public string EntryR
        {
            get
            {
                return GetName(am.bkh(-420750981));
            }
            set
            {
                SetName(am.bkh(-420750981), value);
            }
        }

        public string EntryN
        {
            get
            {
                return GetString(am.bkh(-420743424));
            }
            set
            {
                SetString(am.bkh(-420743424), value);
            }
        }

        public Element EntryP
        {
            get
            {
                if (mEntryP == null)
                {
                    // The raw atom is kept and only its resolved form is type-checked. The wrapper
                    // therefore holds the original reference if the entry is indirect.
                    Atom atom = DictAtom[am.bkh(-420773322)];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                    {
                        // Only a number or a string is wrapped. Any other type, or a missing
                        // entry, leaves the field null, so the next read re-examines the
                        // dictionary.
                        if (resolved is NumAtom)
                        {
                            mEntryP = new Element(atom, Host);
                        }
                        else if (resolved is StringAtom)
                        {
                            mEntryP = new Element(atom, Host);
                        }
                    }
                }
                return mEntryP;
            }
            // All three non-null branches make the same SetElement call with AutodetectFactory.
            // Only null differs, passing no factory and no value.
            set
            {
                if (value != null && value.Atom is NumAtom)
                {
                    mEntryP = SetElement<Element>(am.bkh(-420773322), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null && value.Atom is StringAtom)
                {
                    mEntryP = SetElement<Element>(am.bkh(-420773322), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null)
                {
                    mEntryP = SetElement<Element>(am.bkh(-420773322), false, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    // Passing null as the value stores the null result in mEntryP, so the next
                    // read goes back to the dictionary.
                    mEntryP = SetElement<Element>(am.bkh(-420773322), false, null, null);
                }
            }
        }

        public Element EntryA
        {
            get
            {
                if (mEntryA == null)
                {
                    Atom atom = DictAtom[am.bkh(-420750951)];
                    Atom resolved = Host.Resolve(atom);
                    if (resolved != null)
                    {
                        if (resolved is NumAtom)
                        {
                            mEntryA = new Element(atom, Host);
                        }
                        else if (resolved is StringAtom)
                        {
                            mEntryA = new Element(atom, Host);
                        }
                    }
                }
                return mEntryA;
            }
            set
            {
                if (value != null && value.Atom is NumAtom)
                {
                    mEntryA = SetElement<Element>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null && value.Atom is StringAtom)
                {
                    mEntryA = SetElement<Element>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null)
                {
                    mEntryA = SetElement<Element>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    mEntryA = SetElement<Element>(am.bkh(-420750951), false, null, null);
                }
            }
        }

        /// <summary>
        /// Read through the generic GetElement with no factory. The result is a plain
        /// TargetElement, whose own Assign requires a dictionary.
        /// </summary>
        public TargetElement EntryT
        {
            get
            {
                if (mEntryT == null)
                {
                    mEntryT = GetElement<TargetElement>(am.bkh(-420746848), false, null);
                }
                return mEntryT;
            }
            set
            {
                mEntryT = SetElement<TargetElement>(am.bkh(-420746848), false, null, value);
            }
        }

        /// <summary>
        /// Clears the three cached wrappers. EntryR and EntryN read the dictionary directly and
        /// hold no cache.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryP = null;
            mEntryA = null;
            mEntryT = null;
        }
    }
}
