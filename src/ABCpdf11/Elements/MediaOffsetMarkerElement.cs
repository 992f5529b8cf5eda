using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Defines a position within a media clip using a marker.      Proposed for ISO 32000-2.
	/// </summary>
	public class MediaOffsetMarkerElement : MediaOffsetElement
	{
		/// <summary>
		/// Creates a MediaOffsetMarkerElement object.
		/// </summary>
#if ADVANCED
		[EditorBrowsable( EditorBrowsableState.Never )]
#endif
		public MediaOffsetMarkerElement() {}

		/// <summary>
		/// Creates a MediaOffsetMarkerElement object from the supplied parameters.
		/// </summary>
		/// <param Name="atom"> Object to build element from.</param>
		/// <param Name="host"> Host document.</param>
		public MediaOffsetMarkerElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.Get( -420744256 ) );
		}

		/// <summary>
		/// Creates a MediaOffsetMarkerElement object from the supplied indirect object.
		/// </summary>
		/// <param Name="obj">Supplies object to build MediaOffsetMarkerElement from.</param>
		public MediaOffsetMarkerElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.Get( -420744436 ) );
		}

		/// <summary>
		/// Creates a MediaOffsetMarkerElement from scratch.
		/// </summary>
		/// <param Name="relation">Supplies element which the new element will relate to.</param>
		/// <param Name="options">Supplies options used when creating the new element.</param>
		public MediaOffsetMarkerElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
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
		/// Gets entries required for valid element.
		/// </summary>
		/// <param Name="entries">List of required entries.</param>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[] {
				"S",
				"M",
			} );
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
			if (entry == "S")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			if (entry == "M")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			return pdfVersion;
		}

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
				if (entryType != "MediaOffset" && entryType != null)
					validation.ReportIncorrectEntryValue( entryType );
				validation.Start("S");
				string entryS = EntryS;
				if (entryS == null)
					validation.ReportMissingRequiredEntry();
				if (entryS != "M" && entryS != null)
					validation.ReportIncorrectEntryValue( entryS );
				validation.Start("M");
				if ( EntryM == null)
					validation.ReportMissingRequiredEntry();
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
///  M Gets or sets entry value.
/// </summary>
		public string EntryM { get { return GetString( "M" ); } set { SetString( "M", value ); } }		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
