/*
 * Wraps a PDF dictionary describing a font encoding and exposes its Type, BaseEncoding and
 * Differences entries as typed properties. Instances either wrap an existing atom or indirect
 * object, rejecting anything that is not a dictionary, or create a fresh dictionary in a
 * relation's host. GetEntryVersion maps each key to the PDF version that introduced it. Validate
 * checks the name values and then walks the Differences array. The Differences array is cached in
 * mEntryDifferences on first read, and ClearCache discards it.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
    using System;
    using System.Diagnostics;
    using System.Text;
    using WebAlvetor.ABCpdf11;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    #region EncodingElement

    /// <summary>
    /// Encoding.
    /// </summary>
    public class EncodingElement: Element
    {       
        #region Public Instance Constructors
        
        /// <overloads/>
        /// <summary>
        /// Creates a new instance of EncodingElement.
        /// </summary>
        /// <seealso cref="Element.Factory"/>
        /// <seealso cref="Element.Assign(Atom, IndirectObject)"/>
        public EncodingElement()
        {
        }
        
        /// <summary>
        /// Creates an instance of <see cref="EncodingElement"/> from an illegal <paramref name="atom"/>.
        /// </summary>
        /// <param name="atom">An illegal atom.</param>
        /// <param name="host">The atom's host.</param>
        public EncodingElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails either when the base rejects the atom or when the atom is not a
            // dictionary; the constructor turns that false into an ArgumentException so no
            // half-assigned instance is returned.
            if (!Assign(atom, host))
                throw new ArgumentException("Illegal assignment.");
        }

        /// <summary>
        /// Creates an instance of <see cref="EncodingElement"/> from an indirect <paramref name="obj"/>.
        /// </summary>
        /// <param name="obj">A legal indirect object.</param>
        /// <remarks>The created element is always indirect.</remarks>
        public EncodingElement(IndirectObject obj)
            : this()
        {
            // Same guard as the atom overload, applied to an indirect object.
            if (!Assign(obj))
                throw new ArgumentException("Illegal assignment.");
        }

        /// <summary>
        /// Creates an instance of <see cref="EncodingElement"/> from a legal <paramref name="relation"/>.
        /// </summary>
        /// <param name="relation">The relation in which the element should be created.</param>
        /// <param name="options">The creation <paramref name="options"/>.</param>
        public EncodingElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Indirect is set only for the explicit Indirect or Direct options, so Default leaves
            // the property as it was; this happens before Create(relation.Host) builds the
            // element.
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
            // The && short-circuits, so Atom is type-checked only after the base assignment has
            // succeeded and stored it.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }


        /// <inherit />
        public override object Clone()
        {
            // The clone keeps this element's directness.
            return Clone(this, Indirect);
        }


        /// <inherit />
        public override PDFVersion GetEntryVersion(string entry)
        {
            // An answer from the base class takes precedence; this class's own keys are consulted
            // only when the base returns None.
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None) return v;

            // All three known keys map to PDF10, while an unknown key such as "Foo" falls through
            // to None.
            switch(entry)
            {
                case "Type": return PDFVersion.PDF10;
                case "BaseEncoding": return PDFVersion.PDF10;
                case "Differences": return PDFVersion.PDF10;
            }

            return PDFVersion.None;
        }


        /// <inherit />
        public override void Validate(Validation validation)
        {
            try
            {
                // The return inside the try still runs the finally block, so Finish(this) is
                // called even when Start declines the element.
                if (!validation.Start(this))
                    return;

                base.Validate(validation);

                // The context is set only after base.Validate has run, and the outer finally
                // clears it again.
                this.ValidationContext = validation;

                //Type

                validation.Start("Type");

                string stype=this.EntryType;

                // An absent Type passes, and only a present value other than "Encoding" is
                // reported.
                if (stype!="Encoding" && stype!=null)
                    validation.ReportIncorrectEntryValue(stype);
                
                //BaseEncoding

                validation.Start("BaseEncoding");

                string stemp=this.EntryBaseEncoding;

                // Only these three names or an absent entry pass; a value such as "Symbol" would
                // be reported as incorrect.
                if (stemp!="MacRomanEncoding" && stemp!="MacExpertEncoding" && stemp!="WinAnsiEncoding" && stemp!=null)
                    validation.ReportIncorrectEntryValue(stemp);


                //Differences

                validation.Start("Differences");

                ArrayElement<Element> aediff=this.EntryDifferences;

                if (aediff!=null)
                {
                    int lencount=aediff.Count;


                    try
                    {
                        // Reading EntryDifferences just above has filled mEntryDifferences, so the
                        // array can borrow this element's context for the loop; the inner finally
                        // resets it even if an item throws.
                        this.mEntryDifferences.ValidationContext = this.ValidationContext;

                        for (int lenindex=0; lenindex<lencount; lenindex++)
                        {
                            Element element=aediff[lenindex];

                            // Null items are skipped, and each non-null item validates itself
                            // against the same validation.
                            if (element!=null)
                                element.Validate(validation);
                        }
                    }
                    finally
                    {
                        this.mEntryDifferences.ValidationContext = null;
                    }
                }

                return;
            }
            catch(Exception ex)
            {
                // Exceptions are reported against this element instead of propagating to the
                // caller.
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
        /// Gets or sets the <see cref="EncodingElement"/>'s <c>Type</c> entry.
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
        /// Gets or sets the <see cref="EncodingElement"/>'s <c>BaseEncoding</c> entry.
        /// </summary>
        public string EntryBaseEncoding
        {
            get
            {
                return GetName("BaseEncoding");
            }
            set
            {
                SetName("BaseEncoding", value);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="EncodingElement"/>'s <c>Differences</c> entry.
        /// </summary>
        public ArrayElement<Element> EntryDifferences
        {
            get
            {
                // The array is fetched once and then reused until the setter replaces it or
                // ClearCache drops it.
                if (this.mEntryDifferences==null)
                    this.mEntryDifferences = base.GetArrayElement<Element>("Differences", false, Options.None, false, ElementFactories.AutodetectFactory);

                return this.mEntryDifferences;
            }
            set
            {
                // The cache holds whatever SetArrayElement returns, so later reads see the element
                // now stored in the dictionary.
                this.mEntryDifferences = base.SetArrayElement("Differences", false, Options.None, false, ElementFactories.AutodetectFactory, value);
            }
        }


        #endregion

        #region Protected Instance Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element> mEntryDifferences;

        #endregion

        #region Public Instance Methods

        /// <inherit />
        public override void ClearCache()
        {
            base.ClearCache();

            // The cached array is dropped after the base clears its own state, so the next read of
            // EntryDifferences fetches it again from the dictionary.
            this.mEntryDifferences = null;
        }

        #endregion
    }
    #endregion
}
