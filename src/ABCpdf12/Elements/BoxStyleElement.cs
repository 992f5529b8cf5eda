using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;


namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents a Box Style dictionary in a PDF file.
    /// This class is PDF object wrapper and inherits from <see cref="Element" />.
    /// For all practical purposes, you can think of it as being equivalent to a PDF dictionary Atom, but with a friendly interface.
    /// <para>It lets you read from, write to and manipulate PDF dictionary objects,
    /// and access all the typical dictionary things like creating, cloning, querying, getting and setting values,
    /// but in addition it has a number of convenient properties, conversions and helper methods designed to 
    /// streamline the process of working with Box Style dictionary objects.</para>
    /// </summary>
    public class BoxStyleElement : Element
    {

        /// <summary>
        /// Cached number array for the colour; the Validate loop sets and clears its validation
        /// context.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryC;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryD;

        /// <summary>
        /// Construct a new instance of <c>BoxStyleElement</c> from nothing.
        /// </summary>
        public BoxStyleElement()
            : base()
        {
        }

        /// <summary>
        /// Construct a new instance of <c>BoxStyleElement</c> wrapping the supplied atom.
        /// </summary>
        /// <param name="atom">the PDF atom to wrap</param>
        /// <param name="host">the PDF containing the atom</param>
        public BoxStyleElement(Atom atom, IndirectObject host)
            : this()
        {
            // Throws when the atom is not a dictionary or does not belong to the host.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Atom and host don't mix");
            }
        }

        /// <summary>
        /// Construct a new instance of <c>BoxStyleElement</c> wrapping the supplied indirect object.
        /// </summary>
        /// <param name="obj">the indirect PDF object to wrap</param>
        public BoxStyleElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Invalid object");
            }
        }

        /// <summary>
        /// Construct a new instance of <c>BoxStyleElement</c> using the supplied relationship.
        /// </summary>
        /// <param name="relation">the relationship to use to create the new object</param>
        /// <param name="options">the creation options</param>
        public BoxStyleElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default keeps the base Indirect setting; explicit options must be applied before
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
            // Only dictionary atoms can be wrapped.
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
            // Base-known entries take priority over the four entries checked below.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown)
            {
                return version;
            }
            if (entry == am.bkh(-420743548))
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
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420743548));
                IList<double> l = this.EntryC;
                if (l != null)
                {
                    int num = l.Count;
                    // A wrong count is reported, but the loop still checks every item present, so
                    // four items give one count report and up to four range reports.
                    if (num != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, num);
                    }
                    try
                    {
                        // mEntryC was filled by the EntryC read above, so it is non-null here.
                        mEntryC.ValidationContext = this.ValidationContext;
                        // Each component must be between 0 and 1 inclusive; for example 0.5
                        // passes, and -0.1 or 1.2 are reported.
                        for (int i = 0; i < num; i++)
                        {
                            double d = l[i];
                            if (d < 0)
                            {
                                validation.ReportIncorrectEntryValue(d.ToString());
                            }
                            if (d > 1)
                            {
                                validation.ReportIncorrectEntryValue(d.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryC.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420754843));
                // The width is read but not range-checked.
                double? d1 = this.EntryW;
                validation.Start(am.bkh(-420750033));
                string s = this.EntryS;
                // Only two style names, or no entry at all, are accepted.
                if (s != am.bkh(-420750033) && s != am.bkh(-420743909) && s != null)
                {
                    validation.ReportIncorrectEntryValue(s);
                }
                validation.Start(am.bkh(-420743909));
                ArrayElement<Element> a1 = this.EntryD;
                if (a1 != null)
                {
                    int num = a1.Count;
                    try
                    {
                        // mEntryD is non-null here because EntryD just filled it.
                        mEntryD.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < num; i++)
                        {
                            Element e = a1[i];
                            // Null array items are skipped without a report.
                            if (e != null)
                            {
                                e.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryD.ValidationContext = null;
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions become reports so validation of the rest of the document carries on.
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
        /// The three colour components to be used for drawing the box. 
        /// </summary>
        public IList<double> EntryC
        {
            get
            {
                if (mEntryC == null)
                {
                    // The number array is wrapped lazily and cached; it is null when the entry is
                    // absent.
                    mEntryC = base.GetAtomicArrayElement<double>(am.bkh(-420743548), isIndirect: false, AtomicTypes.Numbers);
                }
                return mEntryC;
            }
            set
            {
                // The current cache is passed in so the setter can reuse or replace it, and the
                // result becomes the new cache.
                mEntryC = base.SetAtomicArrayElement<double>(am.bkh(-420743548), AtomicTypes.Numbers, mEntryC, value);
            }
        }

        /// <summary>
        /// The width of the visible line in points. 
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
        /// The style of the visible line. 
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
        /// A dash array defining a pattern of dashes and gaps to be used when drawing a dashed line. 
        /// </summary>
        public ArrayElement<Element> EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    // The dash array is wrapped lazily and kept until ClearCache or the setter
                    // replaces it.
                    mEntryD = base.GetArrayElement<Element>(am.bkh(-420743909), isIndirect: false, isAvoidNesting: false, isOptional: false, factory: ElementFactories.AutodetectFactory);
                }
                return mEntryD;
            }
            set
            {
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
            // The base is flushed first, then both array caches are dropped so the next reads
            // rewrap the current PDF entries.
            base.ClearCache();
            mEntryC = null;
            mEntryD = null;
        }
        #endregion

    }


}
