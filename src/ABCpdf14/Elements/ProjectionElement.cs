/*
 * Wraps a PDF dictionary describing a projection and exposes its Subtype, CS, F, N, FOV, PS, OS
 * and OB entries as typed properties that read and write the underlying dictionary. Validate walks
 * the entries in a fixed order, calling Start with each key before checking it, so each report
 * lands against the right key. Most entries are read through the base getters on every access.
 * Only PS is cached, in mEntryPS, until ClearCache drops it. GetEntryVersion and
 * GetRequiredEntries extend the base class answers rather than replacing them.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements {
	public class ProjectionElement : Element {
		/// <summary>
		/// Cached wrapper for the PS entry. The EntryPS getter or setter fills it, and ClearCache
		/// resets it to null.
		/// </summary>
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		protected Element mEntryPS;
		#region Constructors
		public ProjectionElement()
			: base() {
		}

		/// <summary>
		/// Wraps an existing atom. Assign rejects anything that is not a dictionary, and the
		/// constructor turns that rejection into an ArgumentException.
		/// </summary>
		public ProjectionElement( Atom atom, IndirectObject host ) : this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( Resources.Error600 );
		}
		public ProjectionElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( Resources.Error600 );
		}
		/// <summary>
		/// With Default, Indirect stays as the parameterless constructor left it; only the explicit
		/// Indirect or Direct options change it before the dictionary is created in the relation's
		/// host.
		/// </summary>
		public ProjectionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}
		/// <summary>
		/// Adds a dictionary check to the base check, so every successfully assigned instance can
		/// use dictionary entry access.
		/// </summary>
		public override bool Assign( Atom atom, IndirectObject host ) {
			return base.Assign( atom, host ) &&
				Atom is DictAtom;
		}
		#endregion

		#region Clone
		public override object Clone() {
			return Clone<ProjectionElement>( this, Indirect );
		}
		#endregion

		#region Required Entries
		/// <summary>
		/// Appends this type's required keys after whatever the base class lists.
		/// </summary>
		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[] {
				Enums.Keys.SubType,
				Enums.Keys.N,
				Enums.Keys.FOV
			} );
		}
		#endregion
		#region Raw Properties
		public override PDFVersion GetEntryVersion( string entry ) {
			// A non-Baseline answer from the base class wins. Only keys the base does not know
			// reach this switch, and keys unknown to both stay Baseline.
			PDFVersion version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Baseline )
				return version;
			switch ( entry ) {
				case Enums.Keys.SubType:
					return PDFVersion.PDF10;
				case Enums.Keys.CS:
					return PDFVersion.PDF10;
				case Enums.Keys.F:
					return PDFVersion.PDF10;
				case Enums.Keys.FOV:
					return PDFVersion.PDF10;
				case Enums.Keys.N:
					return PDFVersion.PDF10;
				case Enums.Keys.PS:
					return PDFVersion.PDF10;
				case Enums.Keys.OS:
					return PDFVersion.PDF10;
				// OB is the only entry here that maps to PDF 1.7; every other listed key maps to
				// PDF 1.0.
				case Enums.Keys.OB:
					return PDFVersion.PDF17;
				default:
					break;
			}
			return PDFVersion.Baseline;
		}
		#endregion
		#region Validate
		public override void Validate( Validation validation ) {
			try {
				// When Start declines the element, the early return still passes through the
				// finally block, so Finish is called either way.
				if ( !validation.Start( this ) )
					return;
				base.Validate( validation );
				// Set after base.Validate, so the base call runs without this element's context;
				// the finally block clears it again.
				ValidationContext = validation;
				validation.Start( Enums.Keys.SubType );
				string subtype = EntrySubtype;
				if ( subtype == null ) {
					validation.ReportMissingRequiredEntry();
				}
				else if ( subtype != "O" && subtype != "P" ) {
					validation.ReportIncorrectEntryValue( subtype );
				}
				validation.Start( Enums.Keys.CS );
				string colorSpace = EntryCS;
				// An absent CS passes. A present one must be CalRGB, DeviceRGB or Separation.
				if ( colorSpace != null && colorSpace != Enums.ColorSpace.CalRGB && colorSpace != Enums.ColorSpace.DeviceRGB && colorSpace != Enums.ColorSpace.Separation ) {
					validation.ReportIncorrectEntryValue( colorSpace );
				}
				validation.Start( Enums.Keys.F );
				// F and FOV are read, so a failure while reading them reaches the catch block, but
				// their values are not checked.
				double? f = EntryF;

				validation.Start( Enums.Keys.N );
				double? n = EntryN;
				// An absent N gives a default of 0, but HasValue is false, so nothing is reported.
				// N = 0 or N = -2.5 is reported as incorrect.
				if ( n.GetValueOrDefault() <= 0 && n.HasValue )
					validation.ReportIncorrectEntryValue( n.ToString() );

				validation.Start( Enums.Keys.FOV );
				double? fov = EntryFOV;
				validation.Start( Enums.Keys.PS );
				var entry_ps = EntryPS;
				// PS may be a number or a name. A number must be positive, and a name must be one
				// of the four listed kinds.
				if ( entry_ps != null && entry_ps.Atom is NumAtom ) {
					var num = ((NumAtom)entry_ps.Atom).Real;
					if ( ( num != null ) && ( num <= 0 ) ) {
						validation.ReportIncorrectEntryValue( num.ToString() );
					}
				}
				if ( ( entry_ps != null && entry_ps.Atom is NameAtom ) ) {
					switch ( ( (NameAtom)entry_ps.Atom ).Text ) {
						case Enums.PS.TruncatedTent:
						case Enums.PS.Tent:
						case Enums.PS.Square:
						case Enums.PS.Ones:
						// A null name text is accepted along with the four kinds.
						case null:
							break;
						default:
							validation.ReportIncorrectEntryValue( ( ( NameAtom )entry_ps.Atom ).Text);
							break;
					}
				}


				validation.Start( Enums.Keys.OS );
				double? os = EntryOS;
				// Same rule as N: only a present value of zero or less is reported.
				if ( os.GetValueOrDefault() <= 0 && os.HasValue )
					validation.ReportIncorrectEntryValue( os.ToString() );

				validation.Start( Enums.Keys.OB );
				string ob = EntryOB;
				// OB accepts the four kinds allowed for PS, plus None, plus an absent entry.
				switch ( ob ) {
					case Enums.OB.TruncatedTent:
					case Enums.OB.Tent:
					case Enums.OB.Square:
					case Enums.OB.Ones:
					case Enums.OB.None:
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue( ob );
						break;
				}
			}
			catch ( Exception ex ) {
				validation.ReportException( this, ex );
			}
			finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion

		#region EntrySubtype
		public string EntrySubtype {
			get {
				return GetName( Enums.Keys.SubType );
			}
			set {
				SetName( Enums.Keys.SubType, value );
			}
		}
		#endregion
		#region EntryCS
		public string EntryCS {
			get {
				return GetName( Enums.Keys.CS );
			}
			set {
				SetName( Enums.Keys.CS, value );
			}
		}
		#endregion
		#region EntryF
		public double? EntryF {
			get {
				return GetReal( Enums.Keys.F );
			}
			set {
				SetReal( Enums.Keys.F, value );
			}
		}
		#endregion
		#region EntryN
		public double? EntryN {
			get {
				return GetReal( Enums.Keys.N );
			}
			set {
				SetReal( Enums.Keys.N, value );
			}
		}
		#endregion
		#region EntryFOV
		public double? EntryFOV {
			get {
				return GetReal( Enums.Keys.FOV );
			}
			set {
				SetReal( Enums.Keys.FOV, value );
			}
		}
		#endregion
		#region EntryPS

		public Element EntryPS {
			get {
				if ( mEntryPS != null ) {
					return mEntryPS;
				}
				else {
					// The raw atom is resolved only to decide its type. The Element itself is
					// built on the unresolved atom and the host.
					var atom = DictAtom[Enums.Keys.PS];
					var r_atom = Host.Resolve( atom );

					// If the entry resolves to anything other than a number or a name, nothing is
					// cached and the getter returns null, so the lookup is repeated on the next
					// read.
					if ( r_atom != null ){
						if ( r_atom is NumAtom) {
							mEntryPS = new Element( atom, Host );
						}
						if ( r_atom is NameAtom ) {
							mEntryPS = new Element( atom, Host );
						}
					}
				}
				return mEntryPS;
			}
			set {
				// Every non-null value goes to SetElement with the autodetect factory, while null
				// passes neither a factory nor a value. Whatever SetElement returns replaces the
				// cache.
				if ( value != null && value.Atom is NumAtom)
					mEntryPS = SetElement<Element>(
					Enums.Keys.PS,
					 false,
					 ElementFactories.AutodetectFactory,
					value);
				else if ( value != null && value.Atom is NameAtom )
					mEntryPS = SetElement<Element>(
					Enums.Keys.PS,
					 false,
					ElementFactories.AutodetectFactory,
					 value);
				else if( value != null)
					mEntryPS = SetElement<Element>(
					Enums.Keys.PS,
					 false,
					ElementFactories.AutodetectFactory,
					value);
				else
					mEntryPS = SetElement<Element>(
					Enums.Keys.PS,
					 false,
					 null,
					null);

			}
		}

		#endregion
		#region EntryOS
		public double? EntryOS {
			get {
				return GetReal( Enums.Keys.OS );
			}
			set {
				SetReal( Enums.Keys.OS, value );
			}
		}

		#endregion

		#region EntryOB
		public string EntryOB {
			get {
				return GetName( Enums.Keys.OB );
			}
			set {
				SetName( Enums.Keys.OB, value );
			}
		}
		#endregion

		#region Cache
		/// <summary>
		/// Dropping mEntryPS makes the next EntryPS read rebuild it from the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryPS = null;
		}
		#endregion
	}
}
