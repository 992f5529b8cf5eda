/*
 * Wraps a dictionary holding a required string read by EntryU and an optional array, EntryC, whose
 * items have their element types auto-detected. Assign accepts only dictionary atoms, so the atom
 * and indirect-object constructors throw for anything else. EntryC is cached in mEntryC on its
 * first non-null read and dropped by ClearCache. Validate reports a missing EntryU, then walks the
 * array and validates each non-null item under the same Validation, lending the array this
 * element's context while the loop runs.
 */
using system=global::System;
using diagnostics=global::System.Diagnostics;
using Atoms=global::WebAlvetor.ABCpdf14.Atoms;
using Objects=global::WebAlvetor.ABCpdf14.Objects;
using EncodedStrings=global::WebAlvetor.ABCpdf14.bkh.aif;
namespace WebAlvetor.ABCpdf14.Elements
{
    #pragma warning disable 1591
    public class UrlAliasElement : Element
    {
        /// <summary>
        /// A ArrayElement of Elements.
        /// </summary>
        [diagnostics::DebuggerBrowsable(diagnostics::DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryC;

        public UrlAliasElement() {
        }
        public UrlAliasElement(Atoms::Atom atom, Objects::IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new system::ArgumentException(EncodedStrings.bkh(-420744256));
            }
        }
        public UrlAliasElement(Objects::IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new system::ArgumentException(EncodedStrings.bkh(-420744436));
            }
        }
        /// <summary>
        /// Indirect and Direct set Indirect before Create; other options leave it unchanged. Only
        /// relation.Host is used.
        /// </summary>
        public UrlAliasElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
        /// The base call runs first, and the DictAtom test checks the Atom that call leaves behind,
        /// so an array or any other atom type returns false even when the base accepts it.
        /// </summary>
        public override bool Assign(Atoms::Atom atom, Objects::IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is Atoms::DictAtom;
        }
        public override object Clone() {
            return Element.Clone<UrlAliasElement>(this, Indirect);
        }

        #pragma warning disable 1591
        internal override void GetRequiredEntries(system::Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only the key read by EntryU is required; the EntryC key is versioned but optional.
            entries.AddRange(new string[] {EncodedStrings.bkh(-420743917)});
        }

        #pragma warning disable 1591
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            // Local keys are looked up only when the base returns 0; both map to PDF10, and
            // unknown keys stay 0.
            if (ret != 0)
            {
            return ret;
            }
            if (entry==EncodedStrings.bkh(-420743917))
            {
                ret = PDFVersion.PDF10;
            }
            else if (entry==EncodedStrings.bkh(-420743548))
            {
                ret = PDFVersion.PDF10;
            }
            return ret;
        }
        #pragma warning disable 1591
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
                validation.Start(EncodedStrings.bkh(-420743917));
                // A null from EntryU is treated as the entry being absent.
                if (EntryU==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(EncodedStrings.bkh(-420743548));
                // Reading EntryC is what fills mEntryC, and the try block below sets
                // mEntryC.ValidationContext, so this read must come before it.
                ArrayElement<Element> chain = EntryC;
                if (chain!=null)
                {
                    // The count is taken once, so the loop bounds stay fixed while the items
                    // validate.
                    int count = chain.Count;
                    try
                    {
                        // The array borrows this element's context for the length of the loop;
                        // finally clears it even if the loop throws.
                        mEntryC.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                        {
                            Element item = chain[index];
                            // Null items are skipped without any report.
                            if (item!=null)
                            {
                                item.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }
                return;
            }
            catch (system::Exception exception)
            {
                // Reported, not rethrown, so validation of the surrounding structure continues.
                validation.ReportException(this,exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #pragma warning disable 1591
        public string EntryU { get { return GetString(EncodedStrings.bkh(-420743917));} set{ SetString(EncodedStrings.bkh(-420743917),value);}}
        #pragma warning disable 1591
        /// <summary>
        /// The getter caches only a non-null result, so while the key is absent every read asks the
        /// dictionary again. The setter replaces the cache with whatever SetArrayElement returns.
        /// </summary>
        public ArrayElement<Element> EntryC { get { if (mEntryC==null) { mEntryC = GetArrayElement<Element>(EncodedStrings.bkh(-420743548),false,false,false,ElementFactories.AutodetectFactory);} return mEntryC; } set { mEntryC = SetArrayElement<Element>(EncodedStrings.bkh(-420743548),false,false,false,ElementFactories.AutodetectFactory,value);} }
        #pragma warning disable 1591
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping mEntryC makes the next EntryC read rebuild the array from the dictionary.
            mEntryC = null;
        }
    }
    #pragma warning restore 1591
}
#pragma warning restore 1591
