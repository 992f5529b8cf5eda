/*
 * Wraps an image stream and exposes its pixel layout, color space, transparency, compression and
 * resampling. Each call builds a new NPixMap view over the underlying stream, and getters read
 * straight from that view. Operations that need the document pass Doc.mDoc, and most of them first
 * require the image to belong to a soup. The Mask, SMask and Matte properties work on entries of
 * the image dictionary atom rather than the view. GC.KeepAlive after each call keeps the wrapper
 * reachable until the underlying work has finished.
 */
using System;
using System.ComponentModel;
using am = WebAlvetor.ABCpdf14.atom;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Atoms;
using System.Diagnostics;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Objects
{
	[Category("Component")]
	[Description("A bitmap based image.")]
	public class PixMap : StreamObject
	{
		internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// A new view is built on every call and nothing is cached, so each read goes back to the
		/// stream object.
		/// </summary>
		private NPixMap AsNPixMap()
		{
			return new NPixMap(mStreamObj);
		}

		[Category("Settings")]
		[Description("The width of the image in pixels.")]
		public int Width
		{
			get {
				return XUtils.KeepAlive(this, AsNPixMap().Width);
			}
		}
	
		[Category("Settings")]
		[Description("The height of the image in pixels.")]
		public int Height
		{
			get {
				return XUtils.KeepAlive(this, AsNPixMap().Height);
			}
		}
	
		[Category("Settings")]
		[Description("The number of color components for each pixel.")]
		public int Components
		{
			get {
				return XUtils.KeepAlive(this, AsNPixMap().Components);
			}
		}
	
		[Category("Settings")]
		[Description("The number of bits per color component.")]
		public int BitsPerComponent
		{
			get {
				return XUtils.KeepAlive(this, AsNPixMap().BitsPerComponent);
			}
		}
	
		[Category("Settings")]
		[Description("The type of color space for this image.")]
		public ColorSpaceType ColorSpaceType
		{
			get {
				return (ColorSpaceType)XUtils.KeepAlive(this, AsNPixMap().ColorSpaceType);
			}
		}
	
		
		[Category("Settings")]
		[Description("The ColorSpace for this image.")]
		public ColorSpace ColorSpace
		{
			get {
				// Resolves the image's color space ID in the soup. The result is null with no soup
				// or when that ID is not a ColorSpace.
				return (mObjects != null) ? mObjects[XUtils.KeepAlive(this, AsNPixMap().ColorSpaceID)] as ColorSpace : null;
			}
			set {
				// Setting the current space again does nothing.
				if (Object.Equals(value, ColorSpace)) {
					return;
				}
				if (mObjects == null) {
					throw PDFException.Create("PixMapNotOwnedByDocument");
				}
				int	valueID = -1;	
	
				// The space is placed in the soup before its component count is compared, so a
				// mismatch throws after the add. For example, a three-component space on a
				// one-component image throws.
				if (!mObjects.Contains(value)) {
					valueID = mObjects.Add(value);
				} else {
					valueID = value.ID;
				}
						
				if (value.Components != Components) {		
					throw PDFException.Create("ColorSpaceComponentMismatch");
				}
				AsNPixMap().SetColorSpaceID(valueID);
				GC.KeepAlive(this);
			}
		}
		
		[Category("Settings")]
		[Description("Whether corrupt data should automatically be fixed.")]
		public bool AutoFix
		{
			get {
				return XUtils.KeepAlive(this, AsNPixMap().AutoFix);
			}
			set {
				AsNPixMap().SetAutoFix(value);
				GC.KeepAlive(this);
			}
		}
	
		[Category("Settings")]
		[Description("Whether this image is a one bit image mask.")]
		public bool ImageMask
		{
			get {
				return XUtils.KeepAlive(this, AsNPixMap().ImageMask);
			}
		}
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PixMap Mask
		{
			get {
				// Reads the dictionary entry and resolves an indirect reference to its object. The
				// result is null when that object is not a PixMap.
				return ResolveObj(Atom.GetItem(Atom, am.bkh(-420762931))) as PixMap;
			}
			set {
				// Stores the image as an indirect reference in the dictionary.
				SetIndirectObject(am.bkh(-420763080), value);
			}
		}
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PixMap SMask
		{
			get {
				return ResolveObj(Atom.GetItem(Atom, am.bkh(-420763084))) as PixMap;
			}
			set {
				SetIndirectObject(am.bkh(-420763104), value);
			}
		}
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ArrayAtom Matte
		{
			get {
				// Matte is read and written directly as an array atom in the dictionary, not as an
				// indirect object.
				return Resolve(Atom.GetItem(Atom, am.bkh(-420763107))) as ArrayAtom;
			}
			set {
				Atom.SetItem(Atom, am.bkh(-420763107), value);
			}
		}

		[Category("Settings")]
		[Description("Sets a constant alpha value (0-255) for this image.")]
		public void SetAlpha(double alpha)
		{
			AsNPixMap().SetAlpha(alpha);
			GC.KeepAlive(this);
		}
		
		[Category("Settings")]
		[Description("Sets a chromakey transparent color for this image.")]
		public void SetChromakey(string chromakey)
		{
			AsNPixMap().SetChromakey(chromakey);
			GC.KeepAlive(this);
		}
		
		[Category("Settings")]
		[Description("Converts the image to grayscale.")]
		public void ToGrayscale()
		{
			AsNPixMap().ToGrayscale();
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.")]
		internal bool Decompress(int width, int height)
		{
			// Passes the requested size on with the document and returns the result of that call
			// unchanged.
			return XUtils.KeepAlive(this, AsNPixMap().Decompress(Doc.mDoc, width, height));
		}

		[Category("Settings")]
		[Description("Converts the image from indexed color to component color.")]
		public void Realize()
		{
			if (mObjects == null) {
				throw PDFException.Create("PixMapNotOwnedByDocument");
			}
			AsNPixMap().Realize(Doc.mDoc);
			GC.KeepAlive(this);
		}
	
		[Category("Settings")]
		[Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace)
		{
			if (mObjects == null) {
				throw PDFException.Create("PixMapNotOwnedByDocument");
			}
			// Passes -1 where the other overload passes the rendering intent, and both overloads
			// pass a final false.
			ObjectUtils.Recolor(AsNPixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, -1, false);
			GC.KeepAlive(this);
		}
	
		[Category("Settings")]
		[Description("Converts the image from one color space to another.")]
		public void Recolor(ColorSpace newSpace, RenderingIntent intent)
		{
			if (mObjects == null) {
				throw PDFException.Create("PixMapNotOwnedByDocument");
			}
			ObjectUtils.Recolor(AsNPixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, (int)intent, false);
			GC.KeepAlive(this);
		}
	
		[Category("Settings")]
		[Description("Gets the content of the object as a Bitmap.")]
		public System.Drawing.Bitmap GetBitmap()
		{
			if (mObjects == null) {
				throw PDFException.Create("PixMapNotOwnedByDocument");
			}
			// The bitmap is built from the view with both the soup and the document passed in.
			var result = ObjectUtils.GetBitmap(AsNPixMap(), mObjects.mSoup, mObjects.Doc.mDoc);
			GC.KeepAlive(this);
			return result;
		}
	
		private void Vectorize(bool update)
		{
			if (mObjects == null) {
				throw PDFException.Create("PixMapNotOwnedByDocument");
			}
			AsNPixMap().Vectorize(Doc.mDoc, update);
			GC.KeepAlive(this);
		}
	
		[Category("Settings")]
		[Description("Changes the number of bits per color component.")]
		public void Resample(int value)
		{
			if (mObjects == null) {
				throw PDFException.Create("PixMapNotOwnedByDocument");
			}
			AsNPixMap().Resample(Doc.mDoc, value);
			GC.KeepAlive(this);
		}
	
		[Category("Settings")]
		[Description("Resizes the image.")]
		public void Resize(int width, int height)
		{
			// Defaults to Interpolation.Auto.
			Resize(width, height, Interpolation.Auto);
		}
		
		[Category("Settings")]
		[Description("Resizes the image.")]
		public void Resize(int width, int height, Interpolation interpolation)
		{
			if (mObjects == null) {
				throw PDFException.Create("PixMapNotOwnedByDocument");
			}
			// The interpolation is passed as its integer value, with a final false argument.
			AsNPixMap().Resize(Doc.mDoc, width, height, (int)interpolation, false);
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("JPEG compresses the image.")]
		public void CompressJpeg(int quality)
		{
			// The compression methods act on the stream directly and do not check for an owning
			// soup.
			AsNPixMap().CompressJpeg(quality);
			GC.KeepAlive(this);
		}
	
		[Category("Settings")]
		[Description("CCITT compresses the image.")]
		public void CompressCcitt()
		{
			AsNPixMap().CompressCcitt();
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("JPEG 2000 compresses the image.")]
		public void CompressJpx(int quality)
		{
			AsNPixMap().CompressJpx(quality);
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("JBIG2 compresses the image.")]
		public void CompressJbig2()
		{
			AsNPixMap().CompressJbig2();
			GC.KeepAlive(this);
		}
		
		internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// Builds PixMap wrappers for a list of IDs from the given soup. Page and Pages use it
			// to return recolored or extracted images.
			return MakeArray<PixMap>(inIDs, inObjects);
		}
	}
}
