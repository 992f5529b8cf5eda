using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509.Extension;
using Org.BouncyCastle.X509;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace WebAlvetor.ABCpdf14.Internal.CMS
{
	/// <summary>
	/// Facts about one certificate that chain building and long-term validation need: whether it is
	/// a self-signed root, who issued it, and where its OCSP responders and CRLs are.
	/// </summary>
	internal sealed class X509CertificateInfo
	{
		private readonly X509Certificate mCert;

		public X509CertificateInfo(X509Certificate cert)
		{
			mCert = cert;
		}

		/// <summary>True if the certificate names itself as issuer and its own key verifies it.</summary>
		public bool IsSelfSigned()
		{
			return IsIssuer(mCert, mCert);
		}

		/// <summary>True if the certificate names itself as issuer and its own key verifies it.</summary>
		public static bool IsSelfSigned(X509Certificate2 cert)
		{
			return new X509CertificateInfo(new X509CertificateParser().ReadCertificate(cert.RawData)).IsSelfSigned();
		}

		/// <summary>
		/// The timestamp server URL that the certificate's issuer names for its signers (the
		/// timestamp extension 1.2.840.113583.1.1.9.1: version, location, requires-auth), or null.
		/// </summary>
		public static Uri GetTSAUri(X509Certificate cert)
		{
			Asn1OctetString value = cert.GetExtensionValue(new DerObjectIdentifier(TimestampExtensionOid));
			if (value == null)
				return null;
			Asn1Sequence seq = Asn1Sequence.GetInstance(X509ExtensionUtilities.FromExtensionValue(value));
			if (seq.Count < 2)
				return null;
			GeneralName location = GeneralName.GetInstance(seq[1]);
			if (location.TagNo != GeneralName.UniformResourceIdentifier)
				return null;
			return new Uri(DerIA5String.GetInstance(location.Name).GetString());
		}

		private const string TimestampExtensionOid = "1.2.840.113583.1.1.9.1";

		/// <summary>Downloads the CRL at the URL; null if the server sends nothing.</summary>
		public byte[] GetOnlineCRLData(string url)
		{
			using (WebClient client = new WebClient())
			{
				byte[] data = client.DownloadData(url);
				return data == null || data.Length == 0 ? null : data;
			}
		}

		/// <summary>True for a self-signed certificate that may act as a certification authority.</summary>
		public bool IsRootCA()
		{
			if (!IsSelfSigned())
				return false;
			// a version 1 certificate has no basic constraints; a self-signed one is a root
			return mCert.Version < 3 || mCert.GetBasicConstraints() >= 0;
		}

		/// <summary>True if issuer is the certificate that issued cert (names match, signature verifies).</summary>
		public static bool IsIssuer(X509Certificate cert, X509Certificate issuer)
		{
			if (cert == null || issuer == null)
				return false;
			if (!cert.IssuerDN.Equivalent(issuer.SubjectDN))
				return false;
			try
			{
				cert.Verify(issuer.GetPublicKey());
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>The common name of the signer (the simple name of the subject).</summary>
		public static string GetSignerName(X509Certificate2 cert)
		{
			return cert.GetNameInfo(X509NameType.SimpleName, false);
		}

		/// <summary>The OCSP responder URLs of the authority information access extension.</summary>
		public List<string> OCSPUrls
		{
			get
			{
				List<string> urls = new List<string>();
				Asn1OctetString value = mCert.GetExtensionValue(X509Extensions.AuthorityInfoAccess);
				if (value == null)
					return urls;
				AuthorityInformationAccess aia = AuthorityInformationAccess.GetInstance(X509ExtensionUtilities.FromExtensionValue(value));
				foreach (AccessDescription ad in aia.GetAccessDescriptions())
				{
					if (ad.AccessMethod.Equals(AccessDescription.IdADOcsp) && ad.AccessLocation.TagNo == GeneralName.UniformResourceIdentifier)
						urls.Add(DerIA5String.GetInstance(ad.AccessLocation.Name).GetString());
				}
				return urls;
			}
		}

		/// <summary>The URLs of the CRL distribution points extension.</summary>
		public List<string> CRLDistributionPointUrls
		{
			get
			{
				List<string> urls = new List<string>();
				Asn1OctetString value = mCert.GetExtensionValue(X509Extensions.CrlDistributionPoints);
				if (value == null)
					return urls;
				CrlDistPoint points = CrlDistPoint.GetInstance(X509ExtensionUtilities.FromExtensionValue(value));
				foreach (DistributionPoint dp in points.GetDistributionPoints())
				{
					DistributionPointName name = dp.DistributionPointName;
					if (name == null || name.PointType != DistributionPointName.FullName)
						continue;
					foreach (GeneralName gn in GeneralNames.GetInstance(name.Name).GetNames())
					{
						if (gn.TagNo == GeneralName.UniformResourceIdentifier)
							urls.Add(DerIA5String.GetInstance(gn.Name).GetString());
					}
				}
				return urls;
			}
		}
	}
}
