/*
 * Wraps a separation dictionary that lists the pages it applies to, a device colorant given as a
 * name or a string, and an optional array of colour spaces. The constructors adopt an existing
 * dictionary atom or indirect object, rejecting any other atom, or create a new object in a
 * related element's host. Pages, DeviceColorant and ColorSpace load lazily into protected fields
 * that ClearCache resets. Validate treats Pages and DeviceColorant as required and validates each
 * non-null page and colour space item. The array's validation context is set only during that
 * loop, and any exception is reported against this element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
/// <summary>
/// A <b>SeparationElement</b> represents a Separation element.
/// </summary>
public class SeparationElement : Element {
	/// <summary>
	/// Caches for the three entries. Null means not loaded yet, absent, or cleared by ClearCache.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected ArrayElement<PageObjectElement> mEntryPages;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected Element mEntryDeviceColorant;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected ArrayElement<ColorSpaceElement> mEntryColorSpace;

	#region ** public instance constructor: SeparationElement ()
	/// <summary>
	/// Initializes a new instance of the SeparationElement class.
	/// </summary>
	public SeparationElement() : base() {}
	#endregion
	#region ** public instance constructor: SeparationElement (Atom atom, IndirectObject host)
	/// <summary>
	/// Initializes a new instance of the SeparationElement class.
	/// </summary>
	public SeparationElement( Atom atom, IndirectObject host ) : this() {
		if ( !Assign( atom, host ) ) {
			throw new System.ArgumentException( "atom not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: SeparationElement (IndirectObject obj)
	/// <summary>
	/// Initializes a new instance of the SeparationElement class.
	/// </summary>
	public SeparationElement( IndirectObject obj ) : this() {
		if ( !Assign( obj ) ) {
			throw new System.ArgumentException( "indirect object not supported" );
		}
	}
	#endregion
	#region ** public instance constructor: SeparationElement (Element relation, CreationOptions options)
	/// <summary>
	/// Initializes a new instance of the SeparationElement class.
	/// </summary>
	public SeparationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
		if ( options == CreationOptions.Indirect ) {
			Indirect = true;
		} else if ( options == CreationOptions.Direct ) {
			Indirect = false;
		}
		Create( relation.Host );
	}
	#endregion

	#region -- public override Assign
	/// <inheritdoc />
	public override bool Assign( Atom atom, IndirectObject host ) {
		// The type is tested only after a successful base assignment, so any atom that is not a
		// DictAtom makes Assign return false.
		return base.Assign( atom, host ) && Atom is DictAtom;
	} 
	#endregion

	#region -- public override Clone
	/// <inheritdoc />
	public override object Clone() { return Element.Clone<SeparationElement>( this, Indirect ); } 
	#endregion

	#region -- internal override GetRequiredEntries
	/// <inheritdoc />
	internal override void GetRequiredEntries( List<string> entries ) {
		base.GetRequiredEntries( entries );
		// Pages and DeviceColorant are appended to the base required list. ColorSpace is not
		// added, so it is optional.
		entries.AddRange( new string[] {
			"Pages",
			"DeviceColorant",
		} );
	} 
	#endregion
	#region -- public override GetEntryVersion
	/// <inheritdoc />
	public override PDFVersion GetEntryVersion( string entry ) {
		PDFVersion version = base.GetEntryVersion( entry );
		if ( version == PDFVersion.None ) {
			if ( entry == "Pages" ) {
				version = PDFVersion.PDF10;
			} else if ( entry == "DeviceColorant" ) {
				version = PDFVersion.PDF10;
			} else if ( entry == "ColorSpace" ) {
				version = PDFVersion.PDF10;
			}
		}
		return version;
	} 
	#endregion
	#region -- public override Validate
	/// <inheritdoc />
	public override void Validate( Validation validation ) {
		try {
			if ( !validation.Start( this ) ) return;
			base.Validate( validation );
			ValidationContext = validation;
			validation.Start( "Pages" );
			var pages = EntryPages;
			// A missing Pages array is reported and the loop is skipped. When Pages is present,
			// the getter has just filled mEntryPages, which is the same array as pages.
			if ( pages == null ) validation.ReportMissingRequiredEntry();
			if ( pages != null ) {
				int num = pages.Count;
				try {
					// The context is set on the array only for the loop. The finally block clears
					// it even if a page throws, so the array does not keep it once validation
					// ends.
					mEntryPages.ValidationContext = ValidationContext;
					for ( int index = 0; index < num; ++index ) {
						var value = pages[index];
						if ( value != null )
							value.Validate( validation );
					}
				} finally {
					mEntryPages.ValidationContext = null;
				}
			}
			validation.Start( "DeviceColorant" );
			var devicecolorant = EntryDeviceColorant;
			// The getter wraps only name and string values, so devicecolorant is either null or
			// holds one of these two atom types.
			if ( devicecolorant != null && devicecolorant.Atom is NameAtom ) {
				string value = ((NameAtom)devicecolorant.Atom).Text;
			}
			if ( devicecolorant != null && devicecolorant.Atom is StringAtom ) {
				string value = ((StringAtom)devicecolorant.Atom).Text;
			}
			validation.Start( "ColorSpace" );
			var colorspace = EntryColorSpace;
			// ColorSpace is optional, so an absent array produces no report.
			if ( colorspace != null ) {
				int num = colorspace.Count;
				try {
					mEntryColorSpace.ValidationContext = ValidationContext;
					for ( int index = 0; index < num; ++index ) {
						var value = colorspace[index];
						if ( value != null )
							value.Validate( validation );
					}
				} finally {
					mEntryColorSpace.ValidationContext = null;
				}
			}
		} catch ( System.Exception x ) {
			validation.ReportException( this, x );
		} finally {
			ValidationContext = null;
			validation.Finish( this );
		}
	} 
	#endregion

	#region ** public property EntryPages
	/// <summary>Represents the EntryPages property.</summary>
	public ArrayElement<PageObjectElement> EntryPages {
		get { if ( mEntryPages == null ) mEntryPages = GetArrayElement<PageObjectElement>( "Pages", true, false, false, null ); return mEntryPages; }
		set { mEntryPages = SetArrayElement<PageObjectElement>( "Pages", true, false, false, null, value ); }
	}
	#endregion
	#region ** public property EntryDeviceColorant
	static class statics {
		public static Element.Factory Factory_NameObject = ElementFactories.AutodetectFactory;
		public static Element.Factory Factory_Entry = ElementFactories.AutodetectFactory;
	}
	/// <summary>Represents the EntryDeviceColorant property.</summary>
	public Element EntryDeviceColorant {
		get {
			if ( mEntryDeviceColorant == null ) {
				// The raw atom, which may be an indirect reference, is what the new Element wraps,
				// while the resolved object decides the type. For example, a reference to a name
				// object is wrapped, but a reference to a number is not.
				Atom atom = DictAtom[ "DeviceColorant" ];
				var obj = Host.Resolve( atom );
				// Any value other than a name or a string leaves the field null, so the lookup
				// runs again on the next read.
				if ( obj != null ) {
					if ( obj is NameAtom ) {
						mEntryDeviceColorant = new Element(atom, Host);
					} else if ( obj is StringAtom ) {
						mEntryDeviceColorant = new Element(atom, Host);
					}
				}
			}
			return mEntryDeviceColorant;
		}
		set {
			// Names and strings go through Factory_NameObject, and other non-null values through
			// Factory_Entry. Both fields hold ElementFactories.AutodetectFactory.
			if ( value!=null && value.Atom is NameAtom ) {
				mEntryDeviceColorant = SetElement<Element>( "DeviceColorant", false, statics.Factory_NameObject, value );
			} else if ( value!=null && value.Atom is StringAtom ) {
				mEntryDeviceColorant = SetElement<Element>( "DeviceColorant", false, statics.Factory_NameObject, value );
			} else if ( value != null ) {
				mEntryDeviceColorant = SetElement<Element>( "DeviceColorant", false, statics.Factory_Entry, value );
			} else {
				// For null, SetElement gets no factory and no value, and the field takes whatever
				// it returns.
				mEntryDeviceColorant = SetElement<Element>( "DeviceColorant", false, null, null );
			}
		}
	}
	#endregion
	#region ** public property EntryColorSpace
	static class statics2 {
		public static Element.Factory Factory_Entry = ElementFactories.ColorSpaceFactory;
	}
	/// <summary>Represents the EntryColorSpace property.</summary>
	public ArrayElement<ColorSpaceElement> EntryColorSpace {
		get { if ( mEntryColorSpace == null ) mEntryColorSpace = GetArrayElement<ColorSpaceElement>( "ColorSpace", false, false, false, statics2.Factory_Entry ); return mEntryColorSpace; }
		set { mEntryColorSpace = SetArrayElement<ColorSpaceElement>( "ColorSpace", false, false, false, statics2.Factory_Entry, value ); }
	}
	#endregion

	#region -- public override ClearCache
	/// <inheritdoc />
	public override void ClearCache() {
		// The base cache is cleared first, then the three local fields, so the next property read
		// rebuilds them from the dictionary.
		base.ClearCache();
		mEntryPages = null;
		mEntryDeviceColorant = null;
		mEntryColorSpace = null;
	} 
	#endregion
} //class
} //ns
