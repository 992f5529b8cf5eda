using System;
using System.ComponentModel;
using System.Diagnostics;
using Debugger = System.Diagnostics.Debugger;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Text;
using WebAlvetor.ABCpdf14.Tags;
namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// ABCpdf bitmap based images.
	/// </summary>
	[Category("Component")]
	[Description("A bitmap based image.")]
	public class PixMap : StreamObject
	{
		
		/// <summary>
		/// A fresh native wrapper is built on every call rather than cached, so each member sees
		/// the current underlying stream object.
		/// </summary>
		private NPixMap NativePixMap()
		{
			return new NPixMap(mStreamObj);
		}
        [Category("Settings"), Description("The width of the image in pixels.")]
		public int Width
		{
            get
            {
                // KeepAlive holds this wrapper reachable until the native read returns, so the
                // finalizer cannot release the stream object mid-call.
                return XUtils.KeepAlive(this, NativePixMap().Width);
            }
		}
		/// <summary>
		/// Height of image in pixels.
		/// </summary>
        [Category("Settings"), Description("The height of the image in pixels.")]
		public int Height
		{
            get
            {
                return XUtils.KeepAlive(this, NativePixMap().Height);
            }
		}
		/// <summary>
		/// Color components per pixel.
		/// </summary>
        [Category("Settings"), Description("The number of color components for each pixel.")]
		public int Components
		{
            get
            {
                return XUtils.KeepAlive(this, NativePixMap().Components);
            }
		}
		/// <summary>
		/// Bits per color component.
		/// </summary>
        [Category("Settings"), Description("The number of bits per color component.")]
		public int BitsPerComponent
		{
            get
            {
                return XUtils.KeepAlive(this, NativePixMap().BitsPerComponent);
            }
		}
        /// <summary>
		/// The colorspace type of this image.
        /// </summary>
        [Category("Settings"), Description("The type of color space for this image.")]
        public ColorSpaceType ColorSpaceType
        {
            get
            {
                // The native value is cast straight to the enum; a number the enum does not define
                // passes through unchanged.
                return (ColorSpaceType)XUtils.KeepAlive(this, NativePixMap().ColorSpaceType);
            }
        }
        /// <summary>
        /// The colorspace of this image.
        /// If the image were being placed on a page directly it would take priority over any page color space.
        /// </summary>
        [Category("Settings"), Description("The ColorSpace for this image.")]
        public ColorSpace ColorSpace
        {
            get
            {
                // Images not attached to an object soup have no ID lookup, so the colour space
                // reads as null.
                if (mObjects != null)
                {
                    return mObjects[XUtils.KeepAlive(this, NativePixMap().ColorSpaceID)] as ColorSpace;
                }
                return null;
            }
            set
            {
                // Assigning the current colour space returns before the soup check, so it succeeds
                // even on a detached image.
                if (Object.Equals(value, ColorSpace))
                {
                    return;
                }
                if (mObjects == null)
                {
                    throw PDFException.Create("pixmap-3");
                }
                int lID;
                // A colour space not yet in the soup is added first, so the ID stored on the image
                // always resolves within the same soup.
                if (!mObjects.Contains(value))
                {
                    lID = mObjects.Add(value);
                }
                else
                {
                    lID = ((IndirectObject)value).ID;
                }
                // The component check runs after any add, so a mismatched colour space that was
                // new stays in the soup even though this setter throws.
                if (value.Components != Components)
                {
                    throw PDFException.Create("pixmap-2");
                }
                // The explicit KeepAlive that follows serves the same purpose as XUtils.KeepAlive
                // in the getters, for calls that return nothing.
                NativePixMap().SetColorSpaceID(lID);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// True if this image is an image mask.
        /// </summary>
        [Category("Settings"), Description("Whether this image is a one bit image mask.")]
        public bool ImageMask
        {
            get
            {
                return XUtils.KeepAlive(this, NativePixMap().ImageMask);
            }
        }
        /// <summary>
        /// Give the image a constant alpha value.
        /// </summary>
        /// <param name="alpha">Value between 0 and 255.</param>
        [Category("Settings"), Description("Sets a constant alpha value (0-255) for this image.")]
        public void SetAlpha(double alpha)
        {
            NativePixMap().SetAlpha(alpha);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Set a chromakey transparent color for the image.
        /// </summary>
        /// <param name="chromakey">Color value representing the transparent color.</param>
        [Category("Settings"), Description("Sets a chromakey transparent color for this image.")]
        public void SetChromakey(string chromakey)
        {
            NativePixMap().SetChromakey(chromakey);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Converts the image to grayscale.
        /// </summary>
        [Category("Settings"), Description("Converts the image to grayscale.")]
        public void ToGrayscale()
        {
            NativePixMap().ToGrayscale();
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Convert image from indexed color to component color.
        /// </summary>
        [Category("Settings"), Description("Converts the image from indexed color to component color.")]
        public void Realize()
        {
            // Methods that need the owning document throw unless the image belongs to a soup; the
            // compression methods below have no such check.
            if (mObjects == null)
            {
                throw PDFException.Create("pixmap-3");
            }
            NativePixMap().Realize(Doc.mDoc);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Convert image from one color space to another.
        /// </summary>
        [Category("Settings"), Description("Converts the image from one color space to another.")]
        public void Recolor(ColorSpace newSpace)
        {
            if (mObjects == null)
            {
                throw PDFException.Create("pixmap-3");
            }
            // An intent of -1 passes no explicit rendering intent; the overload below passes the
            // caller's enum value instead.
            ObjectUtils.Recolor(NativePixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, -1, false);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Convert image from one color space to another.
        /// </summary>
        [Category("Settings"), Description("Converts the image from one color space to another.")]
        public void Recolor(ColorSpace newSpace, RenderingIntent intent)
        {
            if (mObjects == null)
            {
                throw PDFException.Create("pixmap-3");
            }
            ObjectUtils.Recolor(NativePixMap(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, (int)intent, false);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Private and not called in this file.
        /// </summary>
        [Category("Settings")]
		private void Vectorize(bool toArt)
		{
            if (mObjects == null)
			{
                throw PDFException.Create("pixmap-3");
			}
            NativePixMap().Vectorize(Doc.mDoc, toArt);
            GC.KeepAlive(this);
		}
		/// <summary>
		/// Change number of bits per color component.
		/// </summary>
		/// <param name="value">New number of bits per color component.</param>
        [Category("Settings"), Description("Changes the number of bits per color component.")]
		public void Resample(int value)
		{
            if (mObjects == null)
			{
                throw PDFException.Create("pixmap-3");
			}
            NativePixMap().Resample(Doc.mDoc, value);
            GC.KeepAlive(this);
		}
		/// <summary>
		/// Resize the image.
		/// </summary>
		/// <param name="width">New image width.</param>
		/// <param name="height">New image height.</param>
        [Category("Settings"), Description("Resizes the image.")]
		public void Resize(int width, int height)
		{
			// Defaults to automatic interpolation.
			Resize(width, height, Interpolation.Auto);
		}
        /// <summary>
        /// Resize the image.
        /// </summary>
        /// <param name="width">New image width.</param>
        /// <param name="height">New image height.</param>
        /// <param name="interpolation">Image interpolation mode.</param>
        [Category("Settings"), Description("Resizes the image.")]
        public void Resize(int width, int height, Interpolation interpolation)
        {
            if (mObjects == null)
            {
                throw PDFException.Create("pixmap-3");
            }
            NativePixMap().Resize(Doc.mDoc, width, height, (int)interpolation, false);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// JPEG compress the image.
        /// </summary>
        /// <param name="quality">Percentage quality.</param>
        [Category("Settings"), Description("JPEG compresses the image.")]
        public void CompressJpeg(int quality)
        {
            NativePixMap().CompressJpeg(quality);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// CCITT compress the image (image must be one bit).
        /// </summary>
        [Category("Settings"), Description("CCITT compresses the image.")]
        public void CompressCcitt()
        {
            NativePixMap().CompressCcitt();
            GC.KeepAlive(this);
        }
        /// <summary>
        /// JPEG 2000 compress the image.
        /// </summary>
        /// <param name="quality">JPEG 2000 compression quality (-1 to 125).</param>
        [Category("Settings"), Description("JPEG 2000 compresses the image.")]
        public void CompressJpx(int quality)
        {
            NativePixMap().CompressJpx(quality);
            GC.KeepAlive(this);
        }
		#region Internals

		#region (construction)

		/// <summary>
		/// Used by the soup to wrap an existing native object; it adds nothing to any soup itself.
		/// </summary>
		internal PixMap(
			NIndirectObject inIndirectObject,
			ObjectSoup objects)
			: base(inIndirectObject, objects) { }

		#endregion

		#region (array)

		internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			// The generic helper's result is cast to the concrete array type so callers get
			// PixMap[].
			return (PixMap[])MakeArray<PixMap>(inIDs, inObjects);
		}

		#endregion

		#endregion
	}
}
