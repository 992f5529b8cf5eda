using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using WebAlvetor.FlashEngine;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class FlashMovieTests
	{
		private static byte[] Inflate(byte[] data, int skip)
		{
			using (MemoryStream input = new MemoryStream(data, skip, data.Length - skip))
			using (DeflateStream ds = new DeflateStream(input, CompressionMode.Decompress))
			using (MemoryStream output = new MemoryStream())
			{
				ds.CopyTo(output);
				return output.ToArray();
			}
		}

		private static byte[] Body(int length)
		{
			return Enumerable.Range(0, length).Select(i => (byte)(i * 7 % 251)).ToArray();
		}

		[Fact]
		public void SwfDeflateStreamCompressesAMovieBodyWithoutHeader()
		{
			// Small and large writes, a flush and single bytes all end up in one raw deflate stream.
			byte[] body = Body(30000);
			MemoryStream target = new MemoryStream();
			using (ZlibCompressStream zs = ZlibCompressStream.NewSwfDeflateStream(target, true))
			{
				zs.Write(body, 0, 100);
				zs.Flush();
				zs.Write(body, 100, 20000);
				zs.WriteByte(body[20100]);
				zs.Write(body, 20101, body.Length - 20101);
			}
			Assert.True(target.CanRead); // left open
			byte[] packed = target.ToArray();
			Assert.True(packed.Length < body.Length);
			Assert.Equal(body, Inflate(packed, 0));
		}

		[Fact]
		public void ZlibCompressStreamWritesAZlibStreamAndClosesItsTarget()
		{
			byte[] body = Body(5000);
			MemoryStream target = new MemoryStream();
			ZlibCompressStream zs = new ZlibCompressStream(target);
			zs.Write(body, 0, body.Length);
			zs.Close();
			zs.Close(); // a second close does nothing
			Assert.False(target.CanRead);
			byte[] packed = target.ToArray();
			Assert.Equal(0x78, packed[0]);
			Assert.Equal(0, ((packed[0] << 8) | packed[1]) % 31);
			Assert.Equal(body, Inflate(packed, 2).Take(body.Length).ToArray());
			// zlib trailer: Adler-32 of the body, big-endian
			uint a = 1, b = 0;
			foreach (byte x in body) { a = (a + x) % 65521; b = (b + a) % 65521; }
			uint adler = (b << 16) | a;
			Assert.Equal(adler, (uint)(packed[packed.Length - 4] << 24 | packed[packed.Length - 3] << 16 | packed[packed.Length - 2] << 8 | packed[packed.Length - 1]));
		}

		[Fact]
		public void ZlibCompressStreamRejectsBadArguments()
		{
			Assert.Throws<ArgumentNullException>(() => new ZlibCompressStream(null));
			Assert.Throws<ArgumentException>(() => new ZlibCompressStream(new MemoryStream(new byte[4], false)));
			using (ZlibCompressStream zs = new ZlibCompressStream(new MemoryStream()))
			{
				Assert.Throws<ArgumentNullException>(() => zs.Write(null, 0, 1));
				Assert.Throws<ArgumentOutOfRangeException>(() => zs.Write(new byte[4], -1, 1));
				Assert.Throws<ArgumentOutOfRangeException>(() => zs.Write(new byte[4], 2, 3));
				Assert.Throws<NotSupportedException>(() => zs.Read(new byte[4], 0, 4));
				Assert.Throws<NotSupportedException>(() => zs.Seek(0, SeekOrigin.Begin));
				Assert.False(zs.CanRead);
			}
		}
	}
}
