namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    #region ExternalDataElement

    /// <summary>
    /// External Data..
    /// </summary>
    public class ExternalDataElement: Element
    {
        #region Public Instance Constructors
        
        /// <overloads/>
        /// <summary>
        /// Creates a new instance of ExternalDataElement.
        /// </summary>
        /// <seealso cref="Element.Factory"/>
        /// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
        public ExternalDataElement()
        {
        }
        
        /// <summary>
        /// Creates an instance of <see cref="ExternalDataElement"/> from an illegal <paramref name="atom"/>.
        /// </summary>
        /// <param name="atom">An illegal atom.</param>
        /// <param name="host">The atom's host.</param>
        public ExternalDataElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false rather than throwing, so a non-dictionary atom surfaces here as
            // an ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException("Illegal assignment.");
        }


        /// <summary>
        /// Creates an instance of <see cref="ExternalDataElement"/> from an indirect <paramref name="obj"/>.
        /// </summary>
        /// <param name="obj">A legal indirect object.</param>
        /// <remarks>The created element is always indirect.</remarks>
        public ExternalDataElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException("Illegal assignment.");
        }

        /// <summary>
        /// Creates an instance of <see cref="ExternalDataElement"/> from a legal <paramref name="relation"/>.
        /// </summary>
        /// <param name="relation">The relation in which the element should be created.</param>
        /// <param name="options">The creation <paramref name="options"/>.</param>
        public ExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default keeps the base class's Indirect setting; only the explicit options override
            // it.
            if (options==CreationOptions.Indirect)
                Indirect = true;
            if (options==CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        #endregion

        #region Public Instance Methods
       
        /// <inherit />
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only a dictionary atom is accepted after the base assignment succeeds.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }


        /// <inherit />
        public override object Clone()
        {
            return Clone(this, Indirect);
        }


        /// <summary>
        /// Subtype and M3DREF are both added to the base class's required entries.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);

            entries.AddRange(new string[]
            {
                "Subtype",
                "M3DREF",
            });
        }


        /// <inherit />
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            switch(entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "Subtype": return PDFVersion.PDF10;
                // M3DREF dates from PDF 1.7 extension level 3, while Type and Subtype date from
                // 1.0.
                case "M3DREF": return PDFVersion.PDF17Extension3;
            }

            return PDFVersion.None;
        }


        /// <inherit />
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;

                base.Validate(validation);

                this.ValidationContext = validation;

                //Type

                validation.Start("Type");

                string stype=this.EntryType;

                // Type is optional: only a present value other than ExData is reported.
                if (stype!="ExData" && stype!=null)
                    validation.ReportIncorrectEntryValue(stype);


                //Subtype

                validation.Start("Subtype");

                // Subtype is listed as required, but this check only reads it; its absence is not
                // reported here.
                string stemp=this.EntrySubtype;

                
                //M3DREF

                validation.Start("M3DREF");
                
                D3DMeasurementElement eobjM3DREF=this.EntryM3DREF;

                // A missing M3DREF is reported, and validation then moves on without recursing.
                if (eobjM3DREF==null)
					validation.ReportMissingRequiredEntry();

                if (eobjM3DREF!=null)
                    eobjM3DREF.Validate(validation);
            }
            catch(Exception ex)
            {
                // Exceptions are reported against this element, and Finish still runs in the
                // finally block.
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;

                validation.Finish(this);
            }
        }

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Gets or sets the <see cref="ExternalDataElement"/>'s <c>Type</c> entry.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="ExternalDataElement"/>'s <c>Subtype</c> entry.
        /// </summary>
        public string EntrySubtype
        {
            get
            {
                return GetName("Subtype");
            }
            set
            {
                SetName("Subtype", value);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="ExternalDataElement"/>'s <c>M3DREF</c> entry.
        /// </summary>
        public D3DMeasurementElement EntryM3DREF
        {
            get
            {
                // M3DREF is cached on first read, and the autodetect factory chooses the concrete
                // element type.
                if (this.mEntryM3DREF==null)
                    this.mEntryM3DREF = base.GetElement<D3DMeasurementElement>("M3DREF", false, ElementFactories.AutodetectFactory);

                return this.mEntryM3DREF;
            }
            set
            {
                // The cache takes SetElement's return value, not the value passed in.
                this.mEntryM3DREF = base.SetElement("M3DREF", false, ElementFactories.AutodetectFactory, value);
            }
        }


        #endregion

        #region Protected Instance Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected D3DMeasurementElement mEntryM3DREF;

        #endregion
        #region Public Instance Methods

        /// <inherit />
        public override void ClearCache()
        {
            base.ClearCache();

            // Dropping the cached M3DREF forces a reload on the next read.
            this.mEntryM3DREF = null;
        }

        #endregion
    }
    #endregion
}
