using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Ess;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509.Store;
using AttributeTable = Org.BouncyCastle.Asn1.Cms.AttributeTable;
using BcAttribute = Org.BouncyCastle.Asn1.Cms.Attribute;
using BcX509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace WebAlvetor.ABCpdf14.Internal.CMS
{
	/// <summary>
	/// Makes the detached CMS (PKCS #7) signature of a PDF signature: signed attributes with the
	/// digest of the signed bytes, signed with the certificate's private key or by a custom
	/// delegate, the certificates of the chain, and an RFC 3161 timestamp of the signature value
	/// when a timestamp server URL or delegate is given.
	/// </summary>
	internal sealed class CryptographicMessageSigner
	{
		/// <summary>The unsigned attribute that holds a signature timestamp token.</summary>
		public static string RFC_3161Timestamps
		{
			get { return CryptoOIDs.SignatureTimestampTokenOID; }
		}

		private X509Certificate2 mCertificate;
		private Oid mDigest = new Oid(SignatureDigestOIDs.SHA256);
		private X509IncludeOption mInclude = X509IncludeOption.ExcludeRoot;
		private DateTime mSigningTime;
		private string mSignerName;

		public Uri TimestampServiceUrl { get; set; }
		public Oid TimestampHashAlgorithm { get; set; }
		public Func<byte[], int, byte[]> ExternalSigningDelegate { get; set; }
		public SigningDelegateArgumentType ExternalSignerArgumentType { get; set; }
		/// <summary>The number of bytes to reserve for the signature; 0 for an estimate.</summary>
		public int MaxSignatureLength { get; set; }
		/// <summary>A factor for the estimated reserve; 0 or less counts as 1.</summary>
		public int SignatureSizeMultiplier { get; set; }
		public SignatureCompliance Compliance { get; set; }
		public bool IncludeDetailedBuildInfo { get; set; } = true;

		/// <summary>The time the signer was set up (UTC).</summary>
		public DateTime SigningTime { get { return mSigningTime; } }

		/// <summary>The common name of the signing certificate.</summary>
		public string SignerName { get { return mSignerName; } }

		/// <summary>The signing certificate (may be null with a custom delegate).</summary>
		public X509Certificate2 Certificate { get { return mCertificate; } }

		/// <summary>
		/// Sets up the signer. Without a delegate the certificate must hold a private key. A null
		/// digest OID means SHA-256; a null include option the chain without its root. The
		/// password and silent flag are for key stores that ask for them; keys held with the
		/// certificate need neither.
		/// </summary>
		public void Initialise(X509Certificate2 cert, SecureString password, Oid digest, bool silent, X509IncludeOption? include)
		{
			if (cert == null && ExternalSigningDelegate == null)
				throw new ArgumentNullException("cert");
			if (cert != null && ExternalSigningDelegate == null && !cert.HasPrivateKey)
				throw new CryptographicException("The certificate has no private key to sign with.");
			mCertificate = cert;
			mDigest = digest ?? new Oid(SignatureDigestOIDs.SHA256);
			// Fails early on an unknown digest algorithm.
			GetHashAlgorithm(mDigest).Dispose();
			mInclude = include ?? X509IncludeOption.ExcludeRoot;
			mSigningTime = DateTime.UtcNow;
			mSignerName = cert != null ? X509CertificateInfo.GetSignerName(cert) : null;
		}

		/// <summary>The hash algorithm of a digest OID (SHA-1, SHA-256, SHA-384, SHA-512); null means SHA-256.</summary>
		public static HashAlgorithm GetHashAlgorithm(Oid oid)
		{
			switch (oid == null ? SignatureDigestOIDs.SHA256 : oid.Value)
			{
				case SignatureDigestOIDs.SHA1: return SHA1.Create();
				case SignatureDigestOIDs.SHA256: return SHA256.Create();
				case "2.16.840.1.101.3.4.2.2": return SHA384.Create();
				case "2.16.840.1.101.3.4.2.3": return SHA512.Create();
			}
			throw new CryptographicException("Unsupported hash algorithm: " + oid.Value + ".");
		}

		/// <summary>Whether a timestamp is embedded in the signature.</summary>
		private bool Timestamps
		{
			get
			{
				if (TimestampServiceUrl != null)
					return (ExternalSignerArgumentType & SigningDelegateArgumentType.NoEmbeddedTimeStampUrl) == 0;
				return ExternalSigningDelegate != null && Compliance >= SignatureCompliance.PAdES_B_T
					&& (ExternalSignerArgumentType & SigningDelegateArgumentType.NoEmbeddedTimeStampCustom) == 0;
			}
		}

		/// <summary>The number of bytes reserved in the PDF for the signature.</summary>
		public int ReservedLength
		{
			get
			{
				if (MaxSignatureLength > 0)
					return MaxSignatureLength + (Timestamps ? 8192 : 0);
				int size = 4096;
				foreach (X509Certificate2 cert in ChainCertificates())
					size += cert.RawData.Length + 64;
				if (Timestamps)
					size += 8192;
				return size * Math.Max(1, SignatureSizeMultiplier);
			}
		}

		/// <summary>The PDF sub-filter the signature is written with.</summary>
		public string SubFilter
		{
			get { return Compliance > SignatureCompliance.None ? "ETSI.CAdES.detached" : "adbe.pkcs7.detached"; }
		}

		/// <summary>The DER encoded detached CMS signature of the content.</summary>
		public byte[] Sign(byte[] content)
		{
			List<BcX509Certificate> chain = new List<BcX509Certificate>();
			Org.BouncyCastle.X509.X509CertificateParser parser = new Org.BouncyCastle.X509.X509CertificateParser();
			foreach (X509Certificate2 cert in ChainCertificates())
				chain.Add(parser.ReadCertificate(cert.RawData));
			if (mCertificate == null)
				throw new CryptographicException("A certificate is needed to say who signs.");
			BcX509Certificate signer = parser.ReadCertificate(mCertificate.RawData);

			Asn1EncodableVector signedAttrs = new Asn1EncodableVector();
			if (Compliance > SignatureCompliance.None)
			{
				// PAdES: the ESS signing-certificate-v2 attribute binds the certificate.
				byte[] certHash;
				using (HashAlgorithm ha = GetHashAlgorithm(mDigest))
					certHash = ha.ComputeHash(mCertificate.RawData);
				EssCertIDv2 id = new EssCertIDv2(new AlgorithmIdentifier(new DerObjectIdentifier(mDigest.Value)), certHash);
				signedAttrs.Add(new BcAttribute(PkcsObjectIdentifiers.IdAASigningCertificateV2, new DerSet(new SigningCertificateV2(new EssCertIDv2[] { id }))));
			}
			CmsAttributeTableGenerator signedGen = new DefaultSignedAttributeTableGenerator(new AttributeTable(signedAttrs));
			if (Compliance > SignatureCompliance.None)
				signedGen = new NoSigningTimeTableGenerator(signedGen);

			ISignatureFactory factory;
			string keyAlgorithm = signer.GetPublicKey() is Org.BouncyCastle.Crypto.Parameters.ECPublicKeyParameters ? "ECDSA" : "RSA";
			string algorithm = ABCOID.GetOidName(mDigest) + "WITH" + keyAlgorithm;
			if (ExternalSigningDelegate != null)
				factory = new DelegateSignatureFactory(algorithm, ExternalSigningDelegate, ExternalSignerArgumentType, mDigest);
			else
				factory = new Asn1SignatureFactory(algorithm, PrivateKey(mCertificate));

			CmsSignedDataGenerator gen = new CmsSignedDataGenerator();
			gen.AddSignerInfoGenerator(new SignerInfoGeneratorBuilder()
				.WithSignedAttributeGenerator(signedGen)
				.Build(factory, signer));
			gen.AddCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(chain)));
			CmsSignedData signed = gen.Generate(new CmsProcessableByteArray(content), false);

			if (Timestamps)
				signed = AddTimestamp(signed);
			return signed.ContentInfo.GetEncoded(Asn1Encodable.Der);
		}

		private CmsSignedData AddTimestamp(CmsSignedData signed)
		{
			TimeStampCryptography tsc = TimestampServiceUrl != null
				? new TimeStampCryptography(TimestampServiceUrl, TimestampHashAlgorithm)
				: new TimeStampCryptography(ExternalSigningDelegate, ExternalSignerArgumentType, TimestampHashAlgorithm);
			List<SignerInformation> signers = new List<SignerInformation>();
			foreach (SignerInformation si in signed.GetSignerInfos().GetSigners())
			{
				byte[] token = tsc.TimeStampData(si.GetSignature());
				Asn1EncodableVector unsigned = new Asn1EncodableVector();
				unsigned.Add(new BcAttribute(new DerObjectIdentifier(RFC_3161Timestamps), new DerSet(Asn1Object.FromByteArray(token))));
				signers.Add(SignerInformation.ReplaceUnsignedAttributes(si, new AttributeTable(unsigned)));
			}
			return CmsSignedData.ReplaceSigners(signed, new SignerInformationStore(signers));
		}

		/// <summary>The certificates to embed: the signer's chain as the include option says.</summary>
		private List<X509Certificate2> ChainCertificates()
		{
			List<X509Certificate2> certs = new List<X509Certificate2>();
			if (mCertificate == null)
				return certs;
			if (mInclude == X509IncludeOption.EndCertOnly || mInclude == X509IncludeOption.None)
			{
				certs.Add(mCertificate);
				return certs;
			}
			X509Chain chain = new X509Chain();
			chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
			chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags;
			chain.Build(mCertificate);
			foreach (X509ChainElement element in chain.ChainElements)
			{
				bool root = element.Certificate.SubjectName.RawData.Length == element.Certificate.IssuerName.RawData.Length
					&& element.Certificate.Subject == element.Certificate.Issuer;
				if (root && mInclude == X509IncludeOption.ExcludeRoot && certs.Count > 0)
					continue;
				certs.Add(element.Certificate);
			}
			if (certs.Count == 0)
				certs.Add(mCertificate);
			return certs;
		}

		private static AsymmetricKeyParameter PrivateKey(X509Certificate2 cert)
		{
			AsymmetricAlgorithm key = cert.PrivateKey;
			RSA rsa = key as RSA;
			if (rsa != null)
				return DotNetUtilities.GetRsaKeyPair(rsa.ExportParameters(true)).Private;
			return DotNetUtilities.GetKeyPair(key).Private;
		}

		/// <summary>Leaves out the signing-time attribute, which PAdES signatures must not carry.</summary>
		private sealed class NoSigningTimeTableGenerator : CmsAttributeTableGenerator
		{
			private readonly CmsAttributeTableGenerator mInner;

			public NoSigningTimeTableGenerator(CmsAttributeTableGenerator inner)
			{
				mInner = inner;
			}

			public AttributeTable GetAttributes(IDictionary parameters)
			{
				return mInner.GetAttributes(parameters).Remove(CmsAttributes.SigningTime);
			}
		}

		/// <summary>Signs through the custom delegate: it gets the encoded signed attributes (or their digest) and returns the signature value.</summary>
		private sealed class DelegateSignatureFactory : ISignatureFactory
		{
			private readonly AlgorithmIdentifier mAlgorithm;
			private readonly Func<byte[], int, byte[]> mSigner;
			private readonly SigningDelegateArgumentType mArgType;
			private readonly Oid mDigest;

			public DelegateSignatureFactory(string algorithm, Func<byte[], int, byte[]> signer, SigningDelegateArgumentType argType, Oid digest)
			{
				mAlgorithm = new DefaultSignatureAlgorithmIdentifierFinder().Find(algorithm);
				mSigner = signer;
				mArgType = argType;
				mDigest = digest;
			}

			public object AlgorithmDetails { get { return mAlgorithm; } }

			public IStreamCalculator CreateCalculator()
			{
				return new Calculator(this);
			}

			private sealed class Calculator : IStreamCalculator
			{
				private readonly DelegateSignatureFactory mOwner;
				private readonly MemoryStream mData = new MemoryStream();

				public Calculator(DelegateSignatureFactory owner)
				{
					mOwner = owner;
				}

				public Stream Stream { get { return mData; } }

				public object GetResult()
				{
					byte[] data = mData.ToArray();
					if ((mOwner.mArgType & SigningDelegateArgumentType.RawDigest) != 0)
					{
						using (HashAlgorithm ha = GetHashAlgorithm(mOwner.mDigest))
							data = ha.ComputeHash(data);
					}
					byte[] signature = mOwner.mSigner(data, 1);
					if (signature == null)
						throw new CryptographicException("The signing delegate returned no signature.");
					return new SimpleBlockResult(signature);
				}
			}
		}
	}
}
