using System;
using System.Diagnostics;
using System.Xml.XPath;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Represents a PDF related file set.
    /// </summary>
    public class RelatedFileSetElement : Element
    {
        #region Private Element Specific Members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryUF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryDOS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryMac;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryUnix;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public RelatedFileSetElement() : base()
        {
        }

        /// <summary>
        /// Initialises a new instance of this class.
        /// </summary>
        /// <param name="atom">The base Atom.</param>
        /// <param name="host">The host object.</param>
        public RelatedFileSetElement(Atom atom, IndirectObject host) : this()
        {
            // A false result from Assign is turned into an exception, so a constructed instance
            // always has a dictionary atom.
            if (!Assign(atom, host)) 
                throw new ArgumentException(MyCore.X("Element<NullAtomOrHost>"));
        }
        
        /// <summary>
        /// Initialises a new instance of this class. The indirect representation is used if the specified object is already defined as indirect.
        /// <seealso cref="ActionElement.ActionElement(IndirectObject)"/>
        /// </summary>
        /// <param name="obj">The indirect object.</param>
        public RelatedFileSetElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) 
                throw new ArgumentException(MyCore.X("Element<NullAtomOrHost>"));
        }
          
        /// <summary>
        /// Initialises a new Element using the specified host object.
        /// </summary>
        /// <param name="relation">An object from which to derive the Doc and Context of the new element.</param>
        /// <param name="options">Options controling whether the Atom is created directly or indirectly within the PDF tree.</param>
        public RelatedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default matches neither test, so it leaves Indirect at whatever the base constructor
            // set.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns an atom and host to this element. The atom should not be Null or an exception will be thrown.
        /// A test on the atom's type will be performed to ensure that it is of the correct Atom type for this object.
        /// If the test passes the atom will be sent to AssignAuto and true is returned, otherwise false.
        /// <seealso cref="Element.AssignAuto"/>, <seealso cref="Element.AssignTest"/>
        /// </summary>
        /// <param name="atom">The atom to be tested.</param>
        /// <param name="host">The host object. If the atom is Null an exception will be thrown.</param>
        /// <returns>True on success, otherwise false.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Short-circuits, so the type check only runs when the base assignment succeeded. A
            // non-dictionary atom makes the constructors throw.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone()
        {
            // Passes the current Indirect flag so that the clone keeps the same direct or indirect
            // form.
            return Clone<RelatedFileSetElement>(this, Indirect);
        }
       
        /// <summary>
        /// Gets the minimum required PDF version for use of the specified dictionary entry.
        /// <seealso cref="Element.GetEntryVersion"/>
        /// </summary>
        /// <param name="entry">The name of the entry for which to obtain the version.</param>
        /// <returns>The PDFVersion of the entry, or PDFVersion.Unknown if the entry is not defined by the PDF specification.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Entries that the base class defines take precedence, so these names are only
            // consulted for entries it does not know.
            if (version != PDFVersion.Unknown) return version;
            if (entry == ("F")) return PDFVersion.PDF13;
            if (entry == ("UF")) return PDFVersion.PDF17;
            // The result is a flag combination: the minimum version together with the obsolescent
            // and deprecated markers. Callers must test individual bits rather than compare for
            // equality.
            if (entry == ("DOS")) return (PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated);
            if (entry == ("Mac")) return (PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated);
            if (entry == ("Unix")) return (PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated);
            return PDFVersion.Unknown;
        }
      
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false, nothing is validated, but the finally block still
                // clears the context and calls Finish.
                if (!validation.Start(this))
                    return;

                base.Validate(validation);
                // Set only after the base class has validated, so that the base checks run outside
                // this element's context while the child arrays below recurse inside it.
                ValidationContext = validation; // recurse in the correct context

                // Start is called for every entry even when it is absent, so any report that
                // follows is attributed to the right entry name.
                validation.Start(("F"));
                if (EntryF != null)
                {
                    int len = EntryF.Count;
                    try
                    {
                        // Uses the field rather than the property because the EntryF getter above
                        // has just cached the array in mEntryF, so the field is non-null here.
                        mEntryF.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; ++n)
                        {
                            Element val = EntryF[n];
                            // Null items are skipped rather than reported.
                            if (val != null)
                                val.Validate(validation);
                        }
                    }
                    finally
                    {
                        // Cleared in a finally block so that a failing child does not leave the
                        // array holding the validation context.
                        mEntryF.ValidationContext = null;
                    }
                }

                validation.Start(("UF"));
                if (EntryUF != null)
                {
                    int len = EntryUF.Count;
                    try
                    {
                        mEntryUF.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; ++n)
                        {
                            Element val = EntryUF[n];
                            if (val != null)
                                val.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryUF.ValidationContext = null;
                    }
                }

                validation.Start(("DOS"));
                if (EntryDOS != null)
                {
                    int len = EntryDOS.Count;
                    try
                    {
                        mEntryDOS.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; ++n)
                        {
                            Element val = EntryDOS[n];
                            if (val != null)
                                val.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryDOS.ValidationContext = null;
                    }
                }

                validation.Start(("Mac"));
                if (EntryMac != null)
                {
                    int len = EntryMac.Count;
                    try
                    {
                        mEntryMac.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; ++n)
                        {
                            Element val = EntryMac[n];
                            if (val != null)
                                val.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryMac.ValidationContext = null;
                    }
                }

                validation.Start(("Unix"));
                if (EntryUnix != null)
                {
                    int len = EntryUnix.Count;
                    try
                    {
                        mEntryUnix.ValidationContext = ValidationContext;
                        for (int n = 0; n < len; ++n)
                        {
                            Element val = EntryUnix[n];
                            if (val != null)
                                val.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryUnix.ValidationContext = null;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is reported and then swallowed; the finally block still runs, so
                // Finish is always paired with a successful Start.
                validation.ReportException(this, e);
            }
            finally
            {
                // Reset before Finish so the element does not keep a reference to this validation
                // once the walk ends.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Element Specific members
          
        /// <summary>
        /// (Required) An array of one or more simple file specifications.
        /// </summary>
        public ArrayElement<Element> EntryF
        {
            get
            {
                // Lazily read and cached. An absent entry leaves the field null, so the dictionary
                // is read again on the next get.
                if (mEntryF == null) mEntryF = GetArrayElement<Element>(("F"), false, false, false, ElementFactories.RelatedFileSetFactory);
                return mEntryF;
            }
            set
            {
                // The cache is replaced by whatever SetArrayElement returns, so the getter and the
                // dictionary stay in step after a write.
                mEntryF = SetArrayElement(("F"), false, false, false, ElementFactories.RelatedFileSetFactory, value);
            }
        }
        /// <summary>
        /// (Optional, PDF 1.7) An array of file specifications, each of which refers to an embedded file having an 
        /// augmented relationship with the current object. The file specification strings should be encoded in 
        /// Unicode format.
        /// </summary>
        public ArrayElement<Element> EntryUF
        {
            get
            {
                if (mEntryUF == null) mEntryUF = GetArrayElement<Element>(("UF"), false, false, false, ElementFactories.RelatedFileSetFactory);
                return mEntryUF;
            }
            set
            {
                mEntryUF = SetArrayElement(("UF"), false, false, false, ElementFactories.RelatedFileSetFactory, value);
            }
        }
        /// <summary>
        /// (Optional, Deprecated in PDF 2.0; PDF 1.3 DOS, Mac and Unix file systems were obsolete) An array of file 
        /// specifications, each of which refers to a file in the DOS file system that has an augmented relationship 
        /// with the current object.
        /// </summary>
        public ArrayElement<Element> EntryDOS
        {
            get
            {
                if (mEntryDOS == null) mEntryDOS = GetArrayElement<Element>(("DOS"), false, false, false, ElementFactories.RelatedFileSetFactory);
                return mEntryDOS;
            }
            set
            {
                mEntryDOS = SetArrayElement(("DOS"), false, false, false, ElementFactories.RelatedFileSetFactory, value);
            }
        }
        /// <summary>
        /// (Optional, Deprecated in PDF 2.0; PDF 1.3 DOS, Mac and Unix file systems were obsolete) An array of file 
        /// specifications, each of which refers to a file in the Macintosh file system that has an augmented 
        /// relationship with the current object.
        /// </summary>
        public ArrayElement<Element> EntryMac
        {
            get
            {
                if (mEntryMac == null) mEntryMac = GetArrayElement<Element>(("Mac"), false, false, false, ElementFactories.RelatedFileSetFactory);
                return mEntryMac;
            }
            set
            {
                mEntryMac = SetArrayElement(("Mac"), false, false, false, ElementFactories.RelatedFileSetFactory, value);
            }
        }
        /// <summary>
        /// (Optional, Deprecated in PDF 2.0; PDF 1.3 DOS, Mac and Unix file systems were obsolete) An array of file 
        /// specifications, each of which refers to a file in the UNIX file system that has an augmented relationship 
        /// with the current object.
        /// </summary>
        public ArrayElement<Element> EntryUnix
        {
            get
            {
                if (mEntryUnix == null) mEntryUnix = GetArrayElement<Element>(("Unix"), false, false, false, ElementFactories.RelatedFileSetFactory);
                return mEntryUnix;
            }
            set
            {
                mEntryUnix = SetArrayElement(("Unix"), false, false, false, ElementFactories.RelatedFileSetFactory, value);
            }
        }
        #endregion

        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached arrays forces the next property access to re-read the underlying
            // dictionary.
            mEntryF = null;
            mEntryUF = null;
            mEntryDOS = null;
            mEntryMac = null;
            mEntryUnix = null;
        }
    }
}
