/*
 * Wraps a public-key crypt filter dictionary, adding the Recipients array and the EncryptMetadata
 * flag to what CryptFilterElement handles. Recipients is exposed as a list of strings that is
 * built once, kept in mEntryRecipients and dropped by ClearCache. EncryptMetadata is read and
 * written straight through the dictionary on each access. Validate extends the base checks and
 * reports a missing Recipients entry.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements {
	public class PublicKeyCryptFilterElement : CryptFilterElement {
		/// <summary>
		/// Cached list view of the Recipients entry. The EntryRecipients getter fills it, and the
		/// Validate loop uses this same object.
		/// </summary>
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		protected AtomicArrayElement<String> mEntryRecipients;

		#region Constructors
		public PublicKeyCryptFilterElement()
			: base() {
		}

		public PublicKeyCryptFilterElement( Atom atom, IndirectObject host )
			: this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( Resources.Error600 );
		}
		public PublicKeyCryptFilterElement( IndirectObject obj )
			: this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( Resources.Error600 );
		}
		/// <summary>
		/// With Default, the current Indirect setting is kept; the element is then created in the
		/// relation's host.
		/// </summary>
		public PublicKeyCryptFilterElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this() {
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}
		#endregion

		#region Clone
		public override object Clone() {
			return Clone<PublicKeyCryptFilterElement>( this, Indirect );
		}
		#endregion

		#region Required Entries
		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Recipients is required on top of the keys listed by CryptFilterElement.
			entries.AddRange( new string[] {
				Enums.Keys.Recipients
			} );
		}
		#endregion

		#region Raw Properties
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Baseline )
				return version;
			switch ( entry ) {
				// These keys get versions here only when the base class returns Baseline for them.
				case Enums.Keys.CFM:
					return PDFVersion.PDF10;
				case Enums.Keys.Recipients:
					return PDFVersion.PDF10;
				case Enums.Keys.EncryptMetadata:
					return PDFVersion.PDF10;
				default:
					break;
			}
			return PDFVersion.Baseline;
		}
		#endregion
		#region Validate
		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) )
					return;
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( Enums.Keys.Recipients );
				IList<String> recipients = EntryRecipients;
				// A missing Recipients entry is reported, and the item loop below is skipped.
				if ( recipients == null ) {
					validation.ReportMissingRequiredEntry();
				}
				if ( recipients != null ) {
					int nRecipientsCount = recipients.Count;
					try {
						// recipients came from the getter, which returns mEntryRecipients, so the
						// field is non-null here. Lending it the context lets each item read in
						// the loop report into this validation. The finally block takes the
						// context back even when a read throws.
						mEntryRecipients.ValidationContext = ValidationContext;
						for ( int n = 0; n < nRecipientsCount; n++ ) {
#pragma warning disable CS0219
							// The item is read only so that a bad entry surfaces during the read;
							// its value is not checked.
							string recipient = recipients[n];
#pragma warning restore CS0219
						}
					}
					finally {
						mEntryRecipients.ValidationContext = null;
					}
				}
				validation.Start( Enums.Keys.EncryptMetadata );
#pragma warning disable CS0219 // The variable 'encryptMetadata' is assigned but its value is never used
				bool? encryptMetadata = EntryEncryptMetadata;
#pragma warning restore CS0219 // The variable 'encryptMetadata' is assigned but its value is never used
				// no checks
			}
			catch ( Exception ex ) {
				validation.ReportException( this, ex );
			}
			finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion

		#region EntryRecipients
		public IList<String> EntryRecipients {
			get {
				if ( mEntryRecipients == null ) {
					// Built once from the Recipients key as a string array and reused until
					// ClearCache or the setter replaces it.
					mEntryRecipients = GetAtomicArrayElement<String>(
					   Enums.Keys.Recipients,
					   true,
					   AtomicTypes.Strings );
				}
				return mEntryRecipients;
			}
			set {
				// The current cached list is passed in along with the new value, and whatever
				// SetAtomicArrayElement returns becomes the cache.
				mEntryRecipients = SetAtomicArrayElement<String>(
				   Enums.Keys.Recipients,
				   AtomicTypes.Strings,
				   mEntryRecipients,
				   value );
			}
		}
		#endregion
		#region EntryEncryptMetadata
		public bool? EntryEncryptMetadata {
			get {
				return GetBool( Enums.Keys.EncryptMetadata );
			}
			set {
				SetBool( Enums.Keys.EncryptMetadata, value );
			}
		}
		#endregion

		#region Cache
		/// <summary>
		/// Clearing the field makes the next EntryRecipients read rebuild the list from the
		/// dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryRecipients = null;
		}
		#endregion
	}
}
