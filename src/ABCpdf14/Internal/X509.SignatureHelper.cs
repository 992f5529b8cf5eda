using System;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf14.Internal.CMS;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class X509
	{
		/// <summary>
		/// Signs one signature field when the document is written: Prepare puts placeholders for
		/// the byte range and the signature into the field's signature dictionary, and Sign fills
		/// them in, in the written file data, with the byte range and the CMS signature (or
		/// document timestamp token) of the bytes around the signature.
		/// </summary>
		internal sealed class SignatureHelper
		{
			private const string RangePlaceholder = "[0 9999999999 9999999999 9999999999]";

			private readonly CryptographicMessageSigner mSigner;
			private readonly DocTimeStamper mStamper;
			private int mReserved;

			public SignatureHelper(CryptographicMessageSigner signer)
			{
				mSigner = signer;
			}

			public SignatureHelper(DocTimeStamper stamper)
			{
				mStamper = stamper;
			}

			/// <summary>True for a document timestamp.</summary>
			public bool IsDocumentTimeStamp
			{
				get { return mStamper != null; }
			}

			/// <summary>Writes the entries of the field's signature dictionary, with placeholders for the byte range and the signature.</summary>
			public void Prepare(Doc doc, int fieldId)
			{
				mReserved = mStamper != null ? mStamper.ReservedLength : mSigner.ReservedLength;
				string v = SigDictPath + "/";
				doc.SetInfo(fieldId, v + "Type", mStamper != null ? "DocTimeStamp" : "Sig");
				doc.SetInfo(fieldId, v + "Filter", "Adobe.PPKLite");
				doc.SetInfo(fieldId, v + "SubFilter", mStamper != null ? "ETSI.RFC3161" : mSigner.SubFilter);
				doc.SetInfo(fieldId, v + "ByteRange", RangePlaceholder);
				doc.SetInfo(fieldId, v + "Contents", "<" + new string('0', mReserved * 2) + ">");
				if (mSigner != null && mSigner.IncludeDetailedBuildInfo)
				{
					// The build properties say what made the signature: the handler, the library
					// and the system it ran on.
					doc.SetInfo(fieldId, v + "Prop_Build:Obj", "<< /Filter << /Name /Adobe.PPKLite >> /App << /Name /"
						+ typeof(Doc).Assembly.GetName().Name + " /REx (" + typeof(Doc).Assembly.GetName().Version + ") /OS [("
						+ Environment.OSVersion.Platform + ")] /R (" + Environment.Version + ") >> >>");
				}
			}

			/// <summary>
			/// Fills in the byte range and the signature in the file data written after Prepare,
			/// and returns the data. Throws if the signature needs more room than was reserved.
			/// </summary>
			public byte[] Sign(byte[] file)
			{
				string text = Latin1.GetString(file);
				string contents = "<" + new string('0', mReserved * 2) + ">";
				int contentsStart = text.IndexOf(contents, StringComparison.Ordinal);
				int rangeStart = text.IndexOf(RangePlaceholder, StringComparison.Ordinal);
				if (contentsStart < 0 || rangeStart < 0)
					throw new InvalidOperationException("The written file holds no signature placeholder.");
				int contentsEnd = contentsStart + contents.Length;
				string range = "[0 " + contentsStart.ToString(CultureInfo.InvariantCulture) + " " + contentsEnd.ToString(CultureInfo.InvariantCulture)
					+ " " + (file.Length - contentsEnd).ToString(CultureInfo.InvariantCulture) + "]";
				byte[] rangeBytes = Latin1.GetBytes(range.PadRight(RangePlaceholder.Length));
				Array.Copy(rangeBytes, 0, file, rangeStart, rangeBytes.Length);

				byte[] content = new byte[contentsStart + file.Length - contentsEnd];
				Array.Copy(file, 0, content, 0, contentsStart);
				Array.Copy(file, contentsEnd, content, contentsStart, file.Length - contentsEnd);
				byte[] signature = mStamper != null ? mStamper.Sign(content) : mSigner.Sign(content);
				if (signature.Length > mReserved)
					throw new InvalidOperationException("The signature needs " + signature.Length.ToString(CultureInfo.InvariantCulture)
						+ " bytes, more than the " + mReserved.ToString(CultureInfo.InvariantCulture) + " reserved.");
				StringBuilder hex = new StringBuilder(signature.Length * 2);
				foreach (byte b in signature)
					hex.Append(b.ToString("X2", CultureInfo.InvariantCulture));
				byte[] hexBytes = Latin1.GetBytes(hex.ToString());
				Array.Copy(hexBytes, 0, file, contentsStart + 1, hexBytes.Length);
				return file;
			}
		}
	}
}
