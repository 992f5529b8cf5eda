using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// ICC-Based ColorSpace (defined in the ISO 32000-1:2008 spec).
    /// </summary>
    public class ICCBasedColorSpaceElement
        : ColorSpaceElement
    {
        /// <summary>
        /// ICCBasedColorSpaceElement constructor.
        /// </summary>
        public ICCBasedColorSpaceElement()
        {
        }

        /// <summary>
        /// ICCBasedColorSpaceElement constructor.
        /// </summary>
        /// <param name="atom">The atom that this element wraps.</param>
        /// <param name="host">The parent IndirectObject.</param>
        public ICCBasedColorSpaceElement( Atom atom, IndirectObject host )
            : this()
        { if ( !Assign( atom, host ) ) throw new ArgumentException( am.bkh(-420744256) ); }

        /// <summary>
        /// ICCBasedColorSpaceElement constructor.
        /// </summary>
        /// <param name="obj">The indirect object wrapped by this element.</param>
        public ICCBasedColorSpaceElement( IndirectObject obj )
            : this()
            { if ( !Assign( obj ) ) throw new ArgumentException( am.bkh(-420744436) ); }

        /// <summary>
        /// Constructs a new object with the given parent and options.
        /// </summary>
        public ICCBasedColorSpaceElement( Element relation, CreationOptions options = CreationOptions.Default )
        : this()
        {
            // Default keeps the Indirect value set by the colour space base.
            if ( options == CreationOptions.Indirect ) Indirect = true;
            if ( options == CreationOptions.Direct ) Indirect = false;
            // The colour space array is created in the relation's host document.
            Create( relation.Host );

        }

        #region Element overrides

        /// <summary>
        /// Returns the PDF version of an entry.
        /// </summary>
        /// <param name="entry">The name of the entry.</param>
        /// <returns>The PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base version takes precedence when it is known.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.NONE) return result;
            // Any entry without a base version reports PDF 1.3, and no further check is made on
            // the entry name.
            return PDFVersion.PDF13;
        }

        /// <summary>
        /// Performs a deep validation.
        /// </summary>
        /// <param name="validation">The ongoing validation.</param>
        public override void Validate(Validation validation)
        {
            try 
            {
                if ( !validation.Start(this) ) return;
                base.Validate(validation);
                //Context-sensitive validation here:
                ValidationContext = validation;
                // The profile is checked under a single ICCBased key, because it sits at array
                // index 1, not under a named entry.
                validation.Start(am.bkh(-420746503)); // ICCBased
                ICCProfileStreamElement ae = this.EntryAttributes;
                {
                    // A missing profile stream is reported as a missing required entry, and the
                    // profile is validated only when present.
                    if (ae == null) validation.ReportMissingRequiredEntry();
                }
                if (ae != null) ae.Validate(validation);

            } 
            catch (Exception e) 
            { 
                validation.ReportException(this, e); 
            }
            finally 
            {
                ValidationContext = null;
                validation.Finish(this); 
            }
        }

        #endregion

        #region ICCBasedColorSpaceElement

		public ICCProfileStreamElement EntryAttributes
        {
            // Index 1 of the colour space array holds the profile stream; the getter does not
            // cache it, so each read wraps it again.
            get { return GetElement<ICCProfileStreamElement>(1, true, null); } // Required(1)
            set { SetElement<ICCProfileStreamElement>(1, true, null, value); } // Required(1)
        }
        #endregion
    }
}
