using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Defines a specific media player.
	/// </summary>
	public class MediaPlayerInfoElement : Element
	{
		/// <summary>
		/// Creates a MediaPlayerInfoElement object.
		/// </summary>
#if ADVANCED
		[EditorBrowsable( EditorBrowsableState.Never )]
#endif
		public MediaPlayerInfoElement() {}

		/// <summary>
		/// Creates a MediaPlayerInfoElement object from the supplied parameters.
		/// </summary>
		/// <param Name="atom"> Object to build element from.</param>
		/// <param Name="host"> Host document.</param>
		public MediaPlayerInfoElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.Get( -420744256 ) );
		}

		/// <summary>
		/// Creates a MediaPlayerInfoElement object from the supplied indirect object.
		/// </summary>
		/// <param Name="obj">Supplies object to build MediaPlayerInfoElement from.</param>
		public MediaPlayerInfoElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.Get( -420744436 ) );
		}

		/// <summary>
		/// Creates a MediaPlayerInfoElement from scratch.
		/// </summary>
		/// <param Name="relation">Supplies element which the new element will relate to.</param>
		/// <param Name="options">Supplies options used when creating the new element.</param>
		public MediaPlayerInfoElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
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
		/// Gets entries required for valid element.
		/// </summary>
		/// <param Name="entries">List of required entries.</param>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[] {
				"PID",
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
			if (entry == "PID")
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
		protected SoftwareIdentifierElement mEntryPID;
		/// <summary>
		/// Gets or sets data m_link.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryMH;
		/// <summary>
		/// Gets or sets data m_link.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryBE;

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
				if (entryType != "MediaPlayerInfo" && entryType != null)
					validation.ReportIncorrectEntryValue( entryType );
				validation.Start("PID");
				var entryPID = EntryPID;
				if (entryPID == null)
					validation.ReportMissingRequiredEntry();
				if ( entryPID != null ) entryPID.Validate( validation );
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
///  PID Gets or sets entry value.
/// </summary>
		public SoftwareIdentifierElement EntryPID { get { if ( null == mEntryPID ) mEntryPID = GetElement<SoftwareIdentifierElement>( "PID", false, null ); return mEntryPID; } set { mEntryPID = (SoftwareIdentifierElement)SetElement<SoftwareIdentifierElement>( "PID", false, null, value ); } }
		/// <summary>
///  MH Gets or sets entry value.
/// </summary>
		public Element EntryMH { get { if ( null == mEntryMH ) mEntryMH = GetElement<Element>( "MH", false, null ); return mEntryMH; } set { mEntryMH = (Element)SetElement<Element>( "MH", false, null, value ); } }
		/// <summary>
///  BE Gets or sets entry value.
/// </summary>
		public Element EntryBE { get { if ( null == mEntryBE ) mEntryBE = GetElement<Element>( "BE", false, null ); return mEntryBE; } set { mEntryBE = (Element)SetElement<Element>( "BE", false, null, value ); } }		public override void ClearCache()
		{
			base.ClearCache();
			mEntryPID = null;
			mEntryMH = null;
			mEntryBE = null;
		}
	}
}
