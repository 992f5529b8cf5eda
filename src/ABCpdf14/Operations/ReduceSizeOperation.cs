/*
 * Holds the settings for shrinking a PDF document and starts the work. Most properties are plain
 * stored values whose defaults are set on the fields. The constructor builds a PageContents for
 * the document with preflight on, color off and non-clipping path operators excluded. Compact
 * checks that each image compression choice is allowed for its image class, adds every page to the
 * PageContents when asked, and then hands this whole object to ReduceSizeInternal.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// An operation for reducing the size of a document.
	/// </summary>
	[Category("Component")]
	[Description("Operation to reduce the size of a document.")]
	public sealed class ReduceSizeOperation : Operation
	{
		// [read + write]

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private PageContents mPageContents;
		/// <summary>
		/// Unembedding defaults to on for simple, complex and corrupt fonts and to off for unusual
		/// fonts.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mUnembedSimpleFonts = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mUnembedComplexFonts = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mUnembedUnusualFonts;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mUnembedCorruptFonts = true;
		/// <summary>
		/// Image refactoring, image compression and stream compression default to on; recompression
		/// defaults to off.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mRefactorImages = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mCompressImages = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mCompressStreams = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mRecompressStreams;
		/// <summary>
		/// Color images default to 72 dpi, JPEG, quality 50.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private double mColorImageDpi = 72d;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private CompressionType mColorImageCompression = WebAlvetor.ABCpdf14.Objects.CompressionType.Jpeg;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int mColorImageQuality = 50;
		/// <summary>
		/// Gray images default to 150 dpi, JPEG, quality 50.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private double mGrayImageDpi = 150d;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private CompressionType mGrayImageCompression = WebAlvetor.ABCpdf14.Objects.CompressionType.Jpeg;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int mGrayImageQuality = 50;
		/// <summary>
		/// Monochrome images default to 150 dpi and CCITT, with a stored quality of 50.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private double mMonochromeImageDpi = 150d;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private CompressionType mMonochromeImageCompression = WebAlvetor.ABCpdf14.Objects.CompressionType.Ccitt;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private int mMonochromeImageQuality = 50;
		/// <summary>
		/// Defaults to 0.01 and, like every other value here, is stored without a range check.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private double mPalettizationTolerance = 0.01;
		/// <summary>
		/// Removal of unused images and of unused fonts both default to on.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mRemoveUnusedImages = true;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mRemoveUnusedFonts = true;
		/// <summary>
		/// Never initialised here, so Warnings is null until a caller assigns a list.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private List<string> mWarnings;

		[Category("Settings")]
		[Description("ReduceSizeOperation constructor.")]
		public ReduceSizeOperation( Doc doc )
		{
			// These three settings apply only to the instance built here, not to one assigned
			// later through the PageContents property.
			this.mPageContents = new PageContents( doc );
            this.mPageContents.ExcludeNonClippingPathOperators = true;
            this.mPageContents.IncludeColor = false;
            this.mPageContents.Preflight = true;
		}

		/// <summary>
		/// Assigning a new instance drops the constructor's configuration; a null value makes
		/// Compact(true) throw at AddPages.
		/// </summary>
		public PageContents PageContents
		{
			get {
				return mPageContents;
			}
			set {
				mPageContents = value;
			}
		}

		public bool UnembedSimpleFonts
		{
			get
			{
				return mUnembedSimpleFonts;
			}
			set
			{
				mUnembedSimpleFonts = value;
			}
		}

		public bool UnembedComplexFonts
		{
			get
			{
				return mUnembedComplexFonts;
			}
			set
			{
				mUnembedComplexFonts = value;
			}
		}

		public bool UnembedUnusualFonts
		{
			get
			{
				return mUnembedUnusualFonts;
			}
			set
			{
				mUnembedUnusualFonts = value;
			}
		}
        public bool UnembedCorruptFonts
		{
			get
			{
				return mUnembedCorruptFonts;
			}
			set
			{
				mUnembedCorruptFonts = value;
			}
		}
		public bool RefactorImages
		{
			get
			{
				return mRefactorImages;
			}
			set
			{
				mRefactorImages = value;
			}
		}
		public bool CompressImages
		{
			get
			{
				return mCompressImages;
			}
			set
			{
				mCompressImages = value;
			}
		}
		public bool CompressStreams
		{
			get
			{
				return mCompressStreams;
			}
			set
			{
				mCompressStreams = value;
			}
		}
		/// <summary>
		/// Setting to recompress streams.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal bool RecompressStreams {
			get {
				return mRecompressStreams;
			}
			set {
				this.mRecompressStreams = value;
			}
		}
		public bool RemoveUnusedImages
		{
			get
			{
				return mRemoveUnusedImages;
			}
			set
			{
				mRemoveUnusedImages = value;
			}
		}
		public bool RemoveUnusedFonts
		{
			get
			{
				return mRemoveUnusedFonts;
			}
			set
			{
				mRemoveUnusedFonts = value;
			}
		}
		/// <summary>
		/// No setter in this class checks its value, so for example a negative dpi or a quality
		/// above 100 is stored unchanged.
		/// </summary>
		public double ColorImageDpi
		{
			get
			{
				return mColorImageDpi;
			}
			set
			{
				mColorImageDpi = value;
			}
		}
        /// <summary>
        /// Any CompressionType can be assigned here; an unsupported one is rejected only when
        /// Compact runs.
        /// </summary>
        public CompressionType ColorImageCompression
		{
			get
			{
				return mColorImageCompression;
			}
			set
			{
				mColorImageCompression = value;
			}
		}
		public int ColorImageQuality
		{
			get
			{
				return mColorImageQuality;
			}
			set
			{
				mColorImageQuality = value;
			}
		}
		public double GrayImageDpi
		{
			get
			{
				return mGrayImageDpi;
			}
			set
			{
				mGrayImageDpi = value;
			}
		}
        public CompressionType GrayImageCompression
		{
			get
			{
				return mGrayImageCompression;
			}
			set
			{
				mGrayImageCompression = value;
			}
		}
		public int GrayImageQuality
		{
			get
			{
				return mGrayImageQuality;
			}
			set
			{
				mGrayImageQuality = value;
			}
		}
		public double MonochromeImageDpi
		{
			get
			{
				return mMonochromeImageDpi;
			}
			set
			{
				mMonochromeImageDpi = value;
			}
		}
        public CompressionType MonochromeImageCompression
		{
			get
			{
				return mMonochromeImageCompression;
			}
			set
			{
				mMonochromeImageCompression = value;
			}
		}
		public int MonochromeImageQuality
		{
			get
			{
				return mMonochromeImageQuality;
			}
			set
			{
				mMonochromeImageQuality = value;
			}
		}
		public double PalettizationTolerance
		{
			get
			{
				return mPalettizationTolerance;
			}
			set
			{
				mPalettizationTolerance = value;
			}
		}
		/// <summary>
		/// Holds whatever list the caller supplies; this class never creates one.
		/// </summary>
		public List<string> Warnings {
			get {
				return mWarnings;
			}
			set {
                mWarnings = value;
			}
		}

		// [method]

		public void Compact( bool wholeDocument )
		{
			// Color and gray images accept JPEG and JPX but not the bilevel CCITT or JBIG2 codecs.
			switch( ColorImageCompression ) {
				case CompressionType.None:
				case CompressionType.Flate:
				case CompressionType.Jpeg:
				case CompressionType.Jpx:
				case CompressionType.AsciiHex:
				case CompressionType.Ascii85:
				case CompressionType.RunLength:
					// all ok
					break;
				// The checks run before any page is added, so a rejected setting leaves
				// PageContents unchanged.
				default:
					// invalid
					throw PDFException.Create( am.bkh( -420750304 ) );
			}
			switch( GrayImageCompression ) {
				case CompressionType.None:
				case CompressionType.Flate:
				case CompressionType.Jpeg:
				case CompressionType.Jpx:
				case CompressionType.AsciiHex:
				case CompressionType.Ascii85:
				case CompressionType.RunLength:
					// all ok
					break;
				default:
					// invalid
					throw PDFException.Create( am.bkh( -420750219 ) );
			}
			// Monochrome images accept CCITT and JBIG2 but not JPEG or JPX; for example, Jpeg here
			// throws a PDFException.
			switch( MonochromeImageCompression ) {
				case CompressionType.None:
				case CompressionType.Flate:
				case CompressionType.Ccitt:
				case CompressionType.AsciiHex:
				case CompressionType.Ascii85:
				case CompressionType.RunLength:
				case CompressionType.Jbig2:
					// all ok
					break;
				default:
					// invalid
					throw PDFException.Create( am.bkh( -420749902 ) );
			}
			if( wholeDocument )
			{
				this.PageContents.AddPages();
			}
			// The settings reach the implementation only as this object reference, so every
			// property must be set before Compact is called.
			ReduceSizeInternal reduceSizeImp = new ReduceSizeInternal( this );
			reduceSizeImp.Compact();
		}
	}
}
