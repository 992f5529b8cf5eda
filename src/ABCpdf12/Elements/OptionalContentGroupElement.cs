/*
 * Wraps a PDF optional content group dictionary and exposes its Type, Name, Intent and Usage
 * entries as properties over the underlying DictAtom. Every constructor chains to the
 * parameterless one, so each instance starts out indirect. The atom-based constructors then bind
 * to existing data, while the relation constructor creates a new dictionary in the related
 * element's host. Intent and Usage are wrapped on first read and cached in fields until ClearCache
 * discards them. Validate checks Type, Name and the nested usage dictionary, and it records
 * problems in the Validation object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

    public partial class OptionalContentGroupElement : Element {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryIntent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentUsageElement mEntryUsage;

        public OptionalContentGroupElement() {
            // This runs before any Assign or Create, so with the Default option the relation
            // constructor keeps the group indirect; only CreationOptions.Direct turns it off.
            Indirect = true;
        }

        public OptionalContentGroupElement(Atom atom, IndirectObject host) : this() {
            // If Assign returns false, for example because the atom is not a dictionary,
            // construction stops with an ArgumentException that carries the constructor's method
            // name.
            if (!Assign(atom, host))
                throw new ArgumentException(MethodBase.GetCurrentMethod().Name);
        }

        public OptionalContentGroupElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new ArgumentException(MethodBase.GetCurrentMethod().Name);
        }

        public OptionalContentGroupElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }

        /// <summary>
        /// Binding succeeds only when the base accepts the atom and the atom is a dictionary, so
        /// any other atom kind makes both atom-based constructors throw.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;
        /// <summary>
        /// The copy keeps this element's current Indirect setting.
        /// </summary>
        public override object Clone() => Element.Clone<OptionalContentGroupElement>(this, Indirect);


        // Configuration Methods 
        ////////////////////////

        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            // These names are appended after the base class's own required entries, so the list
            // ends up holding both sets.
            entries.AddRange(new string[] { "Type", "Name" });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            var version = base.GetEntryVersion(entry);
            // A PDF00 result from the base means it has no version for this entry; any other value
            // wins over the table below.
            if (version != PDFVersion.PDF00)
                return version;
            switch (entry) {

                case "Type":    // required; name; must be OCG
                    return PDFVersion.PDF10;


                case "Name":    // required; string
                    return PDFVersion.PDF10;


                case "Intent":  // optional; name or array of names; default View
                            return PDFVersion.PDF10;


                case "Usage":   // optional; dictionary
                            return PDFVersion.PDF10;


                // Entry names not listed here return the base's PDF00 unchanged.
                default:
                return version;
            }
        }


        /*
        Setup and Clean up Methods
        */

        public override void ClearCache() {
            base.ClearCache();

            // Dropping the cached wrappers makes the next EntryIntent or EntryUsage read rebuild
            // them from the current atom.
            mEntryIntent = null;
            mEntryUsage = null;
        }

        public override void Validate(Validation validation) {
            try {
                // Returning from inside the try still runs the finally block, so Finish(this) is
                // always called and ValidationContext is reset.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                ValidationContext = validation;

                //	Type, name, required
                validation.Start("Type");
                string Type = EntryType;
                if (Type == null)
                    validation.ReportMissingRequiredEntry();
                // The non-null guard means a missing Type produces only the missing-entry report,
                // never an incorrect-value report as well.
                if (Type != EntryTypeConstant && Type != null)
                    validation.ReportIncorrectEntryValue(Type);

                //	Name, string, required
                validation.Start("Name");
                if (EntryName == null)
                    validation.ReportMissingRequiredEntry();

                //	Usage, oc usage dictionary, optional
                validation.Start("Usage");
                OptionalContentUsageElement p_EntryUsage = EntryUsage;
                // Usage is optional, so its absence is not reported; when present, the usage
                // dictionary validates itself within the same Validation run.
                if (p_EntryUsage != null)
                    p_EntryUsage.Validate(validation);
            } catch (Exception ex) {
                // An exception thrown while reading or validating any entry is recorded against
                // this element instead of reaching the caller.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType { // Required
            get => GetName("Type");
            set => SetName("Type", value);
        }

        public string EntryName { // Required
            get => GetString("Name");
            set => SetString("Name", value);
        }

        public IList<string> EntryIntent { // Optional
            get {
                // The first read wraps the Intent entry as a list of names and caches it; later
                // reads return that same list until ClearCache.
                if (mEntryIntent == null)
                    mEntryIntent = GetAtomicArrayElement<String>("Intent", true, AtomicTypes.Names);
                return mEntryIntent;
            }
            // The setter hands the current cached wrapper to SetAtomicArrayElement and caches
            // whatever it returns.
            set => mEntryIntent = SetAtomicArrayElement<String>("Intent", AtomicTypes.Names, mEntryIntent, value);
        }

        public OptionalContentUsageElement EntryUsage { // Optional
            get {
                if (mEntryUsage == null)
                    mEntryUsage = GetElement<OptionalContentUsageElement>("Usage", false);
                return mEntryUsage;
            }
            set => mEntryUsage = SetElement<OptionalContentUsageElement>("Usage", false, value);
        }
    }
}
