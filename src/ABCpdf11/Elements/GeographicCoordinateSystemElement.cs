using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
#pragma warning disable 1591 // disable warning for missing xml comment

    #region Object Model

    /// <summary>
    /// Models a geographic coordinate system dictionary; all its entries are reported as PDF 1.7
    /// extension level 3.
    /// </summary>
    public class GeographicCoordinateSystemElement : Element {

        #region Construction

        /// <summary>
        /// Construct empty <see cref="GeographicCoordinateSystemElement"/>.
        /// </summary>
        public GeographicCoordinateSystemElement() {
        }

        /// <summary>
        /// Construct from <see cref="Atom"/> and <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom">Underlying <see cref="Atom"/>.</param>
        /// <param name="host">Host <see cref="IndirectObject"/>.</param>
        public GeographicCoordinateSystemElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Construct from <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj"><see cref="IndirectObject"/>.</param>
        public GeographicCoordinateSystemElement(IndirectObject obj) : this() {
            if (!Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Construct from <see cref="Element"/>.
        /// </summary>
        /// <param name="relation"><see cref="Element"/> describing the host <see cref="Document"/>.</param>
        /// <param name="options"><see cref="CreationOptions"/> for construction.</param>
        public GeographicCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {

            // process creation options
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;

            // create new object
            Create(relation.Host);
        }
        /// <summary>
        /// As for functions, an atom that is not a dictionary is rejected and the constructors
        /// throw.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) &&
                (Atom as DictAtom) != null;
        }
        #endregion

        public override object Clone() {
            return Clone<GeographicCoordinateSystemElement>(this, Indirect);
        }
        /// <summary>
        /// Only the type key is added as required; EPSG and WKT are both optional.
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new [] {
                am.bkh(-420760090)
            });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0)
                return ver;

            // The type key returns extension level 3 here because this check runs only when the
            // base class returned zero for it.
            if (entry == am.bkh(-420760090))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkh(-420795585))
                return PDFVersion.PDF17Extension3;
            if (entry == am.bkh(-420795606))
                return PDFVersion.PDF17Extension3;
            return ver;
        }

        public override void Validate(Validation validation) {
            try {

                // start
                if (!validation.Start(this))
                    return;
                base.Validate(validation);

                // validate the object
                ValidationContext = validation;

                // the entries
                validation.Start(am.bkh(-420760090));
                String type = EntryType;
                // A missing type is reported as missing, and the second test skips null so the
                // same entry is not also reported as incorrect.
                if (type == null)
                    validation.ReportMissingRequiredEntry();
                if (type != am.bkh(-420790359) && type != null)
                    validation.ReportIncorrectEntryValue(type);

                // EPSG
                validation.Start(am.bkh(-420795585));
                // EPSG and WKT are read only so their getters can report malformed values; neither
                // is required, and having both is not reported.
                var epsg = EntryEPSG;

                // WKT
                validation.Start(am.bkh(-420795606));
                var wkt = EntryWKT;
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
 
        #region Entries

        /// <summary>
        /// The type of PDF object that this dictionary describes; required.
        /// </summary>
        public String EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }

        /// <summary>
        /// (Optional; PDF 1.7 Adobe Extension Level 3) An integer defining the coordinate system 
        /// using an EPSG relationship.
        /// </summary>
        public Int32? EntryEPSG { get { return GetNum(am.bkh(-420795585)); } set { SetNum(am.bkh(-420795585), value); } }

        /// <summary>
        /// (Optional; PDF 1.7 Adobe Extension Level 3) A string defining the coordinate system 
        /// in OGC Well Known Text format.
        /// </summary>
        public String EntryWKT { get { return GetString(am.bkh(-420795606)); } set { SetString(am.bkh(-420795606), value); } }


        #endregion

        #region Cache

        /// <summary>
        /// There are no cached entry wrappers here, so clearing defers entirely to the base class.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }
        #endregion
    }

    #endregion

#pragma warning restore 1591
}
