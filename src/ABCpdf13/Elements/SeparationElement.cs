/*
 * Wraps a dictionary that holds an array of page objects, a colorant given as either a name or a
 * string, and an optional array of color spaces. The two arrays and the colorant are loaded lazily
 * into protected fields and cleared by ClearCache. GetRequiredEntries lists the pages and colorant
 * entries as required. Validate reports a missing pages array, walks both arrays item by item, and
 * reports any exception against this element.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class SeparationElement : Element {

		#region Constructors
		public SeparationElement() { }

		public SeparationElement( Atom atom, IndirectObject host )
			: this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkh( -420744256 ) );
		}

		public SeparationElement( IndirectObject obj )
			: this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkh( -420744436 ) );
		}

		public SeparationElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}
		#endregion // Constructors

		#region Public
		/// <summary>
		/// Only dictionary atoms are accepted; an array or any other atom makes Assign return
		/// false, which makes the atom-based constructors throw.
		/// </summary>
		public override bool Assign( Atom atom, IndirectObject host ) {
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		public override object Clone() {
			return Clone<SeparationElement>( this, Indirect );
		}

		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Both the pages entry and the device colorant entry are required, appended after the
			// base requirements.
			entries.AddRange( new string[] {
				am.bkh( -420746692 ), am.bkh( -420785962 )
			} );
		}

		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.PDF10 ) return result;

			// All three entries map to PDF10, so the result is never raised above what the base
			// returned.
			if ( entry == am.bkh( -420746692 ) ) result = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420785962 ) ) result = PDFVersion.PDF10;
			else if ( entry == am.bkh( -420759576 ) ) result = PDFVersion.PDF10;
			return result;
		}

		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;

				validation.Start( am.bkh( -420746692 ) );
				var aPages = EntryPages;
				// A missing pages array is reported; a present array is walked item by item, and
				// null items are skipped.
				if ( aPages == null ) validation.ReportMissingRequiredEntry();
				if ( aPages != null ) {
					var Pages_Count = aPages.Count;
					// aPages is the value the getter cached in mEntryPages, so setting the context
					// on the field reaches the same array. The finally block clears it even if an
					// item's validation throws.
					mEntryPages.ValidationContext = ValidationContext;
					try {
						for ( int i = 0; i < Pages_Count; i++ ) {
							var o = aPages[ i ];
							if ( o != null ) o.Validate( validation );
						}
					} finally {
						mEntryPages.ValidationContext = null;
					}
				}

				validation.Start( am.bkh( -420785962 ) );
				var aDeviceColorant = EntryDeviceColorant;
				if ( aDeviceColorant != null ) {
					if ( aDeviceColorant.Atom is NameAtom ) { var Name = ( (NameAtom)aDeviceColorant.Atom ).Text; }
					if ( aDeviceColorant.Atom is StringAtom ) { var Name = ( (StringAtom)aDeviceColorant.Atom ).Text; }
				}

				validation.Start( am.bkh( -420759576 ) );
				var aColorSpace = EntryColorSpace;
				// The color space array is optional, so its absence is not reported; present items
				// are validated with the same context handling as the pages array.
				if ( aColorSpace != null ) {
					var ColorSpace_Count = aColorSpace.Count;
					mEntryColorSpace.ValidationContext = ValidationContext;
					try {
						for ( int i = 0; i < ColorSpace_Count; i++ ) {
							var o = aColorSpace[ i ];
							if ( o != null ) o.Validate( validation );
						}
					} finally {
						mEntryColorSpace.ValidationContext = null;
					}
				}
			} catch ( Exception ex ) {
				validation.ReportException( this, ex );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion // Public

		#region Entries
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ArrayElement<PageObjectElement> mEntryPages;
		public ArrayElement<PageObjectElement> EntryPages {
			get {
				if ( mEntryPages == null ) {
					// The setter passes the same true second argument, which keeps reads and
					// writes of the pages array consistent.
					mEntryPages = GetArrayElement<PageObjectElement>( am.bkh( -420746692 ), true );
				}
				return mEntryPages;
			}
			set {
				mEntryPages = SetArrayElement<PageObjectElement>( am.bkh( -420746692 ), true, false, false, null, value );
			}
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected Element mEntryDeviceColorant;
		public Element EntryDeviceColorant {
			get {
				if ( mEntryDeviceColorant == null ) {
					// The raw dictionary value may be an indirect reference, so it is resolved
					// through Host only to test its type; the element still wraps the unresolved
					// atom.
					var aDeviceColorant = DictAtom[ am.bkh( -420785962 ) ];
					var aDeviceColorantAtom = Host.Resolve( aDeviceColorant );
					// Only name and string values produce an element. Any other type, or a missing
					// entry, leaves the cache null, so the check repeats on every read.
					if ( aDeviceColorantAtom != null ) {
						if ( aDeviceColorantAtom is NameAtom ) {
							mEntryDeviceColorant = new Element( aDeviceColorant, Host );
						} else if ( aDeviceColorantAtom is StringAtom ) {
							mEntryDeviceColorant = new Element( aDeviceColorant, Host );
						}
					}
				}
				return mEntryDeviceColorant;
			}
			set {
				// Every non-null value, whatever its atom type, is stored the same way with the
				// autodetect factory; null is passed on with no factory and no value.
				if ( value != null && value.Atom is NameAtom ) {
					mEntryDeviceColorant = SetElement<Element>( am.bkh( -420785962 ), false, ElementFactories.AutodetectFactory, value );
				} else if ( value != null && value.Atom is StringAtom ) {
					mEntryDeviceColorant = SetElement<Element>( am.bkh( -420785962 ), false, ElementFactories.AutodetectFactory, value );
				} else if ( value != null ) {
					mEntryDeviceColorant = SetElement<Element>( am.bkh( -420785962 ), false, ElementFactories.AutodetectFactory, value );
				} else {
					mEntryDeviceColorant = SetElement<Element>( am.bkh( -420785962 ), false, null, null );
				}
			}
		}

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ArrayElement<ColorSpaceElement> mEntryColorSpace; 
		public ArrayElement<ColorSpaceElement> EntryColorSpace {
			get {
				if ( mEntryColorSpace == null ) {
					// The color space factory picks the concrete subtype of each item in the
					// array.
					mEntryColorSpace = GetArrayElement<ColorSpaceElement>( am.bkh( -420759576 ), false, false, false, ElementFactories.ColorSpaceFactory );
				}
				return mEntryColorSpace;
			}
			set {
				mEntryColorSpace = SetArrayElement<ColorSpaceElement>( am.bkh( -420759576 ), false, false, false, ElementFactories.ColorSpaceFactory, value );
			}
		}
		#endregion // Entries

		#region Internal
		/// <summary>
		/// Clears the three cached wrappers after the base cache, so the next reads rebuild them
		/// from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryPages = null;
			mEntryDeviceColorant = null;
			mEntryColorSpace = null;
		}
		#endregion // Internal
	}
}
