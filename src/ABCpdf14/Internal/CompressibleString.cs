using System.IO;
using System.IO.Compression;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A large string, such as the SVG of a page, that can be packed away to save memory. Once
	/// compressed it is held as deflated UTF-8 and unpacked again each time it is read.
	/// </summary>
	internal sealed class CompressibleString
	{
		private string mText;
		private byte[] mPacked;
		private readonly long mLength;

		public CompressibleString(string text)
		{
			mText = text ?? string.Empty;
			mLength = mText.Length;
		}

		/// <summary>The number of chars in the string.</summary>
		public long Length { get { return mLength; } }

		/// <summary>Packs the string away; reading it afterwards unpacks it.</summary>
		public void Compress()
		{
			if (mPacked != null) return;
			using (MemoryStream ms = new MemoryStream())
			{
				using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
				{
					byte[] bytes = Encoding.UTF8.GetBytes(mText);
					ds.Write(bytes, 0, bytes.Length);
				}
				mPacked = ms.ToArray();
			}
			mText = null;
		}

		/// <summary>A reader over the string, packed or not.</summary>
		public TextReader NewTextReader()
		{
			if (mPacked == null) return new StringReader(mText);
			return new StreamReader(new DeflateStream(new MemoryStream(mPacked), CompressionMode.Decompress), Encoding.UTF8);
		}
	}
}
