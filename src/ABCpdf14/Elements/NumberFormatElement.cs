using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Represents an <c>Number Format element object reference</c> (p. 747).
    /// </summary>
    public class NumberFormatElement : Element
    {
        #region Constructors

        /// <summary>
        /// Initializes a new <c>NumberFormatElement</c> instance.
        /// </summary>
        public NumberFormatElement() { }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="atom">The atom this element uses.</param>
        /// <param name="host">The indirect object containing this element.</param>
        public NumberFormatElement(Atom atom, Objects.IndirectObject host)
            : this()
        {
            // Construction fails with an exception when the atom is not a dictionary.
            if (!this.Assign(atom, host)) { throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.LanguageSupport.kill(-420744256)); }
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="obj">The indirect object containing this element.</param>
        public NumberFormatElement(Objects.IndirectObject obj)
            : this()
        {
            if (!this.Assign(obj)) { throw new ArgumentException(WebAlvetor.ABCpdf14.Internal.LanguageSupport.kill(-420744436)); }
        }

        /// <summary>
        /// Creation Constructor.
        /// </summary>
        /// <param name="relation">An object with the correct relation to the target.</param>
        /// <param name="options">Creation options.</param>
        public NumberFormatElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Unlike the navigator, this element starts with the base class default for
            // indirection unless options choose one.
            if (options == CreationOptions.Indirect) { this.Indirect = true; }
            if (options == CreationOptions.Direct) { this.Indirect = false; }
            this.Create(relation.Host);
        }

        #endregion

        #region Copy & Ass

        /// <summary>
        /// Copy to ourselves. Our underlying atom is set to <paramref name="atom"/>.
        /// This assumes the compat checks have already been performed.
        /// </summary>
        /// <param name="atom">The atom to link.</param>
        /// <param name="host">The indirect object containing this element.</param>
        /// <returns><c>true</c>, if the operation succeeded; <c>false</c>, otherwise.</returns>
        public override bool Assign(Atom atom, Objects.IndirectObject host)
        {
            return base.Assign(atom, host) &&
                (this.Atom is DictAtom);
        }

        /// <summary>
        /// Creates a new element, and initializes them with ourselves'
        /// content.
        /// </summary>
        /// <returns>The new element.</returns>
        public override object Clone()
        {
            return Clone<NumberFormatElement>(this, Indirect);
        }

        #endregion

        #region Required Entries

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Only U and C are required; all formatting entries are optional.
            entries.AddRange(new string[]
            {
				"U",
				"C",
            });
        }

        #endregion

        #region Key Version Information

        /// <summary>
        /// Retrieves the PDF version at which the given dictionary entry was added. If the element has no such entry or the
        /// PDF version is not important, <c>None</c> is returned.
        /// </summary>
        /// <param name="entry">The dictionary entry.</param>
        /// <returns>The PDF version at which the given dictionary entry was added.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) { return version; }
            switch (entry)
            {
                // Every number format entry is treated as available from PDF 1.0.
                case "Type": return PDFVersion.PDF10;
                case "U": return PDFVersion.PDF10;
                case "C": return PDFVersion.PDF10;
                case "F": return PDFVersion.PDF10;
                case "D": return PDFVersion.PDF10;
                case "FD": return PDFVersion.PDF10;
                case "RT": return PDFVersion.PDF10;
                case "RD": return PDFVersion.PDF10;
                case "PS": return PDFVersion.PDF10;
                case "SS": return PDFVersion.PDF10;
                case "O": return PDFVersion.PDF10;
            }
            return PDFVersion.None;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Implements validation.
        /// </summary>
        /// <param name="validation">Validation methods.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                this.ValidationContext = validation;

                //discover if we have an incorrect Type entry
                validation.Start("Type");
                switch (this.EntryType)
                {
                    case "NumberFormat": { break; }
                    //null indicates no type entry
                    case null: { break; }
                    //anything else is wrong
                    default: { validation.ReportIncorrectEntryValue(this.EntryType); break; }
                }

                //discover presence of required U values
                validation.Start("U");
                if (this.EntryU == null) validation.ReportMissingRequiredEntry();

                //discover presence of required C values
                validation.Start("C");
                // C is a nullable real, so absence is tested with HasValue rather than a null
                // comparison.
                if (!this.EntryC.HasValue) validation.ReportMissingRequiredEntry();

                //discover if we have an incorrect F entry
                validation.Start("F");
                // F must be one of D, F, R or T when present; anything else is reported.
                switch (this.EntryF)
                {
                    case "D": { break; }
                    case "F": { break; }
                    case "R": { break; }
                    case "T": { break; }
                    //null is allowed
                    case null: { break; }
                    //anything else is wrong
                    default: { validation.ReportIncorrectEntryValue(this.EntryF); break; }
                }

                //discover if we have an incorrect D entry
                validation.Start("D");
                int? eD = this.EntryD;
                // A lifted comparison with null is false, so an absent D is not reported; only
                // values of 0 or below are, e.g. 0 or -2.
                if (eD < 1) validation.ReportIncorrectEntryValue(eD.ToString());

                //parse optional FD values
                validation.Start("FD");
                // The result is discarded; the read itself parses FD, and ToString on an empty
                // nullable gives an empty string instead of throwing.
                this.EntryFD.ToString();

                //parse optional RT values
                validation.Start("RT");
                _ = this.EntryRT;

                //parse optional RD values
                validation.Start("RD");
                _ = this.EntryRD;

                //parse optional PS values
                validation.Start("PS");
                _ = this.EntryPS;

                //parse optional SS values
                validation.Start("SS");
                _ = this.EntrySS;

                //discover if we have an incorrect O entry
                validation.Start("O");
                // O accepts only S or A, and absence is allowed.
                switch (this.EntryO)
                {
                    case "S": { break; }
                    case "A": { break; }
                    //null is allowed
                    case null: { break; }
                    //anything else is wrong
                    default: { validation.ReportIncorrectEntryValue(this.EntryO); break; }
                }
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        #region Type
        /// <summary>Type shall be NumberFormat for a Number Format dictionary</summary>
        public string EntryType
        {
            get { return this.GetName(am.kill(-420760090)); }
            set { this.SetName(am.kill(-420760090), value); }
        }
        #endregion

        #region U
        /// <summary>The unit label for a coordinate system</summary>
        public string EntryU
        {
            get { return this.GetString(am.kill(-420743917)); }
            set { this.SetString(am.kill(-420743917), value); }
        }
        #endregion

        #region C
        /// <summary>The scale factor from one unit label to the next larger, in base-user units</summary>
        public double? EntryC
        {
            get { return this.GetReal(am.kill(-420743548)); }
            set { this.SetReal(am.kill(-420743548), value); }
        }
        #endregion

        #region F
        /// <summary>Default: D<br/>(Required if RD is present; otherwise, optional) The decimal format of the number values; one of: D, F, R, T</summary>
        public string EntryF
        {
            get { return this.GetName(am.kill(-420757864)); }
            set { this.SetName(am.kill(-420757864), value); }
        }
        #endregion

        #region D
        /// <summary>The number of decimal places to display follow the decimal point, separated by the decimal separator; shall be a positive integer</summary>
        public int? EntryD
        {
            get { return this.GetNum(am.kill(-420743909)); }
            set { this.SetNum(am.kill(-420743909), value); }
        }
        #endregion

        #region FD
        /// <summary>Whether to omit trailing zeroes in the displayed fraction; default: false</summary>
        public bool? EntryFD
        {
            get { return this.GetBool(am.kill(-420795949)); }
            set { this.SetBool(am.kill(-420795949), value); }
        }
        #endregion

        #region RT
        /// <summary>The thousands separator; default: ,</summary>
        public string EntryRT
        {
            get { return this.GetString(am.kill(-420796262)); }
            set { this.SetString(am.kill(-420796262), value); }
        }
        #endregion

        #region RD
        /// <summary>The decimal separator; default: .</summary>
        public string EntryRD
        {
            get { return this.GetString(am.kill(-420746514)); }
            set { this.SetString(am.kill(-420746514), value); }
        }
        #endregion

        #region PS
        /// <summary>The positive/negative separator; default: space</summary>
        public string EntryPS
        {
            get { return this.GetString(am.kill(-420769867)); }
            set { this.SetString(am.kill(-420769867), value); }
        }
        #endregion

        #region SS
        /// <summary>The currency style separator; default: space</summary>
        public string EntrySS
        {
            get { return this.GetString(am.kill(-420796911)); }
            set { this.SetString(am.kill(-420796911), value); }
        }
        #endregion

        #region O
        /// <summary>The currency style; one of: S, A; default: S</summary>
        public string EntryO
        {
            get { return this.GetName(am.kill(-420747089)); }
            set { this.SetName(am.kill(-420747089), value); }
        }
        #endregion

        #endregion

        /// <summary>
        /// Preprocess an element (clear cache).
        /// </summary>
        public override void ClearCache()
        {
            // No child elements are cached here, so only the base cache needs clearing.
            base.ClearCache();
        }
    }
}
