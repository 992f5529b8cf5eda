using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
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
		/// Render the document's Rect of the current page to a bitmap. The engine stand-in renders
		/// no content: the bitmap is the size of Rect at the resolution set, all white.
		/// </summary>
		public Bitmap GetBitmap()
		{
			XRect rect = mDoc.Rect;
			int width = Math.Max(1, (int)Math.Round(Math.Abs(rect.Width) * mDotsPerInchX / 72.0));
			int height = Math.Max(1, (int)Math.Round(Math.Abs(rect.Height) * mDotsPerInchY / 72.0));
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(bitmap))
				g.Clear(Color.White);
			bitmap.SetResolution((float)mDotsPerInchX, (float)mDotsPerInchY);
			return bitmap;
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
