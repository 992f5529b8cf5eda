namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    #region ExtensionsElement

    /// <summary>
    /// Developer Extensions Dictionary..
    /// </summary>
    public class ExtensionsElement: Element
    {        
        #region Public Instance Constructors
        
        /// <overloads/>
        /// <summary>
        /// Creates a new instance of ExtensionsElement.
        /// </summary>
        /// <seealso cref="Element.Factory"/>
        /// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
        public ExtensionsElement()
        {
            // Every key is allowed in this dictionary, so keys outside Type and ADBE are not
            // treated as unknown.
            AnyEntryOK=true;
        }
        
        /// <summary>
        /// Creates an instance of <see cref="ExtensionsElement"/> from an illegal <paramref name="atom"/>.
        /// </summary>
        /// <param name="atom">An illegal atom.</param>
        /// <param name="host">The atom's host.</param>
        public ExtensionsElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false rather than throwing, so a non-dictionary atom surfaces here as
            // an ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException("Illegal assignment.");
        }

        /// <summary>
        /// Creates an instance of <see cref="ExtensionsElement"/> from an indirect <paramref name="obj"/>.
        /// </summary>
        /// <param name="obj">A legal indirect object.</param>
        /// <remarks>The created element is always indirect.</remarks>
        public ExtensionsElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException("Illegal assignment.");
        }

        /// <summary>
        /// Creates an instance of <see cref="ExtensionsElement"/> from a legal <paramref name="relation"/>.
        /// </summary>
        /// <param name="relation">The relation in which the element should be created.</param>
        /// <param name="options">The creation <paramref name="options"/>.</param>
        public ExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default)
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


        /// <inherit />
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class is consulted first; only Type and ADBE get versions here.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            switch(entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "ADBE": return PDFVersion.PDF17Extension3;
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

                // Type is optional: only a present value other than Extensions is reported.
                if (stype!="Extensions" && stype!=null)
                    validation.ReportIncorrectEntryValue(stype);

                //ADBE

                validation.Start("ADBE");
                
                DeveloperExtensionsElement eobjADBE=this.EntryADBE;

                // ADBE is optional and is validated recursively only when present; other keys are
                // not validated here.
                if (eobjADBE!=null)
                    eobjADBE.Validate(validation);

                return;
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

            return;
        }

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Gets or sets the <see cref="ExtensionsElement"/>'s <c>Type</c> entry.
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
        /// Gets or sets the <see cref="ExtensionsElement"/>'s <c>ADBE</c> entry.
        /// </summary>
        public DeveloperExtensionsElement EntryADBE
        {
            get
            {
                // ADBE is cached on first read; ClearCache resets it.
                if (this.mEntryADBE==null)
                    this.mEntryADBE = base.GetElement<DeveloperExtensionsElement>("ADBE", false, null);

                return this.mEntryADBE;
            }
            set
            {
                // The cache takes SetElement's return value, not the value passed in.
                this.mEntryADBE = base.SetElement("ADBE", false, null, value);
            }
        }


        #endregion

        #region Protected Instance Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DeveloperExtensionsElement mEntryADBE;

        #endregion

        #region Public Instance Methods

        /// <inherit />
        public override void ClearCache()
        {
            base.ClearCache();

            // Dropping the cached ADBE forces a reload on the next read.
            this.mEntryADBE = null;
        }

        #endregion
    }
    #endregion
}
