/*
 * Turns a file path, byte array or stream into pages of a Doc, or into an XImage, by routing each
 * read to one module. The module comes from ReadModule, or, when that is Default, from
 * TryGetReadModule, which checks leading signature bytes, then the extension, then a trial image
 * load, then a longer sample. Doc reads go through ReadHelper into ReadPath, ReadData or
 * ReadStream, and leave mReadModule untouched. The NewImageFrom* methods store the resolved module
 * back into mReadModule, because AddImageObject, IsUnmanaged and ClearCache later switch on it.
 * Modules that need a real file get byte and stream sources through TempFile, and mLog is reset at
 * the start of every read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12
{
	/// <summary>
	/// <para>Contains settings for controlling the 
	/// <see cref="M:WebAlvetor.ABCpdf12.Doc.Read(System.String)">Read</see>, 
	/// <see cref="M:WebAlvetor.ABCpdf12.XImage.SetFile(System.String,WebAlvetor.ABCpdf12.XReadOptions)">XImage.SetFile</see> and 
	/// <see cref="M:WebAlvetor.ABCpdf12.XImageList.AddImageFile(System.String,WebAlvetor.ABCpdf12.XReadOptions)">XImageList.AddImageFile</see> methods.</para>
	/// </summary>
	[Category("Settings")]
	[Description("Settings for read operations.")]
	public sealed class XReadOptions : IDisposable, IEquatable<XReadOptions>
	{

		/// <summary>
		/// The module used for reading. When it is Default, Doc reads resolve it locally, but
		/// NewImageFrom* overwrites it with the resolved value.
		/// </summary>
		ReadModuleType            mReadModule;
		BookmarkType              mBookmarks;
		ContentItemType           mContentItem;
		string                    mPassword;
		string                    mFileExtension;
		bool                      mPreserveTransparency;
		/// <summary>
		/// Timeout in milliseconds; GetSwfOperation turns it into a TimeSpan by multiplying by
		/// TimeSpan.TicksPerMillisecond.
		/// </summary>
		int                       mTimeout;
		bool                      mEnableMSOfficeMacros;
		bool                      mMakeFieldNamesUnique;
		/// <summary>
		/// Optional caller-supplied import operation; it must match the module (SwfImportOperation
		/// or XpsImportOperation), and Dispose disposes it.
		/// </summary>
		Operation                 mOperation;
		/// <summary>
		/// For SWF reads, GetSwfOperation uses this as the first page id, raised to at least 1.
		/// </summary>
		long                      mFrame;
		bool                      mAddForms;
		bool                      mAddLinks;
		ListDictionary            mOpenOfficeParameters;
		Dictionary<string,string> mMSOfficeParameters;
		/// <summary>
		/// Only compared, hashed and copied in Equals, GetHashCode and Clone.
		/// </summary>
		ListDictionary            mConversionParameters;
		/// <summary>
		/// Page size passed to the SVG reader and used as the RTF conversion page size.
		/// </summary>
		XRect                     mDefaultRect;
		bool                      mShrinkToFit;
		string                    mDefaultFont;
		/// <summary>
		/// Cleared at the start of each read and filled from the "Log" info of the last imported
		/// object; an empty string is stored as null.
		/// </summary>
		string                    mLog;
		/// <summary>
		/// Backing field shared by both ExtraChecks and Repair, so setting either one changes both.
		/// </summary>
		bool                      mExtraChecks;
		int                       mSkipRevisions;
		bool                      mOpenPortfolios;
		double                    mDotsPerInch;
		/// <summary>
		/// When true, ReadImage loads the image but adds no pages, and ReadHelper passes the flag
		/// on to XReadResult.DisposeImage.
		/// </summary>
		bool                      mImageDelayLoad;
		ErrorHandlingType         mErrorHandling;

		/// <summary>
		/// <para>XReadOptions constructor.</para>
		/// </summary>
		[Category("Settings")]
		[Description("XReadOptions constructor.")]
		public XReadOptions()
		{
			mReadModule           = ReadModuleType.Default;
			// 60000 milliseconds, so external components get 60 seconds by default.
			mTimeout              = 60000;
			mMakeFieldNamesUnique = true;
			// OpenOffice parameters start from a populated default set, while the MS Office
			// parameters start empty.
			mOpenOfficeParameters = OfficeConversionParameters.NewDefaultParameters();
			mMSOfficeParameters   = new Dictionary<string,string>();
			// 612 x 792 points is 8.5 x 11 inches at 72 points per inch.
			mDefaultRect          = new XRect( "0 0 612 792" );
			mShrinkToFit          = true;
			mDefaultFont          = "Helvetica";
			mOpenPortfolios       = true;
			// Default resolution handed to the SVG reader.
			mDotsPerInch          = 96;
			mErrorHandling        = ErrorHandlingType.OutputUntilError;
		}

		/// <summary>
		/// <para>Dispose of the XReadOptions.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XReadOptions.")]
		public void Dispose()
		{
			// Disposes the operation even when the caller supplied it, so the options own any
			// Operation assigned to them; afterwards Operation returns null.
			if (mOperation != null)
			{
				mOperation.Dispose();
				mOperation = null;
			}
		}

		/// <summary>
		/// <para>Gets or sets The module to use.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The module to use.")]
		public ReadModuleType ReadModule
		{
			get { return mReadModule; }
			set { mReadModule = value; }
		}

		/// <summary>
		/// <para>Gets or sets Bookmark creation strategy.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Bookmark creation strategy.")]
		public BookmarkType Bookmarks
		{
			get { return mBookmarks; }
			set { mBookmarks = value; }
		}

		/// <summary>
		/// <para>Gets or sets Content items to process.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Content items to process.")]
		public ContentItemType ContentItem
		{
			get { return mContentItem; }
			set { mContentItem = value; }
		}

		/// <summary>
		/// <para>Gets or sets The error-handling option.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling
		{
			get { return mErrorHandling; }
			set { mErrorHandling = value; }
		}

		/// <summary>
		/// <para>Gets or sets The password needed to read the source.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The password needed to read the source.")]
		public string Password
		{
			get { return mPassword; }
			set { mPassword = value; }
		}

		/// <summary>
		/// <para>Gets or sets The file extension when the source is specified not with a path or a file name.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension
		{
			get { return mFileExtension; }
			set { mFileExtension = value; }
		}

		/// <summary>
		/// <para>Gets or sets The import warning and information log.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The import warning and information log.")]
		public string Log
		{
			get { return mLog; }
			// Only internal code writes the log; callers read it after a read or an AddImageObject
			// call.
			internal set { mLog = value; }
		}

		/// <summary>
		/// <para>Gets or sets Indicates whether the transparency of raster images should be preserved.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency
		{
			get { return mPreserveTransparency; }
			set { mPreserveTransparency = value; }
		}

		/// <summary>
		/// <para>Gets or sets The timeout for external components.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The timeout for external components.")]
		public int Timeout
		{
			// Milliseconds. ReadImageFromFileAny and ReadImageFromFileOpenOffice reject zero or
			// negative values.
			get { return mTimeout; }
			set { mTimeout = value; }
		}

		/// <summary>
		/// <para>Gets or sets Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return mEnableMSOfficeMacros; }
			set { mEnableMSOfficeMacros = value; }
		}

		/// <summary>
		/// <para>Gets or sets Whether the values of form elements with the same name are distinct.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Whether the values of form elements with the same name are distinct.")]
		public bool MakeFieldNamesUnique
		{
			get { return mMakeFieldNamesUnique; }
			set { mMakeFieldNamesUnique = value; }
		}

		/// <summary>
		/// <para>Gets or sets The Operation to use.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The Operation to use.")]
		public Operation Operation
		{
			// The type must match the module that ends up being used, or the SWF and XPS paths
			// throw PDFException.
			get { return mOperation; }
			set { mOperation = value; }
		}

		/// <summary>
		/// <para>Gets or sets The frame to be read from a multiple frame image such as a movie.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame
		{
			// For SWF imports this is the starting page id. For the MS Office module it is passed
			// through MSOfficeReadOptions.Frame.
			get { return mFrame; }
			set { mFrame = value; }
		}

		/// <summary>
		/// <para>Gets or sets Whether form fields should be live.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Whether form fields should be live.")]
		public bool AddForms
		{
			get { return mAddForms; }
			set { mAddForms = value; }
		}

		/// <summary>
		/// <para>Gets or sets Whether links should be live.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Whether links should be live.")]
		public bool AddLinks
		{
			get { return mAddLinks; }
			set { mAddLinks = value; }
		}

		/// <summary>
		/// <para>Gets or sets OpenOffice.org PDF conversion control parameters.</para>
		/// </summary>
		[Category("Settings")]
		[Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters
		{
			get { return mOpenOfficeParameters; }
			set { mOpenOfficeParameters = value; }
		}

		/// <summary>
		/// <para>Gets or sets MS Office PDF conversion control parameters.</para>
		/// </summary>
		[Category("Settings")]
		[Description("MS Office PDF conversion control parameters.")]
		public Dictionary<string,string> MSOfficeParameters
		{
			get { return mMSOfficeParameters; }
			set { mMSOfficeParameters = value; }
		}

		/// <summary>
		/// <para>Gets or sets The default document size for documents that do not specify a size.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect
		{
			get { return mDefaultRect; }
			set { mDefaultRect = value; }
		}

		/// <summary>
		/// <para>Gets or sets Whether to try and determine the document size based on the size of the content.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Whether to try and determine the document size based on the size of the content.")]
		public bool ShrinkToFit
		{
			get { return mShrinkToFit; }
			set { mShrinkToFit = value; }
		}

		/// <summary>
		/// <para>Gets or sets The font to use for text that does not specify a font.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The font to use for text that does not specify a font.")]
		public string DefaultFont
		{
			get { return mDefaultFont; }
			set { mDefaultFont = value; }
		}

		[Obsolete( "Use 'Repair' instead." )]
		/// <summary>
		/// <para>Gets or sets Perform extra checks when reading, for importing non-compliant PDF documents.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
        public bool ExtraChecks
        {
			get { return mExtraChecks; }
			set { mExtraChecks = value; }
        }

		/// <summary>
		/// <para>Gets or sets As far as possible, silently repair corrupt PDF documents during the read process.</para>
		/// </summary>
		[Category("Settings")]
		[Description("As far as possible, silently repair corrupt PDF documents during the read process.")]
        public bool Repair
        {
			// Same field as ExtraChecks; the two properties are aliases.
			get { return mExtraChecks; }
			set { mExtraChecks = value; }
        }

		/// <summary>
		/// <para>Gets or sets Skip back a number of revisions when reading an incrementally saved PDF document.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
        public int SkipRevisions
        {
			get { return mSkipRevisions; }
			set { mSkipRevisions = value; }
        }

		/// <summary>
		/// <para>Gets or sets Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
		public bool OpenPortfolios
		{
			get { return mOpenPortfolios; }
			set { mOpenPortfolios = value; }
		}

		/// <summary>
		/// <para>Gets or sets The default resolution to use for the import.</para>
		/// </summary>
		[Category("Settings")]
		[Description("The default resolution to use for the import.")]
		public double DotsPerInch
		{
			get { return mDotsPerInch; }
			set { mDotsPerInch = value; }
		}

		/// <summary>
		/// Internal switch that lets a caller load an image into XReadResult without ReadImage
		/// creating pages from it.
		/// </summary>
		internal bool ImageDelayLoad
		{
			get { return mImageDelayLoad; }
			set { mImageDelayLoad = value; }
		}

		/// <summary>
		/// <para>Clear cached data and terminate worker threads and worker processes for a read module.</para>
		/// </summary>
		[Category("Operation")]
		[Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
		public bool ClearCache()
		{
			// Acts only when mReadModule is MSOffice. With Default this returns false unless a
			// NewImageFrom* call has already stored the resolved module.
			if (mReadModule == ReadModuleType.MSOffice)
			{
				MSOfficeApplicationPool.Instance.CleanUp();
				MSOfficeUtils.ClearOfficeInfo();
				return true;
			}
			return false;
		}



		internal void Read( Doc doc, string path )
		{
			// Each convenience overload owns a fresh result at 96 x 96 resolution and disposes it
			// when the read ends.
			XReadResult result = new XReadResult( 96.0, 96.0 );
			using (result)
				Read( doc, path, result );
		}

		internal void Read( Doc doc, byte[] data )
		{
			XReadResult result = new XReadResult( 96.0, 96.0 );
			using (result)
				Read( doc, data, result );
		}

		internal void Read( Doc doc, Stream stream )
		{
			XReadResult result = new XReadResult( 96.0, 96.0 );
			using (result)
				Read( doc, stream, result );
		}

		/// <summary>
		/// The lambdas adapt the typed ReadPath, ReadData and ReadStream to the one generic
		/// ReadHelper signature.
		/// </summary>
		internal void Read( Doc doc, string path, XReadResult result )
		{
			ReadHelper( doc, path, result, ( d, v, r ) => ReadPath( d, v, r ) );
		}

		internal void Read( Doc doc, byte[] data, XReadResult result )
		{
			ReadHelper( doc, data, result, ( d, v, r ) => ReadData( d, v, r ) );
		}

		internal void Read( Doc doc, Stream stream, XReadResult result )
		{
			ReadHelper( doc, stream, result, ( d, v, r ) => ReadStream( d, v, r ) );
		}

		/// <summary>
		/// Shared wrapper for the three Doc read paths, so all of them share one clear-then-read
		/// order and one way of reporting errors.
		/// </summary>
		void ReadHelper<T>( Doc doc, T source, XReadResult result, Action<Doc, T, XReadResult> readFn )
		{
			try
			{
				// The Doc is cleared before reading, so a failed read leaves it empty rather than
				// partly replaced.
				doc.Clear();
				readFn( doc, source, result );
			}
			catch (PDFException) 
			{ 
				// A PDFException passes through unchanged; any other exception becomes a
				// PDFException through Transcode.
				throw; 
			}
			catch (Exception ex) 
			{ 
				throw PDFException.Transcode( ex, false ); 
			}
			finally
			{
				// Runs on success and on failure, so an image cached in the result during module
				// detection is released unless ImageDelayLoad asks to keep it.
				result.DisposeImage( ImageDelayLoad );
			}
		}

		void ReadPath( Doc doc, string path, XReadResult result )
		{
			// A local copy keeps the caller's ReadModule setting unchanged after a Default read
			// resolves it.
			ReadModuleType readModule = mReadModule;
			mLog = null;

			if (path == null)
				throw new ArgumentNullException( "path", LX.getLocalString("Exception_NullArgument") );

			// Stores the lowercased extension with its dot, e.g. "Report.PDF" gives ".pdf".
			// TryGetReadModule may replace it with the extension implied by the content.
			result.ActualFileExtension = Path.GetExtension( path ).ToLowerInvariant();

			// Reads 32 bytes when the module must be sniffed, otherwise only 1. Either way, a
			// missing or unreadable file fails here, before any module runs.
			byte[] shortdata = FileUtils.ReadPartialDataFromFile( path, (readModule == ReadModuleType.Default) ? 32 : 1 );
			// pathIsIncomplete=false means the full path is known; dataIsIncomplete=true lets
			// TryGetReadModule read a larger sample from the file later.
			if (readModule == ReadModuleType.Default)
				readModule = GetReadModule( path, shortdata, null, false, true, result );

			switch (readModule)
			{
				// The operation's own Doc is swapped for the target and restored in finally, so a
				// caller-supplied operation keeps its Doc even if Import throws.
				case ReadModuleType.SwfVector:
				{
					bool disposeOperation;
					SwfImportOperation operation = GetSwfOperation( null, true, out disposeOperation );
					Doc doc2 = operation.Doc;
					try
					{
						doc.Clear();
						operation.Doc = doc;
						operation.Import( path );
					}
					finally
					{
						operation.Doc = doc2;
						if (disposeOperation)
							operation.Dispose();
					}
					// Makes the drawing rect match the media box of the current page, if the
					// import produced one.
					AdjustPageSelection( doc );
					break;
				}
				case ReadModuleType.MSOffice:
					ReadMSOffice( doc, path );
					break;
				case ReadModuleType.WordGlue:
					ReadWordGlue( doc, path );
					break;
				case ReadModuleType.RichTextFormat:
					ReadRichTextFormat( doc, path );
					break;
				case ReadModuleType.Xps:
					ReadXps( doc, path, true );
					break;
				case ReadModuleType.XpsAny:
					ReadXpsAny( doc, path, true );
					break;
				case ReadModuleType.OpenOffice:
					ReadOpenOffice( doc, path );
					break;
				case ReadModuleType.Svg:
					ReadSvg( doc, path );
					break;
				case ReadModuleType.Pdf:
					// ReadPDFDoc reports failure through a message string rather than an
					// exception; a non-null message becomes a PDFException.
					string pdfMessage = doc.ReadPDFDoc( path, mPassword, false, this );
					if (pdfMessage != null)
						throw PDFException.Create( pdfMessage );
					// May replace the portfolio just read with its default embedded document.
					FlattenPDF( doc );
					break;
				case ReadModuleType.Eps:
					doc.ReadEPSDoc( path, null, null, this, result );
					break;

				// All raster-like modules go through ReadImage. It can reuse an image that the
				// detection step already loaded into result.Image.
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
				case ReadModuleType.WebP:
					ReadImage(doc, path, null, null, readModule, result);
					break;

				default:
					throw PDFException.Create( LX.getLocalString("Exception_Unsupported") );
			}
			// Set only after a successful read, so on an exception the result does not name a
			// module.
			result.ActualReadModule = readModule;
		}

		/// <summary>
		/// Builds an XImage for later placement instead of filling a Doc. The resolved module is
		/// remembered in mReadModule because AddImageObject dispatches on it.
		/// </summary>
		internal XImage NewImageFromFile(string path, XReadResult result)
		{
			ReadModuleType readModule = mReadModule;
			mLog = null;
			if (path == null)
				throw new ArgumentNullException("path", LX.getLocalString("Exception_NullArgument"));
			result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();
			byte[] data = FileUtils.ReadPartialDataFromFile(path, (readModule == ReadModuleType.Default) ? 32 : 1);
			if (readModule == ReadModuleType.Default)
				readModule = GetReadModule(path, data, null, false, true, result);
			// Unlike the Doc read paths, this overwrites ReadModule, so a later read with the same
			// options skips detection.
			mReadModule = readModule;
			switch (readModule)
			{
				case ReadModuleType.SwfVector:
				{
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw PDFException.Create(LX.getLocalString("Exception_MustSupplyImportOperation"));
					// The file is opened only to parse the SWF header. The image keeps the path,
					// and AddImageObject reopens the file for the real import.
					using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
					{
						XImage image = ReadImage(stream);
						image.mReadPath = path;
						return image;
					}
				}
				case ReadModuleType.Xps:
				{
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create( "The operation member of XReadOptions must be set to an XpsImportOperation." );
					return ReadImageFromFile(path);
				}
				case ReadModuleType.XpsAny:
				{
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create( "The operation member of XReadOptions must be set to an XpsImportOperation." );
					return ReadImageFromFileAny(path);
				}
				case ReadModuleType.MSOffice:
					return ReadImageFromFileMSOffice(path);
				case ReadModuleType.WordGlue:
					return ReadImageFromFileWordGlue(path);
				case ReadModuleType.RichTextFormat:
					// RTF is converted into a fresh Doc, which the image then keeps as its source
					// document.
					return ReadImageFromDoc( ReadRichTextFormat( new Doc(), path ) );
				case ReadModuleType.OpenOffice:
					return ReadImageFromFileOpenOffice(path);
				case ReadModuleType.Svg:
					return ReadImageFromFileSvg(path);
				case ReadModuleType.Pdf:
					return ReadImageFromFilePDF(path, false);

				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
				case ReadModuleType.WebP:
					// Default stays in this case list, though after GetReadModule it no longer
					// holds that value; native image loading handles the file.
					return ReadImageHelper<string>(path, (image, arg, options) => image.ReadNativeImage(arg));

				default:
					throw PDFException.Create(LX.getLocalString("Exception_Unsupported"));
			}
		}

		void ReadData( Doc doc, byte[] data, XReadResult result )
		{
			ReadModuleType readModule = mReadModule;
			mLog = null;

			if (data == null)
				throw new ArgumentNullException( "data", LX.getLocalString("Exception_NullArgument") );

			// With no path, the extension is whatever FileExtension holds, possibly null, until
			// sniffing sets one.
			result.ActualFileExtension = mFileExtension;

			// The array is the whole source, so it is marked complete (dataIsIncomplete=false) and
			// there is no path.
			if (readModule == ReadModuleType.Default)
				readModule = GetReadModule( null, data, null, true, false, result );

			switch (readModule)
			{
				case ReadModuleType.SwfVector:
				{
					// SWF bytes are wrapped in a read-only MemoryStream and sent through the
					// stream read path, which creates its own result.
					using (MemoryStream stream = new MemoryStream( data, false ))
						Read( doc, stream );
					break;
				}
				case ReadModuleType.MSOffice:
				{
					// The Office converters need a temporary file with a real extension, so
					// FileExtension is checked before the bytes are written out.
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with Microsoft Office");
					using (TempFile temp = TempFile.FromData(mFileExtension, data))
						ReadMSOffice(doc, temp.Path);
					break;
				}
				case ReadModuleType.WordGlue:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with WordGlue");
					using (TempFile temp = TempFile.FromData(mFileExtension, data))
						ReadWordGlue(doc, temp.Path);
					break;
				}
				case ReadModuleType.RichTextFormat:
					ReadRichTextFormat( doc, data );
					break;
				case ReadModuleType.Xps:
					ReadXps( doc, data, true );
					break;
				case ReadModuleType.XpsAny:
				{
					// XpsAny prints the file through its own application, so the temporary copy
					// must carry the right extension.
					if (mFileExtension == null)
						throw PDFException.Create( "For Read(), the FileExtension member of this object must be set when specifying a file name." );
					using (TempFile temp = TempFile.FromData( mFileExtension, data ))
						ReadXpsAny( doc, temp.Path, true );
					break;
				}
				case ReadModuleType.OpenOffice:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with OpenOffice.org");
					using (TempFile temp = TempFile.FromData(mFileExtension, data))
						ReadOpenOffice(doc, temp.Path);
					break;
				}
				case ReadModuleType.Svg:
				{
					// SVG falls back to ".svg" when no extension is given.
					using (TempFile temp = TempFile.FromData( mFileExtension ?? ".svg", data ))
						ReadSvg( doc, temp.Path );
					break;
				}
				case ReadModuleType.Pdf:
					// PDF bytes are read in memory, with no temporary file.
					string pdfMessage = doc.ReadPDFDoc( data, mPassword, this );
					if (pdfMessage != null)
						throw PDFException.Create( pdfMessage );
					FlattenPDF( doc );
					break;
				case ReadModuleType.Eps:
					doc.ReadEPSDoc( null, data, null, this, result );
					break;

				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
				case ReadModuleType.WebP:
					ReadImage(doc, null, data, null, readModule, result);
					break;

				default:
					throw PDFException.Create( LX.getLocalString("Exception_Unsupported") );
			}
			result.ActualReadModule = readModule;
		}

		/// <summary>
		/// Byte-array version of NewImageFromFile. Sources that AddImageObject must re-import are
		/// kept alive on the image, as a stream or a detached temporary file.
		/// </summary>
		internal XImage NewImageFromData(byte[] data, XReadResult result)
		{
			ReadModuleType readModule = mReadModule;
			mLog = null;
			if (data == null)
				throw new ArgumentNullException("data", LX.getLocalString("Exception_NullArgument"));
			result.ActualFileExtension = mFileExtension;
			if (readModule == ReadModuleType.Default)
				readModule = GetReadModule(null, data, null, true, false, result);
			mReadModule = readModule;
			switch (readModule)
			{
				case ReadModuleType.SwfVector:
				{
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw PDFException.Create(LX.getLocalString("Exception_MustSupplyImportOperation"));
					// No using block, because the image keeps this stream as mReadStream for the
					// later SWF import; it is disposed here only if reading the header fails.
					MemoryStream stream = new MemoryStream(data, false);
					XImage image;
					try
					{
						image = ReadImage(stream);
					}
					catch
					{
						stream.Dispose();
						throw;
					}
					image.mReadStream = stream;
					return image;
				}
				case ReadModuleType.Xps:
				{
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create( "The operation member of XReadOptions must be set to an XpsImportOperation." );
					using (TempFile temp = TempFile.FromData( ".xps", data ))
					{
						XImage image = ReadImageFromFile(temp.Path);
						// Detach keeps the temporary XPS file after this scope, and mOwnPath marks
						// the image as responsible for it.
						image.mReadPath = temp.Detach();
						image.mOwnPath = true;
						return image;
					}
				}
				case ReadModuleType.XpsAny:
				{
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create( "The operation member of XReadOptions must be set to an XpsImportOperation." );
					if (mFileExtension == null)
						throw PDFException.Create( "For Read(), the FileExtension member of this object must be set when specifying a file name." );
					using (TempFile temp = TempFile.FromData( mFileExtension, data ))
						return ReadImageFromFileAny( temp.Path );
				}
				case ReadModuleType.MSOffice:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with Microsoft Office");
					using (TempFile temp = TempFile.FromData(mFileExtension, data))
						return ReadImageFromFileMSOffice(temp.Path);
				}
				case ReadModuleType.WordGlue:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with WordGlue");
					using (TempFile temp = TempFile.FromData(mFileExtension, data))
						return ReadImageFromFileWordGlue(temp.Path);
				}
				case ReadModuleType.RichTextFormat:
					return ReadImageFromDoc( ReadRichTextFormat( new Doc(), data ) );
				case ReadModuleType.OpenOffice:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with OpenOffice.org");
					using (TempFile temp = TempFile.FromData(mFileExtension, data))
						return ReadImageFromFileOpenOffice(temp.Path);
				}
				case ReadModuleType.Svg:
				{
					using (TempFile temp = TempFile.FromData( mFileExtension ?? ".svg", data ))
						return ReadImageFromFileSvg( temp.Path );
				}
				case ReadModuleType.Pdf:
				{
					// The detached PDF file is handed over with temp=true, so the resulting Doc
					// takes ownership through SetTempFile.
					using (TempFile temp = TempFile.FromData( ".pdf", data ))
						return ReadImageFromFilePDF( temp.Detach(), true );
				}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
				case ReadModuleType.WebP:
					// SetData receives these options, so the image loads with the resolved module
					// and settings.
					return ReadImageHelper(data, (image, arg, options) => image.SetData(arg, options));

				default:
					throw PDFException.Create(LX.getLocalString("Exception_Unsupported"));
			}
		}

		void ReadStream( Doc doc, Stream stream, XReadResult result )
		{
			ReadModuleType readModule = mReadModule;
			mLog = null;

			if (stream == null)
				throw new ArgumentNullException( "stream", LX.getLocalString("Exception_NullArgument") );

			// Stream sources carry no name, so the extension comes only from FileExtension until
			// sniffing sets one.
			result.ActualFileExtension = mFileExtension;

			MemStream copy = null;
			byte[] shortdata = null;
			if (readModule == ReadModuleType.Default)
			{
				// Detection needs Position, Length and rewinding. A non-seekable source is
				// replaced by a MemStream copy, and the rest of the method reads from that copy.
				copy = FileUtils.CopyIfNotSeekable( stream );
				if (copy != null) 
					stream = copy;
				long pos0 = stream.Position;
				long shortlen = stream.Length - pos0;
				// Sample size is the bytes left, capped at 32 and never negative: 10 bytes left
				// gives 10, 1000 gives 32, and 0 or less gives 0.
				shortdata = new byte[(shortlen < 32) ? ((shortlen <= 0) ? 0 : (int)shortlen) : 32];
				stream.Read( shortdata, 0, shortdata.Length );
				// Rewinds to the starting point, so the chosen module reads the content from the
				// same place the sample came from.
				stream.Position = pos0;

				readModule = GetReadModule( null, shortdata, stream, true, true, result );
			}

			switch (readModule)
			{
				case ReadModuleType.SwfVector:
				{
					bool disposeOperation;
					SwfImportOperation operation = GetSwfOperation( null, true, out disposeOperation );
					Doc doc2 = operation.Doc;
					try
					{
						doc.Clear();
						operation.Doc = doc;
						// The importer gets a made-up file URI whose name carries the extension:
						// "swf" and ".swf" both become "dummy.swf" under the full path. It gets
						// null when FileExtension is empty.
						operation.Import( stream, string.IsNullOrEmpty( mFileExtension ) ? null : 
							new Uri(XPath.GetFullPath(((mFileExtension[0] == '.') ? "dummy" : "dummy.") + mFileExtension)).AbsoluteUri );
					}
					finally
					{
						operation.Doc = doc2;
						if (disposeOperation)
							operation.Dispose();
					}
					AdjustPageSelection( doc );
					break;
				}
				case ReadModuleType.MSOffice:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with Microsoft Office");
					using (TempFile temp = TempFile.FromStream(mFileExtension, stream))
						ReadMSOffice(doc, temp.Path);
					break;
				}
				case ReadModuleType.WordGlue:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with WordGlue");
					using (TempFile temp = TempFile.FromStream(mFileExtension, stream))
						ReadWordGlue(doc, temp.Path);
					break;
				}
				case ReadModuleType.RichTextFormat:
					ReadRichTextFormat( doc, stream );
					break;
				case ReadModuleType.Xps:
				{
					ReadXps( doc, stream, true );
					break;
				}
				case ReadModuleType.XpsAny:
				{
					if (mFileExtension == null)
						throw PDFException.Create( "For Read(), the FileExtension member of this object must be set when specifying a file name." );
					using (TempFile temp = TempFile.FromStream( mFileExtension, stream ))
						ReadXpsAny( doc, temp.Path, true );
					break;
				}
				case ReadModuleType.OpenOffice:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with OpenOffice.org");
					using (TempFile temp = TempFile.FromStream(mFileExtension, stream))
						ReadOpenOffice(doc, temp.Path);
					break;
				}
				case ReadModuleType.Svg:
				{
					using (TempFile temp = TempFile.FromStream( mFileExtension ?? ".svg", stream ))
						ReadSvg( doc, temp.Path );
					break;
				}
				case ReadModuleType.Pdf:
				{
					// plimit stays -1 until PdfMaxLen is fetched. For seekable streams, a source
					// longer than that limit is rejected before anything is copied.
					long plimit = -1;
					if (stream.CanSeek)
						if (stream.Length - stream.Position > (plimit = doc.mDoc.PdfMaxLen))
							throw PDFException.Create( "The PDF is too large to be read." );
					// Keeps doc reachable until this point, so it cannot be finalized while its
					// inner mDoc is in use.
					GC.KeepAlive( doc );
					bool dispose;
					MemStream pstream = stream as MemStream;
					// ReadPDFDoc takes a MemStream, so any other stream is first copied into a new
					// one, bounded by revLimit and plimit.
					if (pstream == null)
					{
						if (copy != null) copy.Dispose();
						try 
						{
							// The remaining length is known only for seekable streams; -1 stands
							// for unknown, and the initial capacity is clamped to at least 0.
							long revLimit = stream.CanSeek ? stream.Length - stream.Position : -1;
							copy = new MemStream( Math.Max( 0, revLimit ) );
							if (plimit < 0) plimit = doc.mDoc.PdfMaxLen;
							GC.KeepAlive( doc );
							FileUtils.StreamToStream( stream, copy, revLimit, plimit );
							copy.Position = 0;
						}
						catch (PDFException) 
						{ 
							throw; 
						}
						catch (Exception ex) 
						{ 
							throw PDFException.Transcode( ex, false ); 
						}
						pstream = copy;
						dispose = true;
					}
					else
						dispose = (pstream == copy);
					string pdfMessage = doc.ReadPDFDoc( pstream, dispose, mPassword, this );
					if (pdfMessage != null)
						throw PDFException.Create( pdfMessage );
					FlattenPDF( doc );
					break;
				}
				case ReadModuleType.Eps:
					doc.ReadEPSDoc( null, null, stream, this, result );
					break;

				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
				case ReadModuleType.WebP:
					ReadImage(doc, null, null, stream, readModule, result);
					break;

				default:
					throw PDFException.Create( LX.getLocalString("Exception_Unsupported") );
			}
			result.ActualReadModule = readModule;
		}

		/// <summary>
		/// Stream version of NewImageFromFile; detection follows the same steps as ReadStream, and
		/// the resolved module is saved to mReadModule.
		/// </summary>
		internal XImage NewImageFromStream(Stream stream, XReadResult result)
		{
			ReadModuleType readModule = mReadModule;
			mLog = null;
			if (stream == null)
				throw new ArgumentNullException("stream", LX.getLocalString("Exception_NullArgument"));
			result.ActualFileExtension = mFileExtension;
			MemStream copy = null;
			byte[] shortdata = null;
			if (readModule == ReadModuleType.Default)
			{
				copy = FileUtils.CopyIfNotSeekable(stream);
				if (copy != null)
					stream = copy;
				long pos0 = stream.Position;
				long shortlen = stream.Length - pos0;
				shortdata = new byte[(shortlen < 32) ? ((shortlen <= 0) ? 0 : (int)shortlen) : 32];
				stream.Read(shortdata, 0, shortdata.Length);
				stream.Position = pos0;
				readModule = GetReadModule(null, shortdata, stream, true, true, result);
			}
			mReadModule = readModule;
			switch (readModule)
			{
				case ReadModuleType.SwfVector:
				{
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw PDFException.Create(LX.getLocalString("Exception_MustSupplyImportOperation"));
					// The image keeps the stream, the caller's or the seekable copy, so
					// AddImageObject can import from it later; it must stay open until then.
					XImage image = ReadImage(stream);
					image.mReadStream = stream;
					return image;
				}
				case ReadModuleType.Xps:
				{
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create( "The operation member of XReadOptions must be set to an XpsImportOperation." );
					// The stream is saved as a temporary .xps file that the image then owns,
					// because XPS placement re-imports from a path.
					using (TempFile t = TempFile.FromStream( ".xps", stream ))
					{
						XImage image = ReadImageFromFile(t.Path);
						image.mReadPath = t.Detach();
						image.mOwnPath = true;
						return image;
					}
				}
				case ReadModuleType.XpsAny:
				{
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create( "The operation member of XReadOptions must be set to an XpsImportOperation." );
					if (mFileExtension == null)
						throw PDFException.Create( "For Read(), the FileExtension member of this object must be set when specifying a file name." );
					using (TempFile t = TempFile.FromStream( mFileExtension, stream ))
						return ReadImageFromFileAny( t.Path );
				}
				case ReadModuleType.MSOffice:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with Microsoft Office");
					using (TempFile t = TempFile.FromStream(mFileExtension, stream))
						return ReadImageFromFileMSOffice(t.Path);
				}
				case ReadModuleType.WordGlue:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with WordGlue");
					using (TempFile t = TempFile.FromStream(mFileExtension, stream))
						return ReadImageFromFileWordGlue(t.Path);
				}
				case ReadModuleType.RichTextFormat:
					return ReadImageFromDoc( ReadRichTextFormat( new Doc(), stream ) );
				case ReadModuleType.OpenOffice:
				{
					FileUtils.EnsureGoodFileExtension(mFileExtension, "Converting with OpenOffice.org");
					using (TempFile t = TempFile.FromStream(mFileExtension, stream))
						return ReadImageFromFileOpenOffice(t.Path);
				}
				case ReadModuleType.Svg:
				{
					using (TempFile t = TempFile.FromStream( mFileExtension ?? ".svg", stream ))
						return ReadImageFromFileSvg( t.Path );
				}
				case ReadModuleType.Pdf:
				{
					using (TempFile t = TempFile.FromStream( ".pdf", stream ))
						return ReadImageFromFilePDF( t.Detach(), true );
				}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
				case ReadModuleType.WebP:
					return ReadImageHelper(stream, (image, arg, options) => image.SetStream(arg, options));

				default:
					throw PDFException.Create(LX.getLocalString("Exception_Unsupported"));
			}
		}

		/// <summary>
		/// Creates the image, lets setFn load the source using these options, then links the
		/// options so later placement sees the same module.
		/// </summary>
		XImage ReadImageHelper<T>( T source, Action<XImage, T, XReadOptions> setFn )
		{
			var image = new XImage();
			setFn( image, source, this );
			image.mReadOptions = this;
			return image;
		}


		/// <summary>
		/// With OpenPortfolios on, a PDF portfolio is replaced by one of its embedded documents.
		/// The named default document wins; otherwise the first by key order is used.
		/// </summary>
		void FlattenPDF( Doc doc )
		{
			if (mOpenPortfolios == false)
				return;

			// An empty or missing PortfolioDefaultDocument entry means the PDF is read as an
			// ordinary document.
			string defaultDocument = doc.GetInfo( doc.Root, "PortfolioDefaultDocument" );
			if (String.IsNullOrEmpty( defaultDocument ))
				return;

			IDictionary<string,FileSpecification> files = doc.ObjectSoup.Catalog.GetEmbeddedFiles();

			FileSpecification file = null;
			if (!files.TryGetValue( defaultDocument, out file ))
			{
				// Fallback when the named file is missing: keys are sorted with string.CompareTo
				// and the first is taken, e.g. "b.pdf" and "a.pdf" give "a.pdf".
				List<KeyValuePair<string,FileSpecification>> portfolios = new List<KeyValuePair<string,FileSpecification>>( files );
				portfolios.Sort( (a, b) => a.Key.CompareTo( b.Key ) );
				if (portfolios.Count == 0)
				{
					// A portfolio with no embedded files becomes a Doc with one blank page.
					doc.Clear();
					doc.Page = doc.AddPage();
					return;
				}
				file = portfolios[0].Value;
			}

			if (!file.EmbeddedFile.Decompress())
				throw PDFException.Create( "Unable to decompress the embedded document." );

			try
			{
				// The embedded bytes are read back into the same Doc with these same options, so a
				// portfolio nested inside is flattened in the same way.
				doc.Read( file.EmbeddedFile.GetData(), this );
			}
			catch (Exception ex)
			{
				throw PDFException.Create( "Unable to read the default document of the portfolio.", ex );
			}
		}

		/// <summary>
		/// True for Default and the seven native image and EPS modules, the same set that
		/// AddImageObject passes to doc.AddImageObj.
		/// </summary>
		internal bool IsUnmanaged
		{
			get
			{
				return mReadModule == ReadModuleType.Eps || mReadModule == ReadModuleType.Default || mReadModule == ReadModuleType.BasicImage || 
					mReadModule == ReadModuleType.Tiff || mReadModule == ReadModuleType.Photoshop || mReadModule == ReadModuleType.Jpeg2000 || 
					mReadModule == ReadModuleType.EmfVector || mReadModule == ReadModuleType.WebP;
			}
		}

		/// <summary>
		/// Places an image made by NewImageFrom* into doc and returns the new object id.
		/// mReadModule must still hold the module stored by that call.
		/// </summary>
		internal int AddImageObject(Doc doc, XImage image, bool transparent, bool noCompress, bool formXObjectOnly)
		{
			int id = 0;
			switch (mReadModule)
			{
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
				case ReadModuleType.WebP:
					id = doc.AddImageObj( image, transparent, noCompress, formXObjectOnly );
					break;
				case ReadModuleType.SwfVector:
				{
					// One-element array so the SWF ProcessedObject handler can pass the created
					// object id back out.
					int[] id2 = new int[1];
					bool dispose;
					SwfImportOperation operation = GetSwfOperation( id2, false, out dispose );
					Doc doc2 = operation.Doc;
					try
					{
						operation.Doc = doc;
						// Images made from a file keep mReadPath; images made from data or a
						// stream keep mReadStream, which the SWF importer reads again.
						if (image.mReadPath != null)
							operation.Import( image.mReadPath );
						else
							operation.Import( image.mReadStream, string.IsNullOrEmpty(this.mFileExtension) ? null : 
								new Uri(XPath.GetFullPath(((mFileExtension[0] == '.') ? "dummy" : "dummy.") + mFileExtension)).AbsoluteUri );
					}
					finally
					{
						operation.Doc = doc2;
						if (dispose)
							operation.Dispose();
					}
					id = id2[0];
					break;
				}
				case ReadModuleType.Xps:
				{
					// XPS sources are imported again from the image's path; passing the frame
					// makes GetXpsOperation attach the per-object delete handler.
					ReadXps( doc, image.mReadPath, false, image.Frame );
					break;
				}
				case ReadModuleType.XpsAny:
				{
					ReadXpsAny( doc, image.mReadPath, false, image.Frame );
					break;
				}
				case ReadModuleType.OpenOffice:
				case ReadModuleType.Pdf:
				case ReadModuleType.Svg:
				case ReadModuleType.MSOffice:
				case ReadModuleType.WordGlue:
				case ReadModuleType.RichTextFormat:
				{
					// Document-based modules depend on the Doc made when the image was read;
					// without it the image cannot be placed.
					if (image.mReadDoc == null)
						throw PDFException.Create( LX.getLocalString("Exception_AccessInvalid") );
					// An empty selection is passed as null, which leaves AddImageDoc without a
					// crop rectangle.
					XRect selection = image.Selection.HasArea ? image.Selection : null;
					id = doc.AddImageDoc( image.mReadDoc, image.Frame, selection );
					break;
				}
				default:
					throw PDFException.Create( LX.getLocalString("Exception_Unsupported") );
			}
			// The log of the placed object becomes this object's Log; an empty string becomes
			// null.
			mLog = doc.GetInfo( id, "Log" );
			if (mLog == string.Empty)
				mLog = null;
			return id;
		}

		/// <summary>
		/// Reads only the SWF header, for frame count, rate and frame size. The real import happens
		/// later in AddImageObject.
		/// </summary>
		XImage ReadImage(Stream readStream)
		{
			// A stream already used for sniffing or copying is rewound, so the header is parsed
			// from its first byte.
			if (readStream.Position != 0)
				readStream.Seek(0, SeekOrigin.Begin);
			SwfHeader header = new SwfHeader();
			using (SwfReader swfReader = new SwfReader(readStream, true))
			{
				int frameCount;
				string error = swfReader.ReadFullHeader(ref header, out frameCount);
				if (error != null)
					throw PDFException.Create(error);
			}
			return new XImage()
			{
				mReadOptions = this,
				mFrameCount = header.FrameCount,
				mFrameRate = header.FrameRate.Float,
				mWidth = header.FrameBounds.Width,
				mHeight= header.FrameBounds.Height,
				mHRes = 1920,
				mVRes = 1920
			};
		}

		/// <summary>
		/// Imports the XPS file into a throwaway Doc only to measure it; the Doc is disposed and
		/// the image keeps just the path.
		/// </summary>
		XImage ReadImageFromFile(string path)
		{
			XImage image = null;
			XpsImportOperation operation = null;
			Doc doc = null;
			try
			{
				operation = new XpsImportOperation();
				operation.AddAnnotations = mAddLinks ? XpsImportOperation.AnnotationFlags.PlaceholderAnnotations | XpsImportOperation.AnnotationFlags.ImageAnnotations : 0;
				// Runs once per processed object, so Frame ends equal to the number of objects.
				// Width and height come from the first object, at 72 dpi.
				operation.ProcessingObject += (sender, args) =>
				{
					if (image.Frame++ == 0)
					{
						image.mWidth = args.Source.W;
						image.mHeight = args.Source.H;
						image.mHRes = 72;
						image.mVRes = 72;
					}
				};
				doc = new Doc();
				// The image exists before Import starts, so the handler never sees null.
				image = new XImage();
				operation.Import( doc, path );
			}
			catch
			{
				// On failure the half-built image is disposed before the exception goes on.
				if (image != null) image.Dispose();
				throw;
			}
			finally
			{
				if (operation != null) operation.Dispose();
				if (doc != null) doc.Dispose();
			}
			image.mReadOptions = this;
			image.mReadPath = path;
			return image;
		}

		XImage ReadImageFromFileAny(string path)
		{
			// XPS and OXPS files are measured directly; any other file is first printed to a
			// temporary XPS file.
			if (Utilities.HasFileExtension(path, new string[] { ".xps", ".oxps" }))
				return ReadImageFromFile(path);
			if (mTimeout <= 0)
				throw PDFException.Create( "Timeout must be positive." );
			Doc doc = null;
			TempFile file = new TempFile( ".xps" );
			try
			{
				doc = new Doc();
				// Printing uses the timeout, password and macro setting from these options.
				// GC.KeepAlive keeps doc alive while its inner mDoc is in use.
				XUtils.PrintToXps( doc.mDoc, mTimeout, path, file.Path, "Printer failed while generating XPS document", mPassword, mEnableMSOfficeMacros );
				GC.KeepAlive( doc );
				XImage image = ReadImageFromFile( file.Path );
				// On success Detach hands the temporary XPS file to the image, so the finally
				// block's Dispose does not stand for the image's copy.
				image.mReadPath = file.Detach();
				image.mOwnPath = true;
				return image;
			}
			finally
			{
				file.Dispose();
				if (doc != null) doc.Dispose();
			}
		}

		XImage ReadImageFromFileOpenOffice( string path )
		{
			if (mTimeout <= 0)
				throw PDFException.Create( "Timeout must be positive." );
			Doc doc = new Doc();
			ReadOpenOffice( doc, path );
			return ReadImageFromDoc( doc );
		}

		XImage ReadImageFromFileSvg( string path )
		{
			Doc doc = new Doc();
			ReadSvg( doc, path );
			return ReadImageFromDoc( doc );
		}

		XImage ReadImageFromFileMSOffice( string path )
		{
			Doc doc = new Doc();
			ReadMSOffice( doc, path );
			return ReadImageFromDoc( doc );
		}

		XImage ReadImageFromFileWordGlue( string path )
		{
			Doc doc = new Doc();
			ReadWordGlue( doc, path );
			return ReadImageFromDoc( doc );
		}

		XImage ReadImageFromFilePDF( string path, bool temp )
		{
			Doc doc = null;
			try
			{
				doc = new Doc();
				// A separate options object with only module and password set keeps this object's
				// other settings, such as a stored image module, out of the nested read.
				XReadOptions options = new XReadOptions();
				try
				{
					options.ReadModule = ReadModuleType.Pdf;
					options.Password = mPassword;
					doc.Read( path, options );
				}
				finally
				{
					options.Dispose();
				}
			}
			catch
			{
				// If the read fails, a temporary file is deleted here, because no Doc has taken
				// ownership of it yet.
				if (temp && File.Exists( path ))
					File.Delete( path );
				if (doc != null) doc.Dispose();
				throw;
			}
			// The Doc takes over the temporary file, so it lives as long as the document that
			// reads from it.
			if (temp)
				doc.SetTempFile( path );
			XImage image = ReadImageFromDoc( doc );
			return image;
		}

		/// <summary>
		/// Describes a Doc as an image with one frame per page, sized from the current media box at
		/// 72 dpi. The selection starts as the whole page.
		/// </summary>
		XImage ReadImageFromDoc( Doc doc )
		{
			XImage image = new XImage();
			image.mFrameCount = doc.PageCount;
			DirectRect rect = doc.MediaBox.DirectRect;
			image.mWidth = rect.Width;
			image.mHeight = rect.Height;
			image.mHRes = 72;
			image.mVRes = 72;
			image.mReadDoc = doc;
			image.mReadOptions = this;
			image.Selection.SetRect( 0, 0, image.mWidth, image.mHeight );
			return image;
		}

		static void AdjustPageSelection(Doc doc)
		{
			// Page 0 means no current page, which happens when the import produced none, so the
			// rect is left alone.
			if (doc.Page == 0)
				return;
			doc.Rect.SetRect(doc.MediaBox);
		}

		/// <summary>
		/// Returns the caller's SwfImportOperation untouched (disposeOperation=false), or a new one
		/// with handlers attached that the caller must dispose.
		/// </summary>
		SwfImportOperation GetSwfOperation( int[] outId, bool setPageId, out bool disposeOperation )
		{
			long pageid = Math.Max( 1, mFrame );
			if (mOperation != null)
			{
				SwfImportOperation swfOperation = mOperation as SwfImportOperation;
				if (swfOperation == null)
					throw PDFException.Create( "The operation member of XReadOptions must be set to an SwfImportOperation." );
				disposeOperation = false;
				return swfOperation;
			}
			else
			{
				// 60000 ms times 10000 ticks per millisecond gives 600,000,000 ticks, which is 60
				// seconds.
				SwfImportOperation swfOperation = new SwfImportOperation()
				{
					Timeout = new TimeSpan(mTimeout * TimeSpan.TicksPerMillisecond)
				};
				swfOperation.ProcessingObject += (sender, e) =>
				{
					// Each object processed during a Doc read is tagged with the next page id.
					// AddImageObject passes setPageId=false and needs only the object id.
					if (setPageId)
						e.Graphics.Doc.SetInfo( (double)e.Graphics.Doc.Rendering.DotsPerInch, "ABCPageId", pageid++ );
				};
				swfOperation.ProcessedObject += (sender, e) =>
				{
					// Records the "ABCObject" id of the last processed object in outId[0], which
					// AddImageObject returns.
					if (outId != null)
						outId[0] = (int)e.Graphics.Raw.Doc.GetInfoInt( (double)e.Graphics.Raw.Doc.Rendering.DotsPerInch, "ABCObject" );
				};
				disposeOperation = true;
				return swfOperation;
			}
		}

		/// <summary>
		/// The XPS counterpart of GetSwfOperation. A caller-supplied operation gets none of the
		/// handlers, so it neither deletes per frame nor updates mLog.
		/// </summary>
		XpsImportOperation GetXpsOperation( int frame, out bool disposeOperation )
		{
			if (mOperation != null)
			{
				XpsImportOperation xpsOperation = mOperation as XpsImportOperation;
				if (xpsOperation == null)
					throw PDFException.Create( "The operation member of XReadOptions must be set to an XpsImportOperation." );
				disposeOperation = false;
				return xpsOperation;
			}
			else
			{
				XpsImportOperation xpsOperation = new XpsImportOperation()
				{
					AddAnnotations = mAddLinks ? XpsImportOperation.AnnotationFlags.PlaceholderAnnotations | XpsImportOperation.AnnotationFlags.ImageAnnotations : 0
				};
				xpsOperation.ProcessingObject += (sender, e) =>
				{
					// Only frame-specific imports from AddImageObject (frame above -1) trigger
					// Delete on each processing event; whole-document reads pass -1.
					if (frame > -1)
						e.Doc.Delete();
				};
				xpsOperation.ProcessedObject += (sender, e) =>
				{
					// Each processed object overwrites mLog, so the log of the last object is the
					// one kept.
					mLog = e.SubShow.GetInfo( e.Object, "Log" );
				};
				disposeOperation = true;
				return xpsOperation;
			}
		}


		void ReadXps( Doc doc, string path, bool clearDoc )
		{
			ReadXps( doc, path, clearDoc, -1 );
		}

		/// <summary>
		/// Stream and byte sources are saved as a temporary .xps file, because the importer reads
		/// from a path.
		/// </summary>
		void ReadXps( Doc doc, Stream stream, bool clearDoc )
		{
			using (TempFile temp = TempFile.FromStream( ".xps", stream ))
				ReadXps( doc, temp.Path, true );
		}

		void ReadXps( Doc doc, byte[] data, bool clearDoc )
		{
			using (TempFile temp = TempFile.FromData( ".xps", data ))
				ReadXps( doc, temp.Path, true );
		}

		void ReadXps( Doc doc, string path, bool clearDoc, int frame )
		{
			if (path == null)
				throw new ArgumentNullException( "path", LX.getLocalString("Exception_NullArgument") );

			bool dispose;
			XpsImportOperation operation = GetXpsOperation( frame, out dispose );
			try
			{
				if (clearDoc)
					doc.Clear();
				operation.Import( doc, path );
			}
			finally
			{
				if (dispose)
					operation.Dispose();
			}
			// Whole-document reads (frame -1) and frame 0 reset the current page to the first
			// page.
			if (frame < 1)
				doc.PageNumber = 1;
			AdjustPageSelection( doc );
		}

		void ReadXpsAny( Doc doc, string path, bool clearDoc )
		{
			ReadXpsAny( doc, path, clearDoc, -1 );
		}

		void ReadXpsAny( Doc doc, string path, bool clearDoc, int frame )
		{
			if (path == null)
				throw new ArgumentNullException( "path", LX.getLocalString("Exception_NullArgument") );

			bool dispose;
			XpsImportOperation operation = GetXpsOperation( frame, out dispose );
			// The operation's password is saved and restored in finally, so filling it from
			// mPassword never changes a caller-supplied operation.
			string savedPassword = operation.Password;
			try
			{
				if (clearDoc)
					doc.Clear();
				if (string.IsNullOrEmpty( operation.Password ))
					operation.Password = mPassword;
				// ImportAny converts non-XPS files through their own application, within mTimeout.
				operation.ImportAny( doc, path, mTimeout );
			}
			finally
			{
				operation.Password = savedPassword;
				if (dispose)
					operation.Dispose();
			}
			if (frame < 1)
				doc.PageNumber = 1;
			AdjustPageSelection( doc );
		}

		void ReadOpenOffice( Doc doc, string path )
		{
			if (path == null)
				throw new ArgumentNullException( "path", LX.getLocalString("Exception_NullArgument") );

			doc.ReadOfficeDoc( path, false, this );
		}

		/// <summary>
		/// Adapter that exposes these options to the MS Office importer. BaseOptions returns the
		/// XReadOptions itself, which DocForMSOffice.ReadPDFDoc casts back.
		/// </summary>
		sealed class MSOfficeReadOptions : MSOfficeDetails.IReadOptions
		{
			XReadOptions mOptions;

			public MSOfficeReadOptions(XReadOptions options)
			{
				mOptions = options;
			}

			public IDisposable BaseOptions
			{
				get { return mOptions; }
			}

			public ABCpdf14.BookmarkType Bookmarks
			{
				// The enum is cast by numeric value, so both BookmarkType enums must keep the same
				// numbering; the same holds for ContentItemType.
				get { return (ABCpdf14.BookmarkType)mOptions.Bookmarks; }
			}

			public ABCpdf14.ContentItemType ContentItem
			{
				get { return (ABCpdf14.ContentItemType)mOptions.ContentItem; }
			}

			public string Password
			{
				get { return mOptions.Password; }
			}

			public int Timeout
			{
				get { return mOptions.Timeout; }
			}

			public bool EnableMSOfficeMacros
			{
				get { return mOptions.EnableMSOfficeMacros; }
			}

			public bool MakeFieldNamesUnique
			{
				get { return mOptions.MakeFieldNamesUnique; }
			}

			public long Frame
			{
				get { return mOptions.Frame; }
			}

			public bool AddForms
			{
				get { return mOptions.AddForms; }
			}

			public Dictionary<string,string> Parameters
			{
				get { return mOptions.MSOfficeParameters; }
			}

			public bool UseCommandUris
			{
				// Always true for reads made through this adapter.
				get { return true; }
			}
		}

		/// <summary>
		/// Adapter that lets the MS Office importer drive a Doc by forwarding each member to the
		/// wrapped instance.
		/// </summary>
		internal sealed class DocForMSOffice : MSOfficeDetails.IDoc
		{
			Doc innerDoc;

			public DocForMSOffice(Doc doc)
			{
				innerDoc = doc;
			}

			public int Page
			{
				get { return innerDoc.Page; }
				set { innerDoc.Page = value; }
			}

			public int Root
			{
				get { return innerDoc.Root; }
			}

			public int PageNumber
			{
				get { return innerDoc.PageNumber; }
				set { innerDoc.PageNumber = value; }
			}

			public int PageCount
			{
				get { return innerDoc.PageCount; }
			}

			public NRect.D MediaBox
			{
				// Copies the media box rectangle into a new NRect.D rather than returning the
				// Doc's object.
				get { return new NRect.D(innerDoc.MediaBox.mRect); }
			}

			public void Delete(int id)
			{
				innerDoc.Delete(id);
			}

			public string ReadPDFDoc(string path, string password, bool isTempFile, MSOfficeDetails.IReadOptions options)
			{
				return innerDoc.ReadPDFDoc(path, password, isTempFile, (XReadOptions)options.BaseOptions);
			}

			public void ReadXPSDoc(string path, MSOfficeDetails.IReadOptions options)
			{
				innerDoc.ReadXPSDoc(path, false); // options ignored
			}

			public string GetInfo(int id, string type)
			{
				return innerDoc.GetInfo(id, type);
			}

			public int GetInfoInt(int id, string type)
			{
				return innerDoc.GetInfoInt(id, type);
			}

			public double GetInfoDouble(int id, string type)
			{
				return innerDoc.GetInfoDouble(id, type);
			}

			public void SetInfo(int id, string type, string info)
			{
				innerDoc.SetInfo(id, type, info);
			}

			public void SetInfo(int id, string type, int info)
			{
				innerDoc.SetInfo(id, type, info);
			}

			public void SetInfo(int id, string type, double info)
			{
				innerDoc.SetInfo(id, type, info);
			}

			public void SetInfo(int id, string type, DateTime info)
			{
				innerDoc.SetInfo(id, type, info);
			}

			public int AddFont(string font)
			{
				return innerDoc.AddFont(font);
			}

			public int EmbedFont(string font, ABCpdf14.LanguageType language, bool vertical, bool subset)
			{
				return innerDoc.EmbedFont(font, (LanguageType)language, vertical, subset);
			}

			public int AddObject(string obj)
			{
				return innerDoc.AddObject(obj);
			}

			public int AddNewBookmark()
			{
				// Creates a bookmark, adds it to the Doc's bookmark list and returns its ID for
				// the importer to fill in.
				Bookmark bookmark = Bookmark.Create();
				innerDoc.Bookmark.Add(bookmark);
				return bookmark.ID;
			}
		}

		void ReadMSOffice(Doc doc, string path)
		{
			MSOfficeDetails.Importer.Import(new DocForMSOffice(doc), path, new MSOfficeReadOptions(this));
		}

		Doc ReadRichTextFormat(Doc doc, string path)
		{
			// Converts RTF to XPS data at the page size of DefaultRect, then reads that XPS into
			// doc. The doc is returned so image callers can pass it to ReadImageFromDoc.
			ImportRtfTaskParameters parameters = new ImportRtfTaskParameters(mDefaultRect.DirectRect.GetSize());
			ReadXps(doc, ImportRtfTask.Run(parameters.SetSource(path), mTimeout).Data, true);
			return doc;
		}

		Doc ReadRichTextFormat(Doc doc, Stream stream)
		{
			ImportRtfTaskParameters parameters = new ImportRtfTaskParameters(mDefaultRect.DirectRect.GetSize());
			ReadXps(doc, ImportRtfTask.Run(parameters.SetSource(stream), mTimeout).Data, true);
			return doc;
		}

		Doc ReadRichTextFormat(Doc doc, byte[] data)
		{
			ImportRtfTaskParameters parameters = new ImportRtfTaskParameters(mDefaultRect.DirectRect.GetSize());
			ReadXps(doc, ImportRtfTask.Run(parameters.SetSource(data), mTimeout).Data, true);
			return doc;
		}

		void ReadWordGlue(Doc doc, string path)
		{
			if (path == null)
				throw new ArgumentNullException("path", LX.getLocalString("Exception_NullArgument"));

			// The Doc is cleared, then wrapped in a ReincarnatedDoc that WordGlue writes into; the
			// wrapper is disposed even if the read fails.
			doc.Clear();
			ReincarnatedDoc rdoc = new ReincarnatedDoc();
			try
			{
				rdoc.Reincarnate(doc.mDoc, null);
				WordGlueUtils.Read(rdoc, path);
			}
			finally
			{
				rdoc.Dispose();
			}
		}

		void ReadSvg( Doc doc, string path )
		{
			if (path == null)
				throw new ArgumentNullException( "path", LX.getLocalString("Exception_NullArgument") );
			// DefaultRect, ShrinkToFit, DefaultFont and DotsPerInch from these options are passed
			// on to the SVG reader.
			doc.ReadSVGDoc( path, false, mDefaultRect, mShrinkToFit, mDefaultFont, mDotsPerInch );
		}

		/// <summary>
		/// Used both to read into a Doc and, with doc null, as a detection probe from
		/// TryGetReadModule. Returns whether result.Image holds a loaded image.
		/// </summary>
		bool ReadImage(Doc doc, string path, byte[] data, Stream stream, ReadModuleType? readModule, XReadResult result)
		{
			XReadOptions lastOptions = null;
			readModule = null;
			// An image already cached in the result, for instance by the detection probe, is
			// reused rather than loaded a second time.
			if (result.Image == null)
			{
				bool populated = false;
				long pos = -1;
				try
				{
					result.Image = new XImage();
					if (readModule.HasValue)
						mReadModule = readModule.Value;
					if (path != null)
						result.Image.SetFile(path, lastOptions);
					else if (data != null)
						result.Image.SetData(data, lastOptions);
					else if (stream != null)
					{
						if (stream.CanSeek)
							pos = stream.Position;
						result.Image.SetStream(stream, lastOptions, true);
					}
					// Only an image with at least one frame counts as loaded; any other is
					// disposed in finally and result.Image goes back to null.
					if (result.Image.FrameCount > 0)
						populated = true;
				}
				catch
				{
					// A probe (doc null) swallows load errors so detection can go on; a real read
					// rethrows them.
					if (doc != null)
						throw;
				}
				finally
				{
					if (!populated && result.Image != null)
					{
						result.Image.Dispose();
						result.Image = null;
					}
				}
				// A failed probe rewinds a seekable stream to where it started, so the next
				// detection step reads the same bytes.
				if (!populated && doc == null && pos >= 0)
					stream.Position = pos;
			}
			if (doc != null && result.Image != null && !ImageDelayLoad)
			{
				doc.Clear();
				// Adds one page per frame, each sized to its frame: 960 px at a normalized 96 dpi
				// gives 960 x 72 / 96 = 720 points.
				for (int frame = 1, frames = result.Image.FrameCount; frame <= frames; ++frame)
				{
					result.Image.Frame = frame;
					double width = result.Image.Width * 72 / ImageUtils.NormalizeReadResolution(result.Image.HRes);
					double height = result.Image.Height * 72 / ImageUtils.NormalizeReadResolution(result.Image.VRes);
					doc.MediaBox.SetSides(0, 0, width, height);
					doc.Rect.String = doc.MediaBox.String;
					doc.Page = doc.AddPage();
					doc.AddImageObject(result.Image, mPreserveTransparency);
				}
				// Leaves the Doc on page 1 with the rect covering that page's media box.
				doc.PageNumber = 1;
				doc.Rect.String = doc.MediaBox.String;
			}
			return result.Image != null;
		}

		/// <summary>
		/// Like TryGetReadModule, but no match becomes a PDFException instead of null.
		/// </summary>
		internal ReadModuleType GetReadModule( string path, byte[] data, Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result )
		{
			ReadModuleType? readModule = TryGetReadModule( path, data, stream, pathIsIncomplete, dataIsIncomplete, result );
			if (!readModule.HasValue)
				throw PDFException.Create( "The read module is inaccessible." );
			return readModule.Value;
		}

		/// <summary>
		/// Detection order: signatures in the first bytes, then the extension, then a trial image
		/// load, then errors for known but unserved extensions, then signatures in a sample of up
		/// to 100000 bytes.
		/// </summary>
		internal ReadModuleType? TryGetReadModule( string path, byte[] data, Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result )
		{
			// When the extension belongs to an extra WIC decoder, the TIFF and WebP signatures are
			// ignored so that decoder can handle the file.
			bool isTiffExtension = IsExtensionForWic( path );

			// Signature checks need more than 4 bytes; shorter samples skip straight to the
			// extension checks.
			if (data != null && data.Length > 4)
			{
				if (XUtils.StartsWithPdf(data))
				{
					result.ActualFileExtension = ".pdf";
					return ReadModuleType.Pdf;
				}
				if (XUtils.StartsWithEps(data))
				{
					result.ActualFileExtension = ".eps";
					return ReadModuleType.Eps;
				}
				if (XUtils.StartsWithRtf( data ))
				{
					result.ActualFileExtension = ".rtf";
					return ReadModuleType.RichTextFormat;
				}
				if (XUtils.StartsWithJpeg(data))
				{
					result.ActualFileExtension = ".jpg";
					return ReadModuleType.BasicImage;
				}
				if (XUtils.StartsWithPsd(data))
				{
					result.ActualFileExtension = ".psd";
					return ReadModuleType.Photoshop;
				}
				if (XUtils.StartsWithTiff( data ) && !isTiffExtension)
				{
					result.ActualFileExtension = ".tiff";
					return ReadModuleType.Tiff;
				}
				if (XUtils.StartsWithWebP(data) && !isTiffExtension)
				{ 
					result.ActualFileExtension = ".webp";
					return ReadModuleType.WebP;
				}
				if (XUtils.StartsWithJpeg2000(data))
				{
					result.ActualFileExtension = ".jp2";
					return ReadModuleType.Jpeg2000;
				}
			}

			MSOfficeAppType appType = MSOfficeAppType.None;
			bool isMSOfficeExtension = false;
			bool isOpenOfficeExtension = false;
			bool isWordGlueExtension = false;

			// Uses the path's extension, or else FileExtension without a leading dot, both
			// lowercased: ".DOCX" gives "docx".
			string path_ext = path != null ?
				Utilities.FindFileExtension( path ).ToLowerInvariant() :
				!String.IsNullOrEmpty( mFileExtension ) ?
					(mFileExtension[0] == '.' ? mFileExtension.Substring( 1 ) : mFileExtension).ToLowerInvariant() :
					mFileExtension;

			if (!String.IsNullOrEmpty( path_ext ))
			{
				if (path_ext == "pdf" || path_ext == "ai" || path_ext == "epi")
					return ReadModuleType.Pdf;
				if (path_ext == "svg" || path_ext == "ax")
					return ReadModuleType.Svg;
				if (path_ext == "xps" || path_ext == "oxps")
					return ReadModuleType.Xps;
				if (path_ext == "swf")
					return ReadModuleType.SwfVector;
				if (path_ext == "epsf" || path_ext == "ep" || path_ext == "eps")
					return ReadModuleType.Eps;
				if (path_ext == "tif" || path_ext == "tiff")
					return ReadModuleType.Tiff;
				if (path_ext == "psd")
					return ReadModuleType.Photoshop;
				if (path_ext == "rtf" || path_ext == "richtext")
					return ReadModuleType.RichTextFormat;

				// An Office extension picks MSOffice only when the application is installed with
				// the fixed-format add-in. Without the add-in, OpenOffice and WordGlue are tried
				// before XpsAny.
				appType = MSOfficeUtils.ExtensionToApp( path_ext );
				if (appType != MSOfficeAppType.None)
				{
					isMSOfficeExtension = MSOfficeUtils.MSOfficeInstalled( appType );
					if (isMSOfficeExtension && MSOfficeUtils.HasFixedFormatAddIn( appType ))
						return ReadModuleType.MSOffice;
				}
				if (OpenOfficeUtils.IsOpenOfficeExtension( path_ext ))
				{
					isOpenOfficeExtension = true;
					if (OpenOfficeUtils.OpenOfficeInstalled)
						return ReadModuleType.OpenOffice;
				}
				if (WordGlueUtils.IsWordGlueExtension( path_ext ))
				{
					isWordGlueExtension = true;
					if (WordGlueUtils.WordGlueInstalled)
						return ReadModuleType.WordGlue;
				}
				if (appType != MSOfficeAppType.None && isMSOfficeExtension)
					return ReadModuleType.XpsAny;
				if (isTiffExtension)
					return ReadModuleType.BasicImage;
			}

			// The trial load runs when the path or data is complete, or a stream is present, and
			// it is given only the complete sources.
			if (!pathIsIncomplete || !dataIsIncomplete || stream != null)
			{
				if (ReadImage((Doc)null, pathIsIncomplete ? null : path, dataIsIncomplete ? null : data, stream, ReadModuleType.BasicImage, result))
					return ReadModuleType.BasicImage;
			}

			// From here on no module fits: a recognized extension turns into an error saying which
			// converter is missing.
			if (appType != MSOfficeAppType.None && isOpenOfficeExtension && isWordGlueExtension)
				throw PDFException.Create( "The file extension is ambiguous between the Microsoft Office format and the OpenOffice.org format.  Please set the ReadModule, FileExtension, or OpenOfficeParameters member of the XReadOptions to resolve this issue." );
			if (appType != MSOfficeAppType.None)
				throw PDFException.Create( "The file extension is recognized but Microsoft Office is not installed." );
			if (isOpenOfficeExtension)
				throw PDFException.Create( "The file extension is recognized but OpenOffice.org is not installed." );
			if (isWordGlueExtension)
				throw PDFException.Create( "The file extension is recognized but WordGlue is not installed." );

			// now check for incomplete data

			if (dataIsIncomplete)
				if (data == null || data.Length < 100000)
					try
					{
						// A file is sampled again at up to 100000 bytes. A seekable stream keeps
						// the bytes already read and reads only the rest.
						if (path != null)
							data = FileUtils.ReadPartialDataFromFile( path, 100000 );
						else if (stream != null && stream.CanSeek)
						{
							long pos0 = stream.Position;
							long len = stream.Length - pos0;
							int minimum = (len < 100000) ? ((len <= 0) ? 0 : (int)len) : 100000;
							int curSize = (data == null) ? 0 : data.Length;
							if (curSize < minimum)
							{
								try
								{
									// Example: with 32 bytes held and 5000 left, the stream skips
									// 32, reads 4968 more into a 5000-byte buffer, and its
									// position is restored in finally.
									if (curSize > 0)
										stream.Seek( curSize, SeekOrigin.Current );
									var buffer = new byte[minimum];
									if (curSize > 0)
										Array.Copy( data, 0, buffer, 0, curSize );
									stream.Read( buffer, curSize, minimum - curSize );
									data = buffer;
								}
								finally
								{
									stream.Position = pos0;
								}
							}
						}
					}
					catch {}

			// Checks the larger sample in a slightly different order, then looks for PDF and EPS
			// markers that do not start at the first byte.
			if (data != null && data.Length > 4)
			{
				if (XUtils.StartsWithPdf(data))
				{
					result.ActualFileExtension = ".pdf";
					return ReadModuleType.Pdf;
				}
				if (XUtils.StartsWithEps(data))
				{
					result.ActualFileExtension = ".eps";
					return ReadModuleType.Eps;
				}
				if (XUtils.StartsWithPsd(data))
				{
					result.ActualFileExtension = ".psd";
					return ReadModuleType.Photoshop;
				}
				if (XUtils.StartsWithTiff( data ) && !isTiffExtension)
				{
					result.ActualFileExtension = ".tiff";
					return ReadModuleType.Tiff;
				}
				if (XUtils.StartsWithJpeg2000(data))
				{
					result.ActualFileExtension = ".jp2";
					return ReadModuleType.Jpeg2000;
				}
				if (XUtils.StartsWithRtf( data ))
				{
					result.ActualFileExtension = ".rtf";
					return ReadModuleType.RichTextFormat;
				}
				if (XUtils.StartsWithJpeg(data))
				{
					result.ActualFileExtension = ".jpg";
					return ReadModuleType.BasicImage;
				}
				if (XUtils.ContainsPdf(data))
				{
					result.ActualFileExtension = ".pdf";
					return ReadModuleType.Pdf;
				}
				if (XUtils.ContainsEps(data))
				{
					result.ActualFileExtension = ".eps";
					return ReadModuleType.Eps;
				}
			}

			return null;
		}

		/// <summary>
		/// True when an installed WIC decoder other than the listed built-in decoders claims the
		/// path's extension; a null path gives false.
		/// </summary>
		static bool IsExtensionForWic(string path)
		{
			if (path == null)
				return false;
			// Path.GetExtension keeps the dot and the original case, and that exact string is
			// looked up in each decoder's Extensions.
			string lower = Path.GetExtension( path );
			foreach (XSettings.Codec decoder in XSettings.WicDecoders)
				if (!decoder.Name.StartsWith( "Windows Bitmap Decoder" ) &&
					!decoder.Name.StartsWith( "Windows Icon Decoder" ) &&
					!decoder.Name.StartsWith( "Windows Photo Decoder" ) &&
					!decoder.Name.StartsWith( "TGA Decoder" ) &&
					!decoder.Name.StartsWith( "GIF Decoder" ) &&
					!decoder.Name.StartsWith( "PNG Decoder" ) &&
					!decoder.Name.StartsWith( "JPEG Decoder" ) &&
					decoder.Extensions.Contains( lower ))
					return true;
			return false;
		}

		/// <summary>
		/// <para>Test whether the two XReadOptions are the same.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two XReadOptions are the same.")]
		public bool Equals( XReadOptions other )
		{
			// Equal when both refer to the same instance or the listed fields match. Dictionaries,
			// the rect and the operation go through object.Equals, which for these collection
			// types means the same instance.
			return
				(this == other ||
				 (other != null &&
				  mAddForms == other.mAddForms && mAddLinks == other.mAddLinks && mBookmarks == other.mBookmarks && mContentItem == other.mContentItem &&
				  mDefaultFont == other.mDefaultFont && object.Equals(mDefaultRect, other.mDefaultRect) && mFrame == other.mFrame &&
				  mEnableMSOfficeMacros == other.mEnableMSOfficeMacros && object.Equals(mConversionParameters, other.mConversionParameters) && mErrorHandling == other.mErrorHandling && mExtraChecks == other.mExtraChecks && mFileExtension == other.mFileExtension && mLog == other.mLog &&
				  mMakeFieldNamesUnique == other.MakeFieldNamesUnique && object.Equals(mOpenOfficeParameters, other.mOpenOfficeParameters) && object.Equals(mMSOfficeParameters, other.mMSOfficeParameters) && object.Equals(mOperation, other.mOperation) &&
				  mPassword == other.mPassword && mPreserveTransparency == other.mPreserveTransparency &&
				  mReadModule == other.mReadModule && mSkipRevisions == other.mSkipRevisions && mTimeout == other.mTimeout
				 )
				);
		}

		/// <summary>
		/// <para>Test whether the two read options are the same.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two read options are the same.")]
		public override bool Equals(object obj)
		{
			return Equals( obj as XReadOptions );
		}

		/// <summary>
		/// <para>A hash code for the XReadOption.</para>
		/// </summary>
		[Category("Settings")]
		[Description("A hash code for the XReadOption.")]
		public override int GetHashCode()
		{
			// Combines the same fields Equals compares, with null taken as 0, so equal options
			// hash alike; change this whenever Equals changes.
			int hash = 17;
			Utilities.CombineHash( ref hash, mAddForms.GetHashCode() );
			Utilities.CombineHash( ref hash, mAddLinks.GetHashCode() );
			Utilities.CombineHash( ref hash, mBookmarks.GetHashCode() );
			Utilities.CombineHash( ref hash, mContentItem.GetHashCode() );
			Utilities.CombineHash( ref hash, (mDefaultFont == null) ? 0 : mDefaultFont.GetHashCode() );
			Utilities.CombineHash( ref hash, (mDefaultRect == null) ? 0 : mDefaultRect.GetHashCode() );
			Utilities.CombineHash( ref hash, mFrame.GetHashCode() );
			Utilities.CombineHash( ref hash, mEnableMSOfficeMacros.GetHashCode() );
			Utilities.CombineHash( ref hash, (mConversionParameters == null) ? 0 : mConversionParameters.GetHashCode() );
			Utilities.CombineHash( ref hash, mErrorHandling.GetHashCode() );
			Utilities.CombineHash( ref hash, mExtraChecks.GetHashCode() );
			Utilities.CombineHash( ref hash, (mFileExtension == null) ? 0 : mFileExtension.GetHashCode() );
			Utilities.CombineHash( ref hash, (mLog == null) ? 0 : mLog.GetHashCode() );
			Utilities.CombineHash( ref hash, mMakeFieldNamesUnique.GetHashCode() );
			Utilities.CombineHash( ref hash, (mOpenOfficeParameters == null) ? 0 : mOpenOfficeParameters.GetHashCode() );
			Utilities.CombineHash( ref hash, (mMSOfficeParameters == null) ? 0 : mMSOfficeParameters.GetHashCode() );
			Utilities.CombineHash( ref hash, (mOperation == null) ? 0 : mOperation.GetHashCode() );
			Utilities.CombineHash( ref hash, (mPassword == null) ? 0 : mPassword.GetHashCode() );
			Utilities.CombineHash( ref hash, mPreserveTransparency.GetHashCode() );
			Utilities.CombineHash( ref hash, mReadModule.GetHashCode() );
			Utilities.CombineHash( ref hash, mSkipRevisions.GetHashCode() );
			Utilities.CombineHash( ref hash, mTimeout.GetHashCode() );
			return hash;
		}

		/// <summary>
		/// <para>Creates a deep copy of the current XReadOptions.</para>
		/// </summary>
		[Category("Settings")]
		[Description("Creates a deep copy of the current XReadOptions.")]
		public XReadOptions Clone()
		{
			// Starts from a new instance, so any field not assigned below keeps its constructor
			// default.
			XReadOptions result     = new XReadOptions();

			result.mAddForms        = mAddForms;
			result.mAddLinks        = mAddLinks;
			result.mBookmarks       = mBookmarks;
			result.mContentItem     = mContentItem;
			result.mDefaultFont     = mDefaultFont;
			// The rect is cloned, so changing the copy's DefaultRect does not touch the original.
			result.mDefaultRect     = mDefaultRect == null ? null : mDefaultRect.Clone();
			result.mFrame           = mFrame;
			result.mEnableMSOfficeMacros   = mEnableMSOfficeMacros;

			result.mConversionParameters = null;
			if (mConversionParameters != null)
			{
				// Parameter collections are rebuilt entry by entry: the copy gets its own
				// dictionary, but keys and values are the same objects.
				result.mConversionParameters = new ListDictionary();
				foreach (DictionaryEntry entry in mConversionParameters)
					result.mConversionParameters.Add(entry.Key, entry.Value);
			}

			result.mErrorHandling   = mErrorHandling;
			result.mExtraChecks     = mExtraChecks;
			result.mFileExtension   = mFileExtension;
			result.mLog             = mLog;
			result.mMakeFieldNamesUnique  = mMakeFieldNamesUnique;

			result.mOpenOfficeParameters = null;
			if(mOpenOfficeParameters != null)
			{
				result.mOpenOfficeParameters = new ListDictionary();
				foreach(DictionaryEntry entry in mOpenOfficeParameters)
					result.mOpenOfficeParameters.Add(entry.Key, entry.Value);
			}

			result.mMSOfficeParameters = null;
			if (mMSOfficeParameters != null)
			{
				result.mMSOfficeParameters = new Dictionary<string,string>();
				foreach (KeyValuePair<string,string> entry in mMSOfficeParameters)
					result.mMSOfficeParameters.Add( entry.Key, entry.Value );
			}

			result.mPassword        = mPassword;
			result.mPreserveTransparency  = mPreserveTransparency;
			result.mReadModule      = mReadModule;
			result.mSkipRevisions   = mSkipRevisions;
			result.mTimeout         = mTimeout;

			return result;
		}
	}
}
