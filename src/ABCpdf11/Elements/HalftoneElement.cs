using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Elements;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Halftone.
    /// </summary>
    public class HalftoneElement
        : Element
    {
		/// <summary>
		/// HalftoneElement constructor.
		/// </summary>
		public HalftoneElement()
		{
        }

		/// <summary>
		/// HalftoneElement constructor.
		/// </summary>
		/// <param name="atom">The atom that this element wraps.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public HalftoneElement( Atom atom
									 , IndirectObject host )
			: this()
			{ if ( !Assign( atom, host ) ) throw new ArgumentException( am.bkh(-420744256) ); }

		/// <summary>
		/// HalftoneElement constructor.
		/// </summary>
		/// <param name="obj">The indirect object wrapped by this element.</param>
		public HalftoneElement( IndirectObject obj )
			: this()
			{ if ( !Assign( obj ) ) throw new ArgumentException( am.bkh(-420744436) ); }

        /// <summary>
        /// Constructs a new object with the given parent and options.
        /// </summary>
        public HalftoneElement( Element relation, CreationOptions options = CreationOptions.Default )
        : this()
        {
            // Only the Indirect and Direct options change the flag, and Default keeps the
            // constructor's choice.
            if ( options == CreationOptions.Indirect ) Indirect = true;
            if ( options == CreationOptions.Direct ) Indirect = false;
            // The halftone dictionary is created in the relation's host document.
            Create( relation.Host );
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
			// Only a dictionary atom is accepted, so a stream-based halftone is rejected by this
			// wrapper.
			return base.Assign( atom, host )
				   && Atom is DictAtom;
		}
		
        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            // The clone keeps the direct or indirect form of the source.
            return Element.Clone<HalftoneElement>( this, Indirect );
        }

        internal override void GetRequiredEntries( List<string> entries )
        {
            base.GetRequiredEntries( entries );
            // HalftoneType is the only required entry that this class adds.
            entries.AddRange( new string[] { am.bkh(-420793130) } );
        }

        /// <summary>
        /// Returns the PDF version of an entry.
        /// </summary>
        /// <param name="entry">The name of the entry.</param>
        /// <returns>The PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // Base versions take priority, and only the Type and HalftoneType names are resolved
            // locally.
            if (result != PDFVersion.NONE) return result;
            if (entry == am.bkh(-420760090) //Type
                || entry == am.bkh(-420793130)) //HalftoneType
            {
                result = PDFVersion.PDF10;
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
                // An early return still reaches Finish through the finally block.
                if ( !validation.Start(this) ) return;
                base.Validate(validation);
                //Context-sensitive validation here:
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090)); // Type
                {                
                    var er = this.EntryType;
                    // Type may be absent, and if present it must match the expected name.
                    if (er != null && er != am.bkh(-420794943))
                        validation.ReportIncorrectEntryValue(er);
                }
                validation.Start(am.bkh(-420793130)); // HalftoneType
                {                
                    // Only presence is checked, and no range is enforced on the HalftoneType
                    // number.
                    if ( !this.EntryHalftoneType.HasValue ) validation.ReportMissingRequiredEntry();
                }

            } 
            catch (Exception e) 
            { 
                // Failures are recorded against this element instead of being propagated.
                validation.ReportException(this, e); 
            }
            finally 
            {
                ValidationContext = null;
                validation.Finish(this); 
            }
        }

#region HalftoneElement

        public string EntryType
        {
            get { return GetName( am.bkh(-420760090) ); } // Type
            set { SetName( am.bkh(-420760090), value ); } // Type
        }
        
        /// <summary>
        /// Required
        /// must be Number
        /// </summary>
        public int? EntryHalftoneType
        {
            // GetNum returns null when HalftoneType is absent, and the validation above relies on
            // that null.
            get { return GetNum( am.bkh(-420793130) ); } // HalftoneType
            set { SetNum( am.bkh(-420793130), value ); } // HalftoneType
        }
#endregion

        /// <summary>
        /// Clears any cached Element children that this Element
        /// contains.
        /// </summary>
        public override void ClearCache()
        {
            // There are no cached children, so only the base cache is cleared.
            base.ClearCache();
        }
	}
}
