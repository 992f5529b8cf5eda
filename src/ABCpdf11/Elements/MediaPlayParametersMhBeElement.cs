using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Defines standard media play parameters used for MH and BE play parameters entries.
	/// </summary>
	public class MediaPlayParametersMhBeElement : Element
	{
		/// <summary>
		/// Creates a MediaPlayParametersMhBeElement object.
		/// </summary>
#if ADVANCED
		[EditorBrowsable( EditorBrowsableState.Never )]
#endif
		public MediaPlayParametersMhBeElement() {}

		/// <summary>
		/// Creates a MediaPlayParametersMhBeElement object from the supplied parameters.
		/// </summary>
		/// <param Name="atom"> Object to build element from.</param>
		/// <param Name="host"> Host document.</param>
		public MediaPlayParametersMhBeElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.Get( -420744256 ) );
		}

		/// <summary>
		/// Creates a MediaPlayParametersMhBeElement object from the supplied indirect object.
		/// </summary>
		/// <param Name="obj">Supplies object to build MediaPlayParametersMhBeElement from.</param>
		public MediaPlayParametersMhBeElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.Get( -420744436 ) );
		}

		/// <summary>
		/// Creates a MediaPlayParametersMhBeElement from scratch.
		/// </summary>
		/// <param Name="relation">Supplies element which the new element will relate to.</param>
		/// <param Name="options">Supplies options used when creating the new element.</param>
		public MediaPlayParametersMhBeElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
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
			if (entry == "V")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			if (entry == "C")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			if (entry == "F")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			if (entry == "D")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			if (entry == "A")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			if (entry == "RC")
			{
				pdfVersion = PDFVersion.PDF10;
			}
			return pdfVersion;
		}

		/// <summary>
		/// Gets or sets data m_link.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaDurationElement mEntryD;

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
				validation.Start("V");
				var ignore_entryV = EntryV;
				validation.Start("C");
				var ignore_entryC = EntryC;
				validation.Start("F");
				var ignore_entryF = EntryF;
				validation.Start("D");
				var entryD = EntryD;
				if ( entryD != null ) entryD.Validate( validation );
				validation.Start("A");
				var ignore_entryA = EntryA;
				validation.Start("RC");
				var ignore_entryRC = EntryRC;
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
///  V Gets or sets entry value.
/// </summary>
		public Int32? EntryV { get { return GetNum( "V" ); } set { SetNum( "V", value ); } }
		/// <summary>
///  C Gets or sets entry value.
/// </summary>
		public Boolean? EntryC { get { return GetBool( "C" ); } set { SetBool( "C", value ); } }
		/// <summary>
///  F Gets or sets entry value.
/// </summary>
		public Int32? EntryF { get { return GetNum( "F" ); } set { SetNum( "F", value ); } }
		/// <summary>
///  D Gets or sets entry value.
/// </summary>
		public MediaDurationElement EntryD { get { if ( null == mEntryD ) mEntryD = GetElement<MediaDurationElement>( "D", false, null ); return mEntryD; } set { mEntryD = (MediaDurationElement)SetElement<MediaDurationElement>( "D", false, null, value ); } }
		/// <summary>
///  A Gets or sets entry value.
/// </summary>
		public Boolean? EntryA { get { return GetBool( "A" ); } set { SetBool( "A", value ); } }
		/// <summary>
///  RC Gets or sets entry value.
/// </summary>
		public Double? EntryRC { get { return GetReal( "RC" ); } set { SetReal( "RC", value ); } }		public override void ClearCache()
		{
			base.ClearCache();
			mEntryD = null;
		}
	}
}
