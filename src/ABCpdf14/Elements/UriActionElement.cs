/*
 * Wraps a PDF action dictionary and adds the entries read through EntryS, EntryURI and EntryIsMap
 * to the ones ActionElement already lists, versions and validates. An instance is built from an
 * existing atom and host, from an indirect object, or as a new object created in the host of a
 * related element. GetRequiredEntries and GetEntryVersion extend the base answers rather than
 * replacing them. Validate first runs the base pass, then checks each local entry in turn under
 * the same Validation.
 */
using system=global::System;
using Atoms=global::WebAlvetor.ABCpdf14.Atoms;
using Objects=global::WebAlvetor.ABCpdf14.Objects;
using EncodedStrings=global::WebAlvetor.ABCpdf14.bkh.aif;
namespace WebAlvetor.ABCpdf14.Elements
{
    #pragma warning disable 1591
    public class UriActionElement : ActionElement
    {
        public UriActionElement() {
        }
        /// <summary>
        /// Throws ArgumentException when Assign returns false. There is no Assign override in this
        /// class, so which atoms are accepted is decided by ActionElement or its bases.
        /// </summary>
        public UriActionElement(Atoms::Atom atom, Objects::IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new system::ArgumentException(EncodedStrings.bkh(-420744256));
            }
        }
        public UriActionElement(Objects::IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new system::ArgumentException(EncodedStrings.bkh(-420744436));
            }
        }
        /// <summary>
        /// Only CreationOptions.Indirect and CreationOptions.Direct change Indirect before Create
        /// runs; Default and any other value leave it as the base set it. relation supplies nothing
        /// but its Host, so a null relation throws NullReferenceException.
        /// </summary>
        public UriActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
        public override object Clone() {
            // Passes this element's current Indirect flag to the shared Element.Clone helper.
            return Element.Clone<UriActionElement>(this, Indirect);
        }

        #pragma warning disable 1591
        internal override void GetRequiredEntries(system::Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Two keys are appended after the base's keys: first the key Validate checks against
            // EntryS, then the key EntryURI reads.
            entries.AddRange(new string[] {EncodedStrings.bkh(-420750033),EncodedStrings.bkh(-420744148)});
        }

        #pragma warning disable 1591
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            // A nonzero base answer always wins, so a key the base already versions is never
            // overridden here. Only keys the base maps to 0 reach the local checks, and a key
            // unknown to both still returns 0.
            if (ret != 0)
            {
            return ret;
            }
            // Each of the three local keys maps to PDF10.
            if (entry==EncodedStrings.bkh(-420750033))
            {
                ret = PDFVersion.PDF10;
            }
            else if (entry==EncodedStrings.bkh(-420744148))
            {
                ret = PDFVersion.PDF10;
            }
            else if (entry==EncodedStrings.bkh(-420786587))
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
                // When Start returns false the method returns at once, but the finally block still
                // calls Finish, so every Start is paired with a Finish.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // Set after the base pass so that the reads below run with this validation as
                // their context; finally resets it to null.
                ValidationContext = validation;
                validation.Start(EncodedStrings.bkh(-420750033));
                var actionType = EntryS;
                if (actionType==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                // Null is excluded here because it was already reported as missing, so one absence
                // never produces two reports.
                if (actionType!=EncodedStrings.bkh(-420744148)&&actionType!=null)
                {
                    validation.ReportIncorrectEntryValue(actionType);
                }
                validation.Start(EncodedStrings.bkh(-420744148));
                if (EntryURI==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(EncodedStrings.bkh(-420786587));
                // EntryIsMap is optional; it is read and discarded, so the only problem it can
                // raise is an exception from the read, which the catch reports.
                _ = EntryIsMap;
                return;
            }
            catch (system::Exception exception)
            {
                // Exceptions are reported rather than rethrown, so the caller's walk goes on to
                // its next entry.
                validation.ReportException(this,exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #pragma warning disable 1591
        public string EntryURI { get { return GetString(EncodedStrings.bkh(-420744148));} set{ SetString(EncodedStrings.bkh(-420744148),value);}}
        #pragma warning disable 1591
        public bool? EntryIsMap { get { return GetBool(EncodedStrings.bkh(-420786587));} set{ SetBool(EncodedStrings.bkh(-420786587),value);}}
        #pragma warning disable 1591
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
    #pragma warning restore 1591
}
#pragma warning restore 1591
