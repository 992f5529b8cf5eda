using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// AppearanceElement.
	/// </summary>
	public class AppearanceElement: Element {
		/// <summary>
		/// Constructor
		/// </summary>
		public AppearanceElement() { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="atom">The atom containing the element.</param>
		/// <param name="host">The indirect object owning the atom, or the atom if it has no indirect parent.</param>
		public AppearanceElement( Atom atom, IndirectObject host ): this() {
			// Construction fails unless the atom is a dictionary.
			if ( !Assign( atom, host ) ) {
				throw new System.ArgumentException( "Bad element." );
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="obj">The object containing the element.</param>
		public AppearanceElement( IndirectObject obj ): this() {	
			if ( !Assign( obj ) ) {
				throw new System.ArgumentException( "Bad element." );
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="relation">The element to inherit from.</param>
		/// <param name="options">Creation options.</param>
		public AppearanceElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			// Options other than Indirect and Direct leave Indirect unchanged.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;

			this.Create( relation.Host );
		}

		/// <summary>
		/// Assigns an atom to an element.
		/// </summary>
		/// <param name="atom">The atom containing the element.</param>
		/// <param name="host">The indirect object owning the atom, or the atom if it has no indirect parent.</param>
		/// <returns>True if successful.</returns>
		public override bool Assign( Atom atom, IndirectObject host ) {
			// Only a dictionary atom is accepted.
			return base.Assign( atom, host ) && Atom as DictAtom != null;
		}

		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object Clone() {
			return Element.Clone<AppearanceElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// N is the only entry that is required; R and D are optional.
			entries.AddRange(new string[] {
				"N"});
		}

		/// <summary>
		/// Get the version for a given entry.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The PDFVersion.</returns>
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion res = base.GetEntryVersion( entry );
    		if ( res != PDFVersion.None ) return res;
            // An entry not listed here keeps the value from the base type, which is None when the
            // base does not know the entry either.
            switch ( entry ) {
                case "N": res = PDFVersion.PDF10; break;
                case "R": res = PDFVersion.PDF10; break;
                case "D": res = PDFVersion.PDF10; break;
                default:  break;
            }
            return res;
		}

		/// <summary>
		/// Validate the element.
		/// </summary>
		public override void Validate( Validation validation ) {
			try {
				// An early return still goes through finally, so Finish and the context reset
				// always happen.
				if ( !validation.Start( this ) ) {
					return;
				}

				base.Validate( validation );
				this.ValidationContext = validation;

				if ( validation != null ) validation.Start( "N" );
				// Reading the property may build and cache the wrapper as a side effect of
				// validation.
				Element elementN = EntryN;
				if ( elementN != null ) {
					if (elementN != null) elementN.Validate(validation);
				}

				if ( validation != null ) validation.Start( "R" );
				Element elementR = EntryR;
				if ( elementR != null ) {
					if (elementR != null) elementR.Validate(validation);
				}

				if ( validation != null ) validation.Start( "D" );
				Element elementD = EntryD;
				if ( elementD != null ) {
					if (elementD != null) elementD.Validate(validation);
				}
			}catch (Exception exception) {
				validation.ReportException(this, exception);
			}finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryN = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryR = null;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryD = null;

		/// <summary>
		/// A stream for the normal appearance.
		/// </summary>
		public Element EntryN {
			get {
				// A cached null is not remembered, so a missing entry is looked up again on every
				// read.
				if ( mEntryN == null ) {
					Atom atom = DictAtom[ "N" ];
					Atom resolved = Host.Resolve( atom );
					// An entry that is absent or is not a dictionary yields null rather than
					// throwing.
					if (resolved == null || !( resolved is DictAtom )) {
						mEntryN = null;
					}else if (((DictAtom)resolved).Contains( "Subtype" )) {
						mEntryN = GetElement<FormXObjectElement>( "N", true, ElementFactories.AutodetectFactory );
					}else {
						mEntryN = GetDictElement<FormXObjectElement>( "N", true, ElementFactories.AutodetectFactory );
					}
				}
				return mEntryN;
			}
			set {
				// The type tests run from most specific to least specific, so each value goes to
				// the matching setter and any other Element still goes through the autodetecting
				// path.
				if ( value is FormXObjectElement ) {
					mEntryN = SetElement( "N", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value );
				} else if (value is DictElement<FormXObjectElement> ) {
					mEntryN = SetDictElement( "N", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value );
				} else if (value != null) {
					mEntryN = SetElement( "N", true, ElementFactories.AutodetectFactory, value );
				} else {
					// Assigning null removes the entry through the untyped setter.
					mEntryN = SetElement<Element>( "N", true, null, null );
				}
			}
		}

		/// <summary>
		/// A stream for the rollover appearance (optional).
		/// </summary>
		public Element EntryR {
			get {
				if ( mEntryR == null ) {
					Atom atom = DictAtom[ "R" ];
					Atom resolved = Host.Resolve( atom );
					if (resolved == null || !( resolved is DictAtom )) {
						mEntryR = null;
					}else if (((DictAtom)resolved).Contains( "Subtype" )) {
						mEntryR = GetElement<FormXObjectElement>( "R", true, ElementFactories.AutodetectFactory );
					}else {
						mEntryR = GetDictElement<FormXObjectElement>( "R", true, ElementFactories.AutodetectFactory );
					}
				}
				return mEntryR;
			}
			set {
				if ( value is FormXObjectElement ) {
					mEntryR = SetElement( "R", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value );
				} else if (value is DictElement<FormXObjectElement> ) {
					mEntryR = SetDictElement( "R", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value );
				} else if (value != null) {
					mEntryR = SetElement( "R", true, ElementFactories.AutodetectFactory, value );
				} else {
					mEntryR = SetElement<Element>( "R", true, null, null );
				}
			}
		}

		/// <summary>
		/// A stream for the mouse-depressed appearance (optional).
		/// </summary>
		public Element EntryD {
			get {
				if ( mEntryD == null ) {
					Atom atom = DictAtom[ "D" ];
					Atom resolved = Host.Resolve( atom );
					if (resolved == null || !( resolved is DictAtom )) {
						mEntryD = null;
					}else if (((DictAtom)resolved).Contains( "Subtype" )) {
						mEntryD = GetElement<FormXObjectElement>( "D", true, ElementFactories.AutodetectFactory );
					}else {
						mEntryD = GetDictElement<FormXObjectElement>( "D", true, ElementFactories.AutodetectFactory );
					}
				}
				return mEntryD;
			}
			set {
				if ( value is FormXObjectElement ) {
					mEntryD = SetElement( "D", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value );
				} else if (value is DictElement<FormXObjectElement> ) {
					mEntryD = SetDictElement( "D", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value );
				} else if (value != null) {
					mEntryD = SetElement( "D", true, ElementFactories.AutodetectFactory, value );
				} else {
					mEntryD = SetElement<Element>( "D", true, null, null );
				}
			}
		}

		/// <summary>
		/// Clear the cache
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();

			mEntryN = null;
			mEntryR = null;
			mEntryD = null;
		}
	}
}
