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
	///     3D annotation external data.
	/// </summary>
	public class D3DAnnotationExternalDataElement : ExternalDataElement
	{
		/// <summary>
		///     <see langword="3DA"/> entry.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntry3DA;

		/// <summary>
		///     <see langword="3DV"/> entry.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected D3DViewElement mEntry3DV;

		/// <summary>
		///     Create a new instance.
		/// </summary>
		public D3DAnnotationExternalDataElement() : base()
		{ }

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
		public D3DAnnotationExternalDataElement( Atom atom, IndirectObject host ) : this()
		{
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
		public D3DAnnotationExternalDataElement( IndirectObject obj ) : this()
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
		public D3DAnnotationExternalDataElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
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
		public override object Clone() => Clone<D3DAnnotationExternalDataElement>( this, Indirect );

		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// Subtype, 3DA and 3DV are added to the entries the base class already requires.
			entries.AddRange( new string[] { "Subtype", "3DA", "3DV" } );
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
			// Versions from the base class take priority over the ones listed below.
			if ( version != 0 )
			{
				return version;
			}

			switch ( entry )
			{
				case "Subtype":
				case "3DA":
				case "3DV":
				// The MD5 entry is exposed through the EntryMD5 property.
				case "MD5":
					return PDFVersion.PDF10;
				default:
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
				if ( ! validation.Start( this ) )
				{
					return;
				}

				base.Validate( validation );
				ValidationContext = validation;

				validation.Start( "Subtype" );
				var pEntrySubtype = EntrySubtype;
				if ( pEntrySubtype == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				// Only the name 3DM is accepted here, while a missing Subtype is reported as
				// missing instead.
				switch ( pEntrySubtype )
				{
					case "3DM":
						break;
					default:
						if ( pEntrySubtype != null )
						{
							validation.ReportIncorrectEntryValue( pEntrySubtype );
						}

						break;
				}

				validation.Start( "3DA" );
				var entry3DA = Entry3DA;
				if ( entry3DA == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				// A string value is read only for its conversion; both string and annotation forms
				// are validated below.
				if ( entry3DA != null && entry3DA.Atom is StringAtom satom3DA )
				{
					var pString3DA = satom3DA.Text;
				}
				if ( entry3DA != null )
				{
					entry3DA.Validate( validation );
				}

				validation.Start( "3DV" );
				var entry3DV = Entry3DV;
				// 3DV, like Subtype and 3DA, is reported when missing.
				if ( entry3DV == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( entry3DV != null )
				{
					entry3DV.Validate( validation );
				}

				validation.Start( "MD5" );
				// Read only so that a conversion failure is caught and reported.
				var pEntryMD5 = EntryMD5;
			}
			catch ( Exception e )
			{
				validation.ReportException( this, e );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		/// <summary>
		///     <see langword="3DA"/> entry.
		/// </summary>
		public Element Entry3DA
		{
			get
			{
				if ( mEntry3DA == null )
				{
					var pAtom = DictAtom[ "3DA" ];
					var pReferent = Host.Resolve( pAtom );
					if ( pReferent != null )
					{
						// A string referent is wrapped as a plain element on the original atom,
						// and anything else is read as a D3DAnnotationElement.
						if ( pReferent is StringAtom )
						{
							mEntry3DA = new Element( pAtom, Host );
						}
						else
						{
							mEntry3DA = GetElement<D3DAnnotationElement>( "3DA" );
						}
					}
				}
				return mEntry3DA;
			}
			set
			{
				// A string value is checked before the type test, so string atoms are always
				// stored through autodetection.
				if ( value != null && value.Atom is StringAtom x0 )
				{
					mEntry3DA = SetElement( "3DA", ElementFactories.AutodetectFactory, value );
				}
				else if ( value is D3DAnnotationElement x1 )
				{
					mEntry3DA = SetElement( "3DA", x1 );
				}
				else if ( value != null )
				{
					mEntry3DA = SetElement( "3DA", ElementFactories.AutodetectFactory, value );
				}
				else
				{
					mEntry3DA = SetElement<Element>( "3DA", null );
				}
			}
		}

		/// <summary>
		///     <see langword="3DV"/> entry.
		/// </summary>
		public D3DViewElement Entry3DV
		{
			get => mEntry3DV ?? ( mEntry3DV = GetElement<D3DViewElement>( "3DV" ) );
			set => mEntry3DV = SetElement( "3DV", value );
		}

		/// <summary>
		///     <see langword="MD5"/> entry.
		/// </summary>
		public string EntryMD5
		{
			get => GetString( "MD5" );
			set => SetString( "MD5", value );
		}

		/// <summary>
		/// Resets both cached entries so that they are read again from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntry3DA = null;
			mEntry3DV = null;
		}
	}
}
