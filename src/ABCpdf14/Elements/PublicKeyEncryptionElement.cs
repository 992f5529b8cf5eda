/*
 * Wraps a public-key encryption dictionary, adding the Recipients string array and the integer P
 * entry to what EncryptionElement handles. Recipients is built once into mEntryRecipients and
 * reused until ClearCache or the setter replaces it. P is read and written through the dictionary
 * on every access. Validate extends the base checks: it reads each recipient when the array exists
 * and reports a missing P.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements {
	public class PublicKeyEncryptionElement : EncryptionElement {
		/// <summary>
		/// Cached list view of Recipients, shared by the getter, the setter and the Validate loop.
		/// </summary>
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		protected AtomicArrayElement<String> mEntryRecipients;

		#region Constructors
		public PublicKeyEncryptionElement()
			: base() {
		}

		public PublicKeyEncryptionElement( Atom atom, IndirectObject host )
			: this() {
			if ( !Assign( atom, host ) )
				throw new ArgumentException( Resources.Error600 );
		}
		public PublicKeyEncryptionElement( IndirectObject obj )
			: this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( Resources.Error600 );
		}
		public PublicKeyEncryptionElement( Element relation, CreationOptions options = CreationOptions.Default )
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
			return Clone<PublicKeyEncryptionElement>( this, Indirect );
		}
		#endregion

		#region Required Entries
		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Both Recipients and P are added to the base list of required keys.
			entries.AddRange( new string[] {
				Enums.Keys.Recipients,
				Enums.Keys.P
			} );
		}
		#endregion

		#region Raw Properties
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Baseline )
				return version;
			switch ( entry ) {
				// Recipients maps to PDF 1.3 and P to PDF 1.0, unless the base class already
				// returns a version for the key.
				case Enums.Keys.Recipients:
					return PDFVersion.PDF13;
				case Enums.Keys.P:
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
				// An absent Recipients array is not reported here. Its items are read only when it
				// exists.
				if ( recipients != null ) {
					int nRecipientsCount = recipients.Count;
					try {
						// The getter returned mEntryRecipients itself, so the field is set here.
						// The context is lent only for the loop and removed in finally, even if a
						// read throws.
						mEntryRecipients.ValidationContext = ValidationContext;
						for ( int n = 0; n < nRecipientsCount; n++ ) {
#pragma warning disable CS0219
							string recipient = recipients[n];
#pragma warning restore CS0219
						}
					}
					finally {
						mEntryRecipients.ValidationContext = null;
					}
				}
				validation.Start( Enums.Keys.P );
				int? p = EntryP;
				// P is the only entry whose absence this method reports; its value is not
				// range-checked.
				if ( p == null ) {
					validation.ReportMissingRequiredEntry();
				}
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
					// The second argument is false here, while the crypt filter element passes
					// true for the same key.
					mEntryRecipients = GetAtomicArrayElement<String>(
					   Enums.Keys.Recipients,
					   false,
					   AtomicTypes.Strings );
				}
				return mEntryRecipients;
			}
			set {
				mEntryRecipients = SetAtomicArrayElement<String>(
				   Enums.Keys.Recipients,
				   AtomicTypes.Strings,
				   mEntryRecipients,
				   value );
			}
		}
		#endregion
		#region EntryP
		public int? EntryP {
			get {
				return GetNum( Enums.Keys.P );
			}
			set {
				SetNum( Enums.Keys.P, value );
			}
		}
		#endregion

		#region Cache
		public override void ClearCache() {
			base.ClearCache();
			mEntryRecipients = null;
		}
		#endregion
	}
}
