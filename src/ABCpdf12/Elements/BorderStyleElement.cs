using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;


namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents a Border Style dictionary in a PDF file.
    /// This class is PDF object wrapper and inherits from <see cref="Element" />.
    /// For all practical purposes, you can think of it as being equivalent to a PDF dictionary Atom, but with a friendly interface.
    /// <para>It lets you read from, write to and manipulate PDF dictionary objects,
    /// and access all the typical dictionary things like creating, cloning, querying, getting and setting values,
    /// but in addition it has a number of convenient properties, conversions and helper methods designed to 
    /// streamline the process of working with Border Style dictionary objects.</para>
    /// </summary>
    public class BorderStyleElement : Element
    {

        /// <summary>
        /// Cached wrapper for the dash array; ClearCache resets it so the next read rebuilds it
        /// from the PDF.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryD;

        /// <summary>
        /// Construct a new instance of <c>BorderStyleElement</c> from nothing.
        /// </summary>
        public BorderStyleElement()
            : base()
        {
        }

        /// <summary>
        /// Construct a new instance of <c>BorderStyleElement</c> wrapping the supplied atom.
        /// </summary>
        /// <param name="atom">the PDF atom to wrap</param>
        /// <param name="host">the PDF containing the atom</param>
        public BorderStyleElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails when the base rejects the pair or the atom is not a dictionary, and the
            // constructor then throws.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Atom and host don't mix");
            }
        }

        /// <summary>
        /// Construct a new instance of <c>BorderStyleElement</c> wrapping the supplied indirect object.
        /// </summary>
        /// <param name="obj">the indirect PDF object to wrap</param>
        public BorderStyleElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Invalid object");
            }
        }

        /// <summary>
        /// Construct a new instance of <c>BorderStyleElement</c> using the supplied relationship.
        /// </summary>
        /// <param name="relation">the relationship to use to create the new object</param>
        /// <param name="options">the creation options</param>
        public BorderStyleElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default keeps the base Indirect setting; the explicit options must be applied before
            // Create.
            if (options == CreationOptions.Indirect)
            {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                this.Indirect = false;
            }
            this.Create(relation.Host);
        }

        /// <summary>
        /// Prepare the element for use with the supplied atom and PDF. 
        /// All explicit and implicit constructors end up here, and most methods funnel into it.
        /// Derived classes can use this hook to provide specialized initialization.
        /// </summary>
        /// <param name="atom">the atom to assign to this element</param>
        /// <param name="host">the PDF containing the atom</param>
        /// <returns>true if initialization was successful, false otherwise</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms are accepted; a false result means the element must not be
            // used.
            return base.Assign(atom, host) && (this.Atom is DictAtom);
        }

        /// <summary>
        /// Create a copy of this element.
        /// Implementation of cloning that produces correct results in derived classes.
        /// </summary>
        /// <returns>the cloned element</returns>
        public override object Clone()
        {
            return Element.Clone(this, this.Indirect);
        }

        /// <summary>
        /// Get the version associated with the specified entry of the dictionary.
        /// </summary>
        /// <param name="entry">the entry to get the version for</param>
        /// <returns>the version this entry was introduced in</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base-class entries win; the checks below only cover entries the base leaves Unknown.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown)
            {
                return version;
            }
            if (entry == am.bkh(-420760090))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420754843))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420750033))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420743909))
            {
                version = PDFVersion.PDF10;
            }
            return version;
        }


        /// <summary>
        /// Validate this element against its associated specification.
        /// </summary>
        /// <param name="validation">the validation to report to</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines, the early return still runs the finally block, so Finish is
                // always paired with Start.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                String s = this.EntryType;
                // The type entry may be absent, but if present it must equal the single accepted
                // name.
                if (s != am.bkh(-420773168) && s != null)
                {
                    validation.ReportIncorrectEntryValue(s);
                }
                validation.Start(am.bkh(-420754843));
                // The width is read but not checked against any range.
                double? d = this.EntryW;
                validation.Start(am.bkh(-420750033));
                s = this.EntryS;
                // Five style names are accepted plus an absent entry; any other present name is
                // reported.
                if (s != am.bkh(-420750033) && s != am.bkh(-420743909) && s != am.bkh(-420754515) && s != am.bkh(-420743416) && s != am.bkh(-420743917) && s != null)
                {
                    validation.ReportIncorrectEntryValue(s);
                }
                validation.Start(am.bkh(-420743909));
                ArrayElement<Element> arrayElements = this.EntryD;
                if (arrayElements != null)
                {
                    int num = arrayElements.Count;
                    try
                    {
                        // The EntryD read above fills mEntryD, so it is non-null whenever the
                        // array is, and the array items report under this element's context.
                        mEntryD.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < num; i++)
                        {
                            Element element = arrayElements[i];
                            // Null items are skipped rather than reported.
                            if (element != null)
                            {
                                element.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        // Cleared in finally so the array never keeps a stale context after an
                        // item throws.
                        mEntryD.ValidationContext = null;
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions are reported to the validation rather than propagated.
                validation.ReportException(this, exception);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Entries

        /// <summary>
        /// The border style dictionary’s type, if present, must be Border.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName(am.bkh(-420760090));
            }
            set
            {
                SetName(am.bkh(-420760090), value);
            }
        }

        /// <summary>
        /// The border width in points. If this value is 0, no border is drawn. Default value: 1.
        /// </summary>
        public double? EntryW
        {
            get
            {
                return GetReal(am.bkh(-420754843));
            }
            set
            {
                SetReal(am.bkh(-420754843), value);
            }
        }

        /// <summary>
        /// The border style, one of S, D, B, I or U. Default value: S.
        /// </summary>
        public string EntryS
        {
            get
            {
                return GetName(am.bkh(-420750033));
            }
            set
            {
                SetName(am.bkh(-420750033), value);
            }
        }

        /// <summary>
        /// A dash array defining a pattern of dashes and gaps to be used in drawing a dashed border. Default value: [ 3 ]. 
        /// </summary>
        public ArrayElement<Element> EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    // The array is wrapped lazily on first read and reused until ClearCache or the
                    // setter replaces it.
                    mEntryD = base.GetArrayElement<Element>(am.bkh(-420743909), isIndirect: false, isAvoidNesting: false, isOptional: false, factory: ElementFactories.AutodetectFactory);
                }
                return mEntryD;
            }
            set
            {
                // The setter stores whatever SetArrayElement returns, keeping the cache in step
                // with the written entry.
                mEntryD = base.SetArrayElement<Element>(am.bkh(-420743909), isIndirect: false, isAvoidNesting: false, isOptional: false, factory: ElementFactories.AutodetectFactory, value);
            }
        }
        #endregion

        #region Caching

        /// <summary>
        /// Flush any locally cached state.
        /// This is needed to keep wrappers consistent with each other 
        /// and reflecting the state of the underlying PDF.
        /// Derived versions should ensure the base method is also called.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached array forces the next read to rewrap the current PDF entry, so
            // wrappers stay consistent after outside changes.
            mEntryD = null;
        }
        #endregion

    }


}
