/*
 * Represents a PDF signature field: it reads and writes the field's signature dictionary entries,
 * signs it with a certificate, and checks an existing signature. Sign configures the per-field
 * CryptographicMessageSigner, writes the signer name and time into the dictionary, and stores a
 * SignatureHelper built from the signer. Validate runs a SignatureValidator over a DocAdapter and
 * caches the outcome in the Is* flags, which reflect only the most recent call. DocAdapter exposes
 * the owning Doc through IAbstractDoc, including FindSignatureHelper, which returns the helper of
 * the signature found among the form fields.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;
using static WebAlvetor.ABCpdf14.Internal.X509;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf10.Objects
{
	[CategoryAttribute("Component"), DescriptionAttribute("A digital Signature Field.")]
	public partial class Signature : Field, IEquatable<Signature>
	{
		#region constructors
		internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects, Field parent) : base(inIndirectObject, objects, parent) { }
		#endregion

		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two Signatures are the same.")]
		public bool Equals(Signature other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// Null until a Sign call completes; DocAdapter.FindSignatureHelper hands it out together
		/// with the field ID.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SignatureHelper SignatureHelper = null;
		/// <summary>
		/// Configured and initialised by Sign; its SigningTime also backs the internal SigningTime
		/// property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();
		/// <summary>
		/// The four status flags cache the last Validate result; before any call IsModified reads
		/// true, IsTrusted and IsTimeValid false, and IsSecure true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mbModified = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mbTrusted = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mbTimeValid = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mbSecure = true;
		/// <summary>
		/// Stays null until Validate copies the validator's digest algorithm.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Oid moAlgorithm = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Uri mTimestampServiceUrl = null;
		/// <summary>
		/// Validate passes this to the validator as a boolean: EntireChainTrust gives true,
		/// CertificateSignatureOnly gives false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ValidationPolicyType mValidationPolicyType = ValidationPolicyType.EntireChainTrust;

		[CategoryAttribute("Settings"), DescriptionAttribute("The validation policy type for certificates.")]
		public enum ValidationPolicyType
		{
			[CategoryAttribute("Settings"), DescriptionAttribute("Chain must have a trusted root.")]
			EntireChainTrust = 0,
			[CategoryAttribute("Settings"), DescriptionAttribute("Certificate(s) must have been signed with specified public keys.")]
			CertificateSignatureOnly = 1
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal DateTime
		SigningTime
		{
			// Returns DateTime.MinValue only if CMSSigner has been set to null.
			get { return CMSSigner == null ? DateTime.MinValue : CMSSigner.SigningTime; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal String
		Filter
		{
			// Stored in the field's own dictionary; SubFilter is also passed to the validator and
			// to X509.GetCertificates.
			get { return this.GetInfo("/Filter"); }
			set { this.SetInfo("/Filter", value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal String
		SubFilter
		{
			get { return this.GetInfo("/SubFilter"); }
			set { this.SetInfo("/SubFilter", value); }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The location of the signing.")]
		public String
		Location
		{
			get { return this.GetInfo("/Location"); }
			set { this.SetInfo("/Location", value); }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The reason for signing.")]
		public String
		Reason
		{
			get { return this.GetInfo("/Reason"); }
			set { this.SetInfo("/Reason", value); }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The name of the person signing.")]
		public String
		Signer
		{
			// Sign overwrites this with the name the signer reports.
			get { return this.GetInfo("/Name"); }
			set { this.SetInfo("/Name", value); }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The validation policy for certificates.")]
		public ValidationPolicyType ValidationPolicy
		{
			get { return mValidationPolicyType; }
			set { mValidationPolicyType = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The URL to a timestamping service.")]
		public Uri
		TimestampServiceUrl
		{
			// Copied into CMSSigner only when Sign runs, so it must be set before signing to take
			// effect.
			get { return mTimestampServiceUrl; }
			set { mTimestampServiceUrl = value; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The time of signing in UTC format.")]
		public DateTime
		SigningUtcTime
		{
			get
			{
				// A default date counts as absent, so a missing /M entry throws rather than
				// returning DateTime.MinValue.
				DateTime dt = this.GetInfoDate("/M");
				if (dt == default(DateTime))
					throw PDFException.Create("Signing time was not present in signature.");
				// The stored value is marked as UTC without conversion.
				return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
			}
			set
			{
				// An Unspecified kind is treated as UTC; Local and Utc values are passed through
				// unchanged.
				this.SetInfoDate("/M", value.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : value);
			}
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("True if the PDF was modified after signing.")]
		public bool
		IsModified
		{
			get { return mbModified; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("True if the signature's certificate is trusted according to ValidationPolicy.")]
		public bool
		IsTrusted
		{
			get { return mbTrusted; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("True if the signature's certificate was time-valid when the document was signed.")]
		public bool
		IsTimeValid
		{
			get { return mbTimeValid; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("True if the signature and document look well formed and well applied.")]
		public bool
		IsSecure
		{
			get { return mbSecure; }
		}
		[CategoryAttribute("Settings"), DescriptionAttribute("The type of hash algorithm used in the signature.")]
		public Oid
		Algorithm
		{
			get { return moAlgorithm; }
		}
	
		[CategoryAttribute("Settings"), DescriptionAttribute("Check and validate the status of this signature.")]
		public bool
		Validate()
		{
			// The flags are reset first, so a missing Doc or a throwing validator leaves the
			// pessimistic state: with no Doc, IsModified stays true and the method returns false.
			mbModified = true;
			mbTrusted = false;
			mbTimeValid = false;
			mbSecure = true;
			moAlgorithm = null;
				
			Doc doc = Doc;
			if (doc != null)
			{
				try
				{
					DateTime date = GetInfoDate("/M");
					// The validator works on a fresh adapter for this field's ID, using its
					// SubFilter and its /M date (which may be default).
					SignatureValidator validator = new SignatureValidator(Signature.GetSignatureDoc(doc), ID, SubFilter, date);
					validator.ChainValidationPolicy = mValidationPolicyType == ValidationPolicyType.EntireChainTrust;
					validator.Validate(true);
					mbModified = validator.IsModified;
					// Without a signing date, trust and time validity stay false, so the overall
					// result is false even for an unmodified document.
					if (date != default(DateTime))
					{
						mbTrusted = validator.IsTrusted;
						mbTimeValid = validator.IsTimeValid;
					}
					moAlgorithm = validator.DigestAlgorithm;
					mbSecure = !validator.IsUnsecure;
				}
				catch (PDFException) { throw; }
				catch (Exception x) { throw PDFException.Transcode(x, false); }
			}
			// True only when all four checks pass, e.g. unmodified, trusted and time-valid but
			// marked unsecure gives false.
			return IsModified == false && IsTrusted == true && IsTimeValid == true && IsSecure == true;
		}

		internal static IAbstractDoc
		GetSignatureDoc(Doc doc)
		{
			// Each call builds a new adapter; nothing is cached between calls.
			return new DocAdapter(doc);
		}
		internal static IAbstractDoc
		GetSignatureDoc(Doc doc, ManagedResourceManager.InvokeDelegate conformer)
		{
			// The conformer is stored as getXta and used only by GetDataInternal.
			return new DocAdapter(doc) { getXta = conformer };
		}
		/// <summary>
		/// Forwards IAbstractDoc calls to the wrapped Doc; native calls are wrapped in
		/// XUtils.KeepAlive with mDoc so the Doc stays reachable until the result is returned.
		/// </summary>
		private sealed class DocAdapter : IAbstractDoc
		{
			public DocAdapter(Doc o)
			{
				mDoc = o;
			}
			private Doc mDoc;

			public int
			Root
			{
				get { return mDoc.Root; }
			}

			public CertificateCache
			CertificatesFromUser
			{
				// This is the same cache that the Validate overloads fill, so certificates
				// supplied there are visible to validation.
				get { return mDoc.mCertCache; }
			}
			public int
			AddObject(string type)
			{
				return mDoc.AddObject(type);
			}
			public string
			GetInfo(int id, string key)
			{
				return mDoc.GetInfo(id, key);
			}
			public int
			GetInfoInt(int id, string key)
			{
				return mDoc.GetInfoInt(id, key);
			}
			public long
			GetInfoInt64(int id, string key)
			{
				return mDoc.GetInfoInt64(id, key);
			}
			public void
			SetInfo(int id, string key, string value)
			{
				mDoc.SetInfo(id, key, value);
			}
			public void
			SetInfo(int id, string key, int value)
			{
				mDoc.SetInfo(id, key, value);
			}
			public NMem
			GetDataInternal(int[] path, out long dataLength)
			{
				// getXta is null unless the adapter came from the two-argument GetSignatureDoc.
				return XUtils.KeepAlive(mDoc, XUtils.GetData(mDoc.mDoc, getXta, path, out dataLength));
			}
			public ManagedResourceManager.InvokeDelegate getXta = null;
			public byte[]
			ConvertTextToDataInternal(int textObjectIndex, int pageIndex, string text, bool forMeasuring, bool isVertical, bool forCss)
			{
				return XUtils.KeepAlive(mDoc, XUtils.ConvertTextToData(mDoc.mDoc, textObjectIndex, pageIndex, text, forMeasuring, isVertical, forCss));
			}
			public byte[]
			ConvertTextToDataInternal(int textObjectIndex, int pageIndex, byte[] text, bool forMeasuring, bool isVertical, bool forCss)
			{
				return XUtils.KeepAlive(mDoc, XUtils.ConvertTextToData(mDoc.mDoc, textObjectIndex, pageIndex, text, forMeasuring, isVertical, forCss));
			}
			public IntPtr
			GetUnderlyingStreamData(long objMapEntry, int decodeOffset)
			{
				return XUtils.KeepAlive(mDoc, XUtils.GetUnderlyingStreamData(mDoc.mDoc, objMapEntry, decodeOffset));
			}
			public long
			GetRevisionEOF(int revision)
			{
				// Keeps the ObjectSoup, which owns the native revision data, alive rather than the
				// Doc.
				return XUtils.KeepAlive(mDoc.ObjectSoup, mDoc.ObjectSoup.mSoup.GetRevisionEOF(revision));
			}
			public int
			FindSignatureHelper(out SignatureHelper helper)
			{
				// Returns that signature's ID and helper, or 0 and null when there is none; the
				// helper is also null if that field was never signed.
				Signature signature = FindFirstSignature(mDoc.Form.Fields);
				if (signature != null)
				{
					helper = signature.SignatureHelper;
					return signature.ID;
				}
				helper = null;
				return 0;
			}
			public int
			AddStreamObject(byte[] data)
			{
				// The stream is added to the document's soup at once; without force, Flate
				// compression may leave the data stored uncompressed.
				StreamObject add = new StreamObject(mDoc.ObjectSoup, data);
				add.CompressFlate();
				return add.ID;
			}
			public byte[]
			GetStreamObjectData(int objectID)
			{
				// Returns null when the ID does not refer to a stream object.
				StreamObject o = mDoc.ObjectSoup[objectID] as StreamObject;
				if (o == null)
					return null;

				using (var d = o.GetStreamRawData(true))
				{
					if (d == null)
						throw PDFException.Create("Points to malformed object: " + objectID + ".");
					// A byte array is sized by int, so data larger than Int32.MaxValue bytes
					// cannot be copied.
					if (d.Size > Int32.MaxValue)
						throw PDFException.Create("Object is too large to load " + objectID + ".");
					byte[] result = new byte[d.Size];
					// The raw native data is copied into a managed array before the using block
					// disposes it.
					SafeUtils.Marshal_Copy(d.Data, result, 0, (int)d.Size);
					return result;
				}
			}
			public void
			SetVersion(int obj, int v)
			{
				IndirectObject o = mDoc.ObjectSoup[obj];
				// The version is only ever raised: for v = 17 it becomes 7, so an object at 4
				// moves to 7 and one at 9 stays at 9.
				v -= 10;
				if (o.Version < v) o.Version = v;
			}
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("Check and validate the status of this signature.")]
		public bool
		Validate(System.Collections.IEnumerable certificates)
		{
			// Certificates go into the document's cache before validation and stay there for later
			// calls; a null list or missing Doc skips straight to Validate.
			if (certificates != null)
			{
				Doc doc = Doc;
				if (doc != null)
				{

					Exception e;
					doc.mCertCache.AddOrImportRange(certificates, out e);
					// The exception reported by the import is rethrown here, before any validation
					// runs.
					if (e != null)
						throw e;
				}
			}
			return this.Validate();
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("Check and validate the status of this signature.")]
		public bool
		Validate(string[] certificatePaths)
		{
			if (certificatePaths != null)
			{
				Doc doc = Doc;
				// Paths are imported without an error check at this level.
				if (doc != null) doc.mCertCache.ImportRange(certificatePaths);
			}
			return this.Validate();
		}

		#region signature operators

		[CategoryAttribute("Operation"), DescriptionAttribute("Return binary X509 certificate(s) data.")]
		public IEnumerable<byte[]> GetCertificates(out int outCount)
		{
			// The certificates are read through a fresh adapter using this field's ID and
			// SubFilter, and outCount receives their number.
			return X509.GetCertificates( Signature.GetSignatureDoc(base.Doc) , ID , SubFilter , out outCount);
		}

		[CategoryAttribute("Operation"), DescriptionAttribute("Return binary X509 certificate(s) data.")]
		public IEnumerable<byte[]> GetCertificates()
		{
			int trash;
			return this.GetCertificates(out trash);
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key and password.")]
		public void Sign(
			String path,
			String password)
		{
			// Checking first turns a missing file into a PDFException before any stream is opened.
			if (!File.Exists(path))
				throw PDFException.Create("Key file not found.");
			using (FileStream stream = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read))
				this.Sign(stream, password);
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key and password.")]
		public void Sign(
			byte[] data,
			String password)
		{
			// The array is wrapped, not parsed here; the stream overload does the loading.
			using (MemoryStream stream = new MemoryStream(data))
				this.Sign(stream, password);
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key and password.")]
		public void Sign(
			Stream stream,
			String password)
		{
			this.Sign(stream, password, null);
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		/// <param name="stream">
		/// The stream containing the certificate.
		/// </param>
		/// <param name="password">
		/// The password for the certificate.
		/// </param>
		/// <param name="oid">
		/// The <see cref="Oid"/> describing the type of hash algorithm to use. This may be null.
		/// </param>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key and password.")]
		public void Sign(Stream stream, string password, Oid oid)
		{
			// The certificate is loaded as exportable with the password, then signed silently with
			// no include option.
			var cert = SigningCertificate.GetExportableCertFromStream(stream, password);
			this.Sign(cert, true, oid, null);
		}

		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key.")]
		public void Sign(
			X509Certificate2 cert,
			bool silent)
		{
			this.Sign(cert, silent, null, null);
		}
		
		[CategoryAttribute("Settings"), DescriptionAttribute("Sign a signature using a private key.")]
		public void Sign(
			X509Certificate2 cert,
			bool silent,
			Oid oid,
			X509IncludeOption? option)
		{
			// Cleared first so that a failed Sign does not leave a helper from an earlier Sign in
			// place.
			this.SignatureHelper = null;
			try
			{
				CMSSigner.TimestampServiceUrl = this.mTimestampServiceUrl;
				// The multiplier comes from the document-level setting read on object 0.
				CMSSigner.SignatureSizeMultiplier = this.Doc.GetInfoInt(0, "SignatureSizeMultiplier");

				CMSSigner.Initialise(cert, null, oid, silent, option);

				// These write /Name and /M from the initialised signer, so SigningUtcTime then
				// returns the signer's time.
				this.Signer = CMSSigner.SignerName;
				this.SigningUtcTime = CMSSigner.SigningTime;
				// Created last, so a helper exists only after every earlier step succeeded.
				this.SignatureHelper = new SignatureHelper(CMSSigner);
			}
			catch (PDFException) { throw; }
			catch (Exception x) { throw PDFException.Transcode(x, false); }
		}

		/// <summary>
		/// Commit a previously signed signature to the document.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Commit a previously signed signature to the document.")]
		public void Commit()
		{
			// Delegates to the whole document's Commit, so it acts on the Doc rather than only on
			// this field.
			Doc.Commit();
		}
		#endregion // Signature helper operators
	}
}
