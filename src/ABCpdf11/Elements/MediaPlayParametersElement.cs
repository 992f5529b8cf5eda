using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Defines media play parameters.
	/// </summary>
	public class MediaPlayParametersElement : Element
	{
		/// <summary>
		/// Creates a MediaPlayParametersElement object.
		/// </summary>
#if ADVANCED
		[EditorBrowsable( EditorBrowsableState.Never )]
#endif
		public MediaPlayParametersElement() {}

		/// <summary>
		/// Creates a MediaPlayParametersElement object from the supplied parameters.
		/// </summary>
		/// <param Name="atom"> Object to build element from.</param>
		/// <param Name="host"> Host document.</param>
		public MediaPlayParametersElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.Get( -420744256 ) );
		}

		/// <summary>
		/// Creates a MediaPlayParametersElement object from the supplied indirect object.
		/// </summary>
		/// <param Name="obj">Supplies object to build MediaPlayParametersElement from.</param>
		public MediaPlayParametersElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.Get( -420744436 ) );
		}

		/// <summary>
		/// Creates a MediaPlayParametersElement from scratch.
		/// </summary>
		/// <param Name="relation">Supplies element which the new element will relate to.</param>
		/// <param Name="options">Supplies options used when creating the new element.</param>
		public MediaPlayParametersElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}

		/// <summary>
		/// Assigns an Element from the supplied <see cref="Atom"/> object.
		/// </summary>
		/// <returns>True if Assign was successful; otherwise false.</returns>
		/// <param Name="atom">Supplies atom to assign from.</param>
		/// <param Name="host">Supplies host document.</param>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			return ( ( base.Assign( atom, host ) && ( Atom is DictAtom ) ) );
		}

		/// <summary>
		/// Creates a copy of this element.
		/// </summary>
		/// <returns>The cloned element.</returns>
		public override object Clone()
		{
			return Element.Clone( this, Indirect );
		}

		/// <summary>
		/// Gets PDF version former or current element entries introduced.
		/// </summary>
		/// <returns>Entry Version.</returns>
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion pdfVersion = base.GetEntryVersion( entry );
			if ( 0 != pdfVersion ) return pdfVersion;
			if (entry == "Type")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			if (entry == "PL")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			if (entry == "MH")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			if (entry == "BE")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			return pdfVersion;
		}

		/// <summary>
		/// Gets or sets data m_link.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaPlayersElement mEntryPL;
		/// <summary>
		/// Gets or sets data m_link.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaPlayParametersMhBeElement mEntryMH;
		/// <summary>
		/// Gets or sets data m_link.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaPlayParametersMhBeElement mEntryBE;

		/// <summary>
		/// Validates element.
		/// </summary>
		/// <param Name="validation">Validation in which validation takes place.</param>
		public override void Validate( Validation validation )
		{
			try
			{
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( "Type" );
				string entryType = EntryType;
				if (entryType != "MediaPlayParams" && entryType != null)
					validation.ReportIncorrectEntryValue( entryType );
				validation.Start("PL");
				var entryPL = EntryPL;
				if ( entryPL != null ) entryPL.Validate( validation );
				validation.Start("MH");
				var entryMH = EntryMH;
				if ( entryMH != null ) entryMH.Validate( validation );
				validation.Start("BE");
				var entryBE = EntryBE;
				if ( entryBE != null ) entryBE.Validate( validation );
			}
			catch ( Exception x )
			{
				validation.ReportException( this, x );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}

/// <summary>
///  Type Gets or sets entry value.
/// </summary>
		public string EntryType { get { return GetName( "Type" ); } set { SetName( "Type", value ); } }
		/// <summary>
///  PL Gets or sets entry value.
/// </summary>
		public MediaPlayersElement EntryPL { get { if ( null == mEntryPL ) mEntryPL = GetElement<MediaPlayersElement>( "PL", false, null ); return mEntryPL; } set { mEntryPL = (MediaPlayersElement)SetElement<MediaPlayersElement>( "PL", false, null, value ); } }
		/// <summary>
///  MH Gets or sets entry value.
/// </summary>
		public MediaPlayParametersMhBeElement EntryMH { get { if ( null == mEntryMH ) mEntryMH = GetElement<MediaPlayParametersMhBeElement>( "MH", false, null ); return mEntryMH; } set { mEntryMH = (MediaPlayParametersMhBeElement)SetElement<MediaPlayParametersMhBeElement>( "MH", false, null, value ); } }
		/// <summary>
///  BE Gets or sets entry value.
/// </summary>
		public MediaPlayParametersMhBeElement EntryBE { get { if ( null == mEntryBE ) mEntryBE = GetElement<MediaPlayParametersMhBeElement>( "BE", false, null ); return mEntryBE; } set { mEntryBE = (MediaPlayParametersMhBeElement)SetElement<MediaPlayParametersMhBeElement>( "BE", false, null, value ); } }		public override void ClearCache()
		{
			base.ClearCache();
			mEntryPL = null;
			mEntryMH = null;
			mEntryBE = null;
		}
	}
}
