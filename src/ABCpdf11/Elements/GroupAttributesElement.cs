using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Elements;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// GroupAttributes.
    /// </summary>
    public class GroupAttributesElement
        : Element
    {
		/// <summary>
		/// GroupAttributesElement constructor.
		/// </summary>
		public GroupAttributesElement()
		{
        }

		/// <summary>
		/// GroupAttributesElement constructor.
		/// </summary>
		/// <param name="atom">The atom that this element wraps.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public GroupAttributesElement( Atom atom
									 , IndirectObject host )
			: this()
			{ if ( !Assign( atom, host ) ) throw new ArgumentException( am.bkh(-420744256) ); }

		/// <summary>
		/// GroupAttributesElement constructor.
		/// </summary>
		/// <param name="obj">The indirect object wrapped by this element.</param>
		public GroupAttributesElement( IndirectObject obj )
			: this()
			{ if ( !Assign( obj ) ) throw new ArgumentException( am.bkh(-420744436) ); }

        /// <summary>
        /// Constructs a new object with the given parent and options.
        /// </summary>
        public GroupAttributesElement( Element relation, CreationOptions options = CreationOptions.Default )
        : this()
        {
            // Both options are checked explicitly so that CreationOptions.Default leaves Indirect
            // at whatever the parameterless constructor set.
            if ( options == CreationOptions.Indirect ) Indirect = true;
            if ( options == CreationOptions.Direct ) Indirect = false;
            // Creation happens in the relation's host, so the new dictionary belongs to the same
            // document as its parent element.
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
			// Assignment succeeds only when the wrapped atom is a dictionary, so the constructors
			// throw ArgumentException for any other atom.
			return base.Assign( atom, host )
				   && Atom is DictAtom;
		}
		
        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            // The clone keeps this element's Indirect setting, so a direct entry is cloned as
            // direct and an indirect one as indirect.
            return Element.Clone<GroupAttributesElement>( this, Indirect );
        }

        internal override void GetRequiredEntries( List<string> entries )
        {
            // The base entries come first, so the list holds the inherited required names followed
            // by S and CS.
            base.GetRequiredEntries( entries );
            // CS is listed as required here, but Validate below does not report it when it is
            // missing.
            entries.AddRange( new string[] { am.bkh(-420750033), am.bkh(-420770952) } );
        }

        /// <summary>
        /// Returns the PDF version of an entry.
        /// </summary>
        /// <param name="entry">The name of the entry.</param>
        /// <returns>The PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version already known to the base class wins, and only entries the base reports as
            // NONE are resolved here.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.NONE) return result;
            if (entry == am.bkh(-420760090) //Type
                || entry == am.bkh(-420750033) //S
                || entry == am.bkh(-420770952) //CS
                || entry == am.bkh(-420743416) //I
                || entry == am.bkh(-420755886)) //K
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
                // When Start returns false, the method returns early, and the finally block still
                // calls Finish to balance it.
                if ( !validation.Start(this) ) return;
                base.Validate(validation);
                //Context-sensitive validation here:
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090)); // Type
                {                
                    var er = this.EntryType;
                    // Type is optional, so a missing Type passes, but a present Type with any
                    // other name is reported.
                    if (er != null && er != am.bkh(-420790510))
                        validation.ReportIncorrectEntryValue(er);
                }
                validation.Start(am.bkh(-420750033)); // S
                {                
                    var er = this.EntryS;
                    // S is mandatory: a missing S and a wrong S are reported as different faults.
                    if (er == null)
                        validation.ReportMissingRequiredEntry();
                    else if (er != am.bkh(-420793547))
                        validation.ReportIncorrectEntryValue(er);
                }
                validation.Start(am.bkh(-420770952)); // CS
                var ec = this.EntryCS;
                // The colour space validates itself under the current validation, so its problems
                // are reported inside CS.
                if (ec != null) ec.Validate( validation );
                validation.Start(am.bkh(-420743416)); // I
                var ed = this.EntryI;

                validation.Start(am.bkh(-420755886)); // K
                var ee = this.EntryK;

            } 
            catch (Exception e) 
            { 
                // Exceptions are reported rather than rethrown, so a single bad entry does not end
                // validation of the rest of the document.
                validation.ReportException(this, e); 
            }
            finally 
            {
                ValidationContext = null;
                validation.Finish(this); 
            }
        }

#region GroupAttributesElement

        public string EntryType
        {
            get { return GetName( am.bkh(-420760090) ); } // Type
            set { SetName( am.bkh(-420760090), value ); } // Type
        }
        
        /// <summary>
        /// Optional
        /// must be GroupAttributesElement.EntryS [Group]
        /// </summary>
        public string EntryS
        {
            get { return GetName( am.bkh(-420750033) ); } // S
            set { SetName( am.bkh(-420750033), value ); } // S
        }
        
        /// <summary>
        /// Optional; not permitted if the group XObject is used in an OPI
        /// 
        /// must be ColorSpaceElement
        /// </summary>
		public ColorSpaceElement EntryCS
        {
            // The wrapped colour space is cached in mEntryCS, so repeated reads return the same
            // instance until ClearCache or the setter replaces it.
            get { if (mEntryCS == null) mEntryCS = GetElement<ColorSpaceElement>(am.bkh(-420770952), false, ElementFactories.ColorSpaceFactory); return mEntryCS; } // CS
            // The setter stores what SetElement returns, which keeps the cache consistent with the
            // dictionary.
            set { mEntryCS = SetElement<ColorSpaceElement>(am.bkh(-420770952), false, ElementFactories.ColorSpaceFactory, value); } // CS
        }
        
        /// <summary>
        /// Optional
        /// must be Boolean
        /// </summary>
        public bool? EntryI
        {
            get { return GetBool( am.bkh(-420743416) ); } // I
            set { SetBool( am.bkh(-420743416), value ); } // I
        }
        
        /// <summary>
        /// Optional
        /// must be Boolean
        /// </summary>
        public bool? EntryK
        {
            get { return GetBool( am.bkh(-420755886) ); } // K
            set { SetBool( am.bkh(-420755886), value ); } // K
        }
#endregion

        /// <summary>
        /// Clears any cached Element children that this Element
        /// contains.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The cached colour space must be dropped here, or a later read would return an
            // element for an entry that has since changed.
            mEntryCS = null;
        }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]		
		protected ColorSpaceElement mEntryCS;

		private static class Factories
		{
		public static Element.Factory ColorSpace;
		}
	}
}
