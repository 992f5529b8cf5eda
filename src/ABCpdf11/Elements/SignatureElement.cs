/*
 * Wraps a PDF signature dictionary, offering typed get and set properties for its entries and a
 * Validate pass that checks presence, allowed values and one array size. New instances default to
 * indirect, and Assign rejects any atom that is not a dictionary. The array and dictionary entries
 * Cert, ByteRange, Reference, Changes and Prop_Build are built lazily and cached in protected
 * fields until ClearCache resets them. Names, strings and numbers are read from the atom on each
 * access. GetEntryVersion maps each entry name to a PDFVersion value, adding PDF20Deprecated for R
 * and for two SubFilter values.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class SignatureElement : Element
	{
		#region Fixed Part

		/// <summary>
		/// Cached string list behind EntryCert. Validate walks it with the context set, and
		/// ClearCache resets it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntryCert;

		/// <summary>
		/// Cached integer list behind EntryByteRange, read from numeric atoms.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<int> mEntryByteRange;

		/// <summary>
		/// Cached array of signature reference elements. Validate has each non-null item check
		/// itself.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected ArrayElement<SignatureReferenceElement> mEntryReference;

		/// <summary>
		/// Cached integer list behind EntryChanges. Validate expects exactly three items.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<int> mEntryChanges;

		/// <summary>
		/// Prop_Build is held as a plain Element. Validate only records its reference as seen and
		/// does not check its contents.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected Element mEntryProp_Build;

		/// <summary>
		/// Construct a Signature element.
		/// </summary>
		public SignatureElement()
			: base()
			{
			// Signatures start out indirect. The relation constructor keeps this under
			// CreationOptions.Default, and only Direct turns it off.
			Indirect = true;
			}

		/// <summary>
		/// Construct a Signature element.
		/// </summary>
		/// <param name="atom">Initializing atom.</param>
		/// <param name="host">Host object.</param>
		public SignatureElement( Atom atom, IndirectObject host )
			: this()
			{
			// ArgumentException is thrown when Assign fails, which includes an atom that is not a
			// DictAtom.
			if ( !Assign( atom, host ) ) throw new ArgumentException( "Invalid Object Assignment" );
			}

		/// <summary>
		/// Construct a Signature element.
		/// </summary>
		/// <param name="obj">Indirect object that should contain a Signature element.</param>
		public SignatureElement( IndirectObject obj )
			: this()
			{
			if ( !Assign( obj ) ) throw new ArgumentException( "Invalid Object Type" );
			}

		/// <summary>
		/// Construct a Signature element.
		/// </summary>
		/// <param name="relation">Containing element.</param>
		/// <param name="options">Direct or indirect option.</param>
		public SignatureElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
			{
			// The explicit options override the indirect default. relation.Host is read, so
			// relation must not be null.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
			}

		public override bool Assign( Atom atom, IndirectObject host )
			{
			// The DictAtom test runs only after the base binding succeeds.
			return base.Assign( atom, host ) && Atom is DictAtom;
			}

		public override object Clone()
			{
			// The copy is made through the shared helper with the current Indirect setting.
			return Element.Clone<SignatureElement>( this, Indirect );
			}
		#endregion

		internal override void GetRequiredEntries( List<String> entries )
			{
			// add for this element

			base.GetRequiredEntries( entries );
			// Filter, Contents, Cert and ByteRange are appended after the base element's required
			// names.
			entries.AddRange( new String[]
				{
				"Filter",
				"Contents",
				"Cert",
				"ByteRange",
				} );
			}

		public override PDFVersion GetEntryVersion( string entry )
			{
			// Any non-None answer from the base class is returned unchanged; an unlisted name
			// returns None.
			var version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.None ) return version;

			switch ( entry )
				{
				case "Type": version = PDFVersion.PDF10; break;
				case "Filter": version = PDFVersion.PDF10; break;
				case "SubFilter":
					// SubFilter depends on the stored value. It starts at PDF13 and gains
					// PDF20Deprecated only for the two listed names, so adbe.pkcs7.detached yields
					// PDF13 | PDF20Deprecated, while any other or missing value yields PDF13
					// alone.
					version = PDFVersion.PDF13;
					var subFilter = EntrySubFilter;
					if ( subFilter != null && ( subFilter == "adbe.pkcs7.sha1" || subFilter == "adbe.pkcs7.detached" ) )
						version |= PDFVersion.PDF20Deprecated;
					break;
				case "Contents": version = PDFVersion.PDF10; break;
				case "Cert": version = PDFVersion.PDF10; break;
				case "ByteRange": version = PDFVersion.PDF10; break;
				case "Reference": version = PDFVersion.PDF15; break;
				case "Changes": version = PDFVersion.PDF10; break;
				case "Name": version = PDFVersion.PDF10; break;
				case "M": version = PDFVersion.PDF10; break;
				case "Location": version = PDFVersion.PDF10; break;
				case "Reason": version = PDFVersion.PDF10; break;
				case "ContactInfo": version = PDFVersion.PDF10; break;
				// R is always flagged deprecated together with PDF10, whatever its value.
				case "R": version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated; break;
				case "V": version = PDFVersion.PDF15; break;
				case "Prop_Build": version = PDFVersion.PDF15; break;
				case "Prop_AuthTime": version = PDFVersion.PDF15; break;
				case "Prop_AuthType": version = PDFVersion.PDF15; break;
				}
			return version;
			}

		public override void Validate( Validation validation )
			{
			try
				{
				// A refused Start returns early, but the finally block still runs, clearing the
				// context and calling Finish.
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;

			#region Type

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "Type" );
				var entryTypeValue = EntryType;
				// Type is optional, so null passes. Any other non-null name than Sig, such as
				// Signature, is reported as incorrect.
				switch ( entryTypeValue )
					{
					case "Sig":
						break;

					default:
						if ( entryTypeValue != null )
							{ validation.ReportIncorrectEntryValue( entryTypeValue ); }
						break;
					}

			#endregion
			#region Filter

				// this entry is REQUIRED for a Signature annot
				validation.Start( "Filter" );
				var entryFilterValue = EntryFilter;
				// Only presence is checked for Filter; its value is not compared against any list.
				if ( entryFilterValue == null )
					{ validation.ReportMissingRequiredEntry(); }

			#endregion
			#region SubFilter

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "SubFilter" );
				var entrySubFilterValue = EntrySubFilter;

			#endregion
			#region Contents

				// this entry is REQUIRED for a Signature annot
				validation.Start( "Contents" );
				var entryContentsValue = EntryContents;
				// Contents is likewise checked only for presence.
				if ( entryContentsValue == null )
					{ validation.ReportMissingRequiredEntry(); }

			#endregion
			#region Cert

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "Cert" );
				var entryCertValue = EntryCert;
				if ( entryCertValue != null )
					{
					try
						{
						// The context is set on the cached Cert list for the walk and cleared in
						// finally.
						mEntryCert.ValidationContext = ValidationContext;
						int entryCertValueCount = entryCertValue.Count; for ( int entryCertValueIndex = 0 ; entryCertValueIndex < entryCertValueCount ; ++entryCertValueIndex )
							{
							var entryCertValueValue = entryCertValue[ entryCertValueIndex ];
							}
						}
					finally { mEntryCert.ValidationContext = null; }
					}

			#endregion
			#region ByteRange

				// this entry is REQUIRED for a Signature annot
				validation.Start( "ByteRange" );
				// No count or value check is applied to ByteRange.
				var entryByteRangeValue = EntryByteRange;
				// A missing ByteRange is reported; a present one is only walked with the context
				// set.
				if ( entryByteRangeValue == null )
					{ validation.ReportMissingRequiredEntry(); }
				if ( entryByteRangeValue != null )
					{
					try
						{
						mEntryByteRange.ValidationContext = ValidationContext;
						int entryByteRangeValueCount = entryByteRangeValue.Count; for ( int entryByteRangeValueIndex = 0 ; entryByteRangeValueIndex < entryByteRangeValueCount ; ++entryByteRangeValueIndex )
							{
							var entryByteRangeValueValue = entryByteRangeValue[ entryByteRangeValueIndex ];
							}
						}
					finally { mEntryByteRange.ValidationContext = null; }
					}

			#endregion
			#region Reference

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "Reference" );
				var entryReferenceValue = EntryReference;
				if ( entryReferenceValue != null )
					{
					// A Independent element of this type is never permitted
					try
						{
						// The context stays on the cached reference array only while its items
						// validate, and finally clears it even if one throws.
						mEntryReference.ValidationContext = ValidationContext;
						int entryReferenceValueCount = entryReferenceValue.Count; for ( int entryReferenceValueIndex = 0 ; entryReferenceValueIndex < entryReferenceValueCount ; ++entryReferenceValueIndex )
							{
							var entryReferenceValueValue = entryReferenceValue[ entryReferenceValueIndex ];
							// Null items are skipped, and each other reference validates itself
							// against the same Validation.
							if ( entryReferenceValueValue != null ) { entryReferenceValueValue.Validate( validation ); }
							}
						}
					finally { mEntryReference.ValidationContext = null; }
					}

			#endregion
			#region Changes

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "Changes" );
				var entryChangesValue = EntryChanges;
				if ( entryChangesValue != null )
					{
					int entryChangesValueCount = entryChangesValue.Count;
					// The count is checked before the walk. For example, a two-item array reports
					// expected 3, found 2, and the walk still runs over those two items.
					if ( entryChangesValueCount != 3 ) { validation.ReportIncorrectNumberOfEntries( 3, entryChangesValueCount ); }
					try
						{
						mEntryChanges.ValidationContext = ValidationContext;
						for ( int entryChangesValueIndex = 0 ; entryChangesValueIndex < entryChangesValueCount ; ++entryChangesValueIndex )
							{
							var entryChangesValueValue = entryChangesValue[ entryChangesValueIndex ];
							}
						}
					finally { mEntryChanges.ValidationContext = null; }
					}

			#endregion
			#region Name

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "Name" );
				var entryNameValue = EntryName;

			#endregion
			#region M

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "M" );
				var entryMValue = EntryM;

			#endregion
			#region Location

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "Location" );
				var entryLocationValue = EntryLocation;

			#endregion
			#region Reason

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "Reason" );
				var entryReasonValue = EntryReason;

			#endregion
			#region ContactInfo

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "ContactInfo" );
				var entryContactInfoValue = EntryContactInfo;

			#endregion
			#region R

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "R" );
				var entryRValue = EntryR;

			#endregion
			#region V

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "V" );
				var entryVValue = EntryV;

			#endregion
			#region Prop_Build

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "Prop_Build" );
				var entryProp_BuildValue = EntryProp_Build;
				// Prop_Build is not validated as a child. When present, its Ref is passed to
				// ValidationContext.Seen, and the guard skips this if no context is set.
				if ( entryProp_BuildValue != null && ValidationContext != null ) {  ValidationContext.Seen( entryProp_BuildValue.Ref ); }

			#endregion
			#region Prop_AuthTime

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "Prop_AuthTime" );
				var entryProp_AuthTimeValue = EntryProp_AuthTime;

			#endregion
			#region Prop_AuthType

				// this entry is OPTIONAL for a Signature annot
				validation.Start( "Prop_AuthType" );
				var entryProp_AuthTypeValue = EntryProp_AuthType;
				// Only PIN, Password, Fingerprint or an absent entry pass. Any other name, such as
				// Face, is reported as an incorrect value.
				switch ( entryProp_AuthTypeValue )
					{
					case "PIN":
					case "Password":
					case "Fingerprint":
					case null:
						break;

					default:
						validation.ReportIncorrectEntryValue( entryProp_AuthTypeValue ); break;
					}

			#endregion
				}
			catch ( Exception ex ) { validation.ReportException( this, ex ); }
			finally
				{
				// Clearing the context here keeps a later direct use of the child arrays from
				// reporting into a finished validation.
				ValidationContext = null;
				validation.Finish( this );
				}
			}

		#region Type
		public string EntryType
			{
			// Type, Filter, SubFilter and Prop_AuthType are read as names. Contents, Name, M,
			// Location, Reason and ContactInfo go through GetString.
			get { return GetName( "Type" ); }
			set { SetName( "Type", value ); }
			}
		#endregion
		#region Filter
		public string EntryFilter
			{
			get { return GetName( "Filter" ); }
			set { SetName( "Filter", value ); }
			}
		#endregion
		#region SubFilter
		public string EntrySubFilter
			{
			get { return GetName( "SubFilter" ); }
			set { SetName( "SubFilter", value ); }
			}
		#endregion
		#region Contents
		public string EntryContents
			{
			get { return GetString( "Contents" ); }
			set { SetString( "Contents", value ); }
			}
		#endregion
		#region Cert
		public IList<string> EntryCert
			{
			// Cert is fetched with true as the second argument and restricted to string atoms,
			// then cached.
			get { if ( mEntryCert == null ) mEntryCert = GetAtomicArrayElement<string>( "Cert", true, AtomicTypes.Strings ); return mEntryCert; }
			set { mEntryCert = SetAtomicArrayElement<string>( "Cert", AtomicTypes.Strings, mEntryCert, value ); }
			}
		#endregion
		#region ByteRange
		public IList<int> EntryByteRange
			{
			// ByteRange is built from numeric atoms as int values and cached until ClearCache.
			get { if ( mEntryByteRange == null ) mEntryByteRange = GetAtomicArrayElement<int>( "ByteRange", false, AtomicTypes.Numbers ); return mEntryByteRange; }
			set { mEntryByteRange = SetAtomicArrayElement<int>( "ByteRange", AtomicTypes.Numbers, mEntryByteRange, value ); }
			}
		#endregion
		#region Reference
		public ArrayElement<SignatureReferenceElement> EntryReference
			{
			// Reference is built without a factory (null) and cached.
			get { if ( mEntryReference == null ) mEntryReference = GetArrayElement<SignatureReferenceElement>( "Reference", false, false, false, null ); return mEntryReference; }
			set { mEntryReference = SetArrayElement<SignatureReferenceElement>( "Reference", false, false, false, null, value ); }
			}
		#endregion
		#region Changes
		public IList<int> EntryChanges
			{
			// Changes is read the same way as ByteRange. Its three-item rule is applied only in
			// Validate, not here.
			get { if ( mEntryChanges == null ) mEntryChanges = GetAtomicArrayElement<int>( "Changes", false, AtomicTypes.Numbers ); return mEntryChanges; }
			set { mEntryChanges = SetAtomicArrayElement<int>( "Changes", AtomicTypes.Numbers, mEntryChanges, value ); }
			}
		#endregion
		#region Name
		public string EntryName
			{
			get { return GetString( "Name" ); }
			set { SetString( "Name", value ); }
			}
		#endregion
		#region M
		public string EntryM
			{
			get { return GetString( "M" ); }
			set { SetString( "M", value ); }
			}
		#endregion
		#region Location
		public string EntryLocation
			{
			get { return GetString( "Location" ); }
			set { SetString( "Location", value ); }
			}
		#endregion
		#region Reason
		public string EntryReason
			{
			get { return GetString( "Reason" ); }
			set { SetString( "Reason", value ); }
			}
		#endregion
		#region ContactInfo
		public string EntryContactInfo
			{
			get { return GetString( "ContactInfo" ); }
			set { SetString( "ContactInfo", value ); }
			}
		#endregion
		#region R
		public int? EntryR
			{
			// R, V and Prop_AuthTime are read as numbers on each access and have no cache.
			get { return GetNum( "R" ); }
			set { SetNum( "R", value ); }
			}
		#endregion
		#region V
		public int? EntryV
			{
			get { return GetNum( "V" ); }
			set { SetNum( "V", value ); }
			}
		#endregion
		#region Prop_Build
		public Element EntryProp_Build
			{
			// Prop_Build is read as a generic Element without a factory and cached.
			get { if ( mEntryProp_Build == null ) mEntryProp_Build = GetElement<Element>( "Prop_Build", false, null ); return mEntryProp_Build; }
			set { mEntryProp_Build = SetElement<Element>( "Prop_Build", false, null, value ); }
			}
		#endregion
		#region Prop_AuthTime
		public int? EntryProp_AuthTime
			{
			get { return GetNum( "Prop_AuthTime" ); }
			set { SetNum( "Prop_AuthTime", value ); }
			}
		#endregion
		#region Prop_AuthType
		public string EntryProp_AuthType
			{
			get { return GetName( "Prop_AuthType" ); }
			set { SetName( "Prop_AuthType", value ); }
			}
		#endregion

		public override void ClearCache()
			{
			base.ClearCache();
			// The five cached entries are reset so each is rebuilt from the atom on its next read.
			mEntryCert = null;
			mEntryByteRange = null;
			mEntryReference = null;
			mEntryChanges = null;
			mEntryProp_Build = null;
			}
		}
	}
