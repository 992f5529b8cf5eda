/*
 * Exercises the Flash engine's zlib reader, the combining of SWF colour transforms, morph
 * gradients and gradient flag bits, the KeyValueList views, and the PDF path, number, array and
 * colour writers. Zlib builds a well-formed zlib stream by hand, so the header tests can corrupt
 * single bytes of a stream known to be good. Rgba builds RGBA colour transforms from plain
 * factors. Each test makes its own objects, so the tests share no state and can run in any order.
 */
using System;
using System.IO;
using System.IO.Compression;
using WebAlvetor.FlashEngine;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class FlashTests
	{
		/// <summary>A zlib stream (RFC 1950 header, deflate data, Adler-32) of the bytes.</summary>
		internal static byte[] Zlib(byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			// 0x78 is CMF, method 8 (deflate) with a 32K window. With FLG 0x9C the pair reads
			// 0x789C = 30876 = 31 × 996, so the header check passes.
			ms.WriteByte(0x78);
			ms.WriteByte(0x9C);
			// leaveOpen is true, so disposing the DeflateStream flushes its last block into ms
			// without closing ms. The trailer has to be written after that flush.
			using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
				ds.Write(data, 0, data.Length);
			// Adler-32 is taken over the uncompressed bytes, with both sums mod 65521. For {1, 2,
			// 3}, a runs 2, 4, 7 and b runs 2, 6, 13, so adler is 0x000D0007.
			uint a = 1, b = 0;
			foreach (byte x in data)
			{
				a = (a + x) % 65521;
				b = (b + a) % 65521;
			}
			uint adler = (b << 16) | a;
			// The checksum is stored most significant byte first.
			ms.WriteByte((byte)(adler >> 24));
			ms.WriteByte((byte)(adler >> 16));
			ms.WriteByte((byte)(adler >> 8));
			ms.WriteByte((byte)adler);
			return ms.ToArray();
		}

		[Fact]
		public void ZlibDataRejectsABadHeader()
		{
			byte[] good = Zlib(new byte[] { 1, 2, 3 });
			// Each corrupted copy below differs from good only in its two header bytes.
			int length = 3;

			// check bits that do not make the header a multiple of 31
			byte[] badCheck = (byte[])good.Clone();
			// Flipping bit 0 of FLG gives 0x789D = 30877, which leaves remainder 1 mod 31.
			badCheck[1] ^= 1;
			Assert.Throws<InvalidDataException>(() => new ZlibData(badCheck).Decompress(ref length));

			// a method other than deflate (CM 15), header still a multiple of 31
			byte[] notDeflate = (byte[])good.Clone();
			notDeflate[0] = 0x7F;
			// (0x7F << 8) % 31 is 32512 % 31 = 24, so FLG becomes 7 and 0x7F07 = 32519 = 31 ×
			// 1049. The only fault left is the method.
			notDeflate[1] = (byte)(31 - ((0x7F << 8) % 31));
			Assert.Throws<InvalidDataException>(() => new ZlibData(notDeflate).Decompress(ref length));

			// a preset dictionary (FDICT set)
			byte[] dict = (byte[])good.Clone();
			dict[1] = 0x20;
			// 0x7820 = 30752 is already 31 × 992, so the correction adds a whole 31 and FLG
			// becomes 0x3F. Bit 5 stays set and the pair still divides by 31, so only the
			// dictionary flag is left to reject.
			dict[1] += (byte)(31 - (((0x78 << 8) | dict[1]) % 31));
			Assert.Throws<InvalidDataException>(() => new ZlibData(dict).Decompress(ref length));
		}
			/// <summary>
			/// Colour scales are 8.8 fixed point, stored as factor × 256: 0.5 becomes 128 and 2
			/// becomes 512. Alpha gets its own scale and no translate.
			/// </summary>
			private static SwfRgbaTransform Rgba(float scale, short translate, float alphaScale)
		{
			SwfRgbaTransform t = new SwfRgbaTransform();
			t.ScaleRed.RawInt16 = t.ScaleGreen.RawInt16 = t.ScaleBlue.RawInt16 = (short)(scale * 256);
			t.ScaleAlpha.RawInt16 = (short)(alphaScale * 256);
			t.TranslateRed = t.TranslateGreen = t.TranslateBlue = translate;
			return t;
		}

		[Fact]
		public void ColorTransformsCombineIntoTheRicherKind()
		{
			SwfRgbTransform rgb = new SwfRgbTransform();
			rgb.ScaleRed.SetToOne();
			rgb.ScaleGreen.SetToOne();
			rgb.ScaleBlue.SetToOne();
			rgb.TranslateRed = 10;

			// Combining an RGB transform with an RGBA one gives the RGBA kind, so the alpha scale
			// of the second is kept.
			ColorTransformD combined = ColorTransformD.Combine(rgb, Rgba(0.5f, 0, 0.5f));

			// Trace for (A 200, R 200, G 100, B 50): halving gives (100, 100, 50, 25), then red +
			// 10 gives 110.
			Assert.IsType<RgbaTransformD>(combined);
			// the second transform first (halves colour and alpha), then the first (red + 10)
			Assert.Equal(Argb.FromArgb(100, 110, 50, 25), combined.Transform(Argb.FromArgb(200, 200, 100, 50)));
			Assert.False(combined.IsIdentity);
			// Alpha reports the combined alpha scale, 0.5 here.
			Assert.Equal(0.5, combined.Alpha);

			// The four entries keep green and alpha in place and exchange red and blue.
			SwfColorMatrix swapRedBlue = new SwfColorMatrix { Matrix20 = 1, Matrix11 = 1, Matrix02 = 1, Matrix33 = 1 };
			// A matrix outranks both transform kinds, so the result is a ColorMatrixD. Being
			// second, the matrix acts first: (200, 200, 100, 50) swaps to (200, 50, 100, 200),
			// halves to (100, 25, 50, 100), and red + 10 gives 35.
			ColorTransformD matrix = ColorTransformD.Combine(combined, swapRedBlue);
			Assert.IsType<ColorMatrixD>(matrix);
			Assert.Equal(Argb.FromArgb(100, 35, 50, 100), matrix.Transform(Argb.FromArgb(200, 200, 100, 50)));
			Assert.True(matrix.ColorIsIndependent);
		}

		[Fact]
		public void ColorTransformResultsAreClampedAndUnknownKindsRejected()
		{
			// Red 200 × 2 + 100 = 500 and green 100 × 2 + 100 = 300 both clamp to 255. Blue 0 × 2
			// + 100 = 100 stays in range, and alpha scale 1 keeps 255, so the result is opaque.
			ColorTransformD bright = ColorTransformD.Combine(Rgba(2, 100, 1), Rgba(1, 0, 1));
			Assert.Equal(Argb.FromArgb(255, 255, 255, 100), bright.Transform(Argb.FromArgb(255, 200, 100, 0)));
			Assert.True(bright.IsOpaque);
			// Two unit transforms with no translate combine to an identity.
			Assert.True(ColorTransformD.Combine(Rgba(1, 0, 1), Rgba(1, 0, 1)).IsIdentity);

			// A transform type outside the known kinds is refused whether it comes first or
			// second.
			Assert.Throws<ArgumentException>(() => ColorTransformD.Combine(new UnknownTransform(), Rgba(1, 0, 1)));
			Assert.Throws<ArgumentException>(() => ColorTransformD.Combine(Rgba(1, 0, 1), new UnknownTransform()));
		}

		/// <summary>
		/// Carries only a type value of 99, for the rejection checks.
		/// </summary>
		private sealed class UnknownTransform : ISwfColorTransform
		{
			public SwfColorTransformType TransformType { get { return (SwfColorTransformType)99; } }
		}

		[Fact]
		public void MorphGradientGivesTheStopsAtARatio()
		{
			SwfLinearGradientMorphFillStyle morph = new SwfLinearGradientMorphFillStyle();
			morph.Matrix.Value0.ScaleX.SetToOne();
			// 16.16 fixed point: 3 × 65536 is scale 3.0 at the end shape, against 1.0 at the
			// start.
			morph.Matrix.Value1.ScaleX.RawInt32 = 3 * 65536;
			morph.Matrix.Value1.TranslateX = 200;
			morph.Records = new[] {
				new SwfGradientMorphFillStyle.Record { Ratio = new RatioByte { Value0 = 0, Value1 = 100 }, Color = new RatioColor { Value0 = Argb.FromArgb(255, 0, 0, 0), Value1 = Argb.FromArgb(255, 200, 100, 50) } },
				new SwfGradientMorphFillStyle.Record { Ratio = new RatioByte { Value0 = 255, Value1 = 255 }, Color = new RatioColor { Value0 = Argb.FromArgb(0, 255, 255, 255), Value1 = Argb.FromArgb(255, 255, 255, 255) } },
			};

			// 32768 of 65535 is just past half way, so each value is about the mean of its two
			// ends. Scale is (1 + 3) / 2 = 2, translate (0 + 200) / 2 = 100, the first ratio (0 +
			// 100) / 2 = 50, and the first colour runs from (0, 0, 0) to (200, 100, 50), giving
			// (100, 50, 25).
			ISwfGradientFillStyle half = (ISwfGradientFillStyle)morph.ToFillStyle(32768);

			Assert.Equal(SwfFillStyleType.LinearGradient, half.StyleType);
			Assert.IsAssignableFrom<ISwfLinearGradientFillStyle>(half);
			// The plain style keeps a link to the morph it came from and the ratio it was made at.
			Assert.Same(morph, ((SwfFillStyle)half).OriginalStyle);
			Assert.Equal(32768, ((SwfFillStyle)half).Ratio);
			Assert.Equal(2, half.Records.Count);
			Assert.Equal(50, half.Records[0].Ratio);
			Assert.Equal(Argb.FromArgb(255, 100, 50, 25), half.Records[0].Color);
			// Alpha from 0 to 255 at 32768 / 65535 comes to just over 127.5, read as 128.
			Assert.Equal(128, half.Records[1].Color.A);
			MatrixD m = half.Matrix.ToMatrixD();
			Assert.Equal(2.0, m.Matrix00, 3);
			Assert.Equal(100.0, m.Matrix20, 1);

			// the stops at the end shape, found by ratio
			ISwfGradientFillStyle end = (ISwfGradientFillStyle)morph.ToFillStyle(65535);
			// The probe has a default colour yet matches the end record whose ratio is 100, so
			// colour plays no part in the match.
			Assert.Equal(0, end.Records.IndexOf(new SwfGradientRecord { Ratio = 100 }));
			Assert.Equal(-1, end.Records.IndexOf(new SwfGradientRecord { Ratio = 50 }));
			// The records of a style made from a morph are read-only, so adding throws.
			Assert.True(end.Records.IsReadOnly);
			Assert.Throws<NotSupportedException>(() => end.Records.Add(new SwfGradientRecord()));
		}

		[Fact]
		public void GradientFlagsKeepCountSpreadAndInterpolationApart()
		{
			SwfGradientFlags flags = new SwfGradientFlags();
			// Bits 7–6 hold the spread (01, reflect), bits 5–4 the interpolation (01, linear) and
			// bits 3–0 the record count (3).
			flags.RawByte = 0x53; // reflect, linear RGB, 3 records

			Assert.Equal(3, flags.RecordCount);
			Assert.Equal(SwfGradientSpreadMethod.Reflect, flags.SpreadMethod);
			Assert.Equal(SwfColorInterpolationMode.ScRgbLinearInterpolation, flags.ColorInterpolationMode);

			flags.SpreadMethod = SwfGradientSpreadMethod.Repeat;
			flags.RecordCount = 5;
			// Repeat is 10 in the top two bits and 5 is 0101 in the low four, with interpolation
			// 01 kept: 1001 0101 = 0x95.
			Assert.Equal(0x95, flags.RawByte);

			flags.RawByte = 0xC0; // both spread bits: not a method, reads as pad
			Assert.Equal(SwfGradientSpreadMethod.Pad, flags.SpreadMethod);
		}

		[Fact]
		public void KeyValueListViewsAddThroughTheHiddenDefault()
		{
			KeyValueList<string, int> list = new KeyValueList<string, int>();
			list.Add("a", 1);
			list.Add("b", 2);

			// ValuesEx is a view of the list's values. It stays read-only until NewHiddenDefault
			// supplies a key for new entries.
			IListEx<int, string> values = list.ValuesEx;
			Assert.Equal(new[] { 1, 2 }, values);
			Assert.True(values.IsReadOnly);
			Assert.Throws<NotSupportedException>(() => values.Add(3));

			values.NewHiddenDefault = () => "new";
			// With the factory set, adding a value appends a pair whose key comes from the
			// factory, so the list grows to three.
			values.Add(3);
			Assert.Equal(3, list.Count);
			Assert.Equal("new", list[2].Key);
			Assert.Equal(1, list.KeysEx.IndexOf("b"));
		}

		[Fact]
		public void KeyValueListPrioritizedLookupFindsTheFirstKey()
		{
			KeyValueList<string, int> list = new KeyValueList<string, int>();
			// Keys may repeat: "b" sits at 0 and at 2.
			list.Add("b", 1);
			list.Add("c", 2);
			list.Add("b", 3);

			// key1 alone is found at its first place, complemented
			Assert.Equal(~0, list.IndexOfKeyPrioritized("a", "b"));
			// When the first key is present, its first index is returned as it is.
			Assert.Equal(1, list.IndexOfKeyPrioritized("c", "b"));
			// int.MinValue marks that neither key is in the list.
			Assert.Equal(int.MinValue, list.IndexOfKeyPrioritized("a", "d"));
		}
	
		[Fact]
		public void GraphicsPathWritesContentAndTracksBounds()
		{
			PdfGraphicsPath path = new PdfGraphicsPath(new PdfGraphicsCache(), new PdfGraphicsOptions(false));
			string m = global::am.bkh(-420754923), l = global::am.bkh(-420754931), c = global::am.bkh(-420754939), h = global::am.bkh(-420754835);

			path.Move(10, 20);
			// Bounds is null while the path holds only a move.
			Assert.Null(path.Bounds);
			path.AddLine(30.5, 5);
			path.AddBezier(40, 0, 50, 40, 60, 20);
			path.ClosePath();

			// Each operation writes its operands, a space, its operator and a newline. 30.5 keeps
			// its fraction.
			Assert.Equal("10 20 " + m + "\n30.5 5 " + l + "\n40 0 50 40 60 20 " + c + "\n" + h + "\n", path.ContentStream.ToString());
			// Across, the box runs from the start at 10 to the curve's end at 60, because no
			// control point lies outside that range.
			RefRectD bounds = path.Bounds;
			Assert.Equal(10, bounds.X, 6);
			Assert.Equal(60, bounds.X + bounds.Width, 6);
			// the curve leaves the line between its end points: below y 5 (towards its first control
			// point) and above y 20 (towards its second), but stays inside its control polygon
			Assert.InRange(bounds.Y, 0.0, 4.9);
			Assert.InRange(bounds.Y + bounds.Height, 20.1, 40.0);

			// Clear empties both the content and the bounds.
			path.Clear();
			Assert.Null(path.Bounds);
			Assert.Equal("", path.ContentStream.ToString());
		}

		[Fact]
		public void PdfNumbersAndValuesWriteAsContentText()
		{
			// Numbers are written to six decimals, with trailing zeros and a bare point dropped:
			// 3.0000004 rounds to 3 and 0.1234567 rounds to 0.123457.
			Assert.Equal("3", PdfNumber.ToString(3.0000004));
			Assert.Equal("0.123457", PdfNumber.ToString(0.1234567));
			Assert.Equal("-1.25", PdfNumber.ToString(-1.25));
			Assert.Equal(global::am.bkh(-420764545), PdfNumber.ToString(double.NaN));

			// The name is given with its slash. The array writes its items separated by spaces,
			// inside brackets.
			PdfArray array = new PdfArray(new System.Collections.Generic.List<PdfData> { new PdfNumber(1), new PdfName("/A"), PdfBoolean.NewTrue() });
			Assert.Equal("[1 /A true]", array.ToString());
			WebAlvetor.ABCpdf14.Atoms.ArrayAtom atom = (WebAlvetor.ABCpdf14.Atoms.ArrayAtom)array.ToAtom();
			Assert.Equal(3, atom.Count);
			// The atom form of the name holds its text without the slash.
			Assert.Equal("A", ((WebAlvetor.ABCpdf14.Atoms.NameAtom)atom[1]).Text);
		}

		[Fact]
		public void PdfColorsCompareByKindAndValue()
		{
			// Gray levels are equal within a small tolerance: values 1e-12 apart compare equal,
			// values 0.01 apart do not.
			Assert.True(new PdfGrayColor(0.5).Equals(new PdfGrayColor(0.5 + 1e-12)));
			Assert.False(new PdfGrayColor(0.5).Equals(new PdfGrayColor(0.51)));
			// A gray and an RGB colour are never equal, even when both are black.
			Assert.False(new PdfGrayColor(0).Equals(new PdfRgbColor(Argb.Black)));
			Assert.True(new PdfRgbColor(Argb.Black).Equals(new PdfRgbColor(Argb.FromArgb(255, 0, 0, 0))));
		}
	}
}
