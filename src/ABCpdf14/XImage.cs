using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// An image read from a file, bytes or a stream, ready to be added to a document: JPEG,
	/// PNG, GIF, BMP, TIFF and the other formats the platform reads.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf14.XImage")]
	[Category("Component")]
	[Description("XImage Class.")]
	public sealed partial class XImage : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal byte[] mData;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NImageData mImage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string mReadPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mOwnPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Stream mReadStream;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc mReadDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double mWidth;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double mHeight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double mHRes = 72;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double mVRes = 72;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int mFrameCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double mFrameRate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mFrame = 1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mSelection = new XRect();

		/// <summary>
		/// Create an empty image.
		/// </summary>
		public XImage() { }

		/// <summary>
		/// Read the image in a file.
		/// </summary>
		[Category("Settings"), Description("Read an image file.")]
		public void SetFile(string path)
		{
			SetData(File.ReadAllBytes(path));
		}

		/// <summary>
		/// Read the image in a stream, from its current position to its end.
		/// </summary>
		[Category("Settings"), Description("Read an image from a stream.")]
		public void SetStream(Stream stream)
		{
			MemoryStream copy = new MemoryStream();
			stream.CopyTo(copy);
			SetData(copy.ToArray());
		}

		/// <summary>
		/// Read the image in bytes of an image file.
		/// </summary>
		[Category("Settings"), Description("Read an image from bytes of an image file.")]
		public void SetData(byte[] data)
		{
			NImageData image = NImageData.Read(data, 1);
			mData = data;
			mImage = image;
			mFrame = 1;
			mFrameCount = image.FrameCount;
			mWidth = image.Width;
			mHeight = image.Height;
			mHRes = image.HRes;
			mVRes = image.VRes;
			mSelection.SetRect(0, 0, mWidth, mHeight);
		}

		/// <summary>
		/// The width in pixels.
		/// </summary>
		[Category("Settings"), Description("The width in pixels.")]
		public int Width { get { return (int)Math.Round(mWidth); } }

		/// <summary>
		/// The height in pixels.
		/// </summary>
		[Category("Settings"), Description("The height in pixels.")]
		public int Height { get { return (int)Math.Round(mHeight); } }

		/// <summary>
		/// The horizontal resolution in dots per inch.
		/// </summary>
		[Category("Settings"), Description("The horizontal resolution in dots per inch.")]
		public double HRes { get { return mHRes; } }

		/// <summary>
		/// The vertical resolution in dots per inch.
		/// </summary>
		[Category("Settings"), Description("The vertical resolution in dots per inch.")]
		public double VRes { get { return mVRes; } }

		/// <summary>
		/// The number of frames (pages of a TIFF, frames of a GIF).
		/// </summary>
		[Category("Settings"), Description("The number of frames.")]
		public int FrameCount { get { return mFrameCount; } }

		/// <summary>
		/// The current frame, from one to FrameCount.
		/// </summary>
		[Category("Settings"), Description("The current frame.")]
		public int Frame
		{
			get { return mFrame; }
			set
			{
				if (value < 1 || (mFrameCount > 0 && value > mFrameCount))
					throw new ArgumentOutOfRangeException("value", "Frame must be between 1 and FrameCount.");
				if (value != mFrame && mData != null)
				{
					mImage = NImageData.Read(mData, value);
					mWidth = mImage.Width;
					mHeight = mImage.Height;
				}
				mFrame = value;
			}
		}

		/// <summary>
		/// The part of the image to draw, in pixels; initially the whole image.
		/// </summary>
		[Category("Settings"), Description("The part of the image to draw.")]
		public XRect Selection { get { return mSelection; } }

		/// <summary>
		/// The engine image of the current frame.
		/// </summary>
		internal NImage GetNImage()
		{
			if (mImage == null)
				throw new InvalidOperationException("No image has been read.");
			return new NImage(mImage);
		}

		/// <summary>
		/// Release the image data, and the file when the image owns it.
		/// </summary>
		public void Dispose()
		{
			mData = null;
			mImage = null;
			if (mReadStream != null)
			{
				mReadStream.Dispose();
				mReadStream = null;
			}
			if (mOwnPath && mReadPath != null)
			{
				try { File.Delete(mReadPath); }
				catch (IOException) { }
				mReadPath = null;
			}
		}
	}
}
