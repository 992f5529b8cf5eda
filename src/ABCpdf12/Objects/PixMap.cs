using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using XUtils = WebAlvetor.ABCpdf14.Internal.XUtils;

#pragma warning disable 1570

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// The PixMap object provides a set of properties and methods for working with PixMap objects.
	/// </summary>
	[Category("Component"),
	Description("A bitmap based image.")]
	public class PixMap : StreamObject, IEquatable<PixMap>
	{
		internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{

		}

		/// <summary>
		/// PixMap constructor. This image can not be rendered on its own it must be placed in the document with DocumentObjectSoup.Draw.
		/// </summary>
		[Category("Settings"),
		Description("PixMap constructor.")]
		public PixMap(ObjectSoup soup) : base(XStrings.ImageKind)
		{
			if(soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// PixMap static constructor.
		/// </summary>
		[Category("Settings"),
		Description("PixMap static constructor.")]
		public static PixMap FromXImage(ObjectSoup soup, XImage image)
		{
			int id = soup.Doc.AddImageObj(image, image.mReadOptions != null &&  image.mReadOptions.PreserveTransparency, false, true);
			return soup.Doc.ObjectSoup[id] as PixMap;
		}

		/// <summary>
		/// PixMap static constructor.
		/// </summary>
		[Category("Settings"),
		Description("PixMap static constructor.")]
		internal static PixMap FromData(ObjectSoup soup, ColorSpaceType colorspace, int bitsPerComponent, int width, int height, byte[] data)
		{
			var pixMap = new PixMap(soup);
			pixMap.ColorSpaceType = colorspace;
			pixMap.BitsPerComponent = bitsPerComponent;
			pixMap.SetData(data);
			pixMap.Width = width;
			pixMap.Height = height;
			return pixMap;
		}

		NPixMap Npixmap()
		{
			return new NPixMap(mStreamObj);
		}

		/// <summary>
		/// Test whether the two PixMaps are the same.
		/// </summary>
		[Category("Settings"),
		Description("Test whether the two PixMaps are the same.")]
		public new bool Equals(PixMap other)
		{
			return base.Equals(other);
		}

		#region -Properties-

		/// <summary>
		/// The width of the image in pixels.
		/// </summary>
		[Category("Settings"),
		Description("The width of the image in pixels.")]
		public int Width
		{
			get
			{
				return XUtils.KeepAlive(this, Npixmap().Width);
			}
			set
			{
				Atom.SetItem(Atom, XStrings.Width, new NumAtom(value));
			}
		}

		/// <summary>
		/// The height of the image in pixels.
		/// </summary>
		[Category("Settings"),
		Description("The height of the image in pixels.")]
		public int Height
		{
			get
			{
				return XUtils.KeepAlive(this, Npixmap().Height);
			}
			set
			{
				Atom.SetItem(Atom, XStrings.Height, new NumAtom(value));
			}
		}

		/// <summary>
		/// The number of color components for each pixel.
		/// </summary>
		[Category("Settings"),
		Description("The number of color components for each pixel.")]
		public int Components
		{
			get
			{
				return XUtils.KeepAlive(this, Npixmap().Components);
			}
		}

		/// <summary>
		/// The number of bits per color component.
		/// </summary>
		[Category("Settings"),
		Description("The number of bits per color component.")]
		public int BitsPerComponent
		{
			get
			{
				return XUtils.KeepAlive(this, Npixmap().BitsPerComponent);
			}
			set
			{
				Atom.SetItem(Atom, XStrings.BitsPerComponent, new NumAtom(value));
			}
		}

		/// <summary>
		/// The type of color space for this image.
		/// </summary>
		[Category("Settings"),
		Description("The type of color space for this image.")]
		public ColorSpaceType ColorSpaceType
		{
			get
			{
				return (ColorSpaceType) XUtils.KeepAlive(this, Npixmap().ColorSpaceType);
			}
			set
			{
				Atom.SetItem(Atom, XStrings.ColorSpace, Atom.FromString(ColorSpace.GetColorSpaceString(value)));
			}
		}

		/// <summary>
		/// The ColorSpace for this image.
		/// </summary>
		[Category("Settings"),
		Description("The ColorSpace for this image.")]
		public ColorSpace ColorSpace
		{
			get
			{
				return (mObjects != null ? mObjects[XUtils.KeepAlive(this, Npixmap().ColorSpaceID)] : null) as ColorSpace;
			}
			set
			{
				// Assigning the current color space is a no-op, so it is neither re-added to the
				// soup nor checked again.
				if (object.Equals(value, ColorSpace))
				{
					return;
				}

				if (mObjects == null)
				{
					throw PDFException.Create(XStrings.NotAlvetorObject);
				}

				int mad;
				// A color space not yet in this soup is added first so the image can refer to it
				// by id.
				if (!mObjects.Contains(value))
				{
					mad = mObjects.Add(value);
				}
				else
				{
					mad = value.ID;
				}

				// The new space must have the same component count as the existing pixel data,
				// otherwise the samples would be misread. The check runs after the add, so a
				// rejected space can still remain in the soup.
				if (value.Components != Components)
				{
					throw PDFException.Create(XStrings.SpaceMismatch);
				}

				Npixmap().SetColorSpaceID(mad);

				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Whether corrupt data should automatically be fixed.
		/// </summary>
		[Category("Settings"),
		Description("Whether corrupt data should automatically be fixed.")]
		public bool AutoFix
		{
			get
			{
				return XUtils.KeepAlive(this, Npixmap().AutoFix);
			}
			set
			{
				Npixmap().SetAutoFix(value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Whether this image is a one bit image mask.
		/// </summary>
		[Category("Settings"),
		Description("Whether this image is a one bit image mask.")]
		public bool ImageMask
		{
			get
			{
				return XUtils.KeepAlive(this, Npixmap().ImageMask);
			}
			set
			{
				if (ImageMask == value)
				{
					return;
				}

				// An image mask has no color space and must be one bit deep, and it cannot also
				// carry a Mask, so those are checked before switching.
				if (value)
				{
					if (Mask != null)
					{
						throw PDFException.Create(XStrings.MaskConflict);
					}
					else if (BitsPerComponent != 1)
					{
						throw PDFException.Create(XStrings.Image1BPC);
					}
					Atom.RemoveItem(Atom, XStrings.ColorSpace);
					Atom.SetItem(Atom, XStrings.ImageMask, new BoolAtom(true));
				}
				else
				{
					Atom.RemoveItem(Atom, XStrings.ImageMask);
					// Turning off the mask flag leaves one-bit samples with no color space, so
					// DeviceGray is restored to keep the image valid.
					Atom.SetItem(Atom, XStrings.ColorSpace, new NameAtom(XStrings.DeviceGray));
				}
			}
		}

		/// <summary>
		/// Any one bit image mask associated with this image.
		/// </summary>
		[Category("Settings"),
		Description("Any one bit image mask associated with this image.")]
		public PixMap Mask
		{
			get
			{
				return ResolveObj(Atom.GetItem(Atom, XStrings.Mask)) as PixMap;
			}
			set
			{
				SetIndirectObject(XStrings.Mask, value);
			}
		}

		/// <summary>
		/// Any soft image mask associated with this image.
		/// </summary>
		[Category("Settings"),
		Description("Any soft image mask associated with this image.")]
		public PixMap SMask
		{
			get
			{
				return ResolveObj(Atom.GetItem(Atom, XStrings.SMask)) as PixMap;
			}
			set
			{
				SetIndirectObject(XStrings.SMask, value);
			}
		}

		/// <summary>
		/// Any matte associated with this soft mask.
		/// </summary>
		[Category("Settings"),
		Description("Any matte associated with this soft mask.")]
		public ArrayAtom Matte
		{
			get
			{
				return Resolve(Atom.GetItem(Atom, XStrings.Matte)) as ArrayAtom;
			}
			set
			{
				Atom.SetItem(Atom, XStrings.Matte, value);
			}
		}

		#endregion

		#region -Methods-

		/// <summary>
		/// Sets a constant alpha value (0-255) for this image.
		/// </summary>
		[Category("Settings"),
		Description("Sets a constant alpha value (0-255) for this image.")]
		public void SetAlpha(double alpha)
		{
			Npixmap().SetAlpha(alpha);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets a chromakey transparent color for this image. The chromakey specification uses the naming convention used for the Tints.GetTints method.
		/// </summary>
		[Category("Settings"),
		Description("Sets a chromakey transparent color for this image.")]
		public void SetChromakey(string chromakey)
		{
			Npixmap().SetChromakey(chromakey);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image to grayscale. This will work for black and white or color images, however grayscale images are also converted to 8 bits per pixel in the process.
		/// </summary>
		[Category("Settings"),
		Description("Converts the image to grayscale.")]
		public void ToGrayscale()
		{
			Npixmap().ToGrayscale();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Determines whether the data is really grayscale. This operation requires GetByte calls for all the pixels so will be slow for large images.
		/// </summary>
		/// <param name="tolerance">A pixel is considered grayscale if the difference between color components is less than this value. 0 is an exact match, 255 is anything.</param>
		internal bool IsGrayscale(double tolerance)
		{
			return XUtils.KeepAlive(this, Npixmap().RgbIsReallyGrayscale(tolerance));
		}

		/// <summary>
		/// Determines whether the data is really black and white. This operation requires GetByte calls for all the pixels so will be slow for large images.
		/// </summary>
		/// <param name="tolerance">A pixel is considered black or white if the value is less than this amount or greater than 255 - this amount.</param>
		internal bool IsBlackAndWhite(double tolerance)
		{
			return XUtils.KeepAlive(this, Npixmap().GrayscaleOrRgbIsReallyBlackAndWhite(tolerance));
		}

		/// <summary>
		/// Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.
		/// </summary>
		[Category("Settings"),
		Description("Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.")]
		internal bool Decompress(int width, int height)
		{
			return XUtils.KeepAlive(this, Npixmap().Decompress(Doc.mDoc, width, height));
		}

		/// <summary>
		/// Converts the image from indexed color to component color.
		/// </summary>
		[Category("Settings"),
		Description("Converts the image from indexed color to component color.")]
		public void Realize()
		{
			if (mObjects == null)
			{
				throw PDFException.Create(XStrings.NotAlvetorObject);
			}
			Npixmap().Realize(Doc.mDoc);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		/// <param name="newSpace">The color space after the conversion.</param>
		[Category("Settings"),
		Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace)
		{
			if (mObjects == null)
			{
				throw PDFException.Create(XStrings.NotAlvetorObject);
			}
			ObjectUtils.Recolor(Npixmap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, -1, false);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		/// <param name="newSpace">The color space after the conversion.</param>
		/// <param name="intent">The rendering intent to use during the conversion.</param>
		[Category("Settings"),
		Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace, RenderingIntent intent)
		{
			if (mObjects == null)
			{
				throw PDFException.Create(XStrings.NotAlvetorObject);
			}
			ObjectUtils.Recolor(Npixmap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, (int)intent, false);
			GC.KeepAlive(this);
		}

		internal void ReduceColors(string inInfo, int inNumColors, bool inDither)
		{
			Npixmap().ReduceColors(mObjects.Doc.mDoc, inInfo, inNumColors, inDither);
			GC.KeepAlive(this);
		}


		internal void Reorder(int[] inSrcChannels, int[] inDstChannels)
		{
			if (inSrcChannels.Length == inDstChannels.Length)
			{
				//check if this is a NOP
				bool nop = true;
				// The reorder is skipped only when every source channel equals its destination
				// channel in the same position; arrays of different length always go through.
				for (int c = 0; c < inSrcChannels.Length; c++)
				{
					nop = (inSrcChannels[c] == inDstChannels[c]);
					if (nop == false)
					{
						break;
					}
				}
				if (nop)
				{
					return;
				}
			}
			Npixmap().Reorder(mObjects.Doc.mDoc, inSrcChannels, inDstChannels);
			GC.KeepAlive(this);
		}

		#endregion

		#region -Sugar-

		/// <summary>
		/// Gets the content of the object as a Bitmap.
		/// </summary>
		[Category("Settings"),
		Description("Gets the content of the object as a Bitmap.")]
		public Bitmap GetBitmap()
		{
			if (mObjects == null)
			{
				throw PDFException.Create(XStrings.NotAlvetorObject);
			}
			var result = ObjectUtils.GetBitmap(Npixmap(), mObjects.mSoup, mObjects.Doc.mDoc);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Set the content of the object as a Bitmap.
		/// </summary>
		[Category("Settings"),
		Description("Set the content of the object as a Bitmap.")]
		public void SetBitmap(Bitmap bitmap, bool transparent)
		{
			// Transparency needs a second PixMap added to the same soup, so it cannot be done for
			// an image outside a document.
			if (mObjects == null && transparent)
			{
				throw PDFException.Create(XStrings.NotAlvetorObject + " " + XStrings.NoTransparency);
			}

			var data = ImageUtils.GetRGBAData(bitmap);

			// The RGBA buffer starts with a 0x10-byte header, then three bytes per pixel of RGB,
			// then one alpha byte per pixel. For 10x10 that is RGB at 16..315 and alpha at
			// 316..415.
			var colorSize = bitmap.Width * bitmap.Height;

			SetData(data, 0x10, colorSize * 3);

			Width = bitmap.Width;
			Height = bitmap.Height;
			BitsPerComponent = 8;
			ColorSpaceType = ColorSpaceType.DeviceRGB;

			if (transparent)
			{
				var sMask = new PixMap(mObjects);
				sMask.SetData(data, 0x10 + colorSize * 3, colorSize);
				sMask.Width = bitmap.Width;
				sMask.Height = bitmap.Height;
				sMask.BitsPerComponent = 8;
				sMask.ColorSpaceType = ColorSpaceType.DeviceGray;
				SMask = sMask;
			}
		}

		/// <summary>
		/// Converts the object from indexed or greyscale to RGB or CMYK.
		/// </summary>
		/// <param name="cmyk">Whether to convert to CMYK.</param>
		private void Vectorize(bool cmyk)
		{
			if (mObjects == null)
			{
				throw PDFException.Create(XStrings.NotAlvetorObject);
			}
			Npixmap().Vectorize(Doc.mDoc, cmyk);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Changes the number of bits per color component.
		/// </summary>
		/// <param name="value">The target number of bits per color component.</param>
		[Category("Settings"),
		Description("Changes the number of bits per color component.")]
		public void Resample(int value)
		{
			if (mObjects == null)
			{
				throw PDFException.Create(XStrings.NotAlvetorObject);
			}
			Npixmap().Resample(Doc.mDoc, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		/// <param name="width">The target width.</param>
		/// <param name="height">The target height.</param>
		[Category("Settings"),
		Description("Resizes the image.")]
		public void Resize(int width, int height)
		{
			Resize(width, height, Interpolation.Auto);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		/// <param name="width">The target width.</param>
		/// <param name="height">The target height.</param>
		/// <param name="interpolation">The interpolation type.</param>
		[Category("Settings"),
		Description("Resizes the image.")]
		public void Resize(int width, int height, Interpolation interpolation)
		{
			if (mObjects == null)
			{
				throw PDFException.Create(XStrings.NotAlvetorObject);
			}
			Npixmap().Resize(Doc.mDoc, width, height, (int)interpolation, false);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JPEG compresses the image. The data will be converted to 8 bits per pixel before compression. 
		/// </summary>
		/// <param name="quality">The target JPEG quality. Initial values between 0 and 100 produce the best compression.</param>
		[Category("Settings"),
		Description("JPEG compresses the image.")]
		public void CompressJpeg(int quality)
		{
			Npixmap().CompressJpeg(quality);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// CCITT compresses the image. The data will be converted to 1 bit per pixel before compression.
		/// </summary>
		[Category("Settings"),
		Description("CCITT compresses the image.")]
		public void CompressCcitt()
		{
			Npixmap().CompressCcitt();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JPEG 2000 compresses the image.
		/// </summary>
		/// <param name="quality">The target percent lossless quality. Initial values between 0 and 100 produce the best compression.</param>
		[Category("Settings"),
		Description("JPEG 2000 compresses the image.")]
		public void CompressJpx(int quality)
		{
			Npixmap().CompressJpx(quality);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JBIG2 compresses the image. The data will be converted to 1 bit per pixel before compression.
		/// </summary>
		[Category("Settings"),
		Description("JBIG2 compresses the image.")]
		public void CompressJbig2()
		{
			Npixmap().CompressJbig2();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Rotates the image. SMask and Mask streams are also rotated.
		/// </summary>
		/// <param name="degrees">The target rotation in degrees.</param>
		public void Rotate(int degrees)
		{
			// Normalizes to 0..359 so negative angles map onto the same cases, e.g. -90 becomes
			// 270 and 450 becomes 90. Anything not a multiple of 90 is rejected.
			degrees = degrees < 0 ? (degrees % 360) + 360 : (degrees % 360);
			switch (degrees)
			{
				case 90:
					Npixmap().Rotate90(Doc.mDoc);
					break;
				case 180:
					// A 180-degree turn equals flipping in both axes.
					Npixmap().FlipX(Doc.mDoc);
					Npixmap().FlipY(Doc.mDoc);
					break;
				case 270:
					Npixmap().Rotate270(Doc.mDoc);
					break;
				case 0:
					break;
				default:
					throw new ArgumentOutOfRangeException(XStrings.InvalidArgument);
			}
			// The masks get the same normalized angle so they stay aligned with the image pixels.
			if (SMask != null)
			{
				SMask.Rotate(degrees);
			}
			if (Mask != null)
			{
				Mask.Rotate(degrees);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Flips the image. SMask and Mask streams are also flipped.
		/// </summary>
		/// <param name="horizontal">Whether to flip the image horizontally.</param>
		/// <param name="vertical">Whether to flip the image vertically.</param>
		public void Flip(bool horizontal, bool vertical)
		{
			if (horizontal)
			{
				Npixmap().FlipX(Doc.mDoc);
			}
			if (vertical)
			{
				Npixmap().FlipY(Doc.mDoc);
			}

			if (SMask != null)
			{
				SMask.Flip(horizontal, vertical);
			}
			if (Mask != null)
			{
				Mask.Flip(horizontal, vertical);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Saves the image to a file. Image format will be chosen based on the file extension.
		/// </summary>
		/// <param name="path">The file name to save the image as.</param>
		public void Save(string path)
		{
			SaveInternal(null, path);
		}

		/// <summary>
		/// Saves the image to a stream. Image format will be chosen based on the extension on name.
		/// </summary>
		/// <param name="stream">The stream to save the image as.</param>
		/// <param name="name">The name of the image as a three or four letter extension.</param>
		public void Save(Stream stream, string name)
		{
			if (stream == null)
			{
				throw new ArgumentNullException(XStrings.InvalidArgument);
			}
			SaveInternal(stream, name);
		}

		internal void SaveInternal(Stream stream, string path)
		{
			Doc doc = Doc;
			// Rendering goes through a temporary page and the document's shared Rect, Page and
			// Rendering settings. These are captured here and restored in finally so the caller's
			// state is unchanged whether rendering succeeds or fails.
			var oldRect = doc.Rect.String;
			var oldPage = doc.Page;
			var oldDpiX = doc.Rendering.DotsPerInchX;
			var oldDpiY = doc.Rendering.DotsPerInchY;
			var oldCs = doc.Rendering.ColorSpace;
			var oldBpc = doc.Rendering.BitsPerChannel;
			var mad = doc.AddPage();
			try
			{
				doc.Page = mad;
				doc.Rect.SetRect(0, 0, Width, Height);
				doc.AddXObject(this);

				//rendering
				doc.Rendering.DotsPerInch = 72;
				var cs = ColorSpaceType;
				if (cs == ColorSpaceType.ICCBased)
				{
					cs = ColorSpace.IccProfile.AlternateColorSpaceType;
				}
				switch (cs)
				{
					case ColorSpaceType.DeviceGray:
					case ColorSpaceType.CalGray:
						doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Gray;
						break;
					case ColorSpaceType.Lab:
						doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Lab;
						break;
					case ColorSpaceType.DeviceCMYK:
						doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Cmyk;
						break;
					default:
						doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Rgb;
						break;
				}
				doc.Rendering.BitsPerChannel = BitsPerComponent;
				doc.Rendering.SaveInternal(path, stream != null, stream, true);
			}
			catch (Exception x)
			{
				//fallback to non exact
				try
				{
					using (var bitmap = GetBitmap())
					{
						var informat = ImageUtils.GetImageFormat(path);
						if (stream == null)
						{
							bitmap.Save(path, informat);
						}
						else
						{
							bitmap.Save(stream, informat);
						}
					}
				}
				catch (Exception y)
				{
					throw new AggregateException(XStrings.NotAlvetorObject, x, y);
				}
			}
			finally
			{
				// The temporary page is always deleted before the old settings are restored.
				doc.Delete(mad);
				doc.Rect.String = oldRect;
				doc.Page = oldPage;
				doc.Rendering.DotsPerInchX = oldDpiX;
				doc.Rendering.DotsPerInchY = oldDpiY;
				doc.Rendering.ColorSpace = oldCs;
				doc.Rendering.BitsPerChannel = oldBpc;
			}
		}
		#endregion

		internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<PixMap>(inIDs, inObjects);
		}
	}
}
