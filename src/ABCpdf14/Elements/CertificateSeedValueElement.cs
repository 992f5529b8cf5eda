using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// A seed value dictionary containing information constraining the values for certain entries in a signature field's signature dictionary.
	/// </summary>
	public class CertificateSeedValueElement: Element {
		/// <summary>
		/// Initializes a new instance of the CertificateSeedValueElement class.
		/// </summary>
		public CertificateSeedValueElement() {
		}

		/// <summary>
		/// Initializes a new instance of the CertificateSeedValueElement class using the supplied atom and host.
		/// </summary>
		/// <param name="atom">The atom to use.</param>
		/// <param name="host">The host to use.</param>
		public CertificateSeedValueElement( Atom atom, IndirectObject host ): this() {
			bool atomAssigned = Assign( atom, host );

			if ( !atomAssigned ) {
				throw new ArgumentException( Global_.GetString( TK.Global_argument_construction ) );
			}
		}

		/// <summary>
		/// Initializes a new instance of the CertificateSeedValueElement class using the supplied indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public CertificateSeedValueElement( IndirectObject obj ): this() {
			bool isAssigned = Assign( obj );

			if ( !isAssigned ) {
				throw new ArgumentException( Global_.GetString( TK.Global_argument_construction ) );
			}
		}

		/// <summary>
		/// Initializes a new instance of the CertificateSeedValueElement class using the supplied relation element and options.
		/// </summary>
		/// <param name="relation">The relation element from which to obtain a host for the new element.</param>
		/// <param name="options">The CreationOptions to use.</param>
		public CertificateSeedValueElement( Element relation, CreationOptions options = CreationOptions.Default ): this() {
			if ( options == CreationOptions.Indirect ) {
				Indirect = true;
			}

			if ( options == CreationOptions.Direct ) {
				Indirect = false;
			}

			Create( relation.Host );
		}

		/// <summary>
		/// Assigns the supplied atom and host to this CertificateSeedValueElement.
		/// </summary>
		/// <param name="atom">The atom to assign.</param>
		/// <param name="host">The atom's host.</param>
		/// <returns>true if the atom was assigned, otherwise false.</returns>
		public override bool Assign( Atom atom, IndirectObject host ) {
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones this CertificateSeedValueElement.
		/// </summary>
		/// <returns>The cloned CertificateSeedValueElement.</returns>
		public override object Clone() {
			return Element.Clone( this, Indirect );
		}

		/// <summary>
		/// The base class's required entries are kept and none is added: every entry of a
		/// certificate seed value dictionary, the four signature-policy entries among them, is
		/// optional.
		/// </summary>
		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
		}

		/// <summary>
		/// Gets the minimum version required for an element entry.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The minimum version required.</returns>
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion baseVersion = base.GetEntryVersion( entry );

			if ( baseVersion != PDFVersion.Undefined ) {
				return baseVersion;
			}

			PDFVersion vers = PDFVersion.Undefined;
			// A null entry skips the switch and returns Undefined. The switch picks a branch on
			// the name's length, and where two names share a length on the first letter, before a
			// single string comparison.
			if ( entry != null )
			switch ( entry.Length ) {
				case 7:
					switch ( entry[ 0 ] ) {
						case 'S': 
							if ( entry == "Subject" ) { vers = PDFVersion.PDF10; }
							break;
						case 'U': 
							// URLType shares length 7 with Subject and is told apart by its first
							// letter; it needs PDF 1.7 while Subject needs 1.0.
							if ( entry == "URLType" ) { vers = PDFVersion.PDF17; }
							break;

					}
					break;
				case 3:
					switch ( entry[ 0 ] ) {
						case 'O': 
							if ( entry == "OID" ) { vers = PDFVersion.PDF10; }
							break;
						case 'U': 
							if ( entry == "URL" ) { vers = PDFVersion.PDF10; }
							break;

					}
					break;
				case 4:
					if ( entry == "Type" ) { vers = PDFVersion.PDF10; }
					break;
				case 2:
					if ( entry == "Ff" ) { vers = PDFVersion.PDF10; }
					break;
				case 9:
					// SubjectDN and KeyUsage are the entries in this class that need PDF 1.7.
					if ( entry == "SubjectDN" ) { vers = PDFVersion.PDF17; }
					break;
				case 8:
					if ( entry == "KeyUsage" ) { vers = PDFVersion.PDF17; }
					break;
				case 6:
					if ( entry == "Issuer" ) { vers = PDFVersion.PDF10; }
					break;
				// These lengths must match the exact character counts of the names. Renaming an
				// entry without updating its case label makes the name return Undefined.
				case 18:
					if ( entry == "SignaturePolicyOID" ) { vers = PDFVersion.PDF10; }
					break;
				case 24:
					if ( entry == "SignaturePolicyHashValue" ) { vers = PDFVersion.PDF10; }
					break;
				case 28:
					if ( entry == "SignaturePolicyHashAlgorithm" ) { vers = PDFVersion.PDF10; }
					break;
				case 29:
					if ( entry == "SignaturePolicyCommitmentType" ) { vers = PDFVersion.PDF10; }
					break;

			}
			return vers;
		}

		/// <summary>
		/// Validates this CertificateSeedValueElement.
		/// </summary>
		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) ) {
					return;
				}

				base.Validate( validation );

				ValidationContext = validation;

				//Type
				{
					validation.Start( "Type" );
					// A missing Type is accepted; only a present name other than SVCert is reported.
					if ( EntryType != "SVCert" && EntryType != null ) {
						validation.ReportIncorrectEntryValue( EntryType );
					}
				}

				//Ff
				{
					validation.Start( "Ff" );
					int? tmpValue = EntryFf;
				}

				//Subject
				{
					validation.Start( "Subject" );
					IList<string> tmpValue = EntrySubject;
					if ( tmpValue != null ) {
						// The count is read once before the loop. Each item is read only so that a
						// failure can surface through ReportException.
						int tmpValueCount = tmpValue.Count;
						try {
							// The cached array element gets the element's context only for this
							// loop, and the finally block clears it even if reading an item
							// throws.
							mEntrySubject.ValidationContext = ValidationContext;

							for ( int c = 0; c < tmpValueCount; c++ ) {
								string tmpCurr = tmpValue[ c ];
							}
						} finally {
							mEntrySubject.ValidationContext = null;
						}
					}
				}

				//SubjectDN
				{
					validation.Start( "SubjectDN" );
					// The items are elements rather than plain strings, so each non-null item is
					// validated in turn with the same validation object.
					ArrayElement<Element> tmpValue = EntrySubjectDN;
					if ( tmpValue != null ) {
						int tmpValueCount = tmpValue.Count;
						try {
							mEntrySubjectDN.ValidationContext = ValidationContext;

							for ( int c = 0; c < tmpValueCount; c++ ) {
								Element tmpCurr = tmpValue[ c ];
								if ( tmpCurr != null ) {
									tmpCurr.Validate( validation );
								}
							}
						} finally {
							mEntrySubjectDN.ValidationContext = null;
						}
					}
				}

				//KeyUsage
				{
					validation.Start( "KeyUsage" );
					IList<string> tmpValue = EntryKeyUsage;
					if ( tmpValue != null ) {
						int tmpValueCount = tmpValue.Count;
						try {
							mEntryKeyUsage.ValidationContext = ValidationContext;

							for ( int c = 0; c < tmpValueCount; c++ ) {
								string tmpCurr = tmpValue[ c ];
							}
						} finally {
							mEntryKeyUsage.ValidationContext = null;
						}
					}
				}

				//Issuer
				{
					validation.Start( "Issuer" );
					IList<string> tmpValue = EntryIssuer;
					if ( tmpValue != null ) {
						int tmpValueCount = tmpValue.Count;
						try {
							mEntryIssuer.ValidationContext = ValidationContext;

							for ( int c = 0; c < tmpValueCount; c++ ) {
								string tmpCurr = tmpValue[ c ];
							}
						} finally {
							mEntryIssuer.ValidationContext = null;
						}
					}
				}

				//OID
				{
					validation.Start( "OID" );
					IList<string> tmpValue = EntryOID;
					if ( tmpValue != null ) {
						int tmpValueCount = tmpValue.Count;
						try {
							mEntryOID.ValidationContext = ValidationContext;

							for ( int c = 0; c < tmpValueCount; c++ ) {
								string tmpCurr = tmpValue[ c ];
							}
						} finally {
							mEntryOID.ValidationContext = null;
						}
					}
				}

				//URL
				{
					validation.Start( "URL" );
					string tmpValue = EntryURL;
				}

				//URLType
				{
					validation.Start( "URLType" );
					string tmpValue = EntryURLType;
				}

				//SignaturePolicyOID
				{
					validation.Start( "SignaturePolicyOID" );
					string tmpValue = EntrySignaturePolicyOID;
				}

				//SignaturePolicyHashValue
				{
					validation.Start( "SignaturePolicyHashValue" );
					string tmpValue = EntrySignaturePolicyHashValue;
				}

				//SignaturePolicyHashAlgorithm
				{
					validation.Start( "SignaturePolicyHashAlgorithm" );
					string tmpValue = EntrySignaturePolicyHashAlgorithm;
				}

				//SignaturePolicyCommitmentType
				{
					validation.Start( "SignaturePolicyCommitmentType" );
					IList<string> tmpValue = EntrySignaturePolicyCommitmentType;
					if ( tmpValue != null ) {
						int tmpValueCount = tmpValue.Count;
						try {
							mEntrySignaturePolicyCommitmentType.ValidationContext = ValidationContext;

							for ( int c = 0; c < tmpValueCount; c++ ) {
								string tmpCurr = tmpValue[ c ];
							}
						} finally {
							mEntrySignaturePolicyCommitmentType.ValidationContext = null;
						}
					}
				}
			} catch ( Exception ex ) {
				validation.ReportException( this, ex );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		///<summary>
		/// Gets or sets the Type entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public string EntryType {
			get { return GetName( "Type" ); }
			set { SetName( "Type", value ); }
		}
		///<summary>
		/// Gets or sets the Ff entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public int? EntryFf {
			get { return GetNum( "Ff" ); }
			set { SetNum( "Ff", value ); }
		}
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntrySubject;
		///<summary>
		/// Gets or sets the Subject entry.
		///</summary>
		///<remarks>
		/// <para>The minimum version required for the entry is 1.0.</para></remarks>
		public IList<string> EntrySubject {
			get {
				// The array element is created on first access and cached. ClearCache drops it so
				// the next read goes back to the dictionary.
				if ( mEntrySubject == null ) { mEntrySubject = GetAtomicArrayElement<string>( "Subject", false, AtomicTypes.Strings ); };
				return mEntrySubject;
			}
			// The setter stores whatever SetAtomicArrayElement returns, so the cached field always
			// matches what was just written.
			set { mEntrySubject = SetAtomicArrayElement<string>( "Subject", AtomicTypes.Strings, mEntrySubject, value ); }
		}
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<Element> mEntrySubjectDN;
		///<summary>
		/// Gets or sets the SubjectDN entry.
		///</summary>
		///<remarks>
		/// <para>The minimum version required for the entry is 1.7.</para></remarks>
		public ArrayElement<Element> EntrySubjectDN {
			get {
				// The autodetect factory field is never assigned, so it is null when passed here.
				if ( mEntrySubjectDN == null ) { mEntrySubjectDN = GetArrayElement<Element>( "SubjectDN", false, false, false, ElementFactories.AutodetectFactory ); };
				return mEntrySubjectDN;
			}
			set { mEntrySubjectDN = SetArrayElement<Element>( "SubjectDN", false, false, false, ElementFactories.AutodetectFactory, value ); }
		}
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntryKeyUsage;
		///<summary>
		/// Gets or sets the KeyUsage entry.
		///</summary>
		///<remarks>
		/// <para>The minimum version required for the entry is 1.7.</para></remarks>
		public IList<string> EntryKeyUsage {
			get {
				if ( mEntryKeyUsage == null ) { mEntryKeyUsage = GetAtomicArrayElement<string>( "KeyUsage", false, AtomicTypes.Strings ); };
				return mEntryKeyUsage;
			}
			set { mEntryKeyUsage = SetAtomicArrayElement<string>( "KeyUsage", AtomicTypes.Strings, mEntryKeyUsage, value ); }
		}
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntryIssuer;
		///<summary>
		/// Gets or sets the Issuer entry.
		///</summary>
		///<remarks>
		/// <para>The minimum version required for the entry is 1.0.</para></remarks>
		public IList<string> EntryIssuer {
			get {
				if ( mEntryIssuer == null ) { mEntryIssuer = GetAtomicArrayElement<string>( "Issuer", false, AtomicTypes.Strings ); };
				return mEntryIssuer;
			}
			set { mEntryIssuer = SetAtomicArrayElement<string>( "Issuer", AtomicTypes.Strings, mEntryIssuer, value ); }
		}
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntryOID;
		///<summary>
		/// Gets or sets the OID entry.
		///</summary>
		///<remarks>
		/// <para>The minimum version required for the entry is 1.0.</para></remarks>
		public IList<string> EntryOID {
			get {
				if ( mEntryOID == null ) { mEntryOID = GetAtomicArrayElement<string>( "OID", false, AtomicTypes.Strings ); };
				return mEntryOID;
			}
			set { mEntryOID = SetAtomicArrayElement<string>( "OID", AtomicTypes.Strings, mEntryOID, value ); }
		}
		///<summary>
		/// Gets or sets the URL entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public string EntryURL {
			get { return GetString( "URL" ); }
			set { SetString( "URL", value ); }
		}
		///<summary>
		/// Gets or sets the URLType entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.7.
		/// </remarks>
		public string EntryURLType {
			get { return GetName( "URLType" ); }
			set { SetName( "URLType", value ); }
		}
		///<summary>
		/// Gets or sets the SignaturePolicyOID entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public string EntrySignaturePolicyOID {
			get { return GetString( "SignaturePolicyOID" ); }
			set { SetString( "SignaturePolicyOID", value ); }
		}
		///<summary>
		/// Gets or sets the SignaturePolicyHashValue entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public string EntrySignaturePolicyHashValue {
			get { return GetString( "SignaturePolicyHashValue" ); }
			set { SetString( "SignaturePolicyHashValue", value ); }
		}
		///<summary>
		/// Gets or sets the SignaturePolicyHashAlgorithm entry.
		///</summary>
		/// <remarks>
		/// The minimum version required for the entry is 1.0.
		/// </remarks>
		public string EntrySignaturePolicyHashAlgorithm {
			get { return GetName( "SignaturePolicyHashAlgorithm" ); }
			set { SetName( "SignaturePolicyHashAlgorithm", value ); }
		}
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntrySignaturePolicyCommitmentType;
		///<summary>
		/// Gets or sets the SignaturePolicyCommitmentType entry.
		///</summary>
		///<remarks>
		/// <para>The minimum version required for the entry is 1.0.</para></remarks>
		public IList<string> EntrySignaturePolicyCommitmentType {
			get {
				if ( mEntrySignaturePolicyCommitmentType == null ) { mEntrySignaturePolicyCommitmentType = GetAtomicArrayElement<string>( "SignaturePolicyCommitmentType", false, AtomicTypes.Strings ); };
				return mEntrySignaturePolicyCommitmentType;
			}
			set { mEntrySignaturePolicyCommitmentType = SetAtomicArrayElement<string>( "SignaturePolicyCommitmentType", AtomicTypes.Strings, mEntrySignaturePolicyCommitmentType, value ); }
		}

		/// <summary>
		/// Clears cached data.
		/// </summary>
		/// <remarks>
		/// <para>Immediate child elements are not told to clear their cache.</para>
		/// </remarks>
		public override void ClearCache() {
			// Every lazily cached array is reset to null. Plain string and name entries have no
			// cache because they are read from the dictionary each time.
			base.ClearCache();
			mEntrySubject = null;
			mEntrySubjectDN = null;
			mEntryKeyUsage = null;
			mEntryIssuer = null;
			mEntryOID = null;
			mEntrySignaturePolicyCommitmentType = null;
		}

		private static class ElementFactories { public static Element.Factory AutodetectFactory;}
	}
}
