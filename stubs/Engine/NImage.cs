// Stand-in for the native engine: NImage, an image read for adding to a document.
// JPEG data is kept as it is (it goes into the PDF with DCTDecode); its size, components and
// resolution are read from its markers. PNG, GIF, BMP, TIFF and the other formats System.Drawing
// reads (Mono's libgdiplus) are decoded to 8-bit RGB samples plus an alpha channel when the
// image has transparency. Frames of multi-page TIFF and animated GIF files can be chosen.
// No colour management: embedded ICC profiles are not used.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The engine's image handle: null or a decoded image.
	/// </summary>
	internal struct NImage
	{
		internal NImageData D;

		internal NImage(NImageData data)
		{
			D = data;
		}
	}

	/// <summary>
	/// The samples of an image.
	/// </summary>
	internal sealed class NImageData
	{
		/// <summary>The JPEG file when the image is a JPEG; else null.</summary>
		internal byte[] Jpeg;
		/// <summary>Decoded 8-bit samples, Components a pixel, rows top to bottom; null for JPEG.</summary>
		internal byte[] Samples;
		/// <summary>8-bit alpha, one a pixel, or null when the image is opaque.</summary>
		internal byte[] Alpha;
		internal int Width;
		internal int Height;
		internal int Components = 3;
		internal double HRes = 72;
		internal double VRes = 72;
		internal int FrameCount = 1;

		/// <summary>
		/// Read an image file; frame is one-based (0 for the first).
		/// </summary>
		internal static NImageData Read(byte[] data, int frame)
		{
			if (data == null || data.Length < 4)
				throw new ArgumentException("Unable to read image: no data.");
			if (data[0] == 0xFF && data[1] == 0xD8)
				return ReadJpeg(data);
			return ReadBitmap(data, frame);
		}

		private static NImageData ReadJpeg(byte[] data)
		{
			NImageData image = new NImageData();
			image.Jpeg = data;
			int p = 2;
			while (p + 4 <= data.Length)
			{
				if (data[p] != 0xFF)
				{
					p++;
					continue;
				}
				int marker = data[p + 1];
				if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0xFF)
				{
					p += marker == 0xFF ? 1 : 2;
					continue;
				}
				int length = (data[p + 2] << 8) | data[p + 3];
				if (marker == 0xE0 && length >= 14 && p + 4 + 12 <= data.Length && data[p + 4] == 'J' && data[p + 5] == 'F')
				{
					int units = data[p + 11];
					int xd = (data[p + 12] << 8) | data[p + 13], yd = (data[p + 14] << 8) | data[p + 15];
					if (units == 1 && xd > 0 && yd > 0) { image.HRes = xd; image.VRes = yd; }
					else if (units == 2 && xd > 0 && yd > 0) { image.HRes = xd * 2.54; image.VRes = yd * 2.54; }
				}
				if ((marker >= 0xC0 && marker <= 0xCF) && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					image.Height = (data[p + 5] << 8) | data[p + 6];
					image.Width = (data[p + 7] << 8) | data[p + 8];
					image.Components = data[p + 9];
					return image;
				}
				p += 2 + length;
			}
			throw new ArgumentException("Unable to read JPEG image: no frame header.");
		}

		private static NImageData ReadBitmap(byte[] data, int frame)
		{
			using (MemoryStream stream = new MemoryStream(data))
			using (Image source = Image.FromStream(stream))
			{
				NImageData image = new NImageData();
				FrameDimension dimension = null;
				if (source.FrameDimensionsList.Length > 0)
				{
					dimension = new FrameDimension(source.FrameDimensionsList[0]);
					image.FrameCount = Math.Max(1, source.GetFrameCount(dimension));
					if (frame > 1 && frame <= image.FrameCount)
						source.SelectActiveFrame(dimension, frame - 1);
				}
				image.Width = source.Width;
				image.Height = source.Height;
				if (source.HorizontalResolution > 1 && source.VerticalResolution > 1)
				{
					image.HRes = source.HorizontalResolution;
					image.VRes = source.VerticalResolution;
				}
				using (Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb))
				{
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.Clear(Color.Transparent);
						g.DrawImage(source, new Rectangle(0, 0, image.Width, image.Height));
					}
					BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
					byte[] argb = new byte[bits.Stride * image.Height];
					try { Marshal.Copy(bits.Scan0, argb, 0, argb.Length); }
					finally { bitmap.UnlockBits(bits); }
					int n = image.Width * image.Height;
					image.Samples = new byte[n * 3];
					byte[] alpha = new byte[n];
					bool opaque = true;
					for (int y = 0; y < image.Height; y++)
					{
						int row = y * bits.Stride;
						for (int x = 0; x < image.Width; x++)
						{
							int s = row + 4 * x, d = y * image.Width + x;
							image.Samples[3 * d] = argb[s + 2];
							image.Samples[3 * d + 1] = argb[s + 1];
							image.Samples[3 * d + 2] = argb[s];
							alpha[d] = argb[s + 3];
							opaque &= argb[s + 3] == 255;
						}
					}
					image.Alpha = opaque ? null : alpha;
				}
				return image;
			}
		}
	}
}
