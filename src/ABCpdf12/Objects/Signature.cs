using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using static WebAlvetor.ABCpdf14.Internal.X509;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf.Crypto;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// A digital Signature Field.
	/// </summary>
	[Category("Component")]
	[Description("A digital Signature Field.")]
	public class Signature : Field, IEquatable<Signature>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SignatureHelper SignatureHelper = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isModified = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isTrusted = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isTimeValid = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSecure = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Oid _algorithm = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Uri _timestampServiceUrl = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValidationPolicyType _validationPolicy = ValidationPolicyType.EntireChainTrust;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PadesLevel _pades = PadesLevel.None;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _madePadesDecision = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<X509Certificate2> _referenceCerts;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _inPartialCommit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _signerNameOverride;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _signingTimeOverride;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int MaxSignatureLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValidationInfo _validity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SigningDelegate _customSigner;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SigningDelegate2 _customSigner2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DataType _customSignerArgumentType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RevocationPolicy _DSSPolicy = RevocationPolicy.OcspThenCrl;
        internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public RevocationPolicy DSSPolicy { get => _DSSPolicy; set => _DSSPolicy = value; }

        /// <summary>
        /// Test whether the two Signatures are the same.
        /// </summary>
        [Category("Settings")]
		[Description("Test whether the two Signatures are the same.")]
		public bool Equals(Signature other) {
			return base.Equals(other);
		}

		/// <summary>
		/// The compliance level of the signature.
		/// </summary>
		[Category("Settings")]
		[Description("The compliance level of the signature.")]
		public PadesLevel CompliancePades {
			get { return _pades; }
			set {
				_pades = value;
				_madePadesDecision = false;
			}
		}

		/// <summary>
		/// The validation policy for certificates.
		/// </summary>
		[Category("Settings")]
		[Description("The validation policy for certificates.")]
		public ValidationPolicyType ValidationPolicy {
			get { return _validationPolicy; }
			set {
				_validationPolicy = value;
			}
		}

		/// <summary>
		/// The validation properties of the signature returned by the last call to Validate().
		/// </summary>
		[Category("Settings")]
        [Description("The validation properties of the signature returned by the last call to Validate().")]
        public ValidationInfo Validity
        {
            get => _validity;
            private set => _validity = value;
        }

		/// <summary>
		/// Return binary X509 certificate(s) data.
		/// </summary>
		[Category("Operation")]
		[Description("Return binary X509 certificate(s) data.")]
		public IEnumerable<byte[]> GetCertificates()
		{
			int outCount;
			return GetCertificates(out outCount);
		}

		/// <summary>
		/// Return binary X509 certificate(s) data.
		/// </summary>
		[Category("Operation")]
		[Description("Return binary X509 certificate(s) data.")]
		public IEnumerable<byte[]> GetCertificates(out int outCount)
		{
			return WebAlvetor.ABCpdf14.Internal.X509.GetCertificates(AbstractDoc.Create(Doc, Doc.mCertCache), this.ID, this.SubFilter, out outCount);
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[Category("Settings")]
		[Description("Sign a signature using a private key and password.")]
		public void Sign(string path, string password) {
			if (!File.Exists(path)) {
				throw PDFException.Create("E4225");   // file not found.
			}
			using (FileStream fs = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read)) {
				Sign(fs, password, null);
			}
		}

		/// <summary>
		/// Sign a signature using a CustomSigner signing delegate.
		/// </summary>
		[Category("Settings")]
		[Description("Sign a signature using a CustomSigner signing delegate.")]
		public void Sign(Oid oid, DataType dataType, int sizeEstimate, X509Certificate2 cert) {
			// A reservation of fewer than 32 bytes is rejected before any state is changed.
			if (sizeEstimate < 32) {
				throw PDFException.Create("E16000" + 32.ToString());    // Expected at least {0} bytes of reserved space.
			}
			// The size and argument type are stored before the delegate check, so they stay set
			// even if that check throws.
			MaxSignatureLength = sizeEstimate;
			CustomSignerArgumentType = dataType;
			if (CustomSigner == null && CustomSigner2 == null) {
				throw PDFException.Create("E16001");
			}

			Sign(cert, null, oid);
		}

		[Category("Settings")]
		[Description("Sign a signature using a CustomSigner signing delegate.")]
		public void Sign(Oid oid, DataType dataType, int sizeEstimate) {
			Sign(oid, dataType, sizeEstimate, null);
		}


		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[Category("Settings")]
		[Description("Sign a signature using a private key and password.")]
		public void Sign(byte[] data, string password) {
			using (MemoryStream ms = new MemoryStream(data)) {
				Sign(ms, password, null);
			}
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[Category("Settings")]
		[Description("Sign a signature using a private key and password.")]
		public void Sign(Stream stream, string password) {
			Sign(stream, password, null);
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		[Category("Settings")]
		[Description("Sign a signature using a private key and password.")]
		public void Sign(Stream stream, string password, Oid oid) {
			X509Certificate2 cert = SigningCertificate.GetExportableCertFromStream(stream, password);
			Sign(cert, true, oid, null);
		}

		/// <summary>
		/// Sign a signature using a private key.
		/// </summary>
		[Category("Settings")]
		[Description("Sign a signature using a private key.")]
		public void Sign(X509Certificate2 cert, bool silent) {
			// Under PAdES the silent flag is ignored and signing goes through the SecureString
			// overload with SHA-256. That overload uses the whole chain and treats the absence of
			// a password as non-silent.
			if (CompliancePades > PadesLevel.None)
			{
				Sign(cert, null, new Oid(CryptoConfig.MapNameToOID(Oids.Sha256)));
				return;
			}
			Sign(cert, silent, null, null);
		}

		/// <summary>
		/// Sign a signature using a private key.
		/// </summary>
		[Category("Settings")]
		[Description("Sign a signature using a private key.")]
		public void Sign(X509Certificate2 cert, bool silent, Oid oid, X509IncludeOption? option) {
            // sigOid is used only by the PAdES branch. The non-PAdES path passes the original oid,
            // which may be null, on to Initialise.
            var sigOid = oid ?? new Oid(CryptoConfig.MapNameToOID(Oids.Sha256));

            // The PAdES branch passes neither the caller's silent flag nor the include option.
            if (CompliancePades > PadesLevel.None)
            {
                Sign(cert, null, sigOid);
                return;
            }

            // Clearing the helper first means that if initialisation fails, FindSignatureToSign
            // will not pick up a helper left over from an earlier Sign call.
            SignatureHelper = null;
			try {
                // Every signer setting must be assigned before Initialise, because Initialise
                // reads them to build the signing state.
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, "MaxSigLenMult");
                CMSSigner.TimestampServiceUrl = _timestampServiceUrl;
                CMSSigner.TimestampHashAlgorithm = _timestampHashAlgorithm;
                CMSSigner.ExternalSigningDelegate = new SD(this).Signer;
                CMSSigner.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
                CMSSigner.MaxSignatureLength = MaxSignatureLength;
                CMSSigner.Compliance = (SignatureCompliance)_pades;

                CMSSigner.Initialise(cert, null, oid, silent, option);
					// Name and time come from the certificate and clock only after Initialise
					// succeeds. Empty names and default times are ignored by SetSignerNameAndDate.
					SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
                    SignatureHelper = new SignatureHelper(CMSSigner);


				// The signature is only queued for signing here. The actual signing happens on a
				// later commit, which looks it up by name.
				RegisterSelf();
			}
			catch (PDFException) {
				throw;
			}
			catch (Exception ex) {
				throw PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// Sign a signature using a private key - supports Hardware Security Modules
		/// </summary>
		[Category("Settings")]
		[Description("Sign a signature using a private key - supports Hardware Security Modules")]
		public void Sign(X509Certificate2 cert, SecureString password, Oid oid)
		{
			SignatureHelper = null;
			try {
				CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, "MaxSigLenMult");
                CMSSigner.TimestampServiceUrl = _timestampServiceUrl;
                CMSSigner.TimestampHashAlgorithm = _timestampHashAlgorithm;
                CMSSigner.ExternalSigningDelegate = new SD(this).Signer;
                CMSSigner.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
                CMSSigner.MaxSignatureLength = MaxSignatureLength;
                CMSSigner.Compliance = (SignatureCompliance)_pades;

				// Silent mode is taken to be on whenever a password is supplied. This overload
				// always includes the whole certificate chain.
				CMSSigner.Initialise(cert, password, oid, password != null, X509IncludeOption.WholeChain);
					SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
					SignatureHelper = new SignatureHelper(CMSSigner);

				RegisterSelf();
			}
			catch (PDFException) {
				throw;
			}
			catch (Exception ex) {
				throw PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// The delegate called to perform a custom signing of the PDF content digest and signed attributes.
		/// </summary>
		[Category("Settings")]
		[Description("The delegate called to perform a custom signing of the PDF content digest and signed attributes.")]
		public virtual SigningDelegate CustomSigner { get => _customSigner; set => _customSigner = value; }

		/// <summary>
		/// The delegate called to perform a custom signing and timestamping of the PDF content digest and signed attributes.
		/// </summary>
		[Category("Settings")]
		[Description("The delegate called to perform a custom signing and timestamping of the PDF content digest and signed attributes.")]
		public virtual SigningDelegate2 CustomSigner2 { get => _customSigner2; set => _customSigner2 = value; }

		/// <summary>
		///  The type of data being returned from the custom signer.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal virtual DataType CustomSignerArgumentType { get => _customSignerArgumentType; set => _customSignerArgumentType = value; }

		/// <summary>
		/// The revision at which the signature was signed.
		/// </summary>
		[Category("Settings")]
		[Description("The revision at which the signature was signed.")]
		public virtual int SigningRevision {
			get {
				IndirectObject value = ResolveObj(Atom.GetItem(this.Atom, "V"));
				return (value == null ? Revision : value.Revision);
			}
		}

		/// <summary>
		/// A blank name or a default DateTime leaves the current values in place. A non-default
		/// time is converted to UTC, so a time with Unspecified kind is treated as local.
		/// </summary>
		internal void SetSignerNameAndDate(string pkSigner, DateTime time) {
			if (!string.IsNullOrWhiteSpace(pkSigner)) {
				this.Signer = pkSigner;
			}
			if (time != default(DateTime)) {
				this.SigningUtcTime = time.ToUniversalTime();
			}
		}

		/// <summary>
		/// Timestamp produces a timestamped response from the supplied server url.
		/// </summary>
		public void Timestamp(Oid oid, int reserve)
		{
			Timestamp(oid, CustomSignerArgumentType, reserve);
		}

		public void Timestamp(Oid oid, DataType dataType, int reserve)
		{
			var log = XSettings.Log ?? new StringBuilder();
			log.AppendLine("<Timestamp name=\"" + Name + "\">");
			log.AppendLine(string.Format("\t<NewDocTimestamp oid=\"{0}\" reservation=\"{1}\"/>", ABCOID.GetOidName(oid), reserve));
			if (TimestampServiceUrl != null) {
				log.AppendLine(string.Format("<TimestampHashReply serviceUrl=\"{0}\"/>", TimestampServiceUrl));
			}
			else if (CustomSigner != null || CustomSigner2 != null) {
				log.AppendLine("<TimestampHashReply external=\"true\"/>");
			}

			// At least one source of timestamps is needed: a service URL or a custom callback.
			if (CustomSigner == null && CustomSigner2 == null && TimestampServiceUrl == null) {
				throw PDFException.Create("E8000");    // TimestampServiceUrl not specified - unable to timestamp signature.
			}

			CustomSignerArgumentType = dataType;
			SignatureHelper = null;
			try {
                var timestamper = new DocTimeStamper();
                timestamper.TimestampServiceUrl = this.TimestampServiceUrl;
                timestamper.TimestampHashAlgorithm = oid;
                // The reservation applies only when a custom callback produces the timestamp.
                if (CustomSigner != null || CustomSigner2 != null)
                {
                    timestamper.ExternalSigningDelegate = new SD(this).CustomSign;
                    timestamper.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
                    timestamper.MaxSignatureLength = reserve;
                }
                timestamper.SignatureSizeMultiplier = Doc.GetInfoInt(0, "MaxSigLenMult");
                var timestampHelper = new SignatureHelper(timestamper);
                SignatureHelper = timestampHelper;

				RegisterSelf();
			}
			catch (PDFException) {
				throw;
			}
			catch (Exception ex) {
				throw PDFException.Transcode(ex, false);
			}

			// If an exception is thrown, this closing log entry is never written.
			log.AppendLine("</Timestamp name=\"" + Name + "\">");
		}

		/// <summary>
		/// Add long term validation data to the signature causing it to automatically commit with further pades signatures if further signing is done.
		/// </summary>
		public void AddLTV(Oid oid) {
			var log = XSettings.Log ?? new StringBuilder();
			log.AppendLine("<AddLTV name=\"" + Name + "\">");
			log.AppendLine("\t<AddReferenceResources oid=\"" + ABCOID.GetOidName(oid));
			var merger = new SignatureOperation(Doc) { Log = log };
			merger.AddLongTermValidation(this, TimestampServiceUrl, new SD(this).Signer, (SigningDelegateArgumentType)CustomSignerArgumentType, oid);
			log.AppendLine("</AddLTV name=\"" + Name + "\">");
		}

		/// <summary>
		/// Duplicate names are not filtered, so a signature signed twice is queued twice.
		/// </summary>
		internal void RegisterSelf() {
			if (Doc.mSignaturesToSign == null) {
				Doc.mSignaturesToSign = new List<string>();
			}
			Doc.mSignaturesToSign.Add(Name);
		}

		/// <summary>
		/// Commit a previously signed signature to the document.
		/// </summary>
		[Category("Settings")]
		[Description("Commit a previously signed signature to the document.")]
		public void Commit() {
			var log = XSettings.Log ?? new StringBuilder();
			log.AppendLine("<CommitSignature name=\"" + Name + "\">");
			PartialCommit();
			Doc.Commit();
			log.AppendLine("</CommitSignature name=\"" + Name + "\">");
		}

		internal bool PartialCommit() {
			var log = XSettings.Log ?? new StringBuilder();
			// Returns false without doing anything when a partial commit is already running, when
			// the level is below B-LT, or when Validate has already set the level from an existing
			// signature. The re-entrancy guard matters because the timestamp step below can lead
			// back into this method.
			if (_inPartialCommit || CompliancePades < PadesLevel.PAdES_B_LT || _madePadesDecision) {
				return false;
			}
			log.AppendLine("<PartialCommit name=\"" + Name + "\">");
			try {
				_inPartialCommit = true;

				var name = Name;
				string timestampName = null;
				// For B-LTA the document timestamp field is added before the commit, so it exists
				// in the committed revision and can be timestamped after the LTV data is added.
				if (CompliancePades == PadesLevel.PAdES_B_LTA) {
					timestampName = Doc.Form.AddDocTimestamp().Name;
				}

				// The signature has to be committed first, because the long-term validation data
				// refers to the finished signature bytes. Clearing the pending list afterwards
				// stops the same signature from being signed again on the next commit.
				Doc.Commit();
				Doc.mSignaturesToSign = null;

				var merger = new SignatureOperation(Doc);
				merger.Log = log;
				merger.ReferenceCertificates = _referenceCerts;
				// The field is looked up again by name because the commit can replace the field
				// objects. The delegates are captured from this instance, and the lookup only
				// works if the name has not changed.
				merger.AddLongTermValidation((Signature)Doc.Form.Fields[name], _timestampServiceUrl, new SD(CustomSigner, CustomSigner2).Signer, (SigningDelegateArgumentType)CustomSignerArgumentType, _timestampHashAlgorithm);

				if (timestampName != null) {
					merger.ReferenceCertificates = _referenceCerts;
					Signature signature = (Signature)Doc.Form.Fields[timestampName];
					signature.TimestampServiceUrl = _timestampServiceUrl;
					signature.CustomSigner2 = CustomSigner2;
					// A reservation is passed only when a CustomSigner2 callback will produce the
					// timestamp. With a URL only, zero is passed and the sizing is left to the
					// timestamper.
					int reserve = CustomSigner2 == null ? 0 : MaxSignatureLength;
					signature.CustomSignerArgumentType = CustomSignerArgumentType;
					signature.Timestamp(_timestampHashAlgorithm, reserve);
				}
			}
			finally {
				// Reset in the finally block so that an exception does not leave the object unable
				// to commit again.
				_inPartialCommit = false;
			}
			log.AppendLine("</PartialCommit name=\"" + Name + "\">");
			return true;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal DateTime SigningTime {
			get {
                if (CMSSigner == null)
                    return DateTime.MinValue;
				return CMSSigner.SigningTime;
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Contents { get => GetInfo("Contents"); }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Filter { get => GetInfo("Filter"); set => SetInfo("Filter", value); }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string SubFilter { get => GetInfo("SubFilter"); set => SetInfo("SubFilter", value); }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IsDocumentTimeStamp {
			get { return GetInfo("Type") == "DocTimeStamp"; }
		}

		/// <summary>
		/// The location of the signing.
		/// </summary>
		[Category("Settings")]
		[Description("The location of the signing.")]
		public string Location {
			get { return GetInfo("Location"); }
			set { SetInfo("Location", value); }
		}

		/// <summary>
		/// The reason for signing.
		/// </summary>
		[Category("Settings")]
		[Description("The reason for signing.")]
		public string Reason {
			get { return GetInfo("Reason"); }
			set { SetInfo("Reason", value); }
		}

		/// <summary>
		/// The name of the person signing.
		/// </summary>
		[Category("Settings")]
		[Description("The name of the person signing.")]
		public string Signer {
			get {
				// An override set by a setter or by Validate takes priority over the stored Name
				// entry. A blank override falls back to that entry.
				if (!string.IsNullOrWhiteSpace(_signerNameOverride)) {
					return _signerNameOverride;
				}
				return GetInfo("Name");
			}
			set {
				_signerNameOverride = value;
				SetInfo("Name", _signerNameOverride);
			}
		}

		/// <summary>
		/// The URL to a TSA service.
		/// </summary>
		[Category("Settings")]
        [Description("The URL to a timestamping service.")]
        public Uri TimestampServiceUrl { get => _timestampServiceUrl; set => _timestampServiceUrl = value; }

        private Oid _timestampHashAlgorithm = new Oid(Oids.Sha256);
        /// <summary>
        /// The hash algorithm to be used to compute the digest for the timestamp server request.
        /// Defaults to the Oid for SHA256.
        /// </summary>
        [Category("Settings")]
        [Description("The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256.")]
        public Oid TimestampHashAlgorithm { get => _timestampHashAlgorithm; set => _timestampHashAlgorithm = value; }

        /// <summary>
        /// A collection of certificates to be used as reference certificates for PADES_B_LT and PADES_B_LTA.
        /// </summary>
        [Category("Settings")]
        [Description("A collection of certificates to be used as reference certificates for PADES_B_LT and PADES_B_LTA.")]
        public ICollection<X509Certificate2> ReferenceCertificates { get => _referenceCerts; set => _referenceCerts = value; }

		/// <summary>
		/// The time of signing in UTC format.
		/// </summary>
		[Category("Settings")]
		[Description("The time of signing in UTC format.")]
		public DateTime SigningUtcTime {
			get {
				// A default or MinValue override is read lazily from the M entry and cached. The
				// result is always given UTC kind, without any conversion.
				if (_signingTimeOverride == default(DateTime) || _signingTimeOverride == DateTime.MinValue) {
					_signingTimeOverride = GetInfoDate("M");
				}
				return DateTime.SpecifyKind(_signingTimeOverride, DateTimeKind.Utc);
			}
			set {
				_signingTimeOverride = value;
				// A value with Unspecified kind is stored as UTC. Local and UTC values are passed
				// through unchanged.
				SetInfoDate("M", (_signingTimeOverride.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(_signingTimeOverride, DateTimeKind.Utc) : _signingTimeOverride));
			}
		}

		/// <summary>
		/// True if the PDF was modified after signing.
		/// </summary>
		[Category("Settings")]
		[Description("True if the PDF was modified after signing.")]
		public bool IsModified {
			get { return _isModified; }
		}

		/// <summary>
		/// True if the signature's certificate is trusted according to <see cref="ValidationPolicy"/>.
		/// </summary>
		[Category("Settings")]
		[Description("True if the signature's certificate is trusted according to ValidationPolicy.")]
		public bool IsTrusted {
			get { return _isTrusted; }
		}

		/// <summary>
		/// True if the signature's certificate was time-valid when the document was signed.
		/// </summary>
		[Category("Settings")]
		[Description("True if the signature's certificate was time-valid when the document was signed.")]
		public bool IsTimeValid {
			get { return _isTimeValid; }
		}

		/// <summary>
		/// True if the signature and document look well formed and well applied.
		/// </summary>
		[Category("Settings")]
		[Description("True if the signature and document look well formed and well applied.")]
		public bool IsSecure {
			get { return _isSecure; }
		}

		/// <summary>
		/// The type of hash algorithm used in the signature.
		/// </summary>
		[Category("Settings")]
		[Description("The type of hash algorithm used in the signature.")]
		public Oid Algorithm {
			get { return _algorithm; }
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		[Category("Settings")]
		[Description("Check and validate the status of this signature.")]
		public bool Validate() {
			return Validate(true);
		}

		internal bool Validate(bool strict) {
			var log = XSettings.Log ?? new StringBuilder();
			log.AppendLine("<Validate name=\"" + Name + "\">");

			// All results are reset first, so if the document is missing or validation fails, the
			// properties read as untrusted and modified and Validity is null.
			_isModified = true;
            _isTrusted = false;
            _isTimeValid = false;
            _isSecure = false;
            _algorithm = null;
            _pades = PadesLevel.None;
			_validity = null;

			var doc = Doc;
			if (doc != null) {
				try {
					// A document timestamp has no signing time entry of its own. For those,
					// MinValue is passed in place of the M date.
					var verificationTime = IsDocumentTimeStamp ? DateTime.MinValue : GetInfoDate("M");

					var validator = new SignatureValidator(AbstractDoc.Create(doc, doc.mCertCache), this.ID, this.SubFilter, verificationTime);
					// Any policy other than EntireChainTrust turns off chain validation.
					validator.ChainValidationPolicy = _validationPolicy == ValidationPolicyType.EntireChainTrust;
					// Embedded timestamps are checked through the helper registered under their
					// id. They are skipped when either the helper or the properties are missing.
					validator.ValidateTimestamp = (id, timestampProps) =>
					{
						var helper = SignatureHelpers.Find(id);
						if (helper != null && timestampProps != null) {
							ValidateHelper(helper, timestampProps, verificationTime, log);
                        }
					};

					var properties = validator.Validate(strict);

                    _validity = new ValidationInfo(properties);
                    _signerNameOverride = properties.Name;
					_signingTimeOverride = properties.SigningTime;
					
					_pades = (PadesLevel)properties.Compliance;
					// Marks the level as read from the file, so PartialCommit will not add LTV
					// data again. Assigning CompliancePades clears this mark.
					_madePadesDecision = true;
					_algorithm = properties.DigestAlgorithmOid;
					_isModified = properties.IsModified;
					_isTrusted = properties.IsTrusted;
					_isTimeValid = properties.IsTimeValid;
					_isSecure = !properties.IsCorrupted;

				}
				catch (PDFException) {
					throw;
				}
				catch (Exception ex) {
					throw PDFException.Transcode(ex, false);
				}
			}

			log.AppendLine("</Validate name=\"" + Name + "\">");

			// Returns true only if validation produced results and those results are unmodified,
			// trusted, time-valid and not corrupted.
			return _validity != null && _validity.IsOK;
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		[Category("Settings")]
		[Description("Check and validate the status of this signature.")]
		public bool Validate(IEnumerable certificates) {
			return Validate(certificates, true);
		}

		internal bool Validate(IEnumerable certificates, bool strict) {
			// A null collection skips the import and validates using the existing cache. Import
			// errors are rethrown before validation starts.
			Doc doc = (certificates != null) ? Doc : null;
			if (doc != null) {
				Exception exStore;
				doc.mCertCache.AddOrImportRange(certificates, out exStore);
				if (exStore != null) {
					throw exStore;
				}
			}
			return Validate(strict);
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		[Category("Settings")]
		[Description("Check and validate the status of this signature.")]
		public bool Validate(string[] certificatePaths) {
			Doc doc = (certificatePaths != null) ? Doc : null;
			if (doc != null) {
				doc.mCertCache.ImportRange(certificatePaths);
			}
			// This overload always validates in strict mode.
			return Validate();
		}

		/// <summary>
		/// Returns the first queued signature that still has a helper, in queue order. Returns null
		/// if nothing is queued.
		/// </summary>
		internal static Signature FindSignatureToSign(Doc doc) {
			if (doc.mSignaturesToSign == null) {
				return null;
			}

			foreach (string name in doc.mSignaturesToSign) {
				Signature signature = doc.Form[name] as Signature;
				if (signature != null && signature.SignatureHelper != null) {
					return signature;
				}
			}
			return null;
		}

		#region CertifyingSignatures

		/// <summary>
		/// Lock all fields with this signature.
		/// </summary>
		public void LockFields()
		{
			// create signaturefield element
			SignatureFieldElement signatureField = new SignatureFieldElement(this);

			// create signaturefield lock element
			IndirectObject fieldLockIndirect = IndirectObject.FromString("<< /Type /SigFieldLock /Action /All >>");
			// The lock dictionary has to be added to the object soup so it can be referenced
			// indirectly from the field.
			signatureField.Host.Soup.Add(fieldLockIndirect);
			SignatureFieldLockElement fieldLock = new SignatureFieldLockElement(fieldLockIndirect);
			signatureField.EntryLock = fieldLock;

			// Raises the minimum PDF version required for field locking to 15.
			signatureField.Object.Version = 15;
		}

		/// <summary>
		/// Certify this signature as the Root DocMDP
		/// </summary>
		public void Certify()
		{
			CatalogElement catalog = new CatalogElement(Doc.ObjectSoup.Catalog);
			// A document can hold only one DocMDP certification, so a second attempt throws.
			if (catalog.EntryPerms != null && catalog.EntryPerms.EntryDocMDP != null)
				throw new Exception("Prexisting certification");

			// mark signature as root certification
			SignatureFieldElement signatureField = new SignatureFieldElement(this);
			SignatureElement signature = (SignatureElement)signatureField.EntryV;

			// Raises the minimum PDF version for certification to 16.
			signature.Object.Version = 16;

			// create the signature reference
			int xform = Doc.AddObject("<<	/TransformMethod /DocMDP /Type /SigRef /TransformParams << >> >>");
			SignatureReferenceElement sref = new SignatureReferenceElement(Doc.ObjectSoup[xform]);

			// Replaces any existing Reference array on the signature dictionary.
			signature.EntryReference = new ArrayElement<SignatureReferenceElement>(signature, CreationOptions.Default);
			signature.EntryReference.Add(sref);

			if (catalog.EntryPerms == null) {
				catalog.EntryPerms = new PermissionsElement(catalog, CreationOptions.Default);
			}
			catalog.EntryPerms.EntryDocMDP = signature;
		}

		/// <summary>
		/// Return the certification status of the signature.
		/// </summary>
		public bool IsCertification
		{
			get
			{
				SignatureFieldElement signatureField = new SignatureFieldElement(this);
				SignatureElement signature = (SignatureElement)signatureField.EntryV;

				if (signature != null && signature.EntryReference != null) {
					foreach (SignatureReferenceElement reference in signature.EntryReference) {
						// Any DocMDP transform reference makes this signature a certification.
						if (reference != null && reference.EntryTransformMethod == "DocMDP")
							return true;
					}
				}

				return false;
			}
		}

		#endregion

		#region TypeConverters
		/// <summary>
		/// The type of data which will be passed to and returned from the custom signing delegate.
		/// </summary>
		[Category("Settings")]
		[Description("The type of data which will be passed to and returned from the custom signing delegate.")]
		[Flags]
		public enum DataType
		{
			/// <summary>
			/// When signing the callback will be provided with a PKCS9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.
			/// </summary>
			[Category("Settings")]
			[Description("When signing the callback will be provided with a PKCS9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.")]
			Pkcs9Digest = 0,

			/// <summary>
			/// When signing the callback will be provided with a hashed digest of the document data.
			/// </summary>
			[Category("Settings")]
			[Description("When signing the callback will be provided with a hashed digest of the document data.")]
			RawDigest = 1,

			/// <summary>
			/// When time stamping provide the callback with a hashed digest, the time stamp message imprint, rather than an RFC 3161 time stamp request.
			/// </summary>
			[Category("Settings")]
			[Description("When time stamping provide the callback with a hashed digest, the time stamp message imprint, rather than an RFC 3161 time stamp request.")]
			TimeStampDigest = 2,

			/// <summary>
			/// When time stamping the callback will return a time stamp token rather than an RFC 3161 time stamp response.
			/// </summary>
			[Category("Settings")]
			[Description("When time stamping the callback will return a time stamp token rather than an RFC 3161 time stamp response.")]
			TimeStampToken = 4,

			/// <summary>
			/// Do not use any supplied URL to embed a time stamp.
			/// </summary>
			[Category("Settings")]
			[Description("Do not use any supplied URL to embed a time stamp.")]
			NoEmbeddedTimeStampUrl = 8,

			/// <summary>
			/// Do not use any supplied callback to embed a time stamp.
			/// </summary>
			[Category("Settings")]
			[Description("Do not use any supplied callback to embed a time stamp.")]
			NoEmbeddedTimeStampCustom = 16,
		}

		/// <summary>
		/// The PAdES digital signature standard the signature should conform to.
		/// </summary>
		[Category("Settings")]
		[Description("The PAdES digital signature standard the signature should conform to.")]
		public enum PadesLevel
		{
			#region Values

			/// <summary>
			/// No electronic digital signature standard.
			/// </summary>
			[Category("Settings")]
			[Description("No electronic digital signature standard.")]
			None = 0,

			/// <summary>
			///Conforming to ETSI PAdES baseline level B-B.
			/// </summary>
			[Category("Settings")]
			[Description("Conforming to ETSI PAdES baseline level B-B.")]
			PAdES_B_B = 1,

			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-T.
			/// </summary>
			[Category("Settings")]
			[Description("Conforming to ETSI PAdES baseline level B-T.")]
			PAdES_B_T = 2,

			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-LT.
			/// </summary>
			[Category("Settings")]
			[Description("Conforming to ETSI PAdES baseline level B-LT.")]
			PAdES_B_LT = 3,

			/// <summary>
			/// Conforming to ETSI PAdES baseline level B-LTA.
			/// </summary>
			[Category("Settings")]
			[Description("Conforming to ETSI PAdES baseline level B-LTA.")]
			PAdES_B_LTA = 4

			#endregion
		}

		public enum RevocationPolicy
		{
			None = 0,
			Ocsp = 1 << 0,
			Crl = 1 << 1,
			/// <summary>
			/// The value 3 combines the two flags. CrlThenOcsp uses a separate bit and is not a
			/// combination of flags.
			/// </summary>
			OcspThenCrl = Ocsp | Crl,
			CrlThenOcsp = 1 << 2,
		}

		#endregion

		/// <summary>
		/// The validation policy type for certificates.
		/// </summary>
		[Category("Settings")]
		[Description("The validation policy type for certificates.")]
		public enum ValidationPolicyType
		{
			#region Values

			/// <summary>
			/// Chain must have a trusted root.
			/// </summary>
			[Category("Settings")]
			[Description("Chain must have a trusted root.")]
			EntireChainTrust = 0,

			/// <summary>
			/// Certificate(s) must have been signed with specified public keys.
			/// </summary>
			[Category("Settings")]
			[Description("Certificate(s) must have been signed with specified public keys.")]
			CertificateSignatureOnly = 1,

			#endregion
		}

		/// <summary>
		/// The validation properties of a PDF signature.
		/// </summary>
		[Category("Component")]
        [Description("The validation properties of a PDF signature.")]
        public class ValidationInfo
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal SignatureProperties mProps = null;
            internal ValidationInfo(SignatureProperties sigProperties)
            {
                mProps = sigProperties;
            }
            /// <summary>
            /// The name of the signer of the signature as specified on the signer's certificate.
            /// </summary>
            [Category("Settings")]
            [Description("The name of the signer of the signature as specified on the signer's certificate.")]
            public string SignerName => mProps.Name;

            /// <summary>
            /// The most authoritative UTC signing time for the signature.
            /// </summary>
            [Category("Settings")]
            [Description("The most authoritative UTC signing time for the signature.")]
            public DateTime SigningTime => mProps.SigningTime;

            /// <summary>
            /// Whether the SigningTime is an embedded timestamp.
            /// </summary>
            [Category("Settings")]
            [Description("Whether the SigningTime is an embedded timestamp.")]
            public bool SigningTimeIsTrusted => mProps.SignatureHasTrustedTime;

            /// <summary>
            /// The time the signature was validated.
            /// For signatures with long-term validation information this may be in the past.
            /// </summary>
            [Category("Settings")]
            [Description("The time the signature was validated. For signatures with long-term validation information this may be in the past.")]
            public DateTime? RevocationCheckingTime => mProps.GetValidationTime();

            /// <summary>
            /// Whether the signature has long-term validation information
            /// </summary>
            [Category("Settings")]
            [Description("Whether the signature has long-term validation information")]
            public bool SignatureIsLTVEnabled => mProps.HasValidLTVData;

            /// <summary>
            /// The document revision the signature applies to.
            /// </summary>
            [Category("Settings")]
            [Description("The document revision the signature applies to.")]
            public int DocumentRevision => mProps.Revision;

            /// <summary>
            /// The X509Chain as used to validate the signature.
            /// </summary>
            [Category("Settings")]
            [Description("The X509Chain as used to validate the signature.")]
            public X509Chain CertificateChain => mProps.CertificateChain;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal bool IsOK => !mProps.IsModified && mProps.IsTrusted && mProps.IsTimeValid && !mProps.IsCorrupted;
        }

        /// <summary>
        /// The delegate type called to perform a custom signing of the PDF content digest and signed attributes.
        /// </summary>
        [Category("Settings")]
		[Description("The delegate type called to perform a custom signing of the PDF content digest and signed attributes.")]
		public delegate byte[] SigningDelegate(byte[] data);

        public delegate byte[] SigningDelegate2(byte[] data, State state);

        [Flags]
        public enum State
        {
            None = 0,
            Signing = 1 << 0,
            Timestamping = 1 << 1
        }

        /// <summary>
        /// Wraps the two user callbacks behind a single function that takes data and a state value.
        /// </summary>
        internal sealed class SD
        {
            SigningDelegate _del;
            SigningDelegate2 _del2;
            public SD(Signature s) {
                _del = s.CustomSigner;
                _del2 = s.CustomSigner2;
            }
            public SD(SigningDelegate s1, SigningDelegate2 s2)
            {
                _del = s1;
                _del2 = s2;
            }
            public bool Exists { get
                {
                    return _del != null || _del2 != null;
                } }
            /// <summary>
            /// Returns null when no callback is set, so the signer uses its own key instead of a
            /// custom one.
            /// </summary>
            public Func<byte[],int, byte[]> Signer {
                get
                {
                    if (!Exists)
                        return null;
                    return CustomSign;
                }
            }

            public byte[] CustomSign(byte[] data, int state)
            {
                // CustomSigner2 takes precedence when both callbacks are set, because it also
                // receives the state.
                if (_del2 != null)
                    return _del2((byte[])data, (State)state);
                if (_del != null)
                    return _del((byte[])data);
                throw new Exception("Custom sign called without a signer");
            }
        }

    }
}
