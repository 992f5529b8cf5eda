using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects {
	/// <summary>
	/// Represents a bitmap based image.
	/// </summary>
	[CategoryAttribute("Component"), DescriptionAttribute("A bitmap based image.")]
	public class PixMap : StreamObject, IEquatable<PixMap> {

		internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// PixMap constructor.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("PixMap constructor.")]
		public PixMap(ObjectSoup soup) : base("ImageB") {
			// A null soup leaves the new image unattached, and methods that need a soup will then
			// throw.
			if (soup != null)
				soup.Add(this);
		}

		/// <summary>
		/// PixMap static constructor.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("PixMap static constructor.")]
		public static PixMap FromXImage(ObjectSoup soup, XImage image) {
			// Transparency is kept only when read options exist and ask for it.
			int id = soup.Doc.AddImageObj(image, image.mReadOptions != null && image.mReadOptions.PreserveTransparency, false, true);
			return soup.Doc.ObjectSoup[id] as PixMap;
		}

		/// <summary>
		/// PixMap static constructor.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("PixMap static constructor.")]
		internal static PixMap FromData(ObjectSoup soup, ColorSpaceType colorspace, int bitsPerComponent, int width, int height, byte[] data) {
			PixMap pixMap = new PixMap(soup) {
				ColorSpaceType = colorspace,
				BitsPerComponent = bitsPerComponent
			};
			// Width and height are set after the data, just as SetBitmap does.
			pixMap.SetData (data);
			 pixMap.Width= width;
			 pixMap.Height = height;
			return pixMap;
		}

		private NPixMap NativePixMap() {
			return new NPixMap (mStreamObj);
		}

		/// <summary>
		/// Test whether the two PixMaps are the same.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two PixMaps are the same.")]
		public bool Equals(PixMap other) {
			return base.Equals(other);
		}

		// PUBLIC

		/// <summary>
		/// The width of the image in pixels.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The width of the image in pixels.")]
		public int Width {
			get {
				return XUtils.KeepAlive(this, NativePixMap().Width);
			} set {
				Atom.SetItem(Atom, "Width", new NumAtom(value)); 
			}
		}

		/// <summary>
		/// The height of the image in pixels.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The height of the image in pixels.")]
		public int Height {
			get {
				return XUtils.KeepAlive(this, NativePixMap().Height);
			} set {
				Atom.SetItem(Atom, "Height", new NumAtom(value)); 
			}
		}

		/// <summary>
		/// The number of color components for each pixel.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The number of color components for each pixel.")]
		public int Components {
			 get {
				 return XUtils.KeepAlive(this, NativePixMap().Components); 
			} 
		}

		/// <summary>
		/// The number of bits per color component.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The number of bits per color component.")]
		public int BitsPerComponent {
			 get { 
				 return XUtils.KeepAlive(this, NativePixMap().BitsPerComponent); 
			} set {
				Atom.SetItem(Atom, "BitsPerComponent", new NumAtom(value)); 
			}
		}

		/// <summary>
		/// The type of color space for this image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The type of color space for this image.")]
		public ColorSpaceType ColorSpaceType {
			get {
				return (ColorSpaceType)XUtils.KeepAlive(this, NativePixMap().ColorSpaceType);
			} set {
				Atom.SetItem(Atom, "ColorSpace", Atom.FromString(ColorSpace.GetColorSpaceString(value))); 
			}
		}

		/// <summary>
		/// The ColorSpace for this image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The ColorSpace for this image.")]
		public ColorSpace ColorSpace {
			get {
				return (mObjects != null) ? (mObjects[XUtils.KeepAlive(this, NativePixMap().ColorSpaceID)] as ColorSpace) : null;
			} set {
				// Assigning the current space is a no-op.
				if (!Object.Equals(value, ColorSpace)) {
					if (mObjects == null)
						throw PDFException.Create("M_PixMap_ObjectSoupRequired");

					int colorSpaceID;
					if (!mObjects.Contains(value))
						colorSpaceID = mObjects.Add(value);
					else
						colorSpaceID = value.ID;

					// The new space must have as many components as the pixel data. The check runs
					// after the space may already have been added to the soup.
					if (value.Components != Components)
						throw PDFException.Create("M_PixMap_InvalidColorSpace");
						
					NativePixMap().SetColorSpaceID(colorSpaceID);
					GC.KeepAlive(this);
				}
			}
		}

		/// <summary>
		/// Whether corrupt data should automatically be fixed.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether corrupt data should automatically be fixed.")]
		public bool AutoFix {
			get {
				return XUtils.KeepAlive(this, NativePixMap().AutoFix); 
			} set {
				NativePixMap().SetAutoFix(value); 
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Whether this image is a one bit image mask.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Whether this image is a one bit image mask.")]
		public bool ImageMask {
			get {
				return XUtils.KeepAlive(this, NativePixMap().ImageMask);
			} set {
				if (ImageMask != value) {
					// An image mask cannot carry its own mask and must be 1 bit. It also has no
					// color space, so ColorSpace is removed.
					if (value) {
						if (Mask != null)
							throw PDFException.Create("M_PixMap_ImageMaskHasMask");
						if (BitsPerComponent != 1)
							throw PDFException.Create("M_PixMap_NoSMasks");

						Atom.RemoveItem(Atom, "ColorSpace");
						Atom.SetItem(Atom, "ImageMask", new BoolAtom(true));
					} else {
						Atom.RemoveItem(Atom, "ImageMask");
						// Turning the flag off restores a gray color space so the image stays
						// describable.
						Atom.SetItem(Atom, "ColorSpace", new NameAtom("DeviceGray"));
					}
				}
			}
		}

		/// <summary>
		/// Any one bit image mask associated with this image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Any one bit image mask associated with this image.")]
		public PixMap Mask {
			get {
				return ResolveObj(Atom.GetItem(Atom, "Mask")) as PixMap;
			}
			set {
				SetIndirectObject("Mask", value);
			}
		}

		/// <summary>
		/// Any soft image mask associated with this image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Any soft image mask associated with this image.")]
		public PixMap SMask {
			get {
				return ResolveObj(Atom.GetItem(Atom, "SMask")) as PixMap;
			}
			set {
				SetIndirectObject("SMask", value);
			}
		}

		/// <summary>
		/// Any matte associated with this soft mask.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Any matte associated with this soft mask.")]
		public ArrayAtom Matte {
			get {
				return Resolve(Atom.GetItem(Atom, "Matte")) as ArrayAtom;
			} set {
				Atom.SetItem(Atom, "Matte", value); 
			}
		}	

		/// <summary>
		/// Sets a constant alpha value (0-255) for this image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sets a constant alpha value (0-255) for this image.")]
		public void SetAlpha(double alpha) {
			NativePixMap().SetAlpha (alpha); 
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets a chromakey transparent color for this image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Sets a chromakey transparent color for this image.")]
		public void SetChromakey(string chromakey) {
			 NativePixMap().SetChromakey(chromakey); 
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image to grayscale.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Converts the image to grayscale.")]
		public void ToGrayscale() {
			NativePixMap().ToGrayscale(); 
			GC.KeepAlive(this);
		}

		internal bool IsGrayscale(double tolerance) {
			return XUtils.KeepAlive(this, NativePixMap().RgbIsReallyGrayscale (tolerance));
		}

		internal bool IsBlackAndWhite(double tolerance) {
			return XUtils.KeepAlive(this, NativePixMap().GrayscaleOrRgbIsReallyBlackAndWhite (tolerance));
		}

		/// <summary>
		/// Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.")]
		internal bool Decompress(int width, int height) {
			return XUtils.KeepAlive(this, NativePixMap().Decompress(Doc.mDoc, width, height));
		}

		/// <summary>
		/// Converts the image from indexed color to component color.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Converts the image from indexed color to component color.")]
		public void Realize() {
			if (mObjects == null)
				throw PDFException.Create("M_PixMap_ObjectSoupRequired");
			 NativePixMap().Realize(Doc.mDoc); 
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace) {
			Recolor(newSpace, null, false);
		}
		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace, RenderingIntent intent) {
			Recolor(newSpace, intent, false);
		}
		internal void Recolor(ColorSpace newSpace, RenderingIntent? intent, bool preserveK) {
			if (mObjects == null)
				throw PDFException.Create("M_PixMap_ObjectSoupRequired");
			ObjectUtils.Recolor (NativePixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, intent.HasValue ? (int)intent.Value : -1, preserveK);
			GC.KeepAlive(this);
		}

		internal void ReduceColors(string inInfo, int inNumColors, bool inDither) {
			NativePixMap().ReduceColors (mObjects.Doc.mDoc, inInfo, inNumColors, inDither);
			GC.KeepAlive(this);
		}

		internal void Reorder(int[] inSrcChannels, int[] inDstChannels) {
			// Identical channel orders leave the data unchanged, so the native reorder is skipped.
			if (inSrcChannels.Length == inDstChannels.Length) {
				bool sameChannels = true;
				for (int i = 0; i < inSrcChannels.Length; ++i) {
					sameChannels = inSrcChannels[i] == inDstChannels[i];
					if (!sameChannels)
						break;
				}
				if (sameChannels)
					return;
			}
			NativePixMap().Reorder (mObjects.Doc.mDoc, inSrcChannels, inDstChannels);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the content of the object as a Bitmap.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Gets the content of the object as a Bitmap.")]
		public Bitmap GetBitmap() {
			if (mObjects == null)
				throw PDFException.Create("M_PixMap_ObjectSoupRequired");
			 Bitmap retBitmap = ObjectUtils.GetBitmap(NativePixMap(), mObjects.mSoup, mObjects.Doc.mDoc); 
			GC.KeepAlive(this);
			return retBitmap;
		}

		/// <summary>
		/// Set the content of the object as a Bitmap.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the content of the object as a Bitmap.")]
		public void SetBitmap(Bitmap bitmap, bool transparent) {
			// A transparent bitmap needs a soup to hold the separate soft mask object. Note that
			// the non-short-circuit & still tests both operands.
			if (mObjects == null & transparent)
				throw PDFException.Create("M_PixMap_NoTransparentBitmaps");

			byte[] rgb = ImageUtils.GetRGBAData(bitmap);
			// The buffer holds a 16 byte header, then width*height*3 RGB bytes, then width*height
			// alpha bytes. For a 10x10 bitmap, RGB starts at 16 and alpha at 316.
			int px = bitmap.Width * bitmap.Height;
			SetData(rgb, 16, px * 3);
			Width = bitmap.Width;
			Height = bitmap.Height;
			BitsPerComponent = 8;
			ColorSpaceType = ColorSpaceType.DeviceRGB;

			if (transparent) {
				// The alpha bytes become an 8 bit DeviceGray soft mask of the same size.
				PixMap sMask = new PixMap(mObjects);
				sMask.SetData(rgb, 16 + px * 3, px);
				sMask.Width = bitmap.Width;
				sMask.Height = bitmap.Height;
				sMask.BitsPerComponent = 8;
				sMask.ColorSpaceType = ColorSpaceType.DeviceGray;
				SMask = sMask;
			}
		}

		private void Vectorize(bool largePolys) {
			if (mObjects == null)
				throw PDFException.Create("M_PixMap_ObjectSoupRequired");

			 NativePixMap().Vectorize(Doc.mDoc, largePolys); 
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Changes the number of bits per color component.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Changes the number of bits per color component.")]
		public void Resample(int value) {
			if (mObjects == null)
				throw PDFException.Create("M_PixMap_ObjectSoupRequired");
			NativePixMap().Resample(Doc.mDoc, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Resizes the image.")]
		public void Resize(int width, int height) {
			Resize(width, height, Interpolation.Auto, false);
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Resizes the image.")]
		public void Resize(int width, int height, Interpolation interpolation) {
			Resize(width, height, interpolation, false);
		}

		internal void Resize(int width, int height, Interpolation interpolation, bool allowDepthChange) {
			if (mObjects == null)
				throw PDFException.Create("M_PixMap_ObjectSoupRequired");

			NativePixMap().Resize (Doc.mDoc, width, height, (int)interpolation, allowDepthChange);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JPEG compresses the image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("JPEG compresses the image.")]
		public void CompressJpeg(int quality) {
			NativePixMap().CompressJpeg (quality);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// CCITT compresses the image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("CCITT compresses the image.")]
		public void CompressCcitt() {
			NativePixMap().CompressCcitt();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JPEG 2000 compresses the image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("JPEG 2000 compresses the image.")]
		public void CompressJpx(int quality) {
			NativePixMap().CompressJpx(quality);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// JBIG2 compresses the image.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("JBIG2 compresses the image.")]
		public void CompressJbig2() {
			NativePixMap().CompressJbig2();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Rotates the image by 90, 180 or 270 degrees.
		/// </summary>
		public void Rotate(int degrees) {
			// Normalizes to the range 0 to 359. For example, -90 gives -90 % 360 + 360 = 270, and
			// 450 gives 90. Any result that is not a multiple of 90 throws.
			degrees = (degrees < 0) ? (degrees % 360 + 360) : degrees % 360;
			switch (degrees) {
				case 90:
					NativePixMap().Rotate90 (Doc.mDoc);
					break ;
				case 180:
					// A 180 degree turn is done as a horizontal flip followed by a vertical flip.
					NativePixMap().FlipX (Doc.mDoc);
					NativePixMap().FlipY (Doc.mDoc);
					break ;
				case 270:
					NativePixMap().Rotate270 (Doc.mDoc);
					break ;
				default:
					throw new ArgumentOutOfRangeException("degrees");
				case 0:
					break ;
			}
			// Masks are turned by the same normalized angle so they stay aligned with the image
			// pixels.
			if (SMask != null)
				SMask.Rotate(degrees);
			if (Mask != null)
				Mask.Rotate(degrees);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Flips the image in the horizontal or vertical direction.
		/// </summary>
		public void Flip(bool horizontal, bool vertical) {
			if (horizontal)
				NativePixMap().FlipX (Doc.mDoc);
			if (vertical)
				NativePixMap().FlipY (Doc.mDoc);
			// Masks are flipped the same way so that transparency still matches the image.
			if (SMask != null)
				SMask.Flip(horizontal, vertical);
			if (Mask != null)
				Mask.Flip(horizontal, vertical);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Saves the image to file.
		/// </summary>
		public void Save(string path) {
			SaveInternal (null, path);
		}
		/// <summary>
		/// Saves the image to stream.
		/// </summary>
		public void Save(Stream stream, string name) {
			if (stream == null)
				throw new ArgumentNullException("stream");
			SaveInternal (stream, name);
		}

		internal void SaveInternal(Stream stream, string path) {
			// Document state is saved here because rendering uses a temporary page and changes the
			// rect, the page and the render settings. The finally block restores all of it and
			// deletes the temporary page, even after a failure.
			Doc d = Doc;
			string savedRect = d.Rect.String;
			int savedPage = d.Page;
			double savedDPIX = d.Rendering.DotsPerInchX;
			double savedDPIY = d.Rendering.DotsPerInchY;
			XRendering.ColorSpaceType savedColSpace = d.Rendering.ColorSpace;
			int savedBitDepth = d.Rendering.BitsPerChannel;
			int pID = d.AddPage();
			try {
				d.Page = pID;
				// The page is sized in pixels, and with 72 dpi each pixel renders as one output
				// pixel.
				d.Rect.SetRect(0, 0, Width, Height);

				d.AddXObject(this);
				d.Rendering.DotsPerInch = 72;
				ColorSpaceType colType = ColorSpaceType;
				// ICC based images take the render space from the profile's alternate space.
				if (colType == ColorSpaceType.ICCBased)
					colType = ColorSpace.IccProfile.AlternateColorSpaceType;
				// Gray and CalGray map to Gray, Lab to Lab, and DeviceCMYK to Cmyk. Anything else
				// renders as RGB.
				d.Rendering.ColorSpace = (
					colType == ColorSpaceType.DeviceGray ||
					colType == ColorSpaceType.CalGray)
					? XRendering.ColorSpaceType.Gray
					: (colType == ColorSpaceType.Lab)
						? XRendering.ColorSpaceType.Lab
						: (colType == ColorSpaceType.DeviceCMYK)
						  ? XRendering.ColorSpaceType.Cmyk
						  : XRendering.ColorSpaceType.Rgb;
				d.Rendering.BitsPerChannel = BitsPerComponent;
				d.Rendering.SaveInternal(path, stream != null, stream, true);
			} catch (Exception e) {
				// fall back to saving the bitmap if rendering the image fails
				try {
					using Bitmap bitmap = GetBitmap();
					// If rendering fails, GDI+ saves the decoded bitmap, with the format chosen
					// from the path. If both attempts fail, both exceptions are reported together.
					ImageFormat fmt = ImageUtils.GetImageFormat(path);
					if (stream == null)
						bitmap.Save(path, fmt);
					else
						bitmap.Save(stream, fmt);
				} catch (Exception e2) {
					throw new AggregateException("M_PixMap_SaveImageFailed", e, e2);
				}
			} finally {
				d.Delete(pID);
				d.Rect.String = savedRect;
				d.Page = savedPage;
				d.Rendering.DotsPerInchX = savedDPIX;
				d.Rendering.DotsPerInchY = savedDPIY;
				d.Rendering.ColorSpace = savedColSpace;
				d.Rendering.BitsPerChannel = savedBitDepth;
			}
		}

		internal static new PixMap[] MakeArray (int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<PixMap>(inIDs, inObjects); 
		}
	}
}
