// Stand-in for the native engine (see README, "Stand-ins"): the image part of an indirect object
// (an image XObject). It reads the size, components, bits per component, color space and image
// mask flag from the image dictionary, and sets the color space. Resize and CompressJpeg work
// through System.Drawing on 8-bit gray and RGB images (JPEG data or samples in the filters
// PdfFilters decodes); other images, and the rest of the pixel work (recoloring, grayscale,
// flipping, rotating, color reduction, vectorizing, bit depth and the JPX/CCITT/JBIG2
// encoders), are left as they are.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The image part of an engine indirect object (managed stand-in).</summary>
	internal struct NPixMap
	{
		private readonly PdfObject O;

		public NPixMap(NStreamObject stream)
		{
			O = stream.Object;
		}

		private NPixMap(PdfObject obj)
		{
			O = obj;
		}

		public bool IsNull { get { return O == null; } }
		public int ID { get { return O.Id; } }
		public NIndirectObject Obj { get { return new NIndirectObject(O); } }
		public NStreamObject StreamObj { get { return new NStreamObject(Obj); } }

		private int Number(string key, int defaultValue)
		{
			double d;
			NAtom value = AtomOps.DictGet(O.Atom, key);
			if (O.Store != null) value = O.Store.Resolve(value);
			return AtomOps.TryGetNumber(value, out d) ? (int)d : defaultValue;
		}

		public int Width { get { return Number("Width", 0); } }
		public int Height { get { return Number("Height", 0); } }
		public int BitsPerComponent { get { return ImageMask ? 1 : Number("BitsPerComponent", 8); } }

		public bool ImageMask
		{
			get
			{
				bool b;
				return AtomOps.TryGetBool(AtomOps.DictGet(O.Atom, "ImageMask"), out b) && b;
			}
		}

		private NAtom ColorSpaceAtom
		{
			get
			{
				NAtom cs = AtomOps.DictGet(O.Atom, "ColorSpace");
				return O.Store == null ? cs : O.Store.Resolve(cs);
			}
		}

		public int ColorSpaceType
		{
			get
			{
				NAtom cs = ColorSpaceAtom;
				if (AtomOps.IsArray(cs)) cs = AtomOps.ArrayGet(cs, 0);
				string name;
				if (!AtomOps.TryGetName(cs, out name)) return (int)Objects.ColorSpaceType.None;
				switch (name)
				{
					case "DeviceGray": case "G": return (int)Objects.ColorSpaceType.DeviceGray;
					case "DeviceRGB": case "RGB": return (int)Objects.ColorSpaceType.DeviceRGB;
					case "DeviceCMYK": case "CMYK": return (int)Objects.ColorSpaceType.DeviceCMYK;
					case "CalGray": return (int)Objects.ColorSpaceType.CalGray;
					case "CalRGB": return (int)Objects.ColorSpaceType.CalRGB;
					case "Lab": return (int)Objects.ColorSpaceType.Lab;
					case "ICCBased": return (int)Objects.ColorSpaceType.ICCBased;
					case "Indexed": case "I": return (int)Objects.ColorSpaceType.Indexed;
					case "Separation": return (int)Objects.ColorSpaceType.Separation;
					case "DeviceN": return (int)Objects.ColorSpaceType.DeviceN;
				}
				return (int)Objects.ColorSpaceType.None;
			}
		}

		public int Components
		{
			get
			{
				if (ImageMask) return 1;
				switch ((Objects.ColorSpaceType)ColorSpaceType)
				{
					case Objects.ColorSpaceType.DeviceRGB: case Objects.ColorSpaceType.CalRGB: case Objects.ColorSpaceType.Lab: return 3;
					case Objects.ColorSpaceType.DeviceCMYK: return 4;
					case Objects.ColorSpaceType.ICCBased:
						{
							NAtom stream = AtomOps.ArrayGet(ColorSpaceAtom, 1);
							PdfObject profile = O.Store == null ? null : O.Store.Deref(stream);
							double n;
							return profile != null && AtomOps.TryGetNumber(AtomOps.DictGet(profile.Atom, "N"), out n) ? (int)n : 3;
						}
					case Objects.ColorSpaceType.DeviceN: return Math.Max(1, AtomOps.ArrayCount(AtomOps.ArrayGet(ColorSpaceAtom, 1)));
				}
				return 1;
			}
		}

		/// <summary>The object ID of the color space when it is an indirect object, else 0.</summary>
		public int ColorSpaceID
		{
			get
			{
				int id;
				return AtomOps.TryGetRef(AtomOps.DictGet(O.Atom, "ColorSpace"), out id) ? id : 0;
			}
		}

		public void SetColorSpaceID(int id)
		{
			PdfObject cs = O.Store == null ? null : O.Store.Get(id);
			AtomOps.DictSet(O.Atom, "ColorSpace", AtomOps.NewRef(id, cs == null ? 0 : cs.Gen));
		}

		public bool AutoFix { get { return O.AutoFix; } }
		public void SetAutoFix(bool value) { O.AutoFix = value; }

		public NPixMap Clone() { return new NPixMap(O.Clone()); }
		public void Delete() { }

		// Pixel work that is not rebuilt: the image stays as it is.
		public void SetAlpha(double alpha) { }
		public void SetChromakey(string chromakey) { }
		public void ToGrayscale() { }
		public bool RgbIsReallyGrayscale(double tolerance) { return ColorSpaceType == (int)Objects.ColorSpaceType.DeviceGray; }
		public bool GrayscaleOrRgbIsReallyBlackAndWhite(double tolerance) { return BitsPerComponent == 1; }
		public bool Decompress(NDoc doc, int width, int height) { return new NStreamObject(Obj).Decompress(); }
		public void Realize(NDoc doc) { }
		public void ReduceColors(NDoc doc, string info, int colors, bool dither) { }
		public void Reorder(NDoc doc, int[] source, int[] destination) { }
		public void Vectorize(NDoc doc, bool largePolys) { }
		public void Resample(NDoc doc, int bitsPerComponent) { }
		public void CompressCcitt() { }
		public void CompressJpx(int quality) { }
		public void CompressJbig2() { }
		public void Rotate90(NDoc doc) { }
		public void Rotate270(NDoc doc) { }
		public void FlipX(NDoc doc) { }
		public void FlipY(NDoc doc) { }
		public void InvokeSelector(NDoc doc, string selector) { }

		/// <summary>
		/// Resample the image to width by height pixels (interpolation as Objects.Interpolation);
		/// the samples are written back uncompressed.
		/// </summary>
		public void Resize(NDoc doc, int width, int height, int interpolation, bool allowDepthChange)
		{
			using (Bitmap source = GetBitmap())
			{
				if (source == null)
					return;
				using (Bitmap resized = new Bitmap(width, height, PixelFormat.Format24bppRgb))
				{
					using (Graphics g = Graphics.FromImage(resized))
					{
						g.InterpolationMode = interpolation == 1 ? InterpolationMode.NearestNeighbor : interpolation == 2 ? InterpolationMode.HighQualityBilinear : InterpolationMode.HighQualityBicubic;
						g.DrawImage(source, new Rectangle(0, 0, width, height));
					}
					int components = Components;
					BitmapData bits = resized.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
					byte[] bgr = new byte[bits.Stride * height];
					try { Marshal.Copy(bits.Scan0, bgr, 0, bgr.Length); }
					finally { resized.UnlockBits(bits); }
					byte[] samples = new byte[width * height * components];
					for (int y = 0; y < height; y++)
						for (int x = 0; x < width; x++)
							for (int c = 0; c < components; c++)
								samples[(y * width + x) * components + c] = bgr[y * bits.Stride + 3 * x + 2 - c];
					StreamObj.ClearData();
					StreamObj.SetData(samples);
					AtomOps.DictSet(O.Atom, "Width", AtomOps.NewNumber(width));
					AtomOps.DictSet(O.Atom, "Height", AtomOps.NewNumber(height));
				}
			}
		}

		/// <summary>
		/// Compress the image as JPEG at a quality from 0 to 100. A gray image becomes RGB, the
		/// components the JPEG encoder writes.
		/// </summary>
		public void CompressJpeg(int quality)
		{
			using (Bitmap bitmap = GetBitmap())
			{
				if (bitmap == null)
					return;
				ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), e => e.FormatID == ImageFormat.Jpeg.Guid);
				using (EncoderParameters parameters = new EncoderParameters(1))
				using (MemoryStream jpeg = new MemoryStream())
				{
					parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
					bitmap.Save(jpeg, codec, parameters);
					if (Components == 1)
						AtomOps.DictSet(O.Atom, "ColorSpace", AtomOps.NewName("DeviceRGB"));
					StreamObj.ClearData();
					StreamObj.SetData(jpeg.ToArray());
					AtomOps.DictSet(O.Atom, "Filter", AtomOps.NewName("DCTDecode"));
				}
			}
		}

		/// <summary>
		/// The image as a 24-bit bitmap: an 8-bit gray or RGB image, its data JPEG or samples in
		/// filters PdfFilters decodes. Null for any other image.
		/// </summary>
		private Bitmap GetBitmap()
		{
			int width = Width, height = Height, components = Components;
			if (ImageMask || BitsPerComponent != 8 || (components != 3 && ColorSpaceType != (int)Objects.ColorSpaceType.DeviceGray) || width <= 0 || height <= 0)
				return null;
			System.Collections.Generic.List<string> filters = NStreamObject.Filters(O);
			if (filters.Count == 1 && filters[0] == "DCTDecode")
			{
				using (Image jpeg = Image.FromStream(new MemoryStream(O.Data)))
				{
					Bitmap copy = new Bitmap(width, height, PixelFormat.Format24bppRgb);
					using (Graphics g = Graphics.FromImage(copy))
						g.DrawImage(jpeg, new Rectangle(0, 0, width, height));
					return copy;
				}
			}
			byte[] samples = NStreamObject.DecodeAll(O, false);
			if (samples == null || samples.Length < width * height * components)
				return null;
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			byte[] bgr = new byte[bits.Stride * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					for (int c = 0; c < 3; c++)
						bgr[y * bits.Stride + 3 * x + 2 - c] = samples[(y * width + x) * components + (components == 3 ? c : 0)];
			try { Marshal.Copy(bgr, 0, bits.Scan0, bgr.Length); }
			finally { bitmap.UnlockBits(bits); }
			return bitmap;
		}
	}
}
