using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Pixel data of bitmaps.
	/// </summary>
	internal static class ImageUtils
	{
		/// <summary>
		/// A read resolution fit to compute with: one that is not a positive number is taken as
		/// 72 dots per inch.
		/// </summary>
		public static double NormalizeReadResolution(double resolution)
		{
			return resolution > 0 && !double.IsInfinity(resolution) ? resolution : 72;
		}

		/// <summary>
		/// The image format a file name's extension names: JPEG, BMP, GIF, TIFF, EMF, WMF or
		/// PNG (also for any other extension).
		/// </summary>
		public static ImageFormat GetImageFormat(string path)
		{
			string ext = path == null ? "" : System.IO.Path.GetExtension(path).ToLowerInvariant();
			switch (ext)
			{
				case ".jpg": case ".jpeg": return ImageFormat.Jpeg;
				case ".bmp": return ImageFormat.Bmp;
				case ".gif": return ImageFormat.Gif;
				case ".tif": case ".tiff": return ImageFormat.Tiff;
				case ".emf": return ImageFormat.Emf;
				case ".wmf": return ImageFormat.Wmf;
			}
			return ImageFormat.Png;
		}

		/// <summary>
		/// The pixels of a bitmap: a 16 byte header (width, height, 3 channels and 8 bits per
		/// channel, each a little-endian int), then width * height RGB triples, then width * height
		/// alpha bytes, rows top down.
		/// </summary>
		public static byte[] GetRGBAData(Bitmap bitmap)
		{
			int w = bitmap.Width, h = bitmap.Height, px = w * h;
			byte[] data = new byte[16 + px * 4];
			BitConverter.GetBytes(w).CopyTo(data, 0);
			BitConverter.GetBytes(h).CopyTo(data, 4);
			BitConverter.GetBytes(3).CopyTo(data, 8);
			BitConverter.GetBytes(8).CopyTo(data, 12);
			BitmapData bd = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			try
			{
				byte[] row = new byte[w * 4];
				for (int y = 0; y < h; y++)
				{
					Marshal.Copy(bd.Scan0 + y * bd.Stride, row, 0, row.Length);
					for (int x = 0; x < w; x++)
					{
						int i = y * w + x;
						data[16 + i * 3] = row[x * 4 + 2];
						data[16 + i * 3 + 1] = row[x * 4 + 1];
						data[16 + i * 3 + 2] = row[x * 4];
						data[16 + px * 3 + i] = row[x * 4 + 3];
					}
				}
			}
			finally
			{
				bitmap.UnlockBits(bd);
			}
			return data;
		}
	}
}
