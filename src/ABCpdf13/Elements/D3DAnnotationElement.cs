using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	///     A 3D annotation.
	/// </summary>
	public class D3DAnnotationElement : AnnotationElement
	{
		/// <summary>
		///     <see langword="3DD"/> entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntry3DD;

		/// <summary>
		///     <see langword="3DV"/> entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntry3DV;

		/// <summary>
		///     <see langword="3DA"/> entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DActivationElement mEntry3DA;

		/// <summary>
		///     <see langword="3DB"/> entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntry3DB;

		/// <summary>
		///     <see langword="3DU"/> entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DUnitsElement mEntry3DU;

		/// <summary>
		///     <see langword="GEO"/> entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryGEO;

		/// <summary>
		///     Create a new instance.
		/// </summary>
		public D3DAnnotationElement()
		{
			// New 3D annotations are indirect objects by default; the Element constructor below
			// can still override this through its options.
			Indirect = true;
		}

		/// <summary>
		///     Create an instance using a specified atom
		///     and host.
		/// </summary>
		/// <param name="atom">
		///     An atom, which may be <see langword="null"/>.
		/// </param>
		/// <param name="host">
		///     Host of the element.
		/// </param>
		/// <remarks>
		///     The following atom types are supported for the referent:
		/// 	<list type="bullet">
		/// 		<item>
		/// 			<description><see cref="NullAtom"/></description>
		/// 		</item>
		/// 	</list>
		/// </remarks>
		public D3DAnnotationElement( Atom atom, IndirectObject host ) : this()
		{
			// Assign reports an unsuitable atom by returning false, and the constructor turns that
			// into an exception so that no half-bound element escapes.
			if ( ! Assign( atom, host ) )
			{
				throw new ArgumentException( "Invalid assignment." );
			}
		}

		/// <summary>
		///     Create an instance by referencing an existing indirect
		///     object.
		/// </summary>
		/// <param name="obj">
		///     An indirect object.
		/// </param>
		/// <remarks>
		///     The following atom types are supported for the referent:
		/// 	<list type="bullet">
		/// 		<item>
		/// 			<description><see cref="DictAtom"/></description>
		/// 		</item>
		/// 	</list>
		/// </remarks>
		public D3DAnnotationElement( IndirectObject obj ) : this()
		{
			if ( ! Assign( obj ) )
			{
				throw new ArgumentException( "Invalid assignment." );
			}
		}

		/// <summary>
		///     Create a new element of the type associated with the
		///     class, with the same host as a specified element.
		/// </summary>
		/// <param name="relation">
		///     An element.
		/// </param>
		/// <param name="options">
		///     The indirection options for the element.
		/// </param>
		public D3DAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			// CreationOptions.Default leaves the indirection chosen by the parameterless
			// constructor unchanged, so only explicit Indirect or Direct overrides it.
			if ( options == CreationOptions.Indirect )
			{
				Indirect = true;
			}
			if ( options == CreationOptions.Direct )
			{
				Indirect = false;
			}
			Create( relation.Host );
		}

		/// <summary>
		///     Get a deep clone of the element.
		/// </summary>
		/// <returns>
		///     A copy of the element.
		/// </returns>
		/// <remarks>
		///     Any missing references will be added to the document.
		/// </remarks>
		public override object Clone() => Clone<D3DAnnotationElement>( this, Indirect );

		/// <summary>
		/// Adds to the base class list rather than replacing it, so inherited required entries are
		/// kept and these two come after them.
		/// </summary>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[] { "Subtype", "3DD" } );
		}

		/// <summary>
		///     Get the required version of a specified
		///     entry.
		/// </summary>
		/// <param name="entry">
		///     An entry name.
		/// </param>
		/// <returns>
		///     The required version of the entry.
		/// </returns>
		public override PDFVersion GetEntryVersion( string entry )
		{
			var version = base.GetEntryVersion( entry );
			// A non-zero version from the base class wins, so an entry known to AnnotationElement
			// keeps the version given there.
			if ( version != 0 )
			{
				return version;
			}

			switch ( entry )
			{
				case "Subtype":
				case "3DD":
				case "3DV":
				case "3DA":
				case "3DI":
				case "3DB":
					return PDFVersion.PDF10;
				case "3DU":
					return PDFVersion.PDF17Extension3;
				case "GEO":
					return PDFVersion.PDF20;
				default:
					// Unknown entries return the base result, which is zero at this point.
					return version;
			}
		}

		/// <summary>
		///     Validate the element.
		/// </summary>
		/// <param name="validation">
		///     An instance of <see cref="Validation"/>.
		/// </param>
		public override void Validate( Validation validation )
		{
			try
			{
				// Start returns false when this element should not be validated, for example when
				// it is already in progress; Finish in the finally block still runs after the
				// early return.
				if ( ! validation.Start( this ) )
				{
					return;
				}

				base.Validate( validation );
				// Set after base.Validate, which clears it again in its own finally block, so
				// sub-elements see this validation while the entries are checked.
				ValidationContext = validation;

				validation.Start( "Subtype" );
				var pEntrySubtype = EntrySubtype;
				if ( pEntrySubtype == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				// A missing Subtype has already been reported as missing, so the default case
				// reports a wrong value only when one is present.
				switch ( pEntrySubtype )
				{
					case "3D":
						break;
					default:
						if ( pEntrySubtype != null )
						{
							validation.ReportIncorrectEntryValue( pEntrySubtype );
						}

						break;
				}

				validation.Start( "3DD" );
				var entry3DD = Entry3DD;
				if ( entry3DD != null )
				{
					entry3DD.Validate( validation );
				}

				validation.Start( "3DV" );
				var entry3DV = Entry3DV;
				// Number and string values are read only to force conversion; any failure is
				// caught below and reported as an exception.
				if ( entry3DV != null && entry3DV.Atom is NumAtom natom3DV )
				{
					var pNum3DV = natom3DV.Num;
				}
				if ( entry3DV != null && entry3DV.Atom is NameAtom natom3DV0 )
				{
					var pName3DV = natom3DV0.Text;
					// A name value must be one of these three keywords, and any other name is
					// reported as incorrect.
					switch ( pName3DV )
					{
						case "DEFAULT":
						case "INITIAL":
						case "FACE":
							break;
						default:
							if ( pName3DV != null )
							{
								validation.ReportIncorrectEntryValue( pName3DV );
							}

							break;
					}
				}
				if ( entry3DV != null && entry3DV.Atom is StringAtom satom3DV )
				{
					var pString3DV = satom3DV.Text;
				}
				// Validation runs for every 3DV form, including plain number, name and string
				// values wrapped in Element.
				if ( entry3DV != null )
				{
					entry3DV.Validate( validation );
				}

				validation.Start( "3DA" );
				var entry3DA = Entry3DA;
				if ( entry3DA != null )
				{
					entry3DA.Validate( validation );
				}

				validation.Start( "3DI" );
				var pBool3DI = Entry3DI;

				validation.Start( "3DB" );
				var entry3DB = Entry3DB;
				if ( entry3DB != null )
				{
					entry3DB.Validate( validation );
				}

				validation.Start( "3DU" );
				var entry3DU = Entry3DU;
				if ( entry3DU != null )
				{
					entry3DU.Validate( validation );
				}

				validation.Start( "GEO" );
				var entryGEO = EntryGEO;
				if ( entryGEO != null )
				{
					entryGEO.Validate( validation );
				}
			}
			catch ( Exception e )
			{
				validation.ReportException( this, e );
			}
			finally
			{
				// Always cleared and finished, even after an exception or an early return, so the
				// context never leaks into later calls.
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		/// <summary>
		///     <see langword="3DD"/> entry.
		/// </summary>
		public Element Entry3DD
		{
			get
			{
				if ( mEntry3DD == null )
				{
					var pAtom = DictAtom[ "3DD" ];
					var pReferent = Host.Resolve( pAtom );
					if ( pReferent != null )
					{
						// A dictionary without a Data key is read as a reference; any other
						// referent, including a stream, is read as stream data.
						if ( pReferent is DictAtom datom3DD && datom3DD[ "Data" ] == null )
						{
							mEntry3DD = GetElement<D3DReferenceElement>( "3DD" );
						}
						else
						{
							mEntry3DD = GetElement<D3DStreamElement>( "3DD" );
						}
					}
				}
				return mEntry3DD;
			}
			set
			{
				// The typed cases are tried first so that known element types are stored as they
				// are, and anything else goes through autodetection.
				if ( value is D3DReferenceElement x0 )
				{
					mEntry3DD = SetElement( "3DD", x0 );
				}
				else if ( value is D3DStreamElement x1 )
				{
					mEntry3DD = SetElement( "3DD", x1 );
				}
				else if ( value != null )
				{
					mEntry3DD = SetElement( "3DD", ElementFactories.AutodetectFactory, value );
				}
				else
				{
					// Null removes the entry and resets the cache.
					mEntry3DD = SetElement<Element>( "3DD", null );
				}
			}
		}

		/// <summary>
		///     <see langword="3DV"/> entry.
		/// </summary>
		public Element Entry3DV
		{
			get
			{
				if ( mEntry3DV == null )
				{
					var pAtom = DictAtom[ "3DV" ];
					var pReferent = Host.Resolve( pAtom );
					if ( pReferent != null )
					{
						// Number, name and string values are wrapped as plain elements on the
						// original atom, so an indirect reference is kept as it is; every other
						// referent is read as a view.
						if ( pReferent is NumAtom )
						{
							mEntry3DV = new Element( pAtom, Host );
						}
						else if ( pReferent is NameAtom )
						{
							mEntry3DV = new Element( pAtom, Host );
						}
						else if ( pReferent is StringAtom )
						{
							mEntry3DV = new Element( pAtom, Host );
						}
						else
						{
							mEntry3DV = GetElement<D3DViewElement>( "3DV" );
						}
					}
				}
				return mEntry3DV;
			}
			set
			{
				// All non-view values are stored through autodetection, and only a D3DViewElement
				// is stored with its type kept.
				if ( value != null && value.Atom is NumAtom x0 )
				{
					mEntry3DV = SetElement( "3DV", ElementFactories.AutodetectFactory, value );
				}
				else if ( value != null && value.Atom is NameAtom x1 )
				{
					mEntry3DV = SetElement( "3DV", ElementFactories.AutodetectFactory, value );
				}
				else if ( value != null && value.Atom is StringAtom x2 )
				{
					mEntry3DV = SetElement( "3DV", ElementFactories.AutodetectFactory, value );
				}
				else if ( value is D3DViewElement x3 )
				{
					mEntry3DV = SetElement( "3DV", x3 );
				}
				else if ( value != null )
				{
					mEntry3DV = SetElement( "3DV", ElementFactories.AutodetectFactory, value );
				}
				else
				{
					mEntry3DV = SetElement<Element>( "3DV", null );
				}
			}
		}

		/// <summary>
		///     <see langword="3DA"/> entry.
		/// </summary>
		public D3DActivationElement Entry3DA
		{
			get => mEntry3DA ?? ( mEntry3DA = GetElement<D3DActivationElement>( "3DA" ) );
			set => mEntry3DA = SetElement( "3DA", value );
		}

		/// <summary>
		///     <see langword="3DI"/> entry.
		/// </summary>
		public bool? Entry3DI
		{
			get => GetBool( "3DI" );
			set => SetBool( "3DI", value );
		}

		/// <summary>
		///     <see langword="3DB"/> entry.
		/// </summary>
		public RectangleElement Entry3DB
		{
			get => mEntry3DB ?? ( mEntry3DB = GetElement<RectangleElement>( "3DB" ) );
			set => mEntry3DB = SetElement( "3DB", value );
		}

		/// <summary>
		///     <see langword="3DU"/> entry.
		/// </summary>
		public D3DUnitsElement Entry3DU
		{
			get => mEntry3DU ?? ( mEntry3DU = GetElement<D3DUnitsElement>( "3DU" ) );
			set => mEntry3DU = SetElement( "3DU", value );
		}

		/// <summary>
		///     <see langword="GEO"/> entry.
		/// </summary>
		public Element EntryGEO
		{
			get => mEntryGEO ?? ( mEntryGEO = GetElement<Element>( "GEO" ) );
			set => mEntryGEO = SetElement( "GEO", value );
		}

		/// <summary>
		/// Drops the cached wrappers so that the next access reads the dictionary again; 3DI is not
		/// cached and needs no reset.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntry3DD = null;
			mEntry3DV = null;
			mEntry3DA = null;
			mEntry3DB = null;
			mEntry3DU = null;
			mEntryGEO = null;
		}
	}
}
