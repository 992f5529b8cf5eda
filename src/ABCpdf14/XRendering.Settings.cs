using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	public sealed partial class XRendering
	{
		/// <summary>
		/// The color space an image is rendered in.
		/// </summary>
		public enum ColorSpaceType
		{
			Gray,
			Rgb,
			Cmyk,
			Lab
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mDotsPerInchX = 72;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mDotsPerInchY = 72;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpaceType mColorSpace = ColorSpaceType.Rgb;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mBitsPerChannel = 8;

		/// <summary>
		/// Whether pages are rotated as their /Rotate entry says when rendered.
		/// </summary>
		public bool AutoRotate { get; set; }

		/// <summary>
		/// The resolution, horizontal and vertical alike.
		/// </summary>
		public double DotsPerInch
		{
			get { return mDotsPerInchX; }
			set { mDotsPerInchX = value; mDotsPerInchY = value; }
		}

		/// <summary>The horizontal resolution.</summary>
		public double DotsPerInchX
		{
			get { return mDotsPerInchX; }
			set { mDotsPerInchX = value; }
		}

		/// <summary>The vertical resolution.</summary>
		public double DotsPerInchY
		{
			get { return mDotsPerInchY; }
			set { mDotsPerInchY = value; }
		}

		/// <summary>The color space of the output.</summary>
		public ColorSpaceType ColorSpace
		{
			get { return mColorSpace; }
			set { mColorSpace = value; }
		}

		/// <summary>The bits per color channel of the output.</summary>
		public int BitsPerChannel
		{
			get { return mBitsPerChannel; }
			set { mBitsPerChannel = value; }
		}

		/// <summary>
		/// Render the document's Rect of the current page to a bitmap at the resolution set.
		/// </summary>
		public Bitmap GetBitmap()
		{
			return Render(mDoc.Rect);
		}

		/// <summary>
		/// Render an area of the current page: the document is saved to a temporary PDF and the
		/// area rendered by poppler's pdftoppm, in gray when ColorSpace asks for it.
		/// </summary>
		private Bitmap Render(XRect rect)
		{
			XRect box = mDoc.MediaBox;
			int width = Math.Max(1, (int)Math.Round(Math.Abs(rect.Width) * mDotsPerInchX / 72.0));
			int height = Math.Max(1, (int)Math.Round(Math.Abs(rect.Height) * mDotsPerInchY / 72.0));
			int x = (int)Math.Round((rect.Left - box.Left) * mDotsPerInchX / 72.0);
			int y = (int)Math.Round((box.Top - rect.Top) * mDotsPerInchY / 72.0);
			using (TempFile pdf = new TempFile(".pdf"))
			using (TempFile png = new TempFile(".png"))
			{
				using (FileStream fs = new FileStream(pdf.Path, FileMode.Create, FileAccess.Write))
					mDoc.mDoc.Save(fs, false);
				string args = string.Format(CultureInfo.InvariantCulture, "-f {0} -l {0} -rx {1} -ry {2} -x {3} -y {4} -W {5} -H {6} -png -singlefile{7} ",
					mDoc.PageNumber, mDotsPerInchX, mDotsPerInchY, x, y, width, height, mColorSpace == ColorSpaceType.Gray ? " -gray" : "");
				ConverterPrograms.Run("pdftoppm", args + ConverterPrograms.Quote(pdf.Path) + " " + ConverterPrograms.Quote(png.Path.Substring(0, png.Path.Length - 4)), -1, "Rendering is not available.");
				Bitmap bitmap;
				using (Bitmap image = new Bitmap(png.Path))
					bitmap = new Bitmap(image);
				bitmap.SetResolution((float)mDotsPerInchX, (float)mDotsPerInchY);
				return bitmap;
			}
		}

		/// <summary>
		/// Render to a file, or to the stream when toStream is set; the format follows the file
		/// name's extension.
		/// </summary>
		internal void SaveInternal(string path, bool toStream, Stream stream, bool keepOpen)
		{
			ImageFormat format = ImageUtils.GetImageFormat(path);
			using (Bitmap bitmap = GetBitmap())
			{
				if (toStream)
					bitmap.Save(stream, format);
				else
					bitmap.Save(path, format);
			}
		}
	}
}
