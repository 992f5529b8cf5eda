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
	///     3D background.
	/// </summary>
	public class D3DBackgroundElement : Element
	{
		/// <summary>
		///     <see langword="C"/> entry.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryC;

		/// <summary>
		///     Create a new instance.
		/// </summary>
		public D3DBackgroundElement() : base()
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
		public D3DBackgroundElement( Atom atom, IndirectObject host ) : this()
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
		public D3DBackgroundElement( IndirectObject obj ) : this()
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
		public D3DBackgroundElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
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
		///     Assign a specified atom and host to the element.
		/// </summary>
		/// <param name="atom">
		///     An atom, or <see langword="null"/>.
		/// </param>
		/// <param name="host">
		///     Host.
		/// </param>
		/// <returns>
		///     <see langword="true"/> if the assignment succeeds,
		///     <see langword="false"/> if it doesn't.
		/// </returns>
		/// <remarks>
		///     Ordinarily used to refer an element to an existing
		///     <see cref="IndirectObject"/>.
		/// </remarks>
		/// <para>
		///     The call will fail if the atom is not suitable.
		/// </para>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			// Succeeds only if the base assignment works and the atom is a dictionary; other atom
			// types make the element constructors throw.
			return base.Assign( atom, host ) && Atom is DictAtom;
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
		public override object Clone() => Clone<D3DBackgroundElement>( this, Indirect );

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
			// A non-zero version from the base class wins, and the entries below default to PDF
			// 1.0.
			if ( version != 0 )
			{
				return version;
			}

			switch ( entry )
			{
				case "Type":
				case "Subtype":
				case "CS":
				case "C":
				case "EA":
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

				validation.Start( "Type" );
				var pEntryType = EntryType;
				// Type, Subtype and CS are optional here: a missing value is not reported, and
				// only a present but wrong name is.
				switch ( pEntryType )
				{
					case "3DBG":
						break;
					default:
						if ( pEntryType != null )
						{
							validation.ReportIncorrectEntryValue( pEntryType );
						}

						break;
				}

				validation.Start( "Subtype" );
				var pEntrySubtype = EntrySubtype;
				switch ( pEntrySubtype )
				{
					case "SC":
						break;
					default:
						if ( pEntrySubtype != null )
						{
							validation.ReportIncorrectEntryValue( pEntrySubtype );
						}

						break;
				}

				validation.Start( "CS" );
				var pEntryCS = EntryCS;
				switch ( pEntryCS )
				{
					case "DeviceRGB":
						break;
					default:
						if ( pEntryCS != null )
						{
							validation.ReportIncorrectEntryValue( pEntryCS );
						}

						break;
				}

				validation.Start( "C" );
				var pEntryC = EntryC;
				if ( pEntryC != null )
				{
					// The count is taken once, before the loop reads each item.
					int count;
					count = pEntryC.Count;

					try
					{
						// The cached array gets the validation context while its items are read so
						// that bad values are reported against this validation; the finally block
						// clears it.
						mEntryC.ValidationContext = ValidationContext;
						for ( var i = 0; i < count; i++ )
						{
							// Each read converts one array item to a double, so non-numeric items
							// are found here.
							var x = pEntryC[ i ];
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}

				validation.Start( "EA" );
				// Read only so that a conversion failure is reported.
				var pEntryEA = EntryEA;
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
		///     <see langword="Type"/> entry.
		/// </summary>
		public string EntryType
		{
			get => GetName( "Type" );
			set => SetName( "Type", value );
		}

		/// <summary>
		///     <see langword="Subtype"/> entry.
		/// </summary>
		public string EntrySubtype
		{
			get => GetName( "Subtype" );
			set => SetName( "Subtype", value );
		}

		/// <summary>
		///     <see langword="CS"/> entry.
		/// </summary>
		public string EntryCS
		{
			get => GetName( "CS" );
			set => SetName( "CS", value );
		}

		/// <summary>
		///     <see langword="C"/> entry.
		/// </summary>
		public IList<double> EntryC
		{
			// Cached on first read; ClearCache resets it so that the next read rebuilds it from
			// the dictionary.
			get => mEntryC ?? ( mEntryC = GetAtomicArrayElement<double>( "C", false, AtomicTypes.Numbers ) );
			// The current cached array is passed to SetAtomicArrayElement together with the new
			// value.
			set => mEntryC = SetAtomicArrayElement<double>( "C", AtomicTypes.Numbers, mEntryC, value );
		}

		/// <summary>
		///     <see langword="EA"/> entry.
		/// </summary>
		public bool? EntryEA
		{
			get => GetBool( "EA" );
			set => SetBool( "EA", value );
		}

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryC = null;
		}
	}
}
