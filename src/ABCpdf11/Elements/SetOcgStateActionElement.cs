/*
 * Wraps a PDF set-OCG-state action, giving typed access to its State array and PreserveRB flag and
 * checking them during validation. The State array is read lazily through EntryState and cached in
 * mEntryState. Validate borrows that cached array to carry the validation context while each item
 * validates itself. ClearCache drops the cached array so the next read goes back to the underlying
 * atom.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Unlike the shading and signature elements below, it does not override Assign, so it takes
	/// whatever atoms the base action accepts.
	/// </summary>
	public class SetOcgStateActionElement : ActionElement
	{
		#region Fixed Part

		/// <summary>
		/// Cache behind EntryState: null until the first get or set, and reset by ClearCache.
		/// Validate sets its ValidationContext directly, which works because reading EntryState
		/// fills this field just before.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ArrayElement<Element> mEntryState;

		/// <summary>
		/// Construct a SetOcgStateAction element.
		/// </summary>
		public SetOcgStateActionElement()
			: base()
			{
			}

		/// <summary>
		/// Construct a SetOcgStateAction element.
		/// </summary>
		/// <param name="atom">Initializing atom.</param>
		/// <param name="host">Host object.</param>
		public SetOcgStateActionElement( Atom atom, IndirectObject host )
			: this()
			{
			// Assign decides whether the atom fits, and a false result ends construction with
			// ArgumentException instead of returning an unbound element.
			if ( !Assign( atom, host ) ) throw new ArgumentException( "Invalid Object Assignment" );
			}

		/// <summary>
		/// Construct a SetOcgStateAction element.
		/// </summary>
		/// <param name="obj">Indirect object that should contain a SetOcgStateAction element.</param>
		public SetOcgStateActionElement( IndirectObject obj )
			: this()
			{
			if ( !Assign( obj ) ) throw new ArgumentException( "Invalid Object Type" );
			}

		/// <summary>
		/// Construct a SetOcgStateAction element.
		/// </summary>
		/// <param name="relation">Containing element.</param>
		/// <param name="options">Direct or indirect option.</param>
		public SetOcgStateActionElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
			{
			// Only the explicit Indirect and Direct options change the flag; Default keeps what
			// the parameterless constructor set. relation must not be null, since its Host is
			// read.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
			}

		public override object Clone()
			{
			// The current Indirect setting is handed to the shared clone helper along with this
			// element.
			return Element.Clone<SetOcgStateActionElement>( this, Indirect );
			}
		#endregion

		internal override void GetRequiredEntries( List<String> entries )
			{
			// add for this element

			base.GetRequiredEntries( entries );
			// Base entries come first, and S and State are appended after them.
			entries.AddRange( new String[]
				{
				"S",
				"State",
				} );
			}

		public override PDFVersion GetEntryVersion( string entry )
			{
			// A non-None answer from the base class wins. Only names the base does not know reach
			// the switch, and a name not listed there returns None.
			var version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.None ) return version;

			switch ( entry )
				{
				case "S": version = PDFVersion.PDF10; break;
				case "PreserveRB": version = PDFVersion.PDF10; break;
				case "State": version = PDFVersion.PDF10; break;
				}
			return version;
			}

		public override void Validate( Validation validation )
			{
			try
				{
				// When Start refuses this element, the early return still runs the finally block,
				// so ValidationContext is cleared and Finish is called on every path.
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				// This is set after base validation so the State array below can copy it.
				ValidationContext = validation;

			#region S

				// this entry is REQUIRED for a SetOcgStateAction annot
				validation.Start( "S" );
				var entrySValue = EntryS;
				if ( entrySValue == null )
					{ validation.ReportMissingRequiredEntry(); }
				// A missing S was already reported above, so the null case passes silently. Only a
				// non-null value other than SetOCGState, such as Launch, gets an incorrect-value
				// report.
				switch ( entrySValue )
					{
					case "SetOCGState":
					case null:
						break;

					default:
						validation.ReportIncorrectEntryValue( entrySValue ); break;
					}

			#endregion
			#region State

				// this entry is REQUIRED for a SetOcgStateAction annot
				validation.Start( "State" );
				var entryStateValue = EntryState;
				if ( entryStateValue == null )
					{ validation.ReportMissingRequiredEntry(); }
				if ( entryStateValue != null )
					{
					// A Independent element of this type is never permitted
					try
						{
						// mEntryState is the array EntryState just cached. The finally block
						// restores null even if an item throws.
						mEntryState.ValidationContext = ValidationContext;
						int entryStateValueCount = entryStateValue.Count; for ( int entryStateValueIndex = 0 ; entryStateValueIndex < entryStateValueCount ; ++entryStateValueIndex )
							{
							var entryStateValueValue = entryStateValue[ entryStateValueIndex ];
							// Null items are skipped rather than reported, and every other item
							// validates itself against the same Validation.
							if ( entryStateValueValue != null ) { entryStateValueValue.Validate( validation ); }
							}
						}
					finally { mEntryState.ValidationContext = null; }
					}

			#endregion
			#region PreserveRB

				// this entry is OPTIONAL for a SetOcgStateAction annot
				validation.Start( "PreserveRB" );
				var entryPreserveRBValue = EntryPreserveRB;

			#endregion
				}
			catch ( Exception ex ) { validation.ReportException( this, ex ); }
			finally
				{
				ValidationContext = null;
				validation.Finish( this );
				}
			}

		#region State
		public ArrayElement<Element> EntryState
			{
			// The first get builds the array from the State entry using
			// ElementFactories.AutodetectFactory. Later gets return the cached array.
			get { if ( mEntryState == null ) mEntryState = GetArrayElement<Element>( "State", false, false, false, ElementFactories.AutodetectFactory ); return mEntryState; }
			// The setter stores what SetArrayElement returns, so the cache matches the entry just
			// written.
			set { mEntryState = SetArrayElement<Element>( "State", false, false, false, ElementFactories.AutodetectFactory, value ); }
			}
		#endregion
		#region PreserveRB
		public bool? EntryPreserveRB
			{
			// Boolean entries are not cached, so each get reads PreserveRB again and ClearCache
			// has nothing to reset for it.
			get { return GetBool( "PreserveRB" ); }
			set { SetBool( "PreserveRB", value ); }
			}
		#endregion

		public override void ClearCache()
			{
			base.ClearCache();
			// Dropping the cached array makes the next EntryState read rebuild it from the current
			// atom.
			mEntryState = null;
			}
		}
	}
