/*
 * Sets up rendering of content to raster images and a wrapping comparer for signed bytes. A
 * RenderDrawing keeps source bounds, an optional placement matrix and clip matrix, a y-flip switch
 * and flags. Render passes these to the subclass's RenderInternal at 96 dpi, and ApplyMatrices is
 * the shared helper that turns bounds, matrix and clip into a pixel size and a final transform.
 * RenderImage is the result of rendering: it reports its pixel size, encodes to a stream, names
 * its extension and content type from its image type, and converts back into a drawing. The
 * Clipped subclasses add a typed clip path and send the untyped virtual calls to typed ones.
 */
using System;
using System.IO;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal abstract class RenderDrawing : IDisposable
    {
        protected RectD _bounds;
        protected Int32 _width;
        protected Int32 _height;
        protected MatrixD _clipMatrix = null;
        /// <summary>
        /// Optional placement transform. When it is null and no clip survives, ApplyMatrices
        /// returns no matrix and the bounds are used as they stand.
        /// </summary>
        protected MatrixD _matrix = null;
        protected MediaImageInputFlags _flags;
        /// <summary>
        /// Changes which sign of Matrix11 ApplyMatrices treats as the plain case, and makes it add
        /// a vertical mirror inside the bounds.
        /// </summary>
        protected Boolean _flipY = false;

        public abstract void Dispose();
        public abstract PointD Offset { get; }
        protected abstract RenderImage RenderInternal(ProxyObjects.ProxyOptions options, Int32 width, Int32 height, Double dpi, Boolean usesTransformedResolution);

        protected RenderDrawing(RectD bounds, Int32 width, Int32 height)
        {
            _bounds = bounds;
            _width = width;
            _height = height;
        }

        #region Properties
    
        public Double Width
        {
            get { return _bounds.Width; }
        }

        public Double Height
        {
            get { return _bounds.Height; }
        }

        public MatrixD ClipMatrix
        {
            get { return _clipMatrix; }
            set { _clipMatrix = value; }
        }

        public MatrixD Matrix
        {
            get { return _matrix; }
            set { _matrix = value; }
        }

        public Boolean Transparent
        {
            get { return (_flags & MediaImageInputFlags.Transparent) != 0; }
        }

        public Boolean Lossless
        {
            get { return (_flags & MediaImageInputFlags.Lossless) != 0; }
        }

        public Boolean FlipY
        {
            get { return _flipY; }
            set { _flipY = value; }
        }

        #endregion

        public void MakeTransparent()
        {
            _flags |= MediaImageInputFlags.Transparent;
        }

        public RenderImage Render(ProxyObjects.ProxyOptions options, Int32 width, Int32 height)
        {
            return RenderInternal(options, width, height, 0.96e2, false);
        }

        /// <summary>
        /// Passes 0 for both sizes, which leaves the pixel size for the subclass to work out.
        /// </summary>
        public RenderImage Render(ProxyObjects.ProxyOptions options, Boolean usesTransformedResolution)
        {
            return RenderInternal(options, 0, 0, 0.96e2, usesTransformedResolution);
        }

        /// <summary>
        /// Returns null when no clip survives and _matrix is absent or is only an axis-aligned
        /// scale whose signs fit _flipY. In that case pixelWidth and pixelHeight are left
        /// untouched, though clip may still have been dropped. Otherwise it returns a matrix that
        /// moves the bounds to the origin, applies any flip and scales to the rounded pixel size.
        /// It also rewrites clip into the same pixel space.
        /// </summary>
        protected MatrixD ApplyMatrices<ProxyFactoryT, PathT>(Boolean usesTransformedResolution, ref Int32 pixelWidth, ref Int32 pixelHeight, ref PathT clip)
            where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
        {
            MatrixD matrix;
            // bounds is the box that _matrix.GetRectBounds reports for _bounds, or _bounds itself
            // when there is no matrix.
            RectD bounds = default(RectD);
            if (_matrix == null)
                bounds = _bounds;
            else
                _matrix.GetRectBounds(_bounds, out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
            Double width, height;
            Double scaleX, scaleY;
            Double pixelScaleX;
            Double pixelScaleY;
            ProxyFactoryT factory = new ProxyFactoryT();
            // The clip is dropped when the test reports that it fully contains the bounds, or
            // returns the default detail. A clip that cuts nothing away therefore doesn't force
            // the matrix path.
            if (factory.HasValue(clip))
            {
                clip = factory.TransformedGeometry(clip, _clipMatrix);
                factory.SetFillRule(clip, MediaFillRule.Nonzero);
                MediaIntersectionDetail intersection = factory.FillContainsWithDetail(clip, bounds);
                if (intersection == default(MediaIntersectionDetail) || intersection == MediaIntersectionDetail.FullyContains)
                    clip = default(PathT);
            }
            matrix = null;
            // A matrix is built when a clip survives or _matrix has skew or rotation terms. With
            // usesTransformedResolution it is also built unless the diagonal is exactly 1 and ±1
            // (−1 under _flipY). Without it, only the diagonal's signs are checked. Example: scale
            // (2, 3), no flip, usesTransformedResolution false returns null.
            if (factory.HasValue(clip) || (_matrix != null && (_matrix.Matrix01 != 0 || _matrix.Matrix10 != 0 || (usesTransformedResolution ? (_matrix.Matrix00 != 1 || _matrix.Matrix11 != (_flipY ? -1 : 1)) : !(_matrix.Matrix00 > 0) || !(_flipY ? _matrix.Matrix11 < 0 : _matrix.Matrix11 > 0)))))
            {
                MatrixD extraClipMatrix = null;
                // Each in-place change below first clones _matrix if matrix still refers to it, so
                // the stored matrix is never altered.
                matrix = _matrix ?? new MatrixD();
                if (bounds.X != 0 || bounds.Y != 0)
                {
                    if (Object.ReferenceEquals(matrix, _matrix))
                        matrix = matrix.Clone();
                    // Moves the bounds to the origin. The clip is already in bounds space, so
                    // extraClipMatrix repeats the shift with the flip folded in.
                    matrix.PostTranslate(-bounds.X, -bounds.Y);
                    if (factory.HasValue(clip))
                        extraClipMatrix = new MatrixD(1, 0, 0, _flipY ? -1 : 1, -bounds.X, _flipY ? bounds.Y + bounds.Height : -bounds.Y);
                    bounds.X = 0;
                    bounds.Y = 0;
                }
                // Maps y to height − y; with height 50, y 10 becomes 40.
                if (_flipY)
                {
                    if (Object.ReferenceEquals(matrix, _matrix))
                        matrix = matrix.Clone();
                    matrix.PostScale(1, -1);
                    matrix.PostTranslate(0, bounds.Height);
                }
                width = bounds.Width;
                height = bounds.Height;
                // Unless resolution comes from the transform, a shrinking matrix raises the pixel
                // size so detail isn't lost. The threshold is double epsilon squared, so smaller
                // squared row lengths count as zero.
                if (!usesTransformedResolution)
                {
                    Double scaleXSq = matrix.Matrix00 * matrix.Matrix00 + matrix.Matrix01 * matrix.Matrix01;
                    Double scaleYSq = matrix.Matrix10 * matrix.Matrix10 + matrix.Matrix11 * matrix.Matrix11;
                    if (scaleXSq > 4.930380657631324e-32 || scaleYSq > 4.930380657631324e-32)
                    {
                        // Only the first row has length: width grows by 1/length when length is
                        // below 1. Example: length 0.5 turns 100 into 200.
                        if (!(scaleYSq > 4.930380657631324e-32))
                        {
                            Double length = Math.Sqrt(scaleXSq);
                            if (length < 1)
                                width /= length;
                        }
                        else if (!(scaleXSq > 4.930380657631324e-32))
                        {
                            Double length = Math.Sqrt(scaleYSq);
                            if (length < 1)
                                height /= length;
                        }
                        else
                        {
                            // Both rows have length: each dimension is divided by a mix of the two
                            // row lengths, weighted by its row's absolute entries. Example:
                            // diagonal 0.5, 0.5 gives (0.5/0.5 + 0)/0.5 = 2, so width 100 becomes
                            // 200. This branch has no below-one check, so diagonal 2, 2 halves it.
                            Double lengthX = Math.Sqrt(scaleXSq);
                            Double lengthY = Math.Sqrt(scaleYSq);
                            scaleX = Math.Abs(matrix.Matrix00);
                            scaleY = Math.Abs(matrix.Matrix01);
                            if (scaleX > 2.220446049250313e-16 || scaleY > 2.220446049250313e-16)
                                width = width * (scaleX / lengthX + scaleY / lengthY) / (scaleX + scaleY);
                            scaleX = Math.Abs(matrix.Matrix10);
                            scaleY = Math.Abs(matrix.Matrix11);
                            if (scaleX > 2.220446049250313e-16 || scaleY > 2.220446049250313e-16)
                                height = height * (scaleX / lengthX + scaleY / lengthY) / (scaleX + scaleY);
                        }
                    }
                }
                // Math.Round rounds halves to even, so 2.5 gives 2. Sizes below 1.5, and NaN since
                // the comparison fails, become 1; huge sizes are capped at Int32.MaxValue.
                if (!(width >= 1.5))
                    pixelWidth = 1;
                else if (width >= Int32.MaxValue + 0.5)
                    pixelWidth = Int32.MaxValue;
                else
                    pixelWidth = (Int32)Math.Round(width);
                if (!(height >= 1.5))
                    pixelHeight = 1;
                else if (height >= Int32.MaxValue + 0.5)
                    pixelHeight = Int32.MaxValue;
                else
                    pixelHeight = (Int32)Math.Round(height);
                // If the pixel size differs from the bounds, the content is scaled to fill it
                // exactly. Example: bounds width 100 with pixelWidth 200 gives pixelScaleX 2,
                // which the clip also receives.
                if (pixelWidth != bounds.Width || pixelHeight != bounds.Height)
                {
                    pixelScaleX = pixelWidth / bounds.Width;
                    pixelScaleY = pixelHeight / bounds.Height;
                    if (Object.ReferenceEquals(matrix, _matrix))
                        matrix = matrix.Clone();
                    matrix.PostScale(pixelScaleX, pixelScaleY);
                    if (factory.HasValue(clip))
                    {
                        if (extraClipMatrix == null)
                            extraClipMatrix = new MatrixD(pixelScaleX, 0, 0, pixelScaleY, 0, 0);
                        else
                            extraClipMatrix.PostScale(pixelScaleX, pixelScaleY);
                    }
                }
                if (extraClipMatrix != null)
                    clip = factory.TransformedGeometry(clip, extraClipMatrix);
            }
            return matrix;
        }
    }
    /// <summary>
    /// RenderInternal forwards to the typed Render, so the base Render still hands back a
    /// RenderImageClipped.
    /// </summary>
    internal abstract class RenderDrawingClipped<PathT> : RenderDrawing
    {
        protected PathT _clip;

        protected RenderDrawingClipped(RectD bounds, Int32 width, Int32 height) : base(bounds, width, height)
        {
        }

        protected abstract RenderImageClipped<PathT> Render(ProxyObjects.ProxyOptions options, Int32 width, Int32 height, Double dpi, Boolean usesTransformedResolution);
        protected override RenderImage RenderInternal(ProxyObjects.ProxyOptions options, Int32 width, Int32 height, Double dpi, Boolean usesTransformedResolution)
        {
            return Render(options, width, height, dpi, usesTransformedResolution);
        }

        #region Properties

        public PathT Clip
        {
            get { return _clip; }
            set { _clip = value; }
        }
        #endregion

        #region Methods


        public RenderImageClipped<PathT> Render(ProxyObjects.ProxyOptions options, Double dpi)
        {
            return Render(options, 0, 0, dpi, false);
        }
        
        /// <summary>
        /// Only the clip geometry is copied. A style without a clip leaves the current _clip in
        /// place rather than clearing it.
        /// </summary>
        public void SetStyle<ProxyFactoryT>(Style<ProxyFactoryT, PathT> style)
            where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
        {
            if (style.Clip != null)
                _clip = style.Clip.Geometry;
        }

        public void SetStyle<ProxyFactoryT>(GraphicsStack<ProxyFactoryT, PathT>.Snapshot style)
            where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
        {
            if (style.Clip != null)
                _clip = style.Clip.Geometry;
        }
        #endregion

    }
    internal abstract class RenderImage : IDisposable
    {
        public readonly MediaImageInputFlags InputFlags;

        public abstract void Dispose();
        public abstract Int32 PixelWidth { get; }
        public abstract Int32 PixelHeight { get; }
        public abstract MediaImageType GetImageType(in EncodeParam param);
        public abstract Byte[] GetDataForHash();
        public abstract void Write(Stream stream, in EncodeParam param);
        protected abstract RenderDrawing ToDrawingInternal();

        protected RenderImage(MediaImageInputFlags flags)
        {
            InputFlags = flags;
        }

        /// <summary>
        /// Any type not listed gets the same result as Png. GetContentType uses the same switch and
        /// fallback.
        /// </summary>
        public String GetFileExtension(in EncodeParam param)
        {
            switch (GetImageType(param))
            {
                case MediaImageType.Png:
                    return am.bkh(0xe6fe684);
                case MediaImageType.Jpeg:
                    return am.bkh(0xe6fe661);
                case MediaImageType.Tiff:
                    return am.bkh(0xe6fe67c);
                case MediaImageType.Wmp:
                    return am.bkh(0xe710125);
                default:
                    return am.bkh(0xe6fe684);
            }
        }

        public String GetContentType(in EncodeParam param)
        {
            switch (GetImageType(param))
            {
                case MediaImageType.Png:
                    return am.bkh(0xe6fe601);
                case MediaImageType.Jpeg:
                    return am.bkh(0xe6fe631);
                case MediaImageType.Tiff:
                    return am.bkh(0xe6fe655);
                case MediaImageType.Wmp:
                    return am.bkh(0xe6fe6e5);
                default:
                    return am.bkh(0xe6fe601);
            }
        }

        public RenderDrawing ToDrawing()
        {
            return ToDrawingInternal();
        }

        /// <summary>
        /// Either names an image type, with no optional formats, or leaves ImageType null and lists
        /// the optional formats allowed.
        /// </summary>
        public struct EncodeParam
        {
            public ProxyObjects.ProxyOptions ProxyOptions;
            public MediaImageType? ImageType;
            public Int32 Quality;
            public OptionalImageFormats Formats;

            public EncodeParam(ProxyObjects.ProxyOptions options, MediaImageType imageType, Int32 quality)
            {
                ProxyOptions = options;
                ImageType = imageType;
                Quality = quality;
                Formats = OptionalImageFormats.None;
            }

            public EncodeParam(ProxyObjects.ProxyOptions options, Int32 quality, OptionalImageFormats formats)
            {
                ProxyOptions = options;
                ImageType = null;
                Quality = quality;
                Formats = formats;
            }
        }
    }

    /// <summary>
    /// ToDrawing here hides the base method with the clipped type; ToDrawingInternal sends base
    /// ToDrawing calls to it.
    /// </summary>
    internal abstract class RenderImageClipped<PathT> : RenderImage
    {
        protected RenderImageClipped(MediaImageInputFlags flags) : base(flags) { }

        public abstract RenderDrawingClipped<PathT> ToDrawing();
        protected override RenderDrawing ToDrawingInternal()
        {
            return ToDrawing();
        }
    }
    /// <summary>
    /// Compare and Subtract give the plain signed difference. CompareAdjacent wraps it back into
    /// sbyte, so −128 and 127 count as neighbours. Example: (sbyte)(−128 − 127) = (sbyte)(−255) =
    /// 1.
    /// </summary>
    internal sealed class SByteCyclicComparer : CyclicComparer<SByte>
    {
        public SByteCyclicComparer()
        {
        }

        public override Int32 Compare(SByte v0, SByte v1)
        {
            return v0 - v1;
        }
        public override Int32 CompareAdjacent(SByte v0, SByte v1)
        {
            return (SByte)(v0 - v1);
        }
        public override Int32 Subtract(SByte v0, SByte v1)
        {
            return v0 - v1;
        }
        /// <summary>
        /// Wraps on overflow: Add(127, 1) gives −128.
        /// </summary>
        public override SByte Add(SByte v, Int32 diff)
        {
            return (SByte)(v + diff);
        }
    }
}
