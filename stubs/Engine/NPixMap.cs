// Stand-in for the native engine (see README, "Stand-ins"): the image part of an indirect object
// (an image XObject). It reads the size, components, bits per component, color space and image
// mask flag from the image dictionary, and sets the color space. Pixel work is not rebuilt:
// resampling, recoloring, grayscale, flipping, rotating, color reduction, vectorizing and the
// JPEG/JPX/CCITT/JBIG2 encoders leave the image as it is.
using System;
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

		public bool AutoFix { get; private set; }
		public void SetAutoFix(bool value) { }

		public int Compression { get { return new NStreamObject(Obj).Compression; } }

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
		public void Resize(NDoc doc, int width, int height, int interpolation, bool allowDepthChange) { }
		public void CompressJpeg(int quality) { }
		public void CompressCcitt() { }
		public void CompressJpx(int quality) { }
		public void CompressJbig2() { }
		public void Rotate90(NDoc doc) { }
		public void Rotate270(NDoc doc) { }
		public void FlipX(NDoc doc) { }
		public void FlipY(NDoc doc) { }
		public void InvokeSelector(NDoc doc, string selector) { }
	}
}
