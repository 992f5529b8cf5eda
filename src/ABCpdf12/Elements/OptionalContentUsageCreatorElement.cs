/*
 * Wraps the creator-info dictionary found inside an optional content usage dictionary, which holds
 * a required Creator string and a required Subtype name. Both entries are read and written
 * directly through the underlying dictionary, so this class keeps no cached state of its own.
 * Validate only checks that each entry is present and does not restrict their values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
    public class OptionalContentUsageCreatorElement : Element {

        public OptionalContentUsageCreatorElement() {
            // Every other constructor chains to this one, so AnyEntryOK is true for all instances,
            // including those bound to existing atoms.
            AnyEntryOK = true;
        }

        public OptionalContentUsageCreatorElement(Atom atom, IndirectObject host) : this() {
            // If Assign fails, construction stops with an ArgumentException named after the
            // constructor.
            if (!Assign(atom, host))
                throw new ArgumentException(MethodBase.GetCurrentMethod().Name);
        }

        public OptionalContentUsageCreatorElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new ArgumentException(MethodBase.GetCurrentMethod().Name);
        }

        public OptionalContentUsageCreatorElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }

        /// <summary>
        /// Only dictionary atoms are accepted.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;
        public override object Clone() => Element.Clone<OptionalContentUsageCreatorElement>(this, Indirect);


        // Configuration Methods 
        ////////////////////////

        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            // Creator and Subtype are added to whatever the base class requires.
            entries.AddRange(new string[] { "Creator", "Subtype" });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            var version = base.GetEntryVersion(entry);
            // The base's version wins unless the base returns PDF00.
            if (version != PDFVersion.PDF00)
                return version;
            switch (entry) {

                case "Creator":     // required; string
                    return PDFVersion.PDF10;


                case "Subtype":     // required; name
                    return PDFVersion.PDF10;


                default:
                return version;
            }
        }


        /*
        Setup and Clean up Methods
        */

        public override void ClearCache() {
            // There is nothing to reset beyond the base, since both properties call GetString or
            // GetName on every read.
            base.ClearCache();

        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;

                base.Validate(validation);
                ValidationContext = validation;

                //	Creator, string, required
                validation.Start("Creator");
                // Only presence is tested, so an empty Creator string passes this check.
                if (EntryCreator == null)
                    validation.ReportMissingRequiredEntry();

                //	Subtype, name, required
                validation.Start("Subtype");
                if (EntrySubtype == null)
                    validation.ReportMissingRequiredEntry();
            } catch (Exception ex) {
                // A failure while reading either entry is recorded against this element instead of
                // being thrown.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryCreator { // Required
            // Creator is stored as a PDF string and Subtype as a name, which is why one uses
            // GetString/SetString and the other GetName/SetName.
            get => GetString("Creator");
            set => SetString("Creator", value);
        }

        public string EntrySubtype { // Required
            get => GetName("Subtype");
            set => SetName("Subtype", value);
        }

    }
}
