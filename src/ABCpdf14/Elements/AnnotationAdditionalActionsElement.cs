using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Dictionary representing action(s) that arise as a result of events happening to an annotation.
	/// </summary>
	/// <remarks>
	/// Table 8.46 of PDF 1.7 spec.
	/// </remarks>
	public class AnnotationAdditionalActionsElement : Element
	{
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public AnnotationAdditionalActionsElement()
		{
		}


		/// <summary>
		/// Initializes a new instance for an existing atom.
		/// </summary>
		/// <param name="atom">Existing atom.</param>
		/// <param name="host">The host this element will reside within.</param>
		/// <exception cref="System.ArgumentException"><paramref name="atom"/> is not of the right type.</exception>
		public AnnotationAdditionalActionsElement( Atom atom, Objects.IndirectObject host ) : this()
		{ 
			if( !Assign( atom, host ) )
				throw new System.ArgumentException( am.bkh( -420744256 ) ); 
		}


		/// <summary>
		/// Initializes a new instance for an existing PDF object.
		/// </summary>
		/// <param name="obj">An existing indirect object</param>
		/// <exception cref="System.ArgumentException">The supplied object is not of the right type.</exception>
		public AnnotationAdditionalActionsElement( Objects.IndirectObject obj ) : this()
		{ 
			if( !Assign( obj ) )
				throw new System.ArgumentException( am.bkh( -420744436 ) ); 
		}


		/// <summary>
		/// Initializes a new instance for a new PDF object, attached to a relation.
		/// </summary>
		/// <param name="relation">Any element that already belongs to the document in which the new element will be created.</param>
		/// <param name="options">Signifies whether the new element should be direct or indirect.</param>
		/// <remarks>
		/// This constructor allows new elements to be created without a direct reference to the document in which
		/// they will be used.  For instance, creating a new matrix element indirectly might look like this:
		/// <code>
		/// matrix = new MatrixElement( doc.Catalog.Root );
		/// </code>
		/// </remarks>
		public AnnotationAdditionalActionsElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if( options == CreationOptions.Indirect )
				Indirect = true;
			if( options == CreationOptions.Direct )
				Indirect = false;

			Create( relation.Host );
		}




		/// <exclude/>
		public override bool Assign( Atom atom, Objects.IndirectObject host )
		{ 
			// Any dictionary is accepted; which event keys it holds is not checked.
			return base.Assign( atom, host ) && Atom is DictAtom; 
		}


		/// <exclude/>
		public override object Clone()
		{
			return Clone<AnnotationAdditionalActionsElement>( this, Indirect );
		}




		/// <exclude/>
		#region GetEntryVersion
		public override PDFVersion GetEntryVersion( string entry )
		{
			// Ask the base first so that the version of any shared entry it knows about wins.
			PDFVersion ver = base.GetEntryVersion( entry );
			if( ver != PDFVersion.Unknown )
				return ver;

			// table 8.39 pdf 1.7 spec
			if( entry != null )
			{
				// All four single-letter keys (enter, exit, down, up) date from PDF 1.2, so they
				// are matched by character rather than by string comparison.
				if( entry.Length == 1 )
				{
					switch( entry[ 0 ] )
					{
						case 'E':
						case 'X':
						case 'D':
						case 'U':
							ver = PDFVersion.PDF12;
							break;
					}
				}
				else if( entry == am.bkh( -420743711 ) || entry == am.bkh( -420743714 ) )
					ver = PDFVersion.PDF12;

				else if( entry == am.bkh( -420743721 ) || entry == am.bkh( -420743732 ) || entry == am.bkh( -420743739 ) || entry == am.bkh( -420743886 ) )
					ver = PDFVersion.PDF15;
			}

			// Any key that is null or not listed here stays Unknown.
			return ver;
		}
		#endregion

		/// <exclude/>
		#region Validate
		public override void Validate( Validation validation )
		{ try
		{
			// make sure we should be here
			if( !validation.Start( this ) )
				return;

			// let base do its thing
			base.Validate( validation );

			// register context
			ValidationContext = validation;


			// E
			validation.Start( am.bkh( -420743893 ) );
			// Every event entry is optional, so a missing one is skipped and each present one is
			// validated as a full action.
			ActionElement entry_E = EntryE;
			if( entry_E != null )
				entry_E.Validate( validation );


			// X
			validation.Start( am.bkh( -420743901 ) );
			ActionElement entry_X = EntryX;
			if( entry_X != null )
				entry_X.Validate( validation );


			// D
			validation.Start( am.bkh( -420743909 ) );
			ActionElement entry_D = EntryD;
			if( entry_D != null )
				entry_D.Validate( validation );


			// U
			validation.Start( am.bkh( -420743917 ) );
			ActionElement entry_U = EntryU;
			if( entry_U != null )
				entry_U.Validate( validation );


			// Fo
			validation.Start( am.bkh( -420743711 ) );
			ActionElement entry_Fo = EntryFo;
			if( entry_Fo != null )
				entry_Fo.Validate( validation );


			// Bl
			validation.Start( am.bkh( -420743714 ) );
			ActionElement entry_Bl = EntryBl;
			if( entry_Bl != null )
				entry_Bl.Validate( validation );


			// PO
			validation.Start( am.bkh( -420743721 ) );
			ActionElement entry_PO = EntryPO;
			if( entry_PO != null )
				entry_PO.Validate( validation );


			// PC
			validation.Start( am.bkh( -420743732 ) );
			ActionElement entry_PC = EntryPC;
			if( entry_PC != null )
				entry_PC.Validate( validation );


			// PV
			validation.Start( am.bkh( -420743739 ) );
			ActionElement entry_PV = EntryPV;
			if( entry_PV != null )
				entry_PV.Validate( validation );


			// PI
			validation.Start( am.bkh( -420743886 ) );
			ActionElement entry_PI = EntryPI;
			if( entry_PI != null )
				entry_PI.Validate( validation );
		}
		catch( Exception e ) { validation.ReportException( this, e ); }
		finally
		{
			ValidationContext = null;
			validation.Finish( this );
		}
		}
		#endregion

		/// <exclude/>
		#region Entry_E
		/// <summary>
		/// Optional.
		/// An action to be performed when the cursor enters the annotation's active area.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryE;
		/// <summary>
		/// Optional.
		/// An action to be performed when the cursor enters the annotation's active area.
		/// </summary>
		public ActionElement EntryE
		{
			get
			{
				if( mEntryE == null )
					mEntryE = GetElement<ActionElement>( am.bkh( -420743893 ), false, ElementFactories.AutodetectFactory );
				return mEntryE;
			}
			set
			{
				// The setter caches the element it returns, so reads after a set see what was
				// actually stored.
				mEntryE = SetElement<ActionElement>( am.bkh( -420743893 ), false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion

		/// <exclude/>
		#region Entry_X
		/// <summary>
		/// Optional.
		/// An action to be performed when the cursor exits the annotation's active area.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryX;
		/// <summary>
		/// Optional.
		/// An action to be performed when the cursor exits the annotation's active area.
		/// </summary>
		public ActionElement EntryX
		{
			get
			{
				if( mEntryX == null )
					mEntryX = GetElement<ActionElement>( am.bkh( -420743901 ), false, ElementFactories.AutodetectFactory );
				return mEntryX;
			}
			set
			{
				mEntryX = SetElement<ActionElement>( am.bkh( -420743901 ), false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion

		/// <exclude/>
		#region Entry_D
		/// <summary>
		/// Optional.
		/// An action to be performed when the mouse button is pressed inside the annotation's active area.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryD;
		/// <summary>
		/// Optional.
		/// An action to be performed when the mouse button is pressed inside the annotation's active area.
		/// </summary>
		public ActionElement EntryD
		{
			get
			{
				if( mEntryD == null )
					mEntryD = GetElement<ActionElement>( am.bkh( -420743909 ), false, ElementFactories.AutodetectFactory );
				return mEntryD;
			}
			set
			{
				mEntryD = SetElement<ActionElement>( am.bkh( -420743909 ), false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion

		/// <exclude/>
		#region Entry_U
		/// <summary>
		/// Optional.
		/// An action to be performed when the mouse button is released inside the annotation's active area.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryU;
		/// <summary>
		/// Optional.
		/// An action to be performed when the mouse button is released inside the annotation's active area.
		/// </summary>
		public ActionElement EntryU
		{
			get
			{
				if( mEntryU == null )
					mEntryU = GetElement<ActionElement>( am.bkh( -420743917 ), false, ElementFactories.AutodetectFactory );
				return mEntryU;
			}
			set
			{
				mEntryU = SetElement<ActionElement>( am.bkh( -420743917 ), false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion

		/// <exclude/>
		#region Entry_Fo
		/// <summary>
		/// Optional.
		/// An action to be performed when the annotation receives the input focus.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryFo;
		/// <summary>
		/// Optional.
		/// An action to be performed when the annotation receives the input focus.
		/// </summary>
		public ActionElement EntryFo
		{
			get
			{
				if( mEntryFo == null )
					mEntryFo = GetElement<ActionElement>( am.bkh( -420743711 ), false, ElementFactories.AutodetectFactory );
				return mEntryFo;
			}
			set
			{
				mEntryFo = SetElement<ActionElement>( am.bkh( -420743711 ), false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion

		/// <exclude/>
		#region Entry_Bl
		/// <summary>
		/// Optional.
		/// An action to be performed when the annotation loses the input focus.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryBl;
		/// <summary>
		/// Optional.
		/// An action to be performed when the annotation loses the input focus.
		/// </summary>
		public ActionElement EntryBl
		{
			get
			{
				if( mEntryBl == null )
					mEntryBl = GetElement<ActionElement>( am.bkh( -420743714 ), false, ElementFactories.AutodetectFactory );
				return mEntryBl;
			}
			set
			{
				mEntryBl = SetElement<ActionElement>( am.bkh( -420743714 ), false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion

		/// <exclude/>
		#region Entry_PO
		/// <summary>
		/// Optional.
		/// An action to be performed when the page containing the annotation is opened (PDF 1.5).
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryPO;
		/// <summary>
		/// Optional.
		/// An action to be performed when the page containing the annotation is opened (PDF 1.5).
		/// </summary>
		public ActionElement EntryPO
		{
			get
			{
				if( mEntryPO == null )
					mEntryPO = GetElement<ActionElement>( am.bkh( -420743721 ), false, ElementFactories.AutodetectFactory );
				return mEntryPO;
			}
			set
			{
				mEntryPO = SetElement<ActionElement>( am.bkh( -420743721 ), false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion

		/// <exclude/>
		#region Entry_PC
		/// <summary>
		/// Optional.
		/// An action to be performed when the page containing the annotation is closed (PDF 1.5).
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryPC;
		/// <summary>
		/// Optional.
		/// An action to be performed when the page containing the annotation is closed (PDF 1.5).
		/// </summary>
		public ActionElement EntryPC
		{
			get
			{
				if( mEntryPC == null )
					mEntryPC = GetElement<ActionElement>( am.bkh( -420743732 ), false, ElementFactories.AutodetectFactory );
				return mEntryPC;
			}
			set
			{
				mEntryPC = SetElement<ActionElement>( am.bkh( -420743732 ), false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion

		/// <exclude/>
		#region Entry_PV
		/// <summary>
		/// Optional.
		/// An action to be performed when the page containing the annotation becomes visible (PDF 1.5).
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryPV;
		/// <summary>
		/// Optional.
		/// An action to be performed when the page containing the annotation becomes visible (PDF 1.5).
		/// </summary>
		public ActionElement EntryPV
		{
			get
			{
				if( mEntryPV == null )
					mEntryPV = GetElement<ActionElement>( am.bkh( -420743739 ), false, ElementFactories.AutodetectFactory );
				return mEntryPV;
			}
			set
			{
				mEntryPV = SetElement<ActionElement>( am.bkh( -420743739 ), false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion

		/// <exclude/>
		#region Entry_PI
		/// <summary>
		/// Optional.
		/// An action to be performed when the page containing the annotation becomes invisible. (PDF 1.5).
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ActionElement mEntryPI;
		/// <summary>
		/// Optional.
		/// An action to be performed when the page containing the annotation becomes invisible. (PDF 1.5).
		/// </summary>
		public ActionElement EntryPI
		{
			get
			{
				if( mEntryPI == null )
					mEntryPI = GetElement<ActionElement>( am.bkh( -420743886 ), false, ElementFactories.AutodetectFactory );
				return mEntryPI;
			}
			set
			{
				mEntryPI = SetElement<ActionElement>( am.bkh( -420743886 ), false, ElementFactories.AutodetectFactory, value );
			}
		}
		#endregion


		/// <exclude/>
		#region ClearCache
		/// <exclude/>
		public override void ClearCache()
		{
			// Reset all ten cached event actions so the next reads reload them from the underlying
			// dictionary.
			base.ClearCache();
			mEntryE = null;
			mEntryX = null;
			mEntryD = null;
			mEntryU = null;
			mEntryFo = null;
			mEntryBl = null;
			mEntryPO = null;
			mEntryPC = null;
			mEntryPV = null;
			mEntryPI = null;
		}
		#endregion
	}
}
