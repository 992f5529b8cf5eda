using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using WebAlvetor.FlashEngine;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class FlashTests
	{
		/// <summary>A zlib stream (RFC 1950 header, deflate data, Adler-32) of the bytes.</summary>
		private static byte[] Zlib(byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			ms.WriteByte(0x78);
			ms.WriteByte(0x9C);
			using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
				ds.Write(data, 0, data.Length);
			uint a = 1, b = 0;
			foreach (byte x in data)
			{
				a = (a + x) % 65521;
				b = (b + a) % 65521;
			}
			uint adler = (b << 16) | a;
			ms.WriteByte((byte)(adler >> 24));
			ms.WriteByte((byte)(adler >> 16));
			ms.WriteByte((byte)(adler >> 8));
			ms.WriteByte((byte)adler);
			return ms.ToArray();
		}

		[Fact]
		public void ZlibDataInflatesACompressedMovieBody()
		{
			byte[] body = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("movie body ", 50)));
			ZlibData data = new ZlibData(Zlib(body));
			int length = body.Length;

			byte[] result = data.Decompress(ref length);

			Assert.Equal(body.Length, length);
			Assert.Equal(body, result);
		}

		[Fact]
		public void ZlibDataRejectsABadHeader()
		{
			byte[] good = Zlib(new byte[] { 1, 2, 3 });
			int length = 3;

			// check bits that do not make the header a multiple of 31
			byte[] badCheck = (byte[])good.Clone();
			badCheck[1] ^= 1;
			Assert.Throws<InvalidDataException>(() => new ZlibData(badCheck).Decompress(ref length));

			// a method other than deflate (CM 15), header still a multiple of 31
			byte[] notDeflate = (byte[])good.Clone();
			notDeflate[0] = 0x7F;
			notDeflate[1] = (byte)(31 - ((0x7F << 8) % 31));
			Assert.Throws<InvalidDataException>(() => new ZlibData(notDeflate).Decompress(ref length));

			// a preset dictionary (FDICT set)
			byte[] dict = (byte[])good.Clone();
			dict[1] = 0x20;
			dict[1] += (byte)(31 - (((0x78 << 8) | dict[1]) % 31));
			Assert.Throws<InvalidDataException>(() => new ZlibData(dict).Decompress(ref length));
		}
	}
}
