/*
 * Extends the form field element with the Lock and SV entries of a signature field, each a typed
 * child element that Validate expects to be held by reference. Instances default to indirect. The
 * two children are read lazily and cached until ClearCache. Validation, version lookup and
 * clearing all run the FieldElement steps first.
 */
using System;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class SignatureFieldElement : FieldElement
	{
		#region Fixed Part

		/// <summary>
		/// Cache behind EntryLock; ClearCache resets it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected SignatureFieldLockElement mEntryLock;

		/// <summary>
		/// Cache behind EntrySV; ClearCache resets it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected SignatureFieldSeedValueElement mEntrySV;

		/// <summary>
		/// Construct a SignatureField element.
		/// </summary>
		public SignatureFieldElement()
			: base()
			{
			// Signature fields start indirect; only CreationOptions.Direct in the relation
			// constructor turns this off.
			Indirect = true;
			}

		/// <summary>
		/// Construct a SignatureField element.
		/// </summary>
		/// <param name="atom">Initializing atom.</param>
		/// <param name="host">Host object.</param>
		public SignatureFieldElement( Atom atom, IndirectObject host )
			: this()
			{
			// ArgumentException is thrown when Assign rejects the atom.
			if ( !Assign( atom, host ) ) throw new ArgumentException( "Invalid Object Assignment" );
			}

		/// <summary>
		/// Construct a SignatureField element.
		/// </summary>
		/// <param name="obj">Indirect object that should contain a SignatureField element.</param>
		public SignatureFieldElement( IndirectObject obj )
			: this()
			{
			if ( !Assign( obj ) ) throw new ArgumentException( "Invalid Object Type" );
			}

		/// <summary>
		/// Construct a SignatureField element.
		/// </summary>
		/// <param name="relation">Containing element.</param>
		/// <param name="options">Direct or indirect option.</param>
		public SignatureFieldElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
			{
			// Create reads relation.Host, so relation must not be null.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
			}

		public override object Clone()
			{
			return Element.Clone<SignatureFieldElement>( this, Indirect );
			}
		#endregion

		public override PDFVersion GetEntryVersion( string entry )
			{
			var version = base.GetEntryVersion( entry );
			// Names known to FieldElement keep the base answer; Lock and SV map to PDF15.
			if ( version != PDFVersion.None ) return version;

			switch ( entry )
				{
				case "Lock": version = PDFVersion.PDF15; break;
				case "SV": version = PDFVersion.PDF15; break;
				}
			return version;
			}

		public override void Validate( Validation validation )
			{
			try
				{
				// A refused Start returns early, but finally still clears the context and calls
				// Finish.
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;

			#region Lock

				// this entry is OPTIONAL for a SignatureField annot
				validation.Start( "Lock" );
				var entryLockValue = EntryLock;
				if ( entryLockValue != null )
					{
					// A Lock held directly (null Ref) is reported but still validated, so its own
					// problems appear as well.
					if ( entryLockValue.Ref == null && ValidationContext != null ) { ValidationContext.ReportNotIndirectObject(); }
					entryLockValue.Validate( validation );
					}

			#endregion
			#region SV

				// this entry is OPTIONAL for a SignatureField annot
				validation.Start( "SV" );
				var entrySVValue = EntrySV;
				if ( entrySVValue != null )
					{
					// SV gets the same check: a direct object is reported, then validated anyway.
					if ( entrySVValue.Ref == null && ValidationContext != null ) { ValidationContext.ReportNotIndirectObject(); }
					entrySVValue.Validate( validation );
					}

			#endregion
				}
			catch ( Exception ex ) { validation.ReportException( this, ex ); }
			finally
				{
				ValidationContext = null;
				validation.Finish( this );
				}
			}
		#region Lock
		public SignatureFieldLockElement EntryLock
			{
			// Lock is fetched with true as the second argument and no factory, then cached.
			get { if ( mEntryLock == null ) mEntryLock = GetElement<SignatureFieldLockElement>( "Lock", true, null ); return mEntryLock; }
			set { mEntryLock = SetElement<SignatureFieldLockElement>( "Lock", true, null, value ); }
			}
		#endregion
		#region SV
		public SignatureFieldSeedValueElement EntrySV
			{
			// SV is read the same way as Lock and cached in mEntrySV.
			get { if ( mEntrySV == null ) mEntrySV = GetElement<SignatureFieldSeedValueElement>( "SV", true, null ); return mEntrySV; }
			set { mEntrySV = SetElement<SignatureFieldSeedValueElement>( "SV", true, null, value ); }
			}
		#endregion

		public override void ClearCache()
			{
			base.ClearCache();
			// Both child caches are reset after the base clear, so the next read rebuilds them
			// from the atom.
			mEntryLock = null;
			mEntrySV = null;
			}
		}
	}
