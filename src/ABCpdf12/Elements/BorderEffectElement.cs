using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;


namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents a Border Effect dictionary in a PDF file.
    /// This class is PDF object wrapper and inherits from <see cref="Element" />.
    /// For all practical purposes, you can think of it as being equivalent to a PDF dictionary Atom, but with a friendly interface.
    /// <para>It lets you read from, write to and manipulate PDF dictionary objects,
    /// and access all the typical dictionary things like creating, cloning, querying, getting and setting values,
    /// but in addition it has a number of convenient properties, conversions and helper methods designed to 
    /// streamline the process of working with Border Effect dictionary objects.</para>
    /// </summary>
    public class BorderEffectElement : Element
    {

        /// <summary>
        /// Construct a new instance of <c>BorderEffectElement</c> from nothing.
        /// </summary>
        public BorderEffectElement()
            : base()
        {
        }

        /// <summary>
        /// Construct a new instance of <c>BorderEffectElement</c> wrapping the supplied atom.
        /// </summary>
        /// <param name="atom">the PDF atom to wrap</param>
        /// <param name="host">the PDF containing the atom</param>
        public BorderEffectElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails when the base rejects the pair or when the wrapped atom is not a
            // dictionary, so a non-dictionary atom ends construction with an exception.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Atom and host don't mix");
            }
        }

        /// <summary>
        /// Construct a new instance of <c>BorderEffectElement</c> wrapping the supplied indirect object.
        /// </summary>
        /// <param name="obj">the indirect PDF object to wrap</param>
        public BorderEffectElement(IndirectObject obj)
            : this()
        {
            // Fails for the same reasons as the atom constructor, since Assign on the object only
            // succeeds when it resolves to a dictionary.
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Invalid object");
            }
        }

        /// <summary>
        /// Construct a new instance of <c>BorderEffectElement</c> using the supplied relationship.
        /// </summary>
        /// <param name="relation">the relationship to use to create the new object</param>
        /// <param name="options">the creation options</param>
        public BorderEffectElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default leaves Indirect as the base class set it; only the two explicit options
            // override it, and they must be applied before Create so the new object is made in the
            // chosen form.
            if (options == CreationOptions.Indirect)
            {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                this.Indirect = false;
            }
            // Only the host of the relation is used, so the new dictionary lives in the same PDF
            // as the relation but is not linked to it here.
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
            // The dictionary check runs after the base assignment, so a false result can still
            // leave the base holding the atom; callers must treat false as unusable.
            return base.Assign(atom, host) && (this.Atom is DictAtom);
        }

        /// <summary>
        /// Create a copy of this element.
        /// Implementation of cloning that produces correct results in derived classes.
        /// </summary>
        /// <returns>the cloned element</returns>
        public override object Clone()
        {
            // Passing the current Indirect flag keeps the clone indirect or direct to match this
            // element.
            return Element.Clone(this, this.Indirect);
        }

        /// <summary>
        /// Get the version associated with the specified entry of the dictionary.
        /// </summary>
        /// <param name="entry">the entry to get the version for</param>
        /// <returns>the version this entry was introduced in</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries known to the base class take precedence; only entries it reports as Unknown
            // fall through to the checks below.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown)
            {
                return version;
            }
            if (entry == am.bkh(-420750033))
            {
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420743416))
            {
                version = PDFVersion.PDF10;
            }
            // Any entry not matched above stays Unknown.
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
                // A false start means this element is not to be validated now, and the finally
                // block still calls Finish to close it.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // Set after base validation so nested reads report against this element; cleared
                // in finally even when an exception is caught.
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420750033));
                string s = this.EntryS;
                // A missing entry is allowed; only a present name outside the two accepted values
                // is reported.
                if (s != am.bkh(-420750033) && s != am.bkh(-420743548) && s != null)
                {
                    validation.ReportIncorrectEntryValue(s);
                }
                validation.Start(am.bkh(-420743416));
                double? d = this.EntryI;
                double? d1 = d;
                double valueOrDefault = 0;
                // The HasValue test keeps an absent entry, read as null, from being compared as 0;
                // only present values below 0 are reported.
                if (d1.GetValueOrDefault() < valueOrDefault & d1.HasValue)
                {
                    validation.ReportIncorrectEntryValue(d.ToString());
                }
                d1 = d;
                valueOrDefault = 2;
                // Values above 2 are reported, so the accepted range is 0 to 2 inclusive; for
                // example 2 passes and 2.5 is reported.
                if (d1.GetValueOrDefault() > valueOrDefault & d1.HasValue)
                {
                    validation.ReportIncorrectEntryValue(d.ToString());
                }
            }
            catch (Exception exception)
            {
                // Exceptions are reported instead of thrown, so one bad entry does not stop
                // validation of the rest of the document.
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
        /// The border effect, one of S or C.
        /// </summary>
        public string EntryS
        {
            get
            {
                // Returns null when the entry is absent, which Validate treats as allowed.
                return GetName(am.bkh(-420750033));
            }
            set
            {
                SetName(am.bkh(-420750033), value);
            }
        }

        /// <summary>
        /// The intensity of the effect, ranging from 0 to 2. Default value: 0.
        /// </summary>
        public double? EntryI
        {
            get
            {
                // Null when the entry is absent; the range check in Validate skips that case.
                return GetReal(am.bkh(-420743416));
            }
            set
            {
                SetReal(am.bkh(-420743416), value);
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
            // Nothing is cached here, so only the base state needs flushing.
            base.ClearCache();
        }
        #endregion

    }


}
