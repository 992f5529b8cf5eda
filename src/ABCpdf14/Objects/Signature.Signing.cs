using System;
using System.IO;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// The rest of the Signature field: the entry paths and messages its code names, the document
	/// timestamps of later revisions that validation looks at, and the signing of the signature
	/// that waits to be signed when the document is written.
	/// </summary>
	public partial class Signature
	{
		// Paths from the field to the entries of its signature dictionary (/V). Text entries name
		// their form, so that a one-word text is not taken for a name (and "Name" for a form).
		internal const string kFieldV = "V";
		internal const string kContents = "/V/Contents";
		internal const string kFilter = "/V/Filter";
		internal const string kSubFilter = "/V/SubFilter";
		internal const string kType = "/V/Type";
		internal const string kLocation = "/V/Location:Text";
		internal const string kReason = "/V/Reason:Text";
		internal const string kName = "/V/Name:Text";
		internal const string kSigningTime = "/V/M";
		internal const string kDocTimeStamp = "DocTimeStamp";
		internal const string kSignatureMDP = "DocMDP";
		internal const string kDSSType = "DSS";
		internal const string kABCOIDSHA1Name = "SHA1";
		internal const string kCryptoConfigMapNameToOID = "SHA256";
		internal const string kFieldLock = "<< /Type /SigFieldLock /Action /All >>";
		internal const string kSignatureObj = "<< /Type /Sig >>";
		/// <summary>The document setting that multiplies the room reserved for a signature.</summary>
		internal const string kSigningPreallocationMultiplier = "SigningPreallocationMultiplier";

		// Parameter names of argument exceptions.
		internal const string kSignatureArgumentNull_Certs = "certs";
		internal const string kSignatureArgumentNull_Cert = "cert";
		internal const string kSignatureArgumentNull_CertItem = "certs[]";
		internal const string kSignatureArgumentNull_Item = "item";
		internal const string kSignatureArgumentNull_Index = "index";
		internal const string kSignatureArgumentNull_Count = "count";

		// Messages.
		internal const string kSignatureDataException = "The certificates or signing data must be byte arrays or paths.";
		internal const string kSelectCertificateException_FileNotFound = "The certificate file could not be found.";
		internal const string kSignatureSizeBelowMinimum = "The signature size estimate is too small. The minimum is ";
		internal const string kSigningDelegateArgumentNull = "A CustomSigner or CustomSigner2 delegate is needed to sign with a size estimate.";
		internal const string kSigningDelegateMissing = "No signing delegate is set.";
		internal const string kSignatureTimestampNoSource = "A timestamp needs a TimestampServiceUrl or a custom signing delegate.";
		internal const string kSignatureMDPExists = "The document already has a certification signature.";

		// Log lines.
		internal const string kGenericOpenParen = "' (";
		internal const string kGenericCloseParen = "' )";
		internal const string kSignatureValidate = "Signature.Validate '";
		internal const string kSignatureCommit = "Signature.Commit '";
		internal const string kPartialCommitOpen = "Signature.PartialCommit '";
		internal const string kSignatureTimestamp = "Signature.Timestamp '";
		internal const string kSignatureTimestampAlgorithm = "\tAlgorithm {0}, reserve {1}";
		internal const string kSignatureTimestampUrl = "\tTimestamp server {0}";
		internal const string kSignatureTimestampCustom = "\tTimestamp by custom signer";
		internal const string kSignatureAddLTV = "Signature.AddLTV '";
		internal const string kSignatureAddLTVAlgorithm = "\tAlgorithm ";

		/// <summary>The document's certificate cache, or a new empty one when the field has no document.</summary>
		internal CertificateCache CertCacheOrNew
		{
			get
			{
				Doc doc = Doc;
				return doc != null && doc.mCertCache != null ? doc.mCertCache : new CertificateCache(false);
			}
		}

		/// <summary>
		/// Looks for a document timestamp signed in a revision after the given one. The first that
		/// is intact gives the signature trusted time for its validation data: the properties then
		/// say that there is a later document timestamp, and its time.
		/// </summary>
		internal static void ValidateDocumentTimeStamp(Doc doc, int revision, SignatureProperties prop, CertificateCache certCache)
		{
			if (doc == null || revision < 0)
				return;
			foreach (Field field in doc.Form.Fields)
			{
				Signature stamp = field as Signature;
				if (stamp == null || !stamp.IsDocumentTimeStamp)
					continue;
				SignatureProperties props;
				try
				{
					props = new X509.SignatureValidator(AbstractDoc.Create(doc, certCache), stamp.ID, stamp.SubFilter, DateTime.MinValue)
					{
						ChainValidationPolicy = true
					}
					.Validate(false);
				}
				catch (Exception)
				{
					continue;
				}
				if (props.Revision <= revision || props.IsModified || props.IsCorrupted)
					continue;
				prop.HasLaterRevisionDocumentTimestamp = true;
				prop.HasTrustedTimeForValidationData = true;
				prop.DocumentTimestampTime = props.SigningTime;
				return;
			}
		}

		/// <summary>
		/// Signs the signature field that waits to be signed (see FindSignatureToSign): writes
		/// placeholders into its signature dictionary, writes the document (as an update of the
		/// file it was read from or last saved as, so earlier signatures stay intact), and fills in
		/// the byte range and the signature. The signed data becomes the file that later saves
		/// update, and later saves are incremental, so that they keep the signature intact.
		/// Returns the signed file data, or null when no field waits.
		/// </summary>
		internal static byte[] SignPending(Doc doc)
		{
			Signature sig = FindSignatureToSign(doc);
			if (sig == null)
				return null;
			X509.SignatureHelper helper = sig.SignatureHelper;
			sig.SignatureHelper = null;
			doc.mSignaturesToSign.RemoveAll(name => name == sig.Name);
			helper.Prepare(doc, sig.ID);
			byte[] signed;
			using (MemoryStream ms = new MemoryStream())
			{
				doc.mDoc.Save(ms, doc.SaveIncremental || doc.mDoc.Original != null);
				signed = helper.Sign(ms.ToArray());
			}
			// Only the placeholder bytes changed, so the offsets of the written file still hold.
			doc.mDoc.Original = signed;
			doc.SaveIncremental = true;
			return signed;
		}

		/// <summary>
		/// Signs every field that waits to be signed, one revision each (Doc.Commit and Doc.Save
		/// call this before they write). Returns true if any was signed.
		/// </summary>
		internal static bool CommitPending(Doc doc)
		{
			bool any = false;
			while (SignPending(doc) != null)
				any = true;
			return any;
		}
	}
}
