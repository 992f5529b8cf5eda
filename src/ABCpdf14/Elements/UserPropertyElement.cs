/*
 * Wraps a dictionary holding one user property: a required string read by EntryN, a required value
 * of any element type read by EntryV, an optional string EntryF and an optional flag EntryH.
 * Assign accepts only dictionary atoms. The value is cached in mEntryV on its first non-null read
 * and dropped by ClearCache. Validate checks each key in order, but does not validate the value as
 * an element; it only passes the value's reference to Seen.
 */
using system=global::System;
using diagnostics=global::System.Diagnostics;
using Atoms=global::WebAlvetor.ABCpdf14.Atoms;
using Objects=global::WebAlvetor.ABCpdf14.Objects;
using EncodedStrings=global::WebAlvetor.ABCpdf14.bkh.aif;
namespace WebAlvetor.ABCpdf14.Elements
{
    #pragma warning disable 1591
    public class UserPropertyElement : Element
    {
        /// <summary>
        /// A Element.
        /// </summary>
        [diagnostics::DebuggerBrowsable(diagnostics::DebuggerBrowsableState.Never)]
        protected Element mEntryV;
        public UserPropertyElement() {
        }
        public UserPropertyElement(Atoms::Atom atom, Objects::IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new system::ArgumentException(EncodedStrings.bkh(-420744256));
            }
        }
        public UserPropertyElement(Objects::IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new system::ArgumentException(EncodedStrings.bkh(-420744436));
            }
        }
        /// <summary>
        /// Indirect and Direct set Indirect before Create; other options leave it. relation
        /// contributes only its Host.
        /// </summary>
        public UserPropertyElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
        /// Base assignment first, then a DictAtom check on the resulting Atom; any other atom type
        /// returns false.
        /// </summary>
        public override bool Assign(Atoms::Atom atom, Objects::IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is Atoms::DictAtom;
        }
        public override object Clone() {
            return Element.Clone<UserPropertyElement>(this, Indirect);
        }

        #pragma warning disable 1591
        internal override void GetRequiredEntries(system::Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The keys read by EntryN and EntryV are required. The EntryF and EntryH keys are only
            // versioned.
            entries.AddRange(new string[] {EncodedStrings.bkh(-420743424),EncodedStrings.bkh(-420746856)});
        }

        #pragma warning disable 1591
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            // Used only when the base returns 0; each of the four local keys maps to PDF10, and
            // any other key stays 0.
            if (ret != 0)
            {
            return ret;
            }
            if (entry==EncodedStrings.bkh(-420743424))
            {
                ret = PDFVersion.PDF10;
            }
            else if (entry==EncodedStrings.bkh(-420746856))
            {
                ret = PDFVersion.PDF10;
            }
            else if (entry==EncodedStrings.bkh(-420757864))
            {
                ret = PDFVersion.PDF10;
            }
            else if (entry==EncodedStrings.bkh(-420745424))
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
                validation.Start(EncodedStrings.bkh(-420743424));
                if (EntryN==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(EncodedStrings.bkh(-420746856));
                Element value = EntryV;
                if (value==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Instead of being validated, the value's reference is marked seen. Under
                // ValidationBase this raises the count for that ID, so a later Start of an
                // ownerless element with that reference returns false unless it is the element
                // recorded first. A null Ref is ignored by ValidationBase.Seen.
                if (value!=null&&ValidationContext!=null)
                {
                    ValidationContext.Seen(value.Ref);
                }
                validation.Start(EncodedStrings.bkh(-420757864));
                // EntryF and EntryH are optional and read only to be discarded, so only a read
                // that throws is reported.
                _ = EntryF;
                validation.Start(EncodedStrings.bkh(-420745424));
                _ = EntryH;
                return;
            }
            catch (system::Exception exception)
            {
                // Reported through the validation and not rethrown.
                validation.ReportException(this,exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #pragma warning disable 1591
        public string EntryN { get { return GetString(EncodedStrings.bkh(-420743424));} set{ SetString(EncodedStrings.bkh(-420743424),value);}}
        #pragma warning disable 1591
        /// <summary>
        /// GetElement is given no factory. The getter caches only a non-null result, and the setter
        /// stores what SetElement returns.
        /// </summary>
        public Element EntryV { get { if (mEntryV==null) { mEntryV = GetElement<Element>(EncodedStrings.bkh(-420746856),false,null);} return mEntryV; } set { mEntryV = SetElement<Element>(EncodedStrings.bkh(-420746856),false,null,value);} }
        #pragma warning disable 1591
        public string EntryF { get { return GetString(EncodedStrings.bkh(-420757864));} set{ SetString(EncodedStrings.bkh(-420757864),value);}}
        #pragma warning disable 1591
        public bool? EntryH { get { return GetBool(EncodedStrings.bkh(-420745424));} set{ SetBool(EncodedStrings.bkh(-420745424),value);}}
        #pragma warning disable 1591
        public override void ClearCache()
        {
            base.ClearCache();
            // Clearing mEntryV forces the next EntryV read to go back to the dictionary.
            mEntryV = null;
        }
    }
    #pragma warning restore 1591
}
#pragma warning restore 1591
