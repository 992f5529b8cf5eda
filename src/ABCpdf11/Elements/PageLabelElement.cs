using System;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Defines the PageLabelElement class.
    /// </summary>
    public class PageLabelElement : Element
    {
        /// <summary>
        /// Creates a new PageLabelElement. The element is not added to the Doc until it is needed.
        /// </summary>
        public PageLabelElement()
        {
        }

        /// <summary>
        /// Creates a new PageLabelElement encapsulating the supplied Atom.
        /// </summary>
        /// <param name="atom">The atom to encapsulate.</param>
        /// <param name="host">The IndirectObject host of the Element.</param>
        public PageLabelElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
        {
            // Assign is virtual, so this fails for any atom that is not a dictionary.
            if (!this.Assign(atom, host))
            {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Creates a new PageLabelElement encapsulating the supplied IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to encapsulate.</param>
        public PageLabelElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
        {
            if (!this.Assign(obj))
            {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Creates a PageLabelElement from a relation. This can be an indirect reference, an action or stream.
        /// </summary>
        /// <param name="relation">The element to construct from.</param>
        /// <param name="options">
        /// If this is CreationOptions.Indirect, the new PageLabelElement will be portably created underneath the relation.
        /// </param>
        public PageLabelElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect unchanged; only the explicit options set it.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            this.Create(relation.Host);
        }

        /// <summary>
        /// Only a dictionary atom can be wrapped; anything else makes the constructors throw.
        /// </summary>
        public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
        {
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Clones the element. 
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            return Clone<PageLabelElement>(this, this.Indirect);
        }

        /// <summary>
        /// Returns the PDF version the specified entry was introduced.
        /// </summary>
        /// <returns>The PDF version the specified entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A version known to the base class takes precedence over the local entries.
            if (ver != PDFVersion.Undefined) return ver;
            if (entry == am.bkh(-420760090)) ver = PDFVersion.PDF10;
            else if (entry == am.bkh(-420750033)) ver = PDFVersion.PDF10;
            else if (entry == am.bkh(-420773322)) ver = PDFVersion.PDF10;
            else if (entry == am.bkh(-420783863)) ver = PDFVersion.PDF10;
            return ver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // An early return still reaches the finally block, so Finish always follows Start.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                {
                    string value = this.EntryType;
                    // A missing Type is allowed; only a present value other than the single
                    // accepted name is reported.
                    if ((value != am.bkh(-420794253)) && (value != null)) validation.ReportIncorrectEntryValue(value);
                }
                validation.Start(am.bkh(-420750033));
                {
                    string value = this.EntryS;
                    // The style entry may be absent; a present value must be one of five accepted
                    // names or it is reported.
                    if ((value != am.bkh(-420743909)) && (value != am.bkh(-420750981)) && (value != am.bkh(-420783866)) && (value != am.bkh(-420750951)) && (value != am.bkh(-420783746)) && (value != null)) validation.ReportIncorrectEntryValue(value);
                }
                validation.Start(am.bkh(-420773322));
                { string value = this.EntryP; }
                // The start number is read only so that a conversion failure is caught and
                // reported against this entry.
                validation.Start(am.bkh(-420783863));
                { int? value = this.EntrySt; }
            }
            catch (Exception exception)
            {
                // Exceptions are reported against the element instead of escaping validation.
                validation.ReportException(this, exception);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryType
        {
            get
            {
                return this.GetName(am.bkh(-420760090));
            }
            set
            {
                this.SetName(am.bkh(-420760090), value);
            }
        }
        public string EntryS
        {
            get
            {
                return this.GetName(am.bkh(-420750033));
            }
            set
            {
                this.SetName(am.bkh(-420750033), value);
            }
        }
        public string EntryP
        {
            get
            {
                return this.GetString(am.bkh(-420773322));
            }
            set
            {
                this.SetString(am.bkh(-420773322), value);
            }
        }
        public int? EntrySt
        {
            get
            {
                // Returns null when the entry is absent, so callers must not assume a start number
                // is present.
                return this.GetNum(am.bkh(-420783863));
            }
            set
            {
                this.SetNum(am.bkh(-420783863), value);
            }
        }
        /// <summary>
        /// Nothing is cached here beyond the base class, so only the base cache needs clearing.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
