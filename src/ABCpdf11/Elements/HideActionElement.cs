/*
 * Wraps a PDF dictionary as a hide action, giving typed access to the entries read through EntryS,
 * EntryT and EntryH and checking them during validation. EntryT is the only entry whose element is
 * cached, in mEntryT. Its getter picks the wrapper from the resolved atom's kind, and ClearCache
 * drops that cached wrapper. Validate walks the entries in a fixed order, checking EntryS,
 * validating whatever EntryT holds and reading EntryH, inside one Start/Finish bracket.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Elements;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Hide.
    /// </summary>
    public class HideActionElement
        : ActionElement
    {
		/// <summary>
		/// HideActionElement constructor.
		/// </summary>
		public HideActionElement()
		{
        }

		/// <summary>
		/// HideActionElement constructor.
		/// </summary>
		/// <param name="atom">The atom that this element wraps.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public HideActionElement( Atom atom
									 , IndirectObject host )
			: this()
			{ if ( !Assign( atom, host ) ) throw new ArgumentException( am.bkh(-420744256) ); }

		/// <summary>
		/// HideActionElement constructor.
		/// </summary>
		/// <param name="obj">The indirect object wrapped by this element.</param>
		public HideActionElement( IndirectObject obj )
			: this()
			{ if ( !Assign( obj ) ) throw new ArgumentException( am.bkh(-420744436) ); }

        /// <summary>
        /// Constructs a new object with the given parent and options.
        /// </summary>
        public HideActionElement( Element relation, CreationOptions options = CreationOptions.Default )
        : this()
        {
            // Default leaves Indirect at its inherited setting; only the two explicit options
            // override it. A null relation throws when its Host is read.
            if ( options == CreationOptions.Indirect ) Indirect = true;
            if ( options == CreationOptions.Direct ) Indirect = false;
            Create( relation.Host );
        }

        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            // The clone keeps this element's current Indirect setting.
            return Element.Clone<HideActionElement>( this, Indirect );
        }

        internal override void GetRequiredEntries( List<string> entries )
        {
            base.GetRequiredEntries( entries );
            // The base's required keys come first, then the keys behind EntryS and EntryT; EntryH
            // is not required.
            entries.AddRange( new string[] { am.bkh(-420750033), am.bkh(-420746848) } );
        }

        /// <summary>
        /// Returns the PDF version of an entry.
        /// </summary>
        /// <param name="entry">The name of the entry.</param>
        /// <returns>The PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // A version known to the base class wins; only entries it reports as NONE fall through
            // to this class's own list.
            if (result != PDFVersion.NONE) return result;
            if (entry == am.bkh(-420750033) //S
                || entry == am.bkh(-420746848) //T
                || entry == am.bkh(-420745424)) //H
            {
                // Each of the three entries of this class maps to PDF10; any other key returns
                // NONE.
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
                // Even on this early return the finally block still clears ValidationContext and
                // calls Finish.
                if ( !validation.Start(this) ) return;
                base.Validate(validation);
                //Context-sensitive validation here:
                ValidationContext = validation;
                // A missing EntryS is reported as missing, and any value other than the one
                // expected is reported as incorrect.
                validation.Start(am.bkh(-420750033)); // S
                {                
                    var er = this.EntryS;
                    if (er == null)
                        validation.ReportMissingRequiredEntry();
                    else if (er != am.bkh(-420744026))
                        validation.ReportIncorrectEntryValue(er);
                }
                validation.Start(am.bkh(-420746848)); // T
                {                
                    var er = this.EntryT;
                    if ((er != null) && (er.Atom is StringAtom))
                    {
                        var stringValue = ((StringAtom)er.Atom).Text;
                    }
                    // When EntryT is an ArrayElement of any item type, each non-null member is
                    // validated first; the array itself is then validated as a whole below.
                    if ((er != null) && (er.GetType().IsGenericType && er.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)))
                    {
                        var array = er as IList<Element>;
                        if (array != null)
                            foreach (var item in array)
                                if (item != null)
                                    item.Validate( validation );
                    }
                    if (er != null)
                    {
                        er.Validate( validation );
                    }
                }
                validation.Start(am.bkh(-420745424)); // H
                var eg = this.EntryH;

            } 
            catch (Exception ex) 
            { 
                validation.ReportException(this, ex); 
            }
            finally 
            {
                ValidationContext = null;
                validation.Finish(this); 
            }
        }

#region HideActionElement

        public Element EntryT
        {
            get {  if (mEntryT == null)
                   {
                       // The raw atom is kept for wrapping, but its kind is decided on the value
                       // resolved through Host, so a reference to a string still yields a plain
                       // Element.
                       var entryAtom = DictAtom[am.bkh(-420746848)];
                       var resolvedEntryValue = Host.Resolve(entryAtom);
                       // If nothing resolves, mEntryT stays null, so the lookup repeats on every
                       // read.
                       if (resolvedEntryValue != null)
                       {
                           // The order of these checks matters: strings and arrays are tested
                           // first, and anything else is treated as an annotation.
                           if (resolvedEntryValue is StringAtom)
                               mEntryT = new Element(entryAtom, Host);
                           else if (resolvedEntryValue is ArrayAtom)
                               mEntryT = GetArrayElement<Element>(am.bkh(-420746848), true, false, false, ElementFactories.AutodetectFactory);
                           else
                               mEntryT = GetElement<AnnotationElement>(am.bkh(-420746848), true, ElementFactories.AutodetectFactory);
                       }
                   }
 return mEntryT; }
            // The setter uses the same order of checks as the getter, so a value stored here reads
            // back as the same kind of wrapper.
            set {  if (value != null && (value.Atom is StringAtom))
                   {
                       mEntryT = SetElement<Element>(am.bkh(-420746848), false, ElementFactories.AutodetectFactory, value);
                   }
                   else if (value is ArrayElement<Element>)
                   {
                       mEntryT = SetArrayElement<Element>(am.bkh(-420746848), true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
                   }
                   else if (value is AnnotationElement)
                   {
                        mEntryT = SetElement<AnnotationElement>(am.bkh(-420746848), true, ElementFactories.AutodetectFactory, value as AnnotationElement);
                   }
                   else if (value != null)
                   {
                       mEntryT = SetElement<Element>(am.bkh(-420746848), true, ElementFactories.AutodetectFactory, value);
                   }
                   else
                   {
                       // A null value reaches SetElement with no factory, and its result replaces
                       // the cached element.
                       mEntryT = SetElement<Element>(am.bkh(-420746848), false, null, null);
                   }
 } }
        
        /// <summary>
        /// Optional
        /// must be Boolean
        /// </summary>
        public bool? EntryH
        {
            // A missing entry reads back as null rather than false.
            get { return GetBool( am.bkh(-420745424) ); } // H
            set { SetBool( am.bkh(-420745424), value ); } // H
        }
#endregion

        /// <summary>
        /// Clears any cached Element children that this Element
        /// contains.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The next read of EntryT resolves the dictionary entry again and builds a fresh
            // wrapper.
            mEntryT = null;
        }

		/// <summary>
		/// Holds the wrapper built by EntryT, whether a string, array or annotation element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]		
		protected Element mEntryT;

		private static class Factories
		{
		public static Element.Factory Autodetect;
		}
	}
}
