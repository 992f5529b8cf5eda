/*
 * Wraps a PDF dictionary whose six entries (checksum, colorant table, ICC version, profile color
 * space, profile name and URL array) are all given PDF 2.0 as their version, and exposes each
 * entry as a typed property. The plain string entries are read and written directly on the
 * dictionary. The two array entries are wrapped on first use and cached in fields until a setter
 * replaces them or ClearCache drops them. Validate walks the entries in a fixed order under a
 * shared validation context and descends into each URL file specification.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Only dictionary atoms are accepted: Assign refuses anything else, and the atom and host
    /// constructors throw when it does.
    /// </summary>
    public class OutputProfilesElement : Element
    {
        /// <summary>
        /// Cached colorant table wrapper, filled on the first read of EntryColorantTable and
        /// replaced by its setter; null means not loaded yet or cleared by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<String> mEntryColorantTable;
        /// <summary>
        /// Cached URL array wrapper, handled the same way as mEntryColorantTable.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryURLs;

        public OutputProfilesElement() : base()
        {
        }
        /// <summary>
        /// Throws ArgumentException when Assign refuses, for example when the atom is not a
        /// dictionary.
        /// </summary>
        public OutputProfilesElement(Atom atom, IndirectObject host) : this()
        {
            if (!this.Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }
        public OutputProfilesElement(IndirectObject obj) : this() { if (!this.Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
        /// <summary>
        /// Creates a new dictionary in the host of relation; Indirect changes only for the explicit
        /// Indirect or Direct options, so Default keeps the value it already has.
        /// </summary>
        public OutputProfilesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            this.Create(relation.Host);
        }
        /// <summary>
        /// Both conditions must hold, so an atom that assigns successfully but is not a DictAtom is
        /// rejected.
        /// </summary>
        public override Boolean Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && this.Atom is DictAtom; }
        public override Object Clone() { return Clone(this, Indirect); }
        /// <summary>
        /// Appends this type's six entry keys after whatever the base class adds; they are the same
        /// six keys that GetEntryVersion maps.
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[]
            {
                am.bkh(-420793029),
                am.bkh(-420783653),
                am.bkh(-420783665),
                am.bkh(-420783812),
                am.bkh(-420783828),
                am.bkh(-420783854)
            });
        }
        public override PDFVersion GetEntryVersion(String entry)
        {
            // A version known to the base class takes precedence; only keys the base reports as
            // Unknown are checked against this type's six keys.
            PDFVersion result = base.GetEntryVersion(entry); if (result != PDFVersion.Unknown) return result;
            // Every one of the six keys needs PDF 2.0; any other key falls through and returns the
            // Unknown result from the base.
            if (entry == am.bkh(-420793029)) { result = PDFVersion.PDF20; }
            else if (entry == am.bkh(-420783653)) { result = PDFVersion.PDF20; }
            else if (entry == am.bkh(-420783665)) { result = PDFVersion.PDF20; }
            else if (entry == am.bkh(-420783812)) { result = PDFVersion.PDF20; }
            else if (entry == am.bkh(-420783828)) { result = PDFVersion.PDF20; }
            else if (entry == am.bkh(-420783854)) { result = PDFVersion.PDF20; }
            return result;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // Returning here still runs the finally block, so Finish is called even when Start
                // declines this element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set before any entry is read, so the property reads below happen under this
                // validation; the finally block clears it again.
                ValidationContext = validation;
                // Each Start names the entry about to be read, so problems raised during the read
                // are tied to that key; for the plain string entries, reading the value is the
                // only check.
                validation.Start(am.bkh(-420793029));
                var entrycheck_sum = EntryCheckSum;
                validation.Start(am.bkh(-420783653));
                var colorantTable = EntryColorantTable;
                if (colorantTable != null)
                {
                    var count = colorantTable.Count;
                    try
                    {
                        // The getter has just cached colorantTable in mEntryColorantTable, so both
                        // refer to the same object; its context is set for the item reads and
                        // cleared in finally even if a read throws.
                        this.mEntryColorantTable.ValidationContext = ValidationContext;
                        for (Int32 i = 0; i < count; i++)
                        {
                            // Each item is only read, not compared against anything.
                            var colorant = colorantTable[i];
                        }
                    }
                    finally
                    {
                        this.mEntryColorantTable.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420783665));
                var entryi_cc_version = EntryICCVersion;
                validation.Start(am.bkh(-420783812));
                var entryprofile_cs = EntryProfileCS;
                validation.Start(am.bkh(-420783828));
                var entryprofile_name = EntryProfileName;
                validation.Start(am.bkh(-420783854));
                var urls = EntryURLs;
                if (urls != null)
                {
                    var count = urls.Count;
                    try
                    {
                        this.mEntryURLs.ValidationContext = ValidationContext;
                        for (Int32 i = 0; i < count; i++)
                        {
                            var url = urls[i];
                            // Null items are skipped; each file specification that is present runs
                            // its own Validate against the same validation.
                            if (url != null) url.Validate(validation);
                        }
                    }
                    finally
                    {
                        this.mEntryURLs.ValidationContext = null;
                    }
                }
            }
            catch (Exception ex) { validation.ReportException(this, ex); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
        //  /CheckSum
        ///<summary>Byte string containing the MD5 digest of the associated ICC profile. </summary>
        public String EntryCheckSum { get { return GetString(am.bkh(-420793029)); } set { SetString(am.bkh(-420793029), value); } }
        //  /ColorantTable
        ///<summary>Array of colorants to which processing instructions apply, or <c>null</c>. </summary>
        public IList<String> EntryColorantTable { get { if (this.mEntryColorantTable == null) this.mEntryColorantTable = GetAtomicArrayElement<String>(am.bkh(-420783653), false, AtomicTypes.Names); return this.mEntryColorantTable; } set { this.mEntryColorantTable = SetAtomicArrayElement<String>(am.bkh(-420783653), AtomicTypes.Names, this.mEntryColorantTable, value); } }
        //  /ICCVersion
        ///<summary>Text string containing the version of the ICC profile associated with a particular colorant becomes effective within a given document, or <c>null</c>. </summary>
        public String EntryICCVersion { get { return GetString(am.bkh(-420783665)); } set { SetString(am.bkh(-420783665), value); } }
        //  /ProfileCS
        ///<summary>Text string containing the profile color space associated with a particular colorant becomes effective within a given document, or <c>null</c>. </summary>
        public String EntryProfileCS { get { return GetString(am.bkh(-420783812)); } set { SetString(am.bkh(-420783812), value); } }
        //  /ProfileName
        ///<summary>Text string containing the profile name associated with a particular colorant becomes effective within a given document, or <c>null</c>. </summary>
        public String EntryProfileName { get { return GetString(am.bkh(-420783828)); } set { SetString(am.bkh(-420783828), value); } }
        //  /URL
        ///<summary>Array of URLs to download ICC profiles referenced within the graphics state parameter dictionary. </summary>
        public ArrayElement<FileSpecificationElement> EntryURLs { get { if (this.mEntryURLs == null) this.mEntryURLs = GetArrayElement<FileSpecificationElement>(am.bkh(-420783854), false, false, false, ElementFactories.FileSpecificationFactory); return this.mEntryURLs; } set { this.mEntryURLs = SetArrayElement<FileSpecificationElement>(am.bkh(-420783854), false, false, false, ElementFactories.FileSpecificationFactory, value); } }
        /// <summary>
        /// Drops both cached array wrappers, so the next getter call rebuilds them from the
        /// dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            this.mEntryColorantTable = null;
            this.mEntryURLs = null;
        }
    }
}
