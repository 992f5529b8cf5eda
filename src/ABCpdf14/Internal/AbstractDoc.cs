using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A document as the signing and validation code sees it: its objects (through GetInfo and
	/// SetInfo), the PDF file data it was last read from or saved as, and the certificates the
	/// user trusts.
	/// </summary>
	internal sealed class AbstractDoc
	{
		private readonly Doc mDoc;
		private readonly CertificateCache mCertificates;

		private AbstractDoc(Doc doc, CertificateCache certificates)
		{
			mDoc = doc;
			mCertificates = certificates;
		}

		/// <summary>Wraps the document together with the certificates to trust.</summary>
		public static AbstractDoc Create(Doc doc, CertificateCache certificates)
		{
			if (doc == null)
				throw new ArgumentNullException("doc");
			return new AbstractDoc(doc, certificates ?? CertificateCache.NewNull());
		}

		/// <summary>The document.</summary>
		public Doc Doc { get { return mDoc; } }

		/// <summary>The certificates the user trusts.</summary>
		public CertificateCache CertificatesFromUser { get { return mCertificates; } }

		public string GetInfo(int id, string path)
		{
			return mDoc.GetInfo(id, path);
		}

		public void SetInfo(int id, string path, string value)
		{
			mDoc.SetInfo(id, path, value);
		}

		/// <summary>
		/// The bytes of the PDF file the document was read from or last saved as; null for a
		/// document that was never read or saved.
		/// </summary>
		public byte[] FileData
		{
			get { return mDoc.mDoc.Original; }
		}
	}
}
