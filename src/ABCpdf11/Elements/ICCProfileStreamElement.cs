using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// ICCProfileStream (defined in the ISO 32000-1:2008 spec).
    /// </summary>
    public class ICCProfileStreamElement
        : Element
    {
        /// <summary>
        /// ICCProfileStreamElement constructor.
        /// </summary>
        public ICCProfileStreamElement()
        {
            // Profiles are streams, so the element defaults to indirect; the CreationOptions
            // constructor can still override this.
            Indirect = true;
        }

        /// <summary>
        /// ICCProfileStreamElement constructor.
        /// </summary>
        /// <param name="atom">The atom that this element wraps.</param>
        /// <param name="host">The parent IndirectObject.</param>
        public ICCProfileStreamElement( Atom atom, IndirectObject host )
            : this()
		{ if ( !Assign( atom, host ) ) throw new ArgumentException( am.bkh(-420744256) ); }

		/// <summary>
		/// ICCProfileStreamElement constructor.
		/// </summary>
		/// <param name="obj">The indirect object wrapped by this element.</param>
		public ICCProfileStreamElement( IndirectObject obj )
			: this()
			{ if ( !Assign( obj ) ) throw new ArgumentException( am.bkh(-420744436) ); }

        /// <summary>
        /// Constructs a new object with the given parent and options.
        /// </summary>
        public ICCProfileStreamElement( Element relation, CreationOptions options = CreationOptions.Default )
        : this()
        {
            // Only an explicit Direct option makes the element direct.
            if ( options == CreationOptions.Indirect ) Indirect = true;
            if ( options == CreationOptions.Direct ) Indirect = false;
            Create( relation.Host );
        }

        protected override void Create( IndirectObject host )
        {
            // Create is overridden to build a new stream object in the host's soup instead of a
            // dictionary.
            this.Assign( new StreamObject( host.Soup ) );
        }

		/// <summary>
		/// Assigns this element.
		/// </summary>
		/// <param name="atom">The atom that this element wraps.</param>
		/// <param name="host">The parent IndirectObject.</param>
		/// <returns>True if successful.</returns>
		public override bool Assign( Atom atom
									  , IndirectObject host )
		{
			// Assignment fails unless the wrapped object is a stream, so the constructors throw
			// for plain dictionaries.
			return base.Assign( atom, host )
				   && Object is StreamObject;
		}
		
        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            // The clone keeps the Indirect setting of the source profile.
            return Element.Clone<ICCProfileStreamElement>( this, Indirect );
        }

        internal override void GetRequiredEntries( List<string> entries )
        {
            base.GetRequiredEntries(entries);
            // N is the only required entry that this class adds.
            entries.AddRange(new string[] { am.bkh(-420743424) });
        }

        /// <summary>
        /// Returns the PDF version of an entry.
        /// </summary>
        /// <param name="entry">The name of the entry.</param>
        /// <returns>The PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.NONE) return result;
            // Stream entries are resolved through the stream element first, so its versions take
            // precedence over the profile-specific ones.
            var parent = this.StreamElement;
            if (parent != null) {
                result = parent.GetEntryVersion(entry);
                if (result != PDFVersion.NONE) return result;
            }
            if (entry == am.bkh(-420743424) //N
                || entry == am.bkh(-420760610) //Alternate
                || entry == am.bkh(-420795453)) //Range
            {
                // N, Alternate and Range map to PDF 1.0, Metadata to PDF 1.4, and any other name
                // stays NONE.
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420746297)) //Metadata
            {
                result = PDFVersion.PDF14;
            }
            return result;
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
				int i;
                var parent = this.StreamElement;
                // The stream part is validated first, and its absence is reported as a missing
                // required entry.
                if (parent != null) parent.Validate(validation);
                {
                    if (parent == null) validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420743424)); // N
                {
                    // Only presence of N is checked; the value is not compared with the profile's
                    // component count.
                    if (!this.EntryN.HasValue) validation.ReportMissingRequiredEntry();
                }

                validation.Start(am.bkh(-420760610)); // Alternate
                var ek = this.EntryAlternate;
                if (ek != null) ek.Validate( validation );
                validation.Start(am.bkh(-420795453)); // Range
                var el = this.EntryRange;
                if (el != null)
                {
                    int el_Count = el.Count;
                    try {
                        // The Range array borrows this element's context during iteration and
                        // always releases it in finally, even if reading an item throws.
                        mEntryRange.ValidationContext = ValidationContext;
                        for (i = 0; i < el_Count; i++) {
                            var item =  el[i];
                        }
                    } finally {
                        mEntryRange.ValidationContext = null;
                    }
                }
              validation.Start(am.bkh(-420746297)); // Metadata
                var em = this.EntryMetadata;
                if (em != null)
                {
                    // Metadata must be an indirect object, so a direct one is reported, and it is
                    // still validated afterwards.
                    if (em.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    em.Validate( validation );
                }

            } 
            catch (Exception e) 
            { 
                // Exceptions are reported, not propagated, and the finally block still clears the
                // context and closes validation.
                validation.ReportException(this, e); 
            }
            finally 
            {
                ValidationContext = null;
                validation.Finish(this); 
            }
        }

	    #region ICCProfileStreamElement

		public StreamElement StreamElement
        {
            // This is not cached, so each read asks for the stream element again.
            get { return GetStreamElement(); }
        }
        
        /// <summary>
        /// Required
        /// must be Integer (Common values are 1, 3, or 4.)
        /// </summary>
		public int? EntryN
        {
            get { return GetNum( am.bkh(-420743424) ); } // N
            set { SetNum( am.bkh(-420743424), value ); } // N
        }
        
        /// <summary>
        /// An alternate colorspace for this profile.
        /// </summary>
		public ColorSpaceElement EntryAlternate
        {
            // The alternate colour space is cached until ClearCache runs or the setter replaces
            // it.
            get { if (mEntryAlternate == null) mEntryAlternate = GetElement<ColorSpaceElement>(am.bkh(-420760610), false, ElementFactories.ColorSpaceFactory); return mEntryAlternate; } // Alternate
            set { mEntryAlternate = SetElement<ColorSpaceElement>(am.bkh(-420760610), false, ElementFactories.ColorSpaceFactory, value); } // Alternate
        }
        
        /// <summary>
        /// Optional
        /// must be Array
        /// </summary>
		public IList<double> EntryRange
        {
            get { if (mEntryRange == null) mEntryRange = GetAtomicArrayElement<double>(am.bkh(-420795453), false, AtomicTypes.Numbers); return mEntryRange; } // Range
            // The setter passes the current cached array so SetAtomicArrayElement can reuse or
            // replace it.
            set { mEntryRange = SetAtomicArrayElement<double>(am.bkh(-420795453), AtomicTypes.Numbers, mEntryRange, value); } // Range
        }
        
        #endregion
        /// <summary>
        /// Clears any cached Element children that this Element
        /// contains.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryAlternate = null;
            // Both cached children must be reset so they are rebuilt from the current entries.
            mEntryRange = null;
        }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]		
		protected ColorSpaceElement mEntryAlternate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]		
		protected AtomicArrayElement<double> mEntryRange;
		private static class Factories
		{
		public static Element.Factory ColorSpace;
		}
	}
}
