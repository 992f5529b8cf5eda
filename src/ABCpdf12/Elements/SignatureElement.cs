using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Delegates;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Object implementing the PDF 2.0 Signature element construct.
    /// </summary>
    public class SignatureElement : Element
    {
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SignatureElement class.  Creates an empty SignatureElement object.
		/// </summary>
		public SignatureElement() : base()
        {
			// A new signature dictionary defaults to indirect. The element constructor can still
			// force Direct.
			this.Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the SignatureElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Atom to Element conversion failed.</exception>
		/// <param name="atom">An atom from which to build the element.</param>
		/// <param name="host">An IndirectObject to host the element.</param>
		public SignatureElement( Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom cannot be bound. Assign also refuses anything that is not a
			// dictionary.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Internal.Message.CreateFromAtomFailed);
			}
		}

		/// <summary>
		/// Initializes a new instance of the SignatureElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Atom to Element conversion failed.</exception>
		/// <param name="obj">An IndirectObject from which to build the element.</param>
		public SignatureElement( IndirectObject obj) : this()
		{
			// Throws when the object cannot be wrapped as a signature.
			if (!Assign(obj))
			{
				throw new ArgumentException(Internal.Message.CreateFromObjFailed);
			}
		}

		/// <summary>
		/// Initializes a new instance of the SignatureElement class.
		/// </summary>
		/// <exception cref="System.ArgumentException">Invalid Element.</exception>
		/// <param name="relation">An Element from which to build the object.</param>
		/// <param name="options">CreationOptions controling use of indirection.</param>
		public SignatureElement( Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps the indirect setting from the parameterless constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Create runs after indirection is fixed, so a default signature is created as its own
			// object.
			Create(relation.Host);
		}
		#endregion

		/// <summary>
		///  Assigns a PDF Atom to the Element. Returns false on failure.
		/// </summary>
		/// <exception cref="System.Exception">Atom improperly formed for type.</exception>
		/// <param name="atom">An Atom from which to build the element.</param>
		/// <param name="host">The Element's underlying IndirectObject.</param>
		/// <returns>True on success, false on failure.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The dictionary check runs only after a successful base binding, and both must hold.
			return base.Assign (atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates copy of object instance.  Creates an indirect object if called from an indirect object.
		/// </summary>
		/// <returns>Clone of object as object.</returns>
		public override object Clone()
		{
			// The copy keeps this element's indirection.
			return Element.Clone<SignatureElement>(this, this.Indirect );
		}

		#region Internals
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Filter, Contents, Cert and ByteRange are appended after the base's required entries.
			base.GetRequiredEntries (entries);
			entries.AddRange( new string[]{
				"Filter",
				"Contents",
				"Cert",
				"ByteRange",
			} );
		}
		#endregion

		#region Versions

		/// <summary>
		/// Returns the required PDF Version for the given dictionary entry and value.
		/// </summary>
		/// <param name="entry">A dictionary entry.</param>
		/// <returns>Returns a PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Base knowledge takes precedence. Keys that neither level knows return default.
			if (version != default(PDFVersion)) return version;
			switch (entry)
			{
				case "Filter": version = ABCpdf12.PDFVersion.PDF10; break;
				// The baseline is 1.3. Two specific handler names also carry the PDF 2.0
				// deprecation flag, combined by bitwise OR.
				case "SubFilter": version = ABCpdf12.PDFVersion.PDF13; {
						string value = EntrySubFilter;
						// This reads the current SubFilter, so the answer depends on the stored
						// value and not only on the key.
						if (value != null && (value == "adbe.pkcs7.sha1" || value == "adbe.x509.rsa_sha1")) version |= ABCpdf12.PDFVersion.PDF20Deprecated;
					}
					break;
				case "Contents": version = ABCpdf12.PDFVersion.PDF10; break;
				case "Cert": version = ABCpdf12.PDFVersion.PDF10; break;
				case "ByteRange": version = ABCpdf12.PDFVersion.PDF10; break;
				case "Reference": version = ABCpdf12.PDFVersion.PDF15; break;
				case "Changes": version = ABCpdf12.PDFVersion.PDF10; break;
				case "Name": version = ABCpdf12.PDFVersion.PDF10; break;
				// R always carries the deprecation flag alongside its 1.0 baseline.
				case "R": version = ABCpdf12.PDFVersion.PDF10 | ABCpdf12.PDFVersion.PDF20Deprecated; break;
				case "V": version = ABCpdf12.PDFVersion.PDF15; break;
				case "Prop_Build": version = ABCpdf12.PDFVersion.PDF15; break;
				case "Prop_AuthTime": version = ABCpdf12.PDFVersion.PDF15; break;
				case "Prop_AuthType": version = ABCpdf12.PDFVersion.PDF15; break;
				case "Type": version = ABCpdf12.PDFVersion.PDF10; break;
				case "M": version = ABCpdf12.PDFVersion.PDF10; break;
				case "Location": version = ABCpdf12.PDFVersion.PDF10; break;
				case "Reason": version = ABCpdf12.PDFVersion.PDF10; break;
				case "ContactInfo": version = ABCpdf12.PDFVersion.PDF10; break;
			}
			return version;
		}
		#endregion

		#region Validation

		/// <summary>
		/// Validate the IndirectObject's properties.
		/// </summary>
		/// <param name="validation">Validation context from parent's Validation.</param>
		public override void Validate (Validation validation)
		{
			try
			{
				// A false Start returns at once. Finish in the finally block still balances it.
				if (!validation.Start(this)) return;
				base.Validate (validation);
				// The context is set after base validation and cleared in finally.
				ValidationContext = validation;
				// Type is optional. It is checked only when present and must then be Sig.
				validation.Start("Type");
				{
					string val_Type = EntryType;
					if (val_Type != "Sig" && val_Type != null) validation.ReportIncorrectEntryValue(val_Type);
				}
				validation.Start("Filter");
				string val_Filter = EntryFilter;
				// Filter is required, but any handler name is accepted.
				if (val_Filter == null) validation.ReportMissingRequiredEntry();
				validation.Start("SubFilter");
				string val_SubFilter = EntrySubFilter;
				validation.Start("Contents");
				string val_Contents = EntryContents;
				// Contents is required. Only its presence is checked, not its content.
				if (val_Contents == null) validation.ReportMissingRequiredEntry();
				validation.Start("Cert");
				IList<string> val_Cert = EntryCert;
				if (val_Cert != null)
				{
					int count = val_Cert.Count;
					try
					{
						// The getter has cached the wrapper in mEntryCert. The context is attached
						// only for the loop.
						this.mEntryCert.ValidationContext = this.ValidationContext;
						for (int i = 0 ; i < count; i++)
						{
							string obj = val_Cert[i];
						}
					}
					finally
					{
						this.mEntryCert.ValidationContext = null;
					}
				}
				validation.Start("ByteRange");
				IList<int> val_ByteRange = EntryByteRange;
				if (val_ByteRange != null)
				{
					int count = val_ByteRange.Count;
					try
					{
						// The context is attached to the cached ByteRange wrapper only while its
						// items are read.
						this.mEntryByteRange.ValidationContext = this.ValidationContext;
						for (int i = 0 ; i < count; i++)
						{
							int obj = val_ByteRange[i];
						}
					}
					finally
					{
						this.mEntryByteRange.ValidationContext = null;
					}
				}
				validation.Start("Reference");
				ArrayElement<SignatureReferenceElement> val_Reference = EntryReference;
				if (val_Reference != null)
				{
					int count = val_Reference.Count;
					try
					{
						// Each reference dictionary is validated in turn. Null slots are skipped.
						this.mEntryReference.ValidationContext = this.ValidationContext;
						for (int i = 0 ; i < count; i++)
						{
							SignatureReferenceElement obj = val_Reference[i];
							// Nested validation reuses the same context, so problems are reported
							// under this signature.
							if (obj != null) obj.Validate(validation);
						}
					}
					finally
					{
						this.mEntryReference.ValidationContext = null;
					}
				}
				validation.Start("Changes");
				IList<int> val_Changes = EntryChanges;
				if (val_Changes != null)
				{
					int count = val_Changes.Count;
					// Changes must hold exactly three integers. For example, a two-item array
					// reports an expected 3 and a found 2. Items are still read afterwards.
					if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);
					try
					{
						this.mEntryChanges.ValidationContext = this.ValidationContext;
						for (int i = 0 ; i < count; i++)
						{
							int obj = val_Changes[i];
						}
					}
					finally
					{
						this.mEntryChanges.ValidationContext = null;
					}
				}
				validation.Start("Name");
				string val_Name = EntryName;
				validation.Start("M");
				string val_M = EntryM;
				validation.Start("Location");
				string val_Location = EntryLocation;
				validation.Start("Reason");
				string val_Reason = EntryReason;
				validation.Start("ContactInfo");
				string val_ContactInfo = EntryContactInfo;
				validation.Start("R");
				int? val_R = EntryR;
				validation.Start("V");
				int? val_V = EntryV;
				validation.Start("Prop_Build");
				Element val_Prop_Build = EntryProp_Build;
				// Prop_Build is only marked as seen, which records its reference without
				// validating its content.
				if (val_Prop_Build != null && this.ValidationContext != null) this.ValidationContext.Seen(val_Prop_Build.Ref);
				validation.Start("Prop_AuthTime");
				int? val_Prop_AuthTime = EntryProp_AuthTime;
				validation.Start("Prop_AuthType");
				string val_Prop_AuthType = EntryProp_AuthType;
				// A present Prop_AuthType must be Biometric, Client or Online. Any other name is
				// reported.
				if (val_Prop_AuthType != "Biometric" && val_Prop_AuthType != "Client" && val_Prop_AuthType != "Online" && val_Prop_AuthType != null) validation.ReportIncorrectEntryValue(val_Prop_AuthType);
			}
			catch (Exception ex)
			{
				// The error is recorded against this signature, and the checks after the failing
				// entry are skipped.
				validation.ReportException (this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish (this);
			}
		}
		#endregion

		#region Dictionary Entries
		/// <summary>
		/// Gets or sets the type of PDF object that this dictionary describes. Represented by the PDF dictionary key 'Type' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element string value.</returns>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the name of the signature handler to be used to validate and process the signature field. Represented by the PDF dictionary key 'Filter' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element string value.</returns>
		public string EntryFilter
		{
			get { return GetName("Filter"); }
			set { SetName("Filter", value); }
		}

		/// <summary>
		/// Gets or sets a name that describes the encoding of the signature value and key information. This key may include additional, private-handler-dependent, encoding information. Represented by the PDF dictionary key 'SubFilter' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element string value.</returns>
		public string EntrySubFilter
		{
			get { return GetName("SubFilter"); }
			set { SetName("SubFilter", value); }
		}

		/// <summary>
		/// Gets or sets the signature value. When ByteRange is present, the bytes omitted from it make up the value of Contents. Represented by the PDF dictionary key 'Contents' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element string value.</returns>
		public string EntryContents
		{
			get { return GetString("Contents"); }
			set { SetString("Contents", value); }
		}

		/// <summary>
		/// Gets or sets an array of byte strings representing a chain of X.509v3 certificates. Public-key signature verification functions use this data. Represented by the PDF dictionary key 'Cert' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element IList of string.</returns>
		public IList<string> EntryCert
		{
			// Cert is cached like the other arrays and dropped by ClearCache.
			get { return this.mEntryCert ?? ( this.mEntryCert = GetAtomicArrayElement<string>("Cert", true, AtomicTypes.Strings )); }
			set { this.mEntryCert = SetAtomicArrayElement<string>("Cert", AtomicTypes.Strings, this.mEntryCert, value); }
		}

		/// <summary>
		/// Gets or sets an array of pairs of integers representing the bytes in the document amongst which the actual encoded signature appears in the document. Represented by the PDF dictionary key 'ByteRange' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element IList of int.</returns>
		public IList<int> EntryByteRange
		{
			// ByteRange is read as numbers and cached until ClearCache.
			get { return this.mEntryByteRange ?? ( this.mEntryByteRange = GetAtomicArrayElement<int>("ByteRange", false, AtomicTypes.Numbers )); }
			set { this.mEntryByteRange = SetAtomicArrayElement<int>("ByteRange", AtomicTypes.Numbers, this.mEntryByteRange, value); }
		}

		/// <summary>
		/// Gets or sets an array of signature reference dictionaries. Represented by the PDF dictionary key 'Reference' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element array.</returns>
		public ArrayElement<SignatureReferenceElement> EntryReference
		{
			// No factory is passed, so items are built as SignatureReferenceElement directly.
			get { return this.mEntryReference ?? ( this.mEntryReference = GetArrayElement<SignatureReferenceElement>("Reference", false, false, false, null )); }
			set { this.mEntryReference = SetArrayElement<SignatureReferenceElement>("Reference", false, false, false, null, value ); }
		}

		/// <summary>
		/// Gets or sets an array that shall specify the changes to the underlying document that were made after the signature was applied. Represented by the PDF dictionary key 'Changes' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element IList of int.</returns>
		public IList<int> EntryChanges
		{
			// Changes uses the same cached array pattern. Its length is checked only in Validate.
			get { return this.mEntryChanges ?? ( this.mEntryChanges = GetAtomicArrayElement<int>("Changes", false, AtomicTypes.Numbers )); }
			set { this.mEntryChanges = SetAtomicArrayElement<int>("Changes", AtomicTypes.Numbers, this.mEntryChanges, value); }
		}

		/// <summary>
		/// Gets or sets the name of the person or authority signing the document. This value should be used only when it is not possible to extract the name from the signature. Represented by the PDF dictionary key 'Name' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element string value.</returns>
		public string EntryName
		{
			get { return GetString("Name"); }
			set { SetString("Name", value); }
		}

		/// <summary>
		/// Gets or sets the time of signing. Depending on the signature handler, this entry can also be used to record the creation time of the signature dictionary. Represented by the PDF dictionary key 'M' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element string value.</returns>
		public string EntryM
		{
			get { return GetString("M"); }
			set { SetString("M", value); }
		}

		/// <summary>
		/// Gets or sets the CPU host name or physical location of the signing. Represented by the PDF dictionary key 'Location' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element string value.</returns>
		public string EntryLocation
		{
			get { return GetString("Location"); }
			set { SetString("Location", value); }
		}

		/// <summary>
		/// Gets or sets the reason for the signing, such as (I agree...). Represented by the PDF dictionary key 'Reason' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element string value.</returns>
		public string EntryReason
		{
			get { return GetString("Reason"); }
			set { SetString("Reason", value); }
		}

		/// <summary>
		/// Gets or sets an information provided by the signer to enable a recipient to contact the signer to verify the signature. Represented by the PDF dictionary key 'ContactInfo' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element string value.</returns>
		public string EntryContactInfo
		{
			get { return GetString("ContactInfo"); }
			set { SetString("ContactInfo", value); }
		}

		/// <summary>
		/// Gets or sets the version of the signature handler that was used to create the signature. Represented by the PDF dictionary key 'R' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element int? value.</returns>
		public int? EntryR
		{
			get { return GetNum("R"); }
			set { SetNum("R", value); }
		}

		/// <summary>
		/// Gets or sets the version of the signature dictionary format. Represented by the PDF dictionary key 'V' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element int? value.</returns>
		public int? EntryV
		{
			get { return GetNum("V"); }
			set { SetNum("V", value); }
		}

		/// <summary>
		/// Gets or sets the signing dictionary to be used when verifying signatures; the handler is free to use another dictionary instead. Represented by the PDF dictionary key 'Prop_Build' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>The object referenced by the item.</returns>
		public Element EntryProp_Build
		{
			// Prop_Build is held as a plain Element, and any dictionary type is accepted.
			get { return this.mEntryProp_Build ?? ( this.mEntryProp_Build = GetElement<Element>("Prop_Build", false )); }
			set { this.mEntryProp_Build = SetElement<Element>("Prop_Build", false, null, value); }
		}

		/// <summary>
		/// Gets or sets the time of signing, in seconds, from midnight January 1, 1970. This time should be considered an upper bound; the actual signing time could be considerably earlier. Represented by the PDF dictionary key 'Prop_AuthTime' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element int? value.</returns>
		public int? EntryProp_AuthTime
		{
			get { return GetNum("Prop_AuthTime"); }
			set { SetNum("Prop_AuthTime", value); }
		}

		/// <summary>
		/// Gets or sets the nature of the signer's authentication during the signing event. Represented by the PDF dictionary key 'Prop_AuthType' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element string value.</returns>
		public string EntryProp_AuthType
		{
			get { return GetName("Prop_AuthType"); }
			set { SetName("Prop_AuthType", value); }
		}
		#endregion

		#region Indirect Cache Clearance
		/// <summary>
		/// Clears indirect objects cached by this element.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache ();
			// Every cached wrapper is dropped so the getters reflect the current dictionary.
			this.mEntryCert = null;
			this.mEntryByteRange = null;
			this.mEntryReference = null;
			this.mEntryChanges = null;
			this.mEntryProp_Build = null;
		}
		#endregion

		#region Dictionary Objects

		/// <summary>
		/// Gets or sets an array of byte strings representing a chain of X.509v3 certificates. Public-key signature verification functions use this data. Represented by the PDF dictionary key 'Cert' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element IList of string.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryCert;

		/// <summary>
		/// Gets or sets an array of pairs of integers representing the bytes in the document amongst which the actual encoded signature appears in the document. Represented by the PDF dictionary key 'ByteRange' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element IList of int.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryByteRange;

		/// <summary>
		/// Gets or sets an array of signature reference dictionaries. Represented by the PDF dictionary key 'Reference' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element array.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<SignatureReferenceElement> mEntryReference;

		/// <summary>
		/// Gets or sets an array that shall specify the changes to the underlying document that were made after the signature was applied. Represented by the PDF dictionary key 'Changes' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>Element IList of int.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryChanges;

		/// <summary>
		/// Gets or sets the signing dictionary to be used when verifying signatures; the handler is free to use another dictionary instead. Represented by the PDF dictionary key 'Prop_Build' in the PDF standard.
		/// </summary>
		/// <exception cref="InvalidOperationException">Indirectly attempting to add an Element to a non-Container.</exception>
		/// <returns>The object referenced by the item.</returns>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryProp_Build;
		#endregion
	}
}
