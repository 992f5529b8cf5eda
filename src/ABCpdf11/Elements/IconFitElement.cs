using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Elements;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// IconFit.
    /// </summary>
    public class IconFitElement
        : Element
    {
		/// <summary>
		/// IconFitElement constructor.
		/// </summary>
		public IconFitElement()
		{
        }

		/// <summary>
		/// IconFitElement constructor.
		/// </summary>
		/// <param name="atom">The atom that this element wraps.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public IconFitElement( Atom atom
									 , IndirectObject host )
			: this()
			{ if ( !Assign( atom, host ) ) throw new ArgumentException( am.bkh(-420744256) ); }

		/// <summary>
		/// IconFitElement constructor.
		/// </summary>
		/// <param name="obj">The indirect object wrapped by this element.</param>
		public IconFitElement( IndirectObject obj )
			: this()
			{ if ( !Assign( obj ) ) throw new ArgumentException( am.bkh(-420744436) ); }

        /// <summary>
        /// Constructs a new object with the given parent and options.
        /// </summary>
        public IconFitElement( Element relation, CreationOptions options = CreationOptions.Default )
        : this()
        {
            // Default keeps the Indirect value from the parameterless constructor.
            if ( options == CreationOptions.Indirect ) Indirect = true;
            if ( options == CreationOptions.Direct ) Indirect = false;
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
			// Icon fit data is accepted only as a dictionary.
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
            return Element.Clone<IconFitElement>( this, Indirect );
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
            // SW, S and A map to PDF 1.0 and FB to PDF 1.5, though the property documentation
            // marks S as PDF 1.3.
            if (entry == am.bkh(-420795088) //SW
                || entry == am.bkh(-420750033) //S
                || entry == am.bkh(-420750951)) //A
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420795095)) //FB
            {
                result = PDFVersion.PDF15;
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
                validation.Start(am.bkh(-420795088)); // SW
                {                
                    var er = this.EntrySW;
                    // SW is optional, and if present it must be one of four allowed names;
                    // anything else is reported.
                    if (er != null
                        && er != am.bkh(-420750951)
                        && er != am.bkh(-420754515)
                        && er != am.bkh(-420750033)
                        && er != am.bkh(-420743424))
                        validation.ReportIncorrectEntryValue(er);
                }
                validation.Start(am.bkh(-420750033)); // S
                {                
                    var er = this.EntryS;
                    // S is optional, and if present it must be one of two allowed names.
                    if (er != null
                        && er != am.bkh(-420750951)
                        && er != am.bkh(-420773322))
                        validation.ReportIncorrectEntryValue(er);
                }
                validation.Start(am.bkh(-420750951)); // A
                {
                    var ft = this.EntryA;
                    if (ft != null)
                    {
                        int ft_Count = ft.Count;
                        // A must hold exactly two numbers, for example [0.5 0.5]. A count of 3 is
                        // reported as expected 2, found 3, and items are still read afterwards.
                        if ((ft_Count != 2))
                        {
                            validation.ReportIncorrectNumberOfEntries(2, ft_Count);
                        }
                        try {
                            // mEntryA is the same cached object as ft, so the context is set on it
                            // during the reads and released in finally.
                            mEntryA.ValidationContext = ValidationContext;
                            for (int k = 0; k < ft_Count; k++) {
                                var item =  ft[k];
                            }
                        } finally {
                            mEntryA.ValidationContext = null;
                        }
                    }
                }
              validation.Start(am.bkh(-420795095)); // FB
                var fv = this.EntryFB;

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

#region IconFitElement

        /// <summary>
        /// Optional
        /// must be IconScalingWhenElement
        /// </summary>
        public string EntrySW
        {
            get { return GetName( am.bkh(-420795088) ); } // SW
            set { SetName( am.bkh(-420795088), value ); } // SW
        }
        
        /// <summary>
        ///  (PDF 1.3) Optional
        /// must be IconScalingScaleTypeElement
        /// </summary>
        public string EntryS
        {
            get { return GetName( am.bkh(-420750033) ); } // S
            set { SetName( am.bkh(-420750033), value ); } // S
        }
        
        /// <summary>
        /// Optional
        /// must be ArrayAtom
        /// </summary>
		public IList<double> EntryA
        {
            // The array is cached in mEntryA, and the validation above depends on that cache being
            // populated by this getter.
            get { if (mEntryA == null) mEntryA = GetAtomicArrayElement<double>(am.bkh(-420750951), false, AtomicTypes.Numbers); return mEntryA; } // A
            set { mEntryA = SetAtomicArrayElement<double>(am.bkh(-420750951), AtomicTypes.Numbers, mEntryA, value); } // A
        }
        
        /// <summary>
        /// (PDF 1.5) Optional
        /// must be Boolean
        /// </summary>
        public bool? EntryFB
        {
            get { return GetBool( am.bkh(-420795095) ); } // FB
            set { SetBool( am.bkh(-420795095), value ); } // FB
        }
#endregion

        /// <summary>
        /// Clears any cached Element children that this Element
        /// contains.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The cached A array is dropped so that the next read reflects the dictionary.
            mEntryA = null;
        }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]		
		protected AtomicArrayElement<double> mEntryA;
	}
}
