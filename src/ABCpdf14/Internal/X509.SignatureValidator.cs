using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Tsp;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Internal.CMS;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class X509
	{
		/// <summary>
		/// Checks one signature field of a signed file: reads the byte range and the CMS data,
		/// checks the digest and the signature (SignedCMSValidator), trust and times, and works out
		/// the PAdES level.
		/// </summary>
		internal sealed class SignatureValidator
		{
			private readonly AbstractDoc mDoc;
			private readonly int mFieldId;
			private readonly string mSubFilter;
			private readonly DateTime mClaimedTime;

			/// <summary>The field's signature; claimedTime is the time the signature dictionary gives (MinValue for none).</summary>
			public SignatureValidator(AbstractDoc doc, int fieldId, string subFilter, DateTime claimedTime)
			{
				mDoc = doc;
				mFieldId = fieldId;
				mSubFilter = subFilter;
				mClaimedTime = claimedTime;
			}

			/// <summary>True: the chain must reach a trusted root; false: a certificate the user supplied must be in it.</summary>
			public bool ChainValidationPolicy { get; set; }

			/// <summary>Called with the signed revision and the properties, to look at the document timestamps of later revisions.</summary>
			public Action<int, SignatureProperties> ValidateTimestamp { get; set; }

			/// <summary>
			/// The properties of the signature. With strict false, a failure while reading the CMS
			/// data leaves the signature marked corrupt instead of throwing.
			/// </summary>
			public SignatureProperties Validate(bool strict)
			{
				SignatureProperties props = new SignatureProperties(mSubFilter, mClaimedTime);
				props.CertificatesFromUser = mDoc.CertificatesFromUser;
				props.ValidateEntireChain = ChainValidationPolicy;
				props.HasSigDictCertsKey = !string.IsNullOrEmpty(mDoc.GetInfo(mFieldId, SigDictPath + "/Cert:Obj"));
				SignedData signed = SignedData.Find(mDoc, mFieldId);
				if (signed == null || signed.Cms == null || signed.Cms.Length == 0)
					throw new InvalidOperationException("The signature field holds no signature in the file data.");
				props.Revision = signed.Revision;
				props.ContentsHash = LongTermValidation.ComputeSHA1Hash(signed.Cms);
				if (!signed.IsWellFormed || signed.Revision < 0)
					props.IsCorrupted = true;
				try
				{
					SignedCms cms;
					if (props.IsETSI_RFC3161 || !props.IsDetached)
					{
						// The token or the enveloped CMS holds a digest of the signed bytes.
						cms = new SignedCms();
						cms.Decode(signed.Cms);
					}
					else
					{
						cms = new SignedCms(new ContentInfo(signed.Content), true);
						cms.Decode(signed.Cms);
					}
					new SignedCMSValidator(props).Analyse(cms);
					if (!props.IsModified && !DigestMatches(props, cms, signed.Content))
						props.IsModified = true;
				}
				catch (Exception)
				{
					if (strict)
						throw;
					props.IsCorrupted = true;
				}
				if (ValidateTimestamp != null)
					ValidateTimestamp(signed.Revision, props);
				props.DeterminePAdESSignatureLevel();
				props.Initialised = true;
				return props;
			}

			/// <summary>For signatures that hold a digest of the signed bytes (timestamp tokens, adbe.pkcs7.sha1): whether it matches.</summary>
			private static bool DigestMatches(SignatureProperties props, SignedCms cms, byte[] content)
			{
				if (props.IsETSI_RFC3161)
				{
					TstInfo info = TstInfo.GetInstance(Asn1Object.FromByteArray(cms.ContentInfo.Content));
					Oid oid = new Oid(info.MessageImprint.HashAlgorithm.Algorithm.Id);
					using (HashAlgorithm ha = CryptographicMessageSigner.GetHashAlgorithm(oid))
						return ByteArrayComparer.StaticEquals(ha.ComputeHash(content), info.MessageImprint.GetHashedMessage());
				}
				if (!props.IsDetached)
				{
					using (HashAlgorithm ha = SHA1.Create())
						return ByteArrayComparer.StaticEquals(ha.ComputeHash(content), cms.ContentInfo.Content);
				}
				return true;
			}
		}
	}
}
