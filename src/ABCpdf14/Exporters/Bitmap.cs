/*
 * Holds exported raster images. The abstract Bitmap carries the name, size, color space, palette,
 * pixels and transform, which subclasses fill through protected setters. BitmapPixels copies pixel
 * rows out of native memory into managed arrays: Buffer pads each row to a multiple of four bytes,
 * and FlippedBuffer builds on Buffer to reverse the row order. Both arrays are built on first
 * access and then cached, so later changes to the native memory are not seen.
 */
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics;
using System.IO;

namespace WebAlvetor.ABCpdf14.Exporters
{
	internal abstract class Bitmap : ILayoutContent
	{
		internal Bitmap()
		{
			// DeviceRGB is the default until a subclass sets another color space.
			ColorSpaceType = WebAlvetor.ABCpdf14.Objects.ColorSpaceType.DeviceRGB;
		}

		public string Name
		{
			get
			{ return mName; }
			protected set
			{ mName = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mName;

		public int Width
		{
			get
			{ return mWidth; }
			protected set
			{ mWidth = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mWidth;

		public int Height
		{
			get
			{ return mHeight; }
			protected set
			{ mHeight = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mHeight;

		public virtual ColorSpaceType ColorSpaceType
		{
			get
			{ return mColorSpaceType; }
			protected set
			{ mColorSpaceType = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColorSpaceType mColorSpaceType;

		public virtual XColor[] Palette
		{
			get
			{
				// The flag caches a null palette as well, so GetPaletteRGBA runs at most once per
				// instance; the base version returns null unless a subclass overrides it.
				if (!mPaletteGotten)
				{
					PaletteRGBA palette = GetPaletteRGBA();
					mPalette = palette != null ? palette.MakeXColors() : null;
					mPaletteGotten = true;
				}
				return mPalette;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool mPaletteGotten { get; set; }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected XColor[] mPalette { get; set; }

		public virtual BitmapPixels Pixels
		{
			get
			{ return mPixels; }
			protected set
			{ mPixels = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BitmapPixels mPixels;
		internal virtual bool PixelsHasAlpha
		{
			get
			{
				// With no pixels there is no alpha.
				BitmapPixels p = Pixels; return (p != null && p.HasAlpha);
			}
		}

		public XTransform Transform
		{
			get
			{ return mTransform; }
			protected set
			{ mTransform = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XTransform mTransform;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SerializableString mSerializedString { get; set; }

		public bool AddToLayout(string layoutID)
		{
			// When no serialized string is attached, this does nothing and returns false;
			// otherwise the layout ID is stored in it.
			if (mSerializedString != null) mSerializedString.Set(layoutID);
			return (mSerializedString != null);
		}

		internal virtual PaletteRGBA GetPaletteRGBA()
		{
			return null;
		}
	}

	internal sealed class BitmapPixels
	{
		internal BitmapPixels() { }

		internal BitmapPixels(
			int stride, bool hasAlpha, int buffSize, System.IntPtr buffPtr)
		{
			this.mUnflippedStride = stride;
			this.HasAlpha = hasAlpha;
			this.mBufferSize = buffSize;
			this.mBufferPointer = buffPtr;
		}

		/// <summary>
		/// Set only by the constructor and read through Bitmap.PixelsHasAlpha.
		/// </summary>
		public readonly bool HasAlpha;

		public byte[] Buffer
		{
			get
			{
				if (mBuffer == null)
				{
					int bytesRead, bytes;
					int offset, i;
					using (Stream s = SafeUtils.NewReadPtrStream(mBufferPointer, mBufferSize))
					{
						// identical strides, so just read in directly,
						// if all bytes are not read at once, then try again
						int stride = Stride;
						// When the raw stride is already a multiple of four, no padding is needed,
						// and reads repeat until the buffer is full or a read returns 0.
						if (stride == mUnflippedStride)
						{
							mBuffer = new byte[mBufferSize];
							s.Position = 0;
							bytes = s.Read(mBuffer, 0, mBufferSize); bytesRead = bytes;
							while (bytesRead < mBufferSize && bytes > 0)
							{
								bytes = s.Read(mBuffer, bytesRead, mBufferSize - bytesRead); bytesRead += bytes;
							}
						}
						// strides are different, process each line
						// one by one
						else
						{
							// The row count comes from the raw layout: for example, a raw stride
							// of 10 and 30 bytes give 3 rows and a 36-byte buffer, with rows
							// written at offsets 0, 12 and 24 and two zero pad bytes after each.
							int height = mBufferSize / mUnflippedStride;
							mBuffer = new byte[stride * height];
							s.Position = 0; offset = 0;
							for (i = 0; i < height; i++)
							{
								bytes = s.Read(mBuffer, offset, mUnflippedStride);
								for (int k = bytes; k < mUnflippedStride && bytes > 0; k += bytes)
								{
									bytes = s.Read(mBuffer, offset + k, mUnflippedStride - k);
								}
								// A row whose read returns nothing stops the copy, and any later
								// rows stay zero-filled.
								if (bytes <= 0)
								{
									break;
								}
								offset += stride;
							}
						}
					}
				}
				return mBuffer;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mBufferSize;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.IntPtr mBufferPointer;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] mBuffer;

		public byte[] FlippedBuffer
		{
			get
			{
				if (mFlippedBuffer == null)
				{
					byte[] buffer = Buffer;
					mFlippedBuffer = new byte[buffer.Length];
					int stride = Stride;
					// Copying starts from the last row and moves up one padded stride at a time,
					// copying only the raw row bytes, so the padding stays zero.
					int upto = 0, from = buffer.Length - stride;
					int height = buffer.Length / stride;
					// flip buffer
					for (int i = 0; i < height; ++i)
					{
						System.Array.Copy(
							buffer, from, mFlippedBuffer, upto, mUnflippedStride);
						upto += stride;
						from -= stride;
					}
				}
				return mFlippedBuffer;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] mFlippedBuffer;

		public bool Flip;

		public int Stride
		{
			get
			{
				// stride needs to be a mutliple of 4
				return mUnflippedStride + 3 - (mUnflippedStride + 3) % 4;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mUnflippedStride;
	}
}
