using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf14.Internal.CMS
{
	/// <summary>Signing certificates with their private keys, from PKCS #12 (PFX) data.</summary>
	internal static class SigningCertificate
	{
		/// <summary>
		/// The certificate of the PKCS #12 data in the stream, with its private key held so that it
		/// can be exported for signing.
		/// </summary>
		public static X509Certificate2 GetExportableCertFromStream(Stream stream, string password)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			using (MemoryStream ms = new MemoryStream())
			{
				stream.CopyTo(ms);
				X509Certificate2Collection certs = new X509Certificate2Collection();
				certs.Import(ms.ToArray(), password, X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
				// The certificate with the private key signs; the others only complete its chain.
				foreach (X509Certificate2 cert in certs)
				{
					if (cert.HasPrivateKey)
						return cert;
				}
				throw new ArgumentException("The certificate data holds no private key.");
			}
		}
	}
}
