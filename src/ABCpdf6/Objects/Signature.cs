/*
 * Signs a signature field and reads or writes its dictionary entries, and validates it against the
 * document. All three Sign overloads end in the stream overload. It loads the certificate,
 * initialises the CMS signer, copies the signer name and signing time into the field's Name and M
 * entries, and stores a SignatureHelper built from that signer. Location, Reason, Filter,
 * SubFilter and the other entries go through Doc.GetInfo and SetInfo, keyed by this field's ID.
 * Validate imports any extra certificates, runs a SignatureValidator over the nested Signatures
 * adapter, and caches the modified and trusted results. That adapter gives signing and validation
 * code access to the Doc's objects, byte ranges and stream data.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics;
using Debugger = System.Diagnostics.Debugger;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.CMS;
using WebAlvetor.ABCpdf14.Internal.X509;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Text;
using WebAlvetor.ABCpdf14.Tags;
namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// ABCpdf digital signatures.
	/// </summary>
	[Category("Component")]
	[Description("A digital Signature Field.")]
	public partial class Signature : Field
	{
		/// <summary>
		/// Null until a Sign call succeeds, and cleared at the start of each Sign.
		/// FindSignatureHelper in the adapter hands this value to the signing code.
		/// </summary>
		internal SignatureHelper SignatureHelper;
		/// <summary>
		/// Holds the result of the last Validate call. Each call resets it to false before
		/// checking, so a missing Doc leaves it false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIsTrusted;
		/// <summary>
		/// Created with the field, so SigningTime only falls back to MinValue if internal code
		/// assigns null here.
		/// </summary>
		internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();
		/// <summary>
		/// Starts true, and Validate resets it to true before checking. IsModified therefore
		/// reports a modification until a validation completes and clears it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIsModified = true;

        /// <summary>
        /// Sign a signature using a private key and password.
        /// </summary>
        /// <param name="path">A string specifying the .pfx file to use.</param>
        /// <param name="password">A string specifying the password. This may be null or empty.</param>
        [Category("Settings"), Description("Sign a signature using a private key and password.")]
        public void Sign(string path, string password)
        {
            // A missing file raises the library's own error instead of a file system exception
            // from opening the stream.
            if (!File.Exists(path))
            {
                throw PDFException.Create("signature-1");
            }
            using (FileStream fileStream = FileUtils.CreateFileStream(path, System.IO.FileMode.Open, FileAccess.Read))
            {
                Sign(fileStream, password);
            }
        }

        /// <summary>
        /// Sign a signature using a private key and password.
        /// </summary>
        /// <param name="data">A byte[] containing the .pfx file.</param>
        /// <param name="password">A string specifying the password. This may be null or empty.</param>
        [Category("Settings"), Description("Sign a signature using a private key and password.")]
        public void Sign(Byte[] data, string password)
        {
            // The finally block disposes the stream even when signing throws, for example on a
            // wrong password.
            MemoryStream ms = new MemoryStream(data);
            try
            {
                Sign(ms, password);
            }
            finally
            {
                ms.Dispose();
            }
        }

        /// <summary>
        /// Sign a signature using a private key and password.
        /// </summary>
        /// <param name="stream">A Stream reference containing the .pfx file.</param>
        /// <param name="password">A string specifying the password. This may be null or empty.</param>
        [Category("Settings"), Description("Sign a signature using a private key and password.")]
        public void Sign(Stream stream, string password)
        {
            // The certificate is read before any state changes. A bad stream or password therefore
            // throws with the previous SignatureHelper still in place.
            X509Certificate2 certificate = SigningCertificate.GetExportableCertFromStream(stream, password);

            // Cleared so that a failure in the steps below leaves no helper from an earlier Sign.
            SignatureHelper = null;
            try
            {
                // The multiplier is read from document-level info under object ID 0 before
                // Initialise runs, so the signer sees it.
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, "CMSSignatureSizeMultiplier");
                CMSSigner.Initialise(certificate, null, null, true, X509IncludeOption.WholeChain);
                // These two assignments write the field's Name and M entries. A later read of
                // SigningUtcTime then returns the signer's time.
                Signer = CMSSigner.SignerName;
				SigningUtcTime = CMSSigner.SigningTime;
                SignatureHelper = new SignatureHelper(CMSSigner);
            }
            catch (PDFException)
            {
                // PDFException passes through unchanged. Any other exception is transcoded, so
                // callers only ever see PDFException from this method.
                throw;
            }
            catch (Exception error)
            {
                throw PDFException.Transcode(error, false);
            }
        }
        /// <summary>
        /// Internal counterpart of SigningUtcTime. It reads the signer object rather than the
        /// document, so it reflects only a Sign call made through this instance.
        /// </summary>
        internal DateTime SigningTime
        {
            get
            {
                if (CMSSigner == null)
                {
                    return DateTime.MinValue;
                }
                return CMSSigner.SigningTime;
            }
        }

		internal string Filter
		{
			get
			{
				return Doc.GetInfo(ID, "Filter");
			}
			set
			{
				Doc.SetInfo(ID, "Filter", value);
			}
		}

		internal string SubFilter
		{
			get
			{
				return Doc.GetInfo(ID, "SubFilter");
			}
			set
			{
				Doc.SetInfo(ID, "SubFilter", value);
			}
		}

		/// <summary>
		/// Get or set the location, e.g. "Prague, Czech Republic".
		/// </summary>
        [Category("Settings"), Description("The location of the signing.")]
        public string Location
		{
			get
			{
				return Doc.GetInfo(ID, "Location");
			}
			set
			{
				Doc.SetInfo(ID, "Location", value);
			}
		}

		/// <summary>
		/// Get or set the reason for the signing, e.g. "I agree...".
		/// </summary>
        [Category("Settings"), Description("The reason for signing.")]
        public string Reason
		{
			get
			{
				return Doc.GetInfo(ID, "Reason");
			}
			set
			{
				Doc.SetInfo(ID, "Reason", value);
			}
		}

        /// <summary>
		/// Get or set the name of the person signing.
        /// </summary>
        [Category("Settings"), Description("The name of the person signing.")]
        public string Signer
		{
			get
			{
				return Doc.GetInfo(ID, "Name");
			}
			set
			{
				Doc.SetInfo(ID, "Name", value);
			}
		}

		/// <summary>
		/// Get or set the long format UTC date of signing, e.g. "D:19980321083347Z".
		/// </summary>
        [Category("Settings"), Description("The time of signing in UTC format.")]
        public DateTime SigningUtcTime
		{
			get
			{
				DateTime value = Utilities.ParsePdfDate(Doc.GetInfo(ID, "M"), false);
				// A default DateTime from the parser is taken to mean the M entry is missing or
				// unusable, and that case throws instead of returning a placeholder date.
				if (value == default(DateTime))
				{
					throw PDFException.Create("signature-2");
				}
				return DateTime.SpecifyKind(value, DateTimeKind.Utc);
			}
			set
			{
				// Unspecified kinds are taken to be UTC. Utc and Local values are passed to
				// FormatPdfDate unchanged.
				Doc.SetInfo(ID, "M", Utilities.FormatPdfDate(value.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : value));
			}
		}

        /// <summary>
        /// Returns true if the document was changed after signing (independent of trust).
        /// </summary>
        [Category("Settings"), Description("True if the PDF was modified after signing.")]
        public bool IsModified
        {
            get
            {
                return mIsModified;
            }
        }

        /// <summary>
        /// Determines if signature is trusted by the runtime environment.
        /// </summary>
        /// <param name="certificates">Any extra certificates needed for validation.</param>
        [Category("Settings"), Description("Check and validate the status of this signature.")]
        public bool Validate(string[] certificates)
        {
            // Both results are reset first. An exception, or a field with no Doc, therefore leaves
            // IsModified true and the trusted state false.
            mIsModified = true;
            mIsTrusted = false;
            Doc doc = Doc;
            if (doc != null)
            {
                try
                {
                    doc.mCertCache.ImportRange(certificates);
                    // Reading SigningUtcTime here throws when the field has no M entry. Because
                    // that is a PDFException, it is rethrown below rather than reported as
                    // untrusted.
                    SignatureValidator signatureValidator = new SignatureValidator(GetSignatureDoc(doc), ID, SubFilter, SigningUtcTime);
                    signatureValidator.ChainValidationPolicy = false;
                    signatureValidator.Validate(true);
                    // Results are copied only after Validate returns, so a throw keeps the reset
                    // values.
                    mIsModified = signatureValidator.IsModified;
                    mIsTrusted = signatureValidator.IsTrusted;
                }
                catch (PDFException)
                {
                    throw;
                }
                catch (Exception error)
                {
                    throw PDFException.Transcode(error, false);
                }
            }
            return mIsTrusted;
        }
		#region Internals

		#region (construction)

		internal Signature(
			NIndirectObject inIndirectObject,
			ObjectSoup objects)
			: base(inIndirectObject, objects) { }

		#endregion

		#region Helper Methods

		/// <summary>
		/// A fresh adapter is made per call; it holds only a reference to the Doc and no other
		/// state.
		/// </summary>
		internal static IAbstractDoc GetSignatureDoc(Doc doc)
		{
			return new Signatures(doc);
		}

		private sealed class Signatures : IAbstractDoc
		{
			private Doc mDoc;

			public Signatures(Doc doc)
			{
				this.mDoc = doc;
			}

			public int Root
			{
				get
				{
					return mDoc.Root;
				}
			}

			public CertificateCache CertificatesFromUser
			{
				get
				{
					return mDoc.mCertCache;
				}
			}

			public int AddObject(string data)
			{
				return mDoc.AddObject(data);
			}

			public string GetInfo(int id, string val)
			{
				return mDoc.GetInfo(id, val);
			}

			public int GetInfoInt(int id, string val)
			{
				return mDoc.GetInfoInt(id, val);
			}

			public long GetInfoInt64(int id, string val)
			{
				// KeepAlive keeps the Doc reachable until the native call has returned its value.
				return XUtils.KeepAlive(mDoc, mDoc.mDoc.GetInfoInt64(id, val));
			}

			public void SetInfo(int id, string val, string value)
			{
				mDoc.SetInfo(id, val, value);
			}

			public void SetInfo(int id, string val, int value)
			{
				// Invariant formatting gives the same digits and minus sign under any thread
				// culture. For example, -5 is always written "-5".
				mDoc.SetInfo(id, val, value.ToString(NumberFormatInfo.InvariantInfo));
			}

			public NMem GetDataInternal(int[] byteRange, out long len)
			{
				return XUtils.KeepAlive(mDoc, XUtils.GetData(mDoc.mDoc, null, byteRange, out len));
			}

			public byte[] ConvertTextToDataInternal(int objectId, int propId, string data, bool lZw, bool deflate, bool whole)
			{
				return XUtils.KeepAlive(mDoc, XUtils.ConvertTextToData(mDoc.mDoc, objectId, propId, data, lZw, deflate, whole));
			}

			public byte[] ConvertTextToDataInternal(int objectId, int propId, byte[] data, bool lZw, bool deflate, bool whole)
			{
				return XUtils.KeepAlive(mDoc, XUtils.ConvertTextToData(mDoc.mDoc, objectId, propId, data, lZw, deflate, whole));
			}
			public IntPtr GetUnderlyingStreamData(long startOffset, int maxLength)
			{
				return XUtils.KeepAlive(mDoc, XUtils.GetUnderlyingStreamData(mDoc.mDoc, startOffset, maxLength));
			}

			public long GetRevisionEOF(int objectId)
			{
				return XUtils.KeepAlive(mDoc.ObjectSoup, mDoc.ObjectSoup.mSoup.GetRevisionEOF(objectId));
			}

			/// <summary>
			/// Yields the first fully defined signature field's ID and helper. When no field
			/// qualifies, it yields ID 0 and a null helper.
			/// </summary>
			public int FindSignatureHelper(out SignatureHelper helper)
			{
				Signature signature = FindFirstFullyDefinedSignature(mDoc.Form.Fields);
				if (signature != null)
				{
					helper = signature.SignatureHelper;
					return signature.ID;
				}
				helper = null;
				return 0;
			}

			public int AddStreamObject(byte[] data)
			{
				// The constructor adds the new stream to the document's soup. It is compressed
				// before its ID is returned.
				StreamObject twin = new StreamObject(mDoc.ObjectSoup, data);
				twin.Compress();
				return twin.ID;
			}

			public byte[] GetStreamObjectData(int objectId)
			{
				StreamObject streamObject = mDoc.ObjectSoup[objectId] as StreamObject;
				// Objects that are missing or are not streams give null rather than an exception.
				if (streamObject == null)
				{
					return null;
				}
                byte[] result;
				using (DecompressedStream decompressedStream = streamObject.mIndirectObject.GetStreamRawData(true))
				{
					// A stream that is present but cannot be decoded raises an error naming the
					// object ID.
					if (decompressedStream == null)
					{
						throw PDFException.Create("signature-3" + objectId.ToString() + "signature-4");
					}
					// A byte array is indexed by int, so data larger than int.MaxValue bytes
					// cannot be returned and is rejected.
					if (decompressedStream.Size > 2147483647u)
					{
						throw PDFException.Create("signature-5" + objectId.ToString() + "signature-6");
					}
					result = new byte[(int)decompressedStream.Size];
					SafeUtils.Marshal_Copy(decompressedStream.Data, result, 0, (int)decompressedStream.Size);
				}
				// Keeps the managed wrapper alive until the copy from native memory has finished.
				GC.KeepAlive(streamObject);
                return result;
			}

			public void SetVersion(int objectId, int version)
			{
				IndirectObject indirectObject = mDoc.ObjectSoup[objectId];
				// The requested value is lowered by 10 before comparing, and the object's Version
				// is only ever raised. For example, a request of 17 becomes 7: a Version of 5
				// becomes 7, while a Version of 9 stays 9.
				version -= 10;
				if (indirectObject.Version < version)
				{
					indirectObject.Version = version;
				}
			}
		}
		#endregion

		#endregion
	}
}
