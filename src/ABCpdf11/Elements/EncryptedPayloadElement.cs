namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    #region EncryptedPayloadElement

    /// <summary>
    /// Encrypted payload.
    /// </summary>
    public class EncryptedPayloadElement : Element
    {

        #region Public Instance Constructors

        /// <overloads/>
        /// <summary>
        /// Creates a new instance of EncryptedPayloadElement.
        /// </summary>
        /// <seealso cref="Element.Factory"/>
        /// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
        public EncryptedPayloadElement()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="EncryptedPayloadElement"/> from an illegal <paramref name="atom"/>.
        /// </summary>
        /// <param name="atom">An illegal atom.</param>
        /// <param name="host">The atom's host.</param>
        public EncryptedPayloadElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign returns false rather than throwing, so a non-dictionary atom surfaces here as
            // an ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException("Illegal assignment.");
        }

        /// <summary>
        /// Creates an instance of <see cref="EncryptedPayloadElement"/> from an indirect <paramref name="obj"/>.
        /// </summary>
        /// <param name="obj">A legal indirect object.</param>
        /// <remarks>The created element is always indirect.</remarks>
        public EncryptedPayloadElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException("Illegal assignment.");
        }


        /// <summary>
        /// Creates an instance of <see cref="EncryptedPayloadElement"/> from a legal <paramref name="relation"/>.
        /// </summary>
        /// <param name="relation">The relation in which the element should be created.</param>
        /// <param name="options">The creation <paramref name="options"/>.</param>
        public EncryptedPayloadElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default leaves Indirect as the base class set it; only the explicit Indirect and
            // Direct options change it.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        #endregion

        #region Public Instance Methods

        /// <inherit />
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first, and the result is accepted only when the stored atom
            // is a dictionary.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }


        /// <inherit />
        public override object Clone()
        {
            return Clone(this, Indirect);
        }


        /// <summary>
        /// Subtype is the one entry this dictionary adds to the base class's required list.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);

            entries.AddRange(new string[]
            {
                "Subtype",
            });
        }


        /// <inherit />
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            switch (entry)
            {
                // All three entries specific to this dictionary first appear in PDF 2.0.
                case "Type": return PDFVersion.PDF20;
                case "Subtype": return PDFVersion.PDF20;
                case "Version": return PDFVersion.PDF20;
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

                string stype = this.EntryType;

                // Type is optional here: only a present value other than EncryptedPayload is
                // reported.
                if (stype != "EncryptedPayload" && stype != null)
                    validation.ReportIncorrectEntryValue(stype);

                //Subtype

                validation.Start("Subtype");

                // Subtype is required, so its absence is reported; its value is not checked
                // against a list.
                if (this.EntrySubtype == null)
                    validation.ReportMissingRequiredEntry();


                //Version

                validation.Start("Version");

                // Version is read so that a read failure is caught and reported, but its value is
                // never checked.
                string stemp = this.EntryVersion;
            }
            catch (Exception ex)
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
        /// Gets or sets the <see cref="EncryptedPayloadElement"/>'s <c>Type</c> entry.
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
        /// Gets or sets the <see cref="EncryptedPayloadElement"/>'s <c>Subtype</c> entry.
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
        /// Gets or sets the <see cref="EncryptedPayloadElement"/>'s <c>Version</c> entry.
        /// </summary>
        public string EntryVersion
        {
            get
            {
                return GetName("Version");
            }
            set
            {
                SetName("Version", value);
            }
        }


        #endregion

        #region Public Instance Methods

        /// <inherit />
        public override void ClearCache()
        {
            // No cached fields are held here, so this only defers to the base class.
            base.ClearCache();
        }

        #endregion
    }
    #endregion
}
