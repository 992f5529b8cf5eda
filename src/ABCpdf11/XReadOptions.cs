/*
 * Holds the settings that control how a source becomes a Doc or an XImage, and runs the read
 * pipeline itself. Each entry point (path, byte array or stream) first settles on a
 * ReadModuleType. That is either the configured one or, when it is Default, one that GetReadModule
 * finds from header bytes, the extension and a trial image load. A switch then hands the source to
 * a per-module reader, often after writing it to a TempFile, because the XPS, Office and SVG
 * readers take paths. The NewImageFrom* methods store the chosen module back into mReadModule, so
 * a later AddImageObject on the same options dispatches on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Threading;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.AtomicUtils;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf11
{
	/// <summary>
	/// Settings for read operations.
	/// </summary>
	[Category("Settings"),
		Description("Settings for read operations.")]
	public sealed class XReadOptions : IDisposable, IEquatable<XReadOptions>
	{
		///<summary>XReadOptions constructor.</summary>
		[Category("Settings"),
			Description("XReadOptions constructor.")]
		public XReadOptions()
		{
			// Default defers the module choice to GetReadModule at read time.
			mReadModule = ReadModuleType.Default;
			// Milliseconds: PrepareSwfImportOperation multiplies by 10000 to get ticks, so 60000
			// is 60 seconds.
			mTimeout = 60000;
			mMakeFieldNamesUnique = true;
			mOpenOfficePDFOptions = OfficeConversionParameters.NewDefaultParameters();
			mMSOfficeParameters = new Dictionary<string, string>();
			// The size of this rectangle sets the page size for RTF conversion, and the whole
			// rectangle is passed to SVG reads.
			mDefaultRect = new XRect(MagicInt32.XReadOptions_0_004);
			mShrinkToFit = true;
			mDefaultFont = MagicString.XReadOptions_001;
			mOpenPortfolios = true;
			// Passed to ReadSVGDoc as the default resolution.
			mDotsPerInch = 96.0;
			mErrorHandling = ErrorHandlingType.OutputUntilError;
		}

		///<summary>Dispose of the XReadOptions.</summary>
		[Category("Settings"),
			Description("Dispose of the XReadOptions.")]
		public void Dispose()
		{
			// Disposes whatever Operation was assigned, including one supplied by the caller, and
			// clears the field so a second Dispose does nothing.
			if (mOperation != null)
			{
				mOperation.Dispose();
				mOperation = null;
			}
		}

		/// <summary>
		/// The module to use.
		/// </summary>
		[Category("Settings"),
			Description("The module to use.")]
		public ReadModuleType ReadModule
		{
			get { return mReadModule; }
			set { mReadModule = value; }
		}

		/// <summary>
		/// Bookmark creation strategy.
		/// </summary>
		[Category("Settings"),
			Description("Bookmark creation strategy.")]
		public BookmarkType Bookmarks
		{
			get { return mBookmark; }
			set { mBookmark = value; }
		}

		/// <summary>
		/// Content items to process.
		/// </summary>
		[Category("Settings"),
			Description("Content items to process.")]
		public ContentItemType ContentItem
		{
			get { return mContentItem; }
			set { mContentItem = value; }
		}

		/// <summary>
		/// The error-handling option.
		/// </summary>
		[Category("Settings"),
			Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling
		{
			get { return mErrorHandling; }
			set { mErrorHandling = value; }
		}

		/// <summary>
		/// The password needed to read the source.
		/// </summary>
		[Category("Settings"),
			Description("The password needed to read the source.")]
		public string Password
		{
			get { return mPassword; }
			set { mPassword = value; }
		}

		/// <summary>
		/// The file extension when the source is specified not with a path or a file name.
		/// </summary>
		[Category("Settings"),
			Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension
		{
			get { return mFileExtension; }
			set { mFileExtension = value; }
		}

		/// <summary>
		/// The import warning and information log.
		/// </summary>
		[Category("Settings"),
			Description("The import warning and information log.")]
		public string Log
		{
			// Every read entry point resets this to null first; AddImageObject then fills it from
			// the added object's info, storing an empty string as null.
			get { return mRasterImageImportLog; }
			internal set { mRasterImageImportLog = value; }
		}

		/// <summary>
		/// Indicates whether the transparency of raster images should be preserved.
		/// </summary>
		[Category("Settings"),
		Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency
		{
			get { return mPreserveTransparency; }
			set { mPreserveTransparency = value; }
		}

		/// <summary>
		/// The timeout for external components.
		/// </summary>
		[Category("Settings"),
			Description("The timeout for external components.")]
		public int Timeout
		{
			// Also gates the XpsAny and OpenOffice image paths, which throw when this is zero or
			// negative.
			get { return mTimeout; }
			set { mTimeout = value; }
		}

		/// <summary>
		/// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
		/// </summary>
		[Category("Settings"),
			Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return mAllowMacros; }
			set { mAllowMacros = value; }
		}

		/// <summary>
		/// Whether the values of form elements with the same name are distinct.
		/// </summary>
		[Category("Settings"),
			Description("Whether the values of form elements with the same name are distinct.")]
		public bool MakeFieldNamesUnique
		{
			get { return mMakeFieldNamesUnique; }
			set { mMakeFieldNamesUnique = value; }
		}

		/// <summary>
		/// The Operation to use.
		/// </summary>
		[Category("Settings"),
			Description("The Operation to use.")]
		public Operation Operation
		{
			// When set, SWF reads require a SwfImportOperation and XPS reads an
			// XpsImportOperation, otherwise they throw; the read does not dispose it, but Dispose
			// here does.
			get { return mOperation; }
			set { mOperation = value; }
		}

		/// <summary>
		/// The frame to be read from a multiple frame image such as a movie.
		/// </summary>
		[Category("Settings"),
			Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame
		{
			// PrepareSwfImportOperation treats values below 1 as frame 1.
			get { return mFrame; }
			set { mFrame = value; }
		}

		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[Category("Settings"),
			Description("Whether form fields should be live.")]
		public bool AddForms
		{
			get { return mAddForms; }
			set { mAddForms = value; }
		}

		/// <summary>
		/// Whether links should be live.
		/// </summary>
		[Category("Settings"),
			Description("Whether links should be live.")]
		public bool AddLinks
		{
			get { return mAddLinks; }
			set { mAddLinks = value; }
		}

		/// <summary>
		/// OpenOffice.org PDF conversion control parameters.
		/// </summary>
		[Category("Settings"),
			Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters
		{
			// Starts as a fresh default parameter set; Clone copies its entries into a new
			// ListDictionary.
			get { return mOpenOfficePDFOptions; }
			set { mOpenOfficePDFOptions = value; }
		}

		/// <summary>
		/// MS Office PDF conversion control parameters.
		/// </summary>
		[Category("Settings"),
			Description("MS Office PDF conversion control parameters.")]
		public Dictionary<string, string> MSOfficeParameters
		{
			get { return mMSOfficeParameters; }
			set { mMSOfficeParameters = value; }
		}

		/// <summary>
		/// The default document size for documents that do not specify a size.
		/// </summary>
		[Category("Settings"),
			Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect
		{
			get { return mDefaultRect; }
			set { mDefaultRect = value; }
		}

		/// <summary>
		/// Whether to try and determine the document size based on the size of the content.
		/// </summary>
		[Category("Settings"),
			Description("Whether to try and determine the document size based on the size of the content.")]
		public bool ShrinkToFit
		{
			get { return mShrinkToFit; }
			set { mShrinkToFit = value; }
		}

		/// <summary>
		/// The font to use for text that does not specify a font.
		/// </summary>
		[Category("Settings"),
			Description("The font to use for text that does not specify a font.")]
		public string DefaultFont
		{
			get { return mDefaultFont; }
			set { mDefaultFont = value; }
		}

		/// <exclude/>
		internal bool ImageDelayLoad
		{
			// When true, DoReadImage loads the image but builds no pages, and the Read wrappers
			// pass this flag to DisposeImage.
			get { return mImageDelayLoad; }
			set { mImageDelayLoad = value; }
		}

		/// <summary>
		/// Perform extra checks when reading, for importing non-compliant PDF documents.
		/// </summary>
		[Category("Settings"),
			Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
		[Obsolete("Use 'Repair' instead.")]
		public bool ExtraChecks
		{
			// Shares its backing field with Repair, so setting either changes both.
			get { return mRepair; }
			set { mRepair = value; }
		}

		/// <summary>
		/// As far as possible, silently repair corrupt PDF documents during the read process.
		/// </summary>
		[Category("Settings"),
			Description("As far as possible, silently repair corrupt PDF documents during the read process.")]
		public bool Repair
		{
			get { return mRepair; }
			set { mRepair = value; }
		}

		/// <summary>
		/// Skip back a number of revisions when reading an incrementally saved PDF document.
		/// </summary>
		[Category("Settings"),
			Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
		public int SkipRevisions
		{
			get { return mSkipRevisions; }
			set { mSkipRevisions = value; }
		}

		/// <summary>
		/// Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.
		/// </summary>
		[Category("Settings"),
			Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
		public bool OpenPortfolios
		{
			// Checked by CleanUpReadPDFPortfolio after every PDF read.
			get { return mOpenPortfolios; }
			set { mOpenPortfolios = value; }
		}

		/// <summary>
		/// The default resolution to use for the import.
		/// </summary>
		[Category("Settings"),
			Description("The default resolution to use for the import.")]
		public double DotsPerInch
		{
			get { return mDotsPerInch; }
			set { mDotsPerInch = value; }
		}

		/// <summary>
		/// Clear cached data and terminate worker threads and worker processes for a read module.
		/// </summary>
		[Category("Operation"),
			Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
		public bool ClearCache()
		{
			// Only the MSOffice module has anything to clear; every other module, Default
			// included, returns false without doing anything.
			if (mReadModule == ReadModuleType.MSOffice)
			{
				MSOfficeApplicationPool.Instance.CleanUp();
				MSOfficeUtils.ClearOfficeInfo();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Each public-facing overload creates an XReadResult just for this call and disposes it
		/// afterwards.
		/// </summary>
		internal void Read(Doc doc, string path)
		{
			using (XReadResult result = new XReadResult())
			{
				Read(doc, path, result);
			}
		}
		internal void Read(Doc doc, byte[] data)
		{
			using (XReadResult result = new XReadResult())
			{
				Read(doc, data, result);
			}
		}
		internal void Read(Doc doc, Stream stream)
		{
			using (XReadResult result = new XReadResult())
			{
				Read(doc, stream, result);
			}
		}


		/// <summary>
		/// The doc is cleared before reading, so it is left empty if the read fails. PDFExceptions
		/// pass through unchanged, other exceptions are converted by Transcode, and the result's
		/// image is always released according to ImageDelayLoad.
		/// </summary>
		void Read(Doc doc, string path, XReadResult result)
		{
			try
			{
				doc.Clear();
				DoRead(doc, path, result);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e, false);
			}
			finally
			{
				result.DisposeImage(ImageDelayLoad);
			}
		}
		/// <summary>
		/// Same wrapping as the path overload, for a byte array.
		/// </summary>
		void Read(Doc doc, byte[] data, XReadResult result)
		{
			try
			{
				doc.Clear();
				DoRead(doc, data, result);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e, false);
			}
			finally
			{
				result.DisposeImage(ImageDelayLoad);
			}
		}
		/// <summary>
		/// Same wrapping as the path overload, for a stream.
		/// </summary>
		void Read(Doc doc, Stream stream, XReadResult result)
		{
			try
			{
				doc.Clear();
				DoRead(doc, stream, result);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e, false);
			}
			finally
			{
				result.DisposeImage(ImageDelayLoad);
			}
		}

		void DoRead(Doc doc, string path, XReadResult result)
		{
			// A local copy, so detection does not change mReadModule; the NewImageFrom* methods,
			// by contrast, do write it back.
			ReadModuleType actualModuleType = mReadModule;
			mRasterImageImportLog = null;
			if (path == null) throw new ArgumentNullException(MagicString.XPath_001, MagicString.XReadOptions_002);
			// For example "C:\\in\\Report.PDF" gives ".pdf"; a detected signature may overwrite
			// this inside GetReadModule.
			result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();
			// Reads 32 header bytes when the module must be detected, otherwise a single byte.
			byte[] partialData = FileUtils.ReadPartialDataFromFile(path, (actualModuleType == ReadModuleType.Default) ? 32 : 1);
			if (actualModuleType == ReadModuleType.Default)
				actualModuleType = GetReadModule(path, partialData, null, false, true, result);
			switch (actualModuleType)
			{
				case ReadModuleType.SwfVector:
					{
						bool isOp;
						// allFrames is true so every frame is imported; owned says whether this
						// method created the operation and must dispose it.
						SwfImportOperation op = PrepareSwfImportOperation(null, true, out isOp);
						// A caller-supplied operation has its Doc swapped for this read and
						// restored in finally, so it comes back unchanged.
						Doc originalDoc = op.Doc;
						try
						{
							doc.Clear();
							op.Doc = doc;
							op.Import(path);
						}
						finally
						{
							op.Doc = originalDoc;
							if (isOp) op.Dispose();
						}
						// Makes the drawing rect match the media box of the current page.
						AdjustImported(doc);
						break;
					}
				case ReadModuleType.MSOffice:
					DoReadMSOffice(doc, path);
					break;
				case ReadModuleType.WordGlue:
					DoReadWordGlue(doc, path);
					break;
				case ReadModuleType.RichTextFormat:
					DoReadRtf(doc, path);
					break;
				case ReadModuleType.Xps:
					DoReadXPS(doc, path, true);
					break;
				case ReadModuleType.XpsAny:
					DoReadXPSAny(doc, path, true);
					break;
				case ReadModuleType.OpenOffice:
					DoReadOpenOffice(doc, path);
					break;
				case ReadModuleType.Svg:
					DoReadSVG(doc, path);
					break;
				case ReadModuleType.Pdf:
					// ReadPDFDoc reports failure as a returned message, with null meaning success.
					string err = doc.ReadPDFDoc(path, mPassword, false, this);
					if (err != null) throw PDFException.Create(err);
					CleanUpReadPDFPortfolio(doc);
					break;
				case ReadModuleType.Eps:
					doc.ReadEPSDoc(path, null, null, this);
					break;
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
					// Only the path argument is set, so DoReadImage loads from the file;
					// result.Image may already hold an image loaded during detection.
					DoReadImage(doc, path, null, null, result);
					break;
				// GetReadModule never returns Default, so this is reached only for a configured
				// module with no reader here.
				default:
					throw PDFException.Create(MagicString.XReadOptions_083);
			}
			// Recorded only after the module's reader has returned without throwing.
			result.ActualReadModule = actualModuleType;
		}
		/// <summary>
		/// Mirrors DoRead but builds an XImage instead of filling a Doc, deferring the actual page
		/// import to AddImageObject.
		/// </summary>
		internal XImage NewImageFromFile(string path, XReadResult result)
		{
			ReadModuleType actualModuleType = mReadModule;
			mRasterImageImportLog = null;
			if (path == null) throw new ArgumentNullException(MagicString.XReadOptions_086, MagicString.XReadOptions_002);
			result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();
			byte[] partialData = FileUtils.ReadPartialDataFromFile(path, (actualModuleType == ReadModuleType.Default) ? 32 : 1);
			if (actualModuleType == ReadModuleType.Default)
				actualModuleType = GetReadModule(path, partialData, null, false, true, result);
			// Writing the detected module into mReadModule is what lets AddImageObject and
			// IsUnmanaged later follow the same path. For example, options left at Default that
			// open "a.svg" become Svg for every later use.
			switch ((mReadModule = actualModuleType))
			{
				case ReadModuleType.SwfVector:
					// The operation type is checked before any file is opened, so a mismatched
					// Operation fails early.
					if (mOperation != null && !(mOperation is SwfImportOperation)) throw PDFException.Create(MagicString.XReadOptions_087);
					// The stream is only used to read the SWF header; AddImageObject re-imports
					// from mReadPath.
					using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
					{
						XImage image = NewImageFromStreamForSWF(stream);
						image.mReadPath = path;
						return image;
					}

				case ReadModuleType.Xps:
					if (mOperation != null && !(mOperation is XpsImportOperation)) throw PDFException.Create(MagicString.XPath_00A);
					// The XPS file is imported once to validate it; the image keeps only the path
					// for the real import.
					return NewImageFromFileForXPS(path);

				case ReadModuleType.XpsAny:
					if (mOperation != null && !(mOperation is XpsImportOperation)) throw PDFException.Create(MagicString.XReadOptions_117);
					return NewImageFromFileForXPSAny(path);

				case ReadModuleType.MSOffice:
					return NewImageFromFileForMSOffice(path);

				case ReadModuleType.WordGlue:
					return NewImageFromFileForWordGlue(path);

				case ReadModuleType.RichTextFormat:
					// RTF is converted into a new Doc, which the image then wraps as its source
					// document.
					return NewImageFromDoc(DoReadRtf(new Doc(), path));

				case ReadModuleType.OpenOffice:
					return NewImageFromFileForOpenOffice(path);

				case ReadModuleType.Svg:
					return NewImageFromFileForSVG(path);

				case ReadModuleType.Pdf:
					return NewImageFromFileForPDF(path, false);

				// These modules are loaded directly by XImage, which receives these options.
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
					{
						XImage image = new XImage();
						image.SetFile(path, this);
						image.mReadOptions = this;
						return image;
					}
			}

			// Reached for any module value without a case above.
			throw PDFException.Create(MagicString.XReadOptions_083);
		}

		/// <summary>
		/// A byte array has no name, so the FileExtension setting stands in for the file's
		/// extension throughout.
		/// </summary>
		private void DoRead(Doc doc, byte[] data, XReadResult result)
		{
			ReadModuleType actualModuleType = mReadModule;
			mRasterImageImportLog = null;
			if (data == null) throw new ArgumentNullException(MagicString.XPath_005, MagicString.XReadOptions_005);
			result.ActualFileExtension = mFileExtension;
			if (actualModuleType == ReadModuleType.Default)
				actualModuleType = GetReadModule(null, data, null, true, false, result);
			switch (actualModuleType)
			{
				case ReadModuleType.SwfVector:
					using (MemoryStream stream = new MemoryStream(data, false))
					{
						// The read-only MemoryStream goes through the stream overload, which uses
						// its own XReadResult and runs detection again if ReadModule is Default.
						Read(doc, stream);
					}
					break;
				case ReadModuleType.MSOffice:
					// Office readers take a path, so the bytes go to a temp file carrying
					// FileExtension, which is validated first; the temp file lasts only for this
					// read.
					FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_006);
					using (TempFile temp = TempFile.FromData(mFileExtension, data)) DoReadMSOffice(doc, temp.Path);
					break;
				case ReadModuleType.WordGlue:
					FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_007);
					using (TempFile temp = TempFile.FromData(mFileExtension, data)) DoReadWordGlue(doc, temp.Path);
					break;
				case ReadModuleType.RichTextFormat:
					DoReadRtf(doc, data);
					break;
				case ReadModuleType.Xps:
					DoReadXPS(doc, data, true);
					break;
				case ReadModuleType.XpsAny:
					// XpsAny needs an extension to name its temp file, so a null FileExtension
					// throws here.
					if (mFileExtension == null) throw PDFException.Create(MagicString.XReadOptions_008);
					using (TempFile temp = TempFile.FromData(mFileExtension, data)) DoReadXPSAny(doc, temp.Path, true);
					break;
				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_009);
					using (TempFile temp = TempFile.FromData(mFileExtension, data)) DoReadOpenOffice(doc, temp.Path);
					break;
				case ReadModuleType.Svg:
					// SVG falls back to a fixed extension when FileExtension is null.
					using (TempFile temp = TempFile.FromData(mFileExtension ?? MagicString.XReadOptions_088, data)) DoReadSVG(doc, temp.Path);
					break;
				case ReadModuleType.Pdf:
					// PDF bytes are read in memory with no temp file.
					string err = doc.ReadPDFDoc(data, mPassword, this);
					if (err != null) throw PDFException.Create(err);
					CleanUpReadPDFPortfolio(doc);
					break;
				case ReadModuleType.Eps:
					doc.ReadEPSDoc(null, data, null, this);
					break;
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
					DoReadImage(doc, null, data, null, result);
					break;
				default:
					throw PDFException.Create(MagicString.XReadOptions_083);
			}
			result.ActualReadModule = actualModuleType;
		}
		/// <summary>
		/// Byte-array version of NewImageFromFile; it also stores the detected module in
		/// mReadModule.
		/// </summary>
		internal XImage NewImageFromData(byte[] data, XReadResult result)
		{
			ReadModuleType actualModuleType = mReadModule;
			mRasterImageImportLog = null;
			if (data == null) throw new ArgumentNullException(MagicString.XPath_006, MagicString.XReadOptions_005);
			result.ActualFileExtension = mFileExtension;
			if (actualModuleType == ReadModuleType.Default)
				actualModuleType = GetReadModule(null, data, null, true, false, result);
			switch ((mReadModule = actualModuleType))
			{
				case ReadModuleType.SwfVector:
					if (mOperation != null && !(mOperation is SwfImportOperation)) throw PDFException.Create(MagicString.XReadOptions_087);
					// Not in a using block: on success the image keeps this stream in mReadStream
					// for the later import, so it is disposed here only on failure.
					MemoryStream stream = new MemoryStream(data, false);
					try
					{
						XImage swfImage = NewImageFromStreamForSWF(stream);
						swfImage.mReadStream = stream;
						return swfImage;
					}
					catch
					{
						stream.Dispose();
						throw;
					}

				case ReadModuleType.Xps:
					if (mOperation != null && !(mOperation is XpsImportOperation)) throw PDFException.Create(MagicString.XPath_00A);
					using (TempFile temp = TempFile.FromData(MagicString.XReadOptions_090, data))
					{
						XImage xpsImage = NewImageFromFileForXPS(temp.Path);
						// Detach keeps the temp file beyond the using block, and mOwnPath marks
						// the image as responsible for it.
						xpsImage.mReadPath = temp.Detach();
						xpsImage.mOwnPath = true;
						return xpsImage;
					}

				case ReadModuleType.XpsAny:
					if (mOperation != null && !(mOperation is XpsImportOperation)) throw PDFException.Create(MagicString.XReadOptions_117);
					if (mFileExtension == null) throw PDFException.Create(MagicString.XReadOptions_008);
					// No detach is needed, because NewImageFromFileForXPSAny writes its own XPS
					// output file and hands that to the image.
					using (TempFile temp = TempFile.FromData(mFileExtension, data))
					{
						return NewImageFromFileForXPSAny(temp.Path);
					}

				case ReadModuleType.MSOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_006);
					using (TempFile temp = TempFile.FromData(mFileExtension, data))
					{
						return NewImageFromFileForMSOffice(temp.Path);
					}

				case ReadModuleType.WordGlue:
					FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_007);
					using (TempFile temp = TempFile.FromData(mFileExtension, data))
					{
						return NewImageFromFileForWordGlue(temp.Path);
					}

				case ReadModuleType.RichTextFormat:
					return NewImageFromDoc(DoReadRtf(new Doc(), data));

				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_009);
					using (TempFile temp = TempFile.FromData(mFileExtension, data))
					{
						return NewImageFromFileForOpenOffice(temp.Path);
					}

				case ReadModuleType.Svg:
					using (TempFile temp = TempFile.FromData(mFileExtension ?? MagicString.XReadOptions_088, data))
					{
						return NewImageFromFileForSVG(temp.Path);
					}

				case ReadModuleType.Pdf:
					// The temp file is detached and flagged as temporary, so
					// NewImageFromFileForPDF either deletes it on failure or hands it to the Doc
					// through SetTempFile.
					using (TempFile temp = TempFile.FromData(MagicString.XReadOptions_089, data))
					{
						return NewImageFromFileForPDF(temp.Detach(), true);
					}

				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
					{
						XImage image = new XImage();
						image.SetData(data, this);
						image.mReadOptions = this;
						return image;
					}
			}

			throw PDFException.Create(MagicString.XReadOptions_083);
		}


		/// <summary>
		/// Stream version of DoRead; detection needs to peek at the header and rewind, which
		/// dictates the buffering below.
		/// </summary>
		private void DoRead(Doc doc, Stream stream, XReadResult result)
		{
			ReadModuleType actualModuleType = mReadModule;
			mRasterImageImportLog = null;
			if (stream == null) throw new ArgumentNullException(MagicString.XPath_007, MagicString.XReadOptions_005);
			result.ActualFileExtension = mFileExtension;
			// Get a seekable stream.
			MemStream memStream = null;
			byte[] data = null;
			if (actualModuleType == ReadModuleType.Default)
			{
				// Detection must rewind after peeking, so a non-seekable source is copied whole
				// into a MemStream and that copy is used from then on.
				if (!stream.CanSeek)
				{
					memStream = new MemStream();
					FileUtils.StreamToStream(stream, memStream);
					memStream.Position = 0;
					stream = memStream;
				}

				// Get some header bytes and determine the module type.
				long pos = stream.Position;
				long available = stream.Length - pos;
				// Takes up to 32 bytes of what remains, for example 10 bytes for a 10-byte
				// remainder, or 0 when nothing remains. GetReadModule skips its signature checks
				// unless more than 4 bytes arrive.
				data = new byte[(available >= 32) ? 32 : (available <= 0 ? 0 : (int)available)];
				stream.Read(data, 0, data.Length);
				// Rewinds so the chosen reader starts at the same position as the caller's stream.
				stream.Position = pos;
				// Both flags are true because only a header was read, but the stream is passed so
				// the trial image load can use it.
				actualModuleType = GetReadModule(null, data, stream, true, true, result);
			}
			switch (actualModuleType)
			{
				case ReadModuleType.SwfVector:
					{
						bool isOp;
						SwfImportOperation op = PrepareSwfImportOperation(null, true, out isOp);
						Doc originalDoc = op.Doc;
						try
						{
							doc.Clear();
							op.Doc = doc;
							// When FileExtension is set, a full path is built from a fixed name
							// plus that extension and passed as an absolute URI alongside the
							// stream. Which prefix is used depends on whether the extension starts
							// with a dot; with no extension the URI is null.
							op.Import(stream, (string.IsNullOrEmpty(mFileExtension) == false) ? new Uri(XPath.GetFullPath(((mFileExtension[0] == '.') ? MagicString.XPath_001 : MagicString.XPath_002) + mFileExtension)).AbsoluteUri : null);
						}
						finally
						{
							op.Doc = originalDoc;
							if (isOp) op.Dispose();
						}
						AdjustImported(doc);
					}
					break;
				case ReadModuleType.MSOffice:
					{
						FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_006);
						using (TempFile temp = TempFile.FromStream(mFileExtension, stream)) DoReadMSOffice(doc, temp.Path);
					}
					break;
				case ReadModuleType.WordGlue:
					{
						FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_007);
						using (TempFile temp = TempFile.FromStream(mFileExtension, stream)) DoReadWordGlue(doc, temp.Path);
					}
					break;
				case ReadModuleType.RichTextFormat:
					DoReadRtf(doc, stream);
					break;
				case ReadModuleType.Xps:
					DoReadXPS(doc, stream, true);
					break;
				case ReadModuleType.XpsAny:
					if (mFileExtension == null) throw PDFException.Create(MagicString.XReadOptions_008);
					using (TempFile temp = TempFile.FromStream(mFileExtension, stream)) DoReadXPSAny(doc, temp.Path, true);
					break;
				case ReadModuleType.OpenOffice:
					{
						FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_009);
						using (TempFile temp = TempFile.FromStream(mFileExtension, stream)) DoReadOpenOffice(doc, temp.Path);
					}
					break;
				case ReadModuleType.Svg:
					using (TempFile temp = TempFile.FromStream(mFileExtension ?? MagicString.XReadOptions_088, stream)) DoReadSVG(doc, temp.Path);
					break;
				case ReadModuleType.Pdf:
					// -1 means the limit has not been fetched yet; it is fetched below for
					// non-seekable streams.
					long maxLen = -1;
					if (stream.CanSeek)
					{
						// A seekable stream whose remaining length exceeds the document's
						// PdfMaxLen is rejected before any copying.
						if (stream.Length - stream.Position > (maxLen = doc.mDoc.PdfMaxLen))
							throw PDFException.Create(MagicString.XReadOptions_009_Pdf_Max_Len);
					}
					// Rely on the PDFMaxLen clause to defeat the optimiser that is angling to defeat us.
					GC.KeepAlive(doc);
					// A MemStream is passed straight to the PDF reader; any other stream is first
					// copied into a MemStream.
					MemStream source = stream as MemStream;
					if (source == null)
					{
						if (memStream != null) memStream.Dispose();
						try
						{
							// -1 marks an unknown length for non-seekable streams; the initial
							// capacity is clamped to at least 0.
							long available = (stream.CanSeek) ? (stream.Length - stream.Position) : -1;
							memStream = new MemStream(Math.Max(0, available));
							if (maxLen < 0) maxLen = doc.mDoc.PdfMaxLen;
							// Rely on the PDFMaxLen clause to defeat the optimiser that is angling to defeat us.
							GC.KeepAlive(doc);
							// The copy is bounded by maxLen, so a non-seekable stream is also held
							// to PdfMaxLen.
							FileUtils.StreamToStream(stream, memStream, available, maxLen);
							memStream.Position = 0;
						}
						catch (PDFException)
						{
							throw;
						}
						catch (Exception e)
						{
							throw PDFException.Transcode(e, false);
						}

						source = memStream;
					}
					// The second argument is true only when source is a MemStream this method
					// created. That is either the copy made for detection or the one just above,
					// and it tells ReadPDFDoc whether the buffer belongs to the read; a caller's
					// own MemStream gives false.
					string err = doc.ReadPDFDoc(source, object.ReferenceEquals(source, memStream), mPassword, this);
					if (err != null) throw PDFException.Create(err);
					CleanUpReadPDFPortfolio(doc);
					break;
				case ReadModuleType.Eps:
					doc.ReadEPSDoc(null, null, stream, this);
					break;
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
					// Only the stream argument is set, so DoReadImage reads from the current
					// stream position.
					DoReadImage(doc, null, null, stream, result);
					break;
				default:
					throw PDFException.Create(MagicString.XReadOptions_083);
			}
			result.ActualReadModule = actualModuleType;
		}
		/// <summary>
		/// Stream version of NewImageFromFile; it also stores the detected module in mReadModule.
		/// </summary>
		internal XImage NewImageFromStream(Stream stream, XReadResult result)
		{
			ReadModuleType actualModuleType = mReadModule;
			mRasterImageImportLog = null;
			if (stream == null) throw new ArgumentNullException(MagicString.XPath_008, MagicString.XReadOptions_005);
			result.ActualFileExtension = mFileExtension;
			// Get a seekable stream.
			MemStream memStream = null;
			byte[] data = null;
			if (actualModuleType == ReadModuleType.Default)
			{
				if (!stream.CanSeek)
				{
					memStream = new MemStream();
					FileUtils.StreamToStream(stream, memStream);
					memStream.Position = 0;
					stream = memStream;
				}
				// Get some header bytes and determine the module type.
				long pos = stream.Position;
				long available = stream.Length - pos;
				data = new byte[(available >= 32) ? 32 : (available <= 0 ? 0 : (int)available)];
				stream.Read(data, 0, data.Length);
				stream.Position = pos;
				actualModuleType = GetReadModule(null, data, stream, true, true, result);
			}
			switch ((mReadModule = actualModuleType))
			{
				case ReadModuleType.SwfVector:
					if (mOperation != null && !(mOperation is SwfImportOperation)) throw PDFException.Create(MagicString.XReadOptions_087);
					XImage image = NewImageFromStreamForSWF(stream);
					// The image keeps the stream (the caller's, or the detection copy) for
					// AddImageObject to import from, so it must stay open until then.
					image.mReadStream = stream;
					return image;

				case ReadModuleType.Xps:
					if (mOperation != null && !(mOperation is XpsImportOperation)) throw PDFException.Create(MagicString.XPath_00A);
					using (TempFile temp = TempFile.FromStream(MagicString.XReadOptions_090, stream))
					{
						XImage image1 = NewImageFromFileForXPS(temp.Path);
						// As in the byte-array version, the XPS temp file is detached and owned by
						// the image.
						image1.mReadPath = temp.Detach();
						image1.mOwnPath = true;
						return image1;
					}

				case ReadModuleType.XpsAny:
					if (mOperation != null && !(mOperation is XpsImportOperation)) throw PDFException.Create(MagicString.XReadOptions_117);
					if (mFileExtension == null) throw PDFException.Create(MagicString.XReadOptions_008);
					using (TempFile temp = TempFile.FromStream(mFileExtension, stream))
					{
						return NewImageFromFileForXPSAny(temp.Path);
					}

				case ReadModuleType.MSOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_006);
					using (TempFile temp = TempFile.FromStream(mFileExtension, stream))
					{
						return NewImageFromFileForMSOffice(temp.Path);
					}

				case ReadModuleType.WordGlue:
					FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_007);
					using (TempFile temp = TempFile.FromStream(mFileExtension, stream))
					{
						return NewImageFromFileForWordGlue(temp.Path);
					}

				case ReadModuleType.RichTextFormat:
					return NewImageFromDoc(DoReadRtf(new Doc(), stream));

				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, MagicString.XReadOptions_009);
					using (TempFile temp = TempFile.FromStream(mFileExtension, stream))
					{
						return NewImageFromFileForOpenOffice(temp.Path);
					}

				case ReadModuleType.Svg:
					using (TempFile temp = TempFile.FromStream(mFileExtension ?? MagicString.XReadOptions_088, stream))
					{
						return NewImageFromFileForSVG(temp.Path);
					}

				case ReadModuleType.Pdf:
					using (TempFile temp = TempFile.FromStream(MagicString.XReadOptions_089, stream))
					{
						// The PDF is spilled to a temp file that NewImageFromFileForPDF deletes on
						// failure or hands to the Doc.
						return NewImageFromFileForPDF(temp.Detach(), true);
					}

				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
				case ReadModuleType.Jpeg2000:
				case ReadModuleType.EmfVector:
					{
						XImage image1 = new XImage();
						// Same deferred XImage loading as the file and data versions, from the
						// stream.
						image1.SetStream(stream, this, false);
						image1.mReadOptions = this;
						return image1;
					}
			}

			throw PDFException.Create(MagicString.XReadOptions_083);
		}



		/// <summary>
		/// After a PDF read, a portfolio is replaced by one of its embedded documents when
		/// OpenPortfolios is on.
		/// </summary>
		void CleanUpReadPDFPortfolio(Doc doc)
		{
			if (OpenPortfolios)
			{
				// The name comes from an info entry on the document root; with no name the
				// document is kept as read.
				string name = doc.GetInfo(doc.Root, MagicString.XReadOptions_011);
				if (string.IsNullOrEmpty(name)) return;
				IDictionary<string, FileSpecification> files = doc.ObjectSoup.Catalog.GetEmbeddedFiles();
				FileSpecification fileSpec = null;
				// When the named entry is missing, the embedded file whose key sorts first by
				// ordinal comparison is used. For example, from "b.pdf" and "A.pdf" it picks
				// "A.pdf", because 'A' (65) sorts before 'b' (98).
				if (!files.TryGetValue(name, out fileSpec))
				{
					List<KeyValuePair<string, FileSpecification>> all = new List<KeyValuePair<string, FileSpecification>>(files);
					all.Sort(delegate(KeyValuePair<string, FileSpecification> left, KeyValuePair<string, FileSpecification> right) { return string.Compare(left.Key, right.Key, StringComparison.Ordinal); });
					// A named portfolio with no embedded files at all becomes a document with one
					// blank page.
					if (all.Count == 0)
					{
						doc.Clear();
						doc.Page = doc.AddPage();
						return;
					}
					fileSpec = all[0].Value;
				}
				// The embedded stream must decompress before its bytes can be read.
				if (!fileSpec.EmbeddedFile.Decompress()) throw PDFException.Create(MagicString.XPath_00B);
				try
				{
					// Reads the embedded file's bytes into the same doc with these same options,
					// so the content is detected and handled like any other byte-array source.
					doc.Read(fileSpec.EmbeddedFile.GetData(), this);
				}
				catch (Exception e)
				{
					// Any failure reading the embedded document is reported as a new PDFException
					// wrapping the original one.
					throw PDFException.Create(MagicString.XReadOptions_012, e);
				}
			}
		}







		/// <summary>
		/// True for the modules that XImage loads itself and AddImageObject passes to
		/// doc.AddImageObj; Default is included.
		/// </summary>
		internal bool IsUnmanaged
		{
			get
			{
				return mReadModule == ReadModuleType.Eps || mReadModule == ReadModuleType.Default || mReadModule == ReadModuleType.BasicImage || mReadModule == ReadModuleType.Tiff || mReadModule == ReadModuleType.Photoshop || mReadModule == ReadModuleType.Jpeg2000 || mReadModule == ReadModuleType.EmfVector;
			}
		}
		/// <summary>
		/// Adds the image's content to doc by dispatching on mReadModule, which the NewImageFrom*
		/// call that made the image has set. It returns the new object ID, then refreshes the
		/// import log from that object.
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
					id = doc.AddImageObj(image, transparent, noCompress, formXObjectOnly);
					break;
				case ReadModuleType.SwfVector:
					// A one-slot array that the ProcessedObject handler fills with the imported
					// object's ID.
					int[] ids = new int[1];
					bool isOp;
					// allFrames is false, so only the frame given by Frame (at least 1) is
					// imported.
					SwfImportOperation op = PrepareSwfImportOperation(ids, false, out isOp);
					Doc originalDoc = op.Doc;
					try
					{
						op.Doc = doc;
						// Images made from a file re-import from mReadPath; those made from data
						// or a stream use mReadStream.
						if (image.mReadPath != null) op.Import(image.mReadPath);
						else op.Import(image.mReadStream, (string.IsNullOrEmpty(mFileExtension) == false) ? new Uri(XPath.GetFullPath(((mFileExtension[0] == '.') ? MagicString.XPath_001 : MagicString.XPath_002) + mFileExtension)).AbsoluteUri : null);
					}
					finally
					{
						op.Doc = originalDoc;
						if (isOp) op.Dispose();
					}
					id = ids[0];
					break;
				case ReadModuleType.Xps:
					// XPS content is imported into doc without clearing it, restricted to the
					// image's current frame as the page; id is left at 0 for both XPS cases.
					DoReadXPS(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.XpsAny:
					DoReadXPSAny(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.OpenOffice:
				case ReadModuleType.Pdf:
				case ReadModuleType.Svg:
				case ReadModuleType.MSOffice:
				case ReadModuleType.WordGlue:
				case ReadModuleType.RichTextFormat:
					// These modules need the Doc that NewImageFromDoc attached to the image.
					if (image.mReadDoc == null) throw PDFException.Create(MagicString.XReadOptions_110);
					// A selection with no area is passed as null.
					XRect rect = image.Selection.HasArea ? image.Selection : null;
					id = doc.AddImageDoc(image.mReadDoc, image.Frame, rect);
					break;
				default:
					throw PDFException.Create(MagicString.XReadOptions_083);
			}
			// The log is read from the new object's info, so it reflects only the most recent add.
			mRasterImageImportLog = doc.GetInfo(id, MagicString.XReadOptions_118);
			if (mRasterImageImportLog == string.Empty)
				mRasterImageImportLog = null;
			return id;
		}

		/// <summary>
		/// Builds an XImage describing an SWF from its header alone, without importing any frames.
		/// </summary>
		XImage NewImageFromStreamForSWF(Stream stream)
		{
			// The header is at the start of the data, so the stream is rewound whatever its
			// current position.
			if (stream.Position != 0) stream.Seek(0, SeekOrigin.Begin);
			SwfHeader hdr = new SwfHeader();
			using (SwfReader reader = new SwfReader(stream, true))
			{
				int version;
				string error = reader.ReadFullHeader(ref hdr, out version);
				if (error != null) throw PDFException.Create(error);
			}
			XImage image = new XImage();
			image.mReadOptions = this;
			image.mFrameCount = hdr.FrameCount;
			// Frame count, frame rate and frame bounds come straight from the header; the
			// resolution is then set to a fixed 1920 on both axes.
			image.mFrameRate = hdr.FrameRate.Float;
			image.mWidth = hdr.FrameBounds.Width;
			image.mHeight = hdr.FrameBounds.Height;
			image.mHRes = 1920;
			image.mVRes = 1920;
			return image;
		}
		/// <summary>
		/// Validates an XPS file with a trial import into a throwaway Doc and returns an image that
		/// keeps only the path. The Doc and the operation are always disposed; the image is
		/// disposed only on failure.
		/// </summary>
		XImage NewImageFromFileForXPS(string path)
		{
			XImage image = null;
			Doc pdfDoc = null;
			XpsImportOperation pdfOp = null;
			try
			{
				pdfOp = new XpsImportOperation();
				// With AddLinks off, no annotation flags are set.
				pdfOp.AddAnnotations = (XpsImportOperation.AnnotationFlags)(mAddLinks ? 3 : 0);
				pdfOp.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs args)
				{
					args.State[MagicString.XReadOptions_013] = XRepackingUtils.GetPageFilter(image.RepackingSelectPage, image.Selection, AppendUtils.NewCallback<double, double>(image.RepackingScale));
					XBrushCache brushCache = XBrushCache.Get(image.RepackingCompressionMode);
					if (brushCache != null) args.State[MagicString.XReadOptions_014] = brushCache;
				};
				pdfDoc = new Doc();
				// The image must exist before Import runs, because the ProcessingObject handler
				// reads its repacking page, selection, scale and compression settings while
				// importing.
				image = new XImage();
				pdfOp.Import(pdfDoc, path);
			}
			catch
			{
				if (image != null) image.Dispose();
				throw;
			}
			finally
			{
				if (pdfOp != null) pdfOp.Dispose();
				if (pdfDoc != null) pdfDoc.Dispose();
			}
			// These are set after the try so they are applied only when the trial import has
			// succeeded.
			image.mReadOptions = this;
			image.mReadPath = path;
			return image;
		}
		/// <summary>
		/// Files that already have one of the two XPS extensions skip conversion. Anything else is
		/// printed to a temporary XPS file within Timeout, using Password and EnableMSOfficeMacros,
		/// and the resulting XPS file is handed to the image.
		/// </summary>
		XImage NewImageFromFileForXPSAny(string path)
		{
			if (Utilities.HasFileExtension(path, new string[] { MagicString.XReadOptions_090, MagicString.XReadOptions_092 })) return NewImageFromFileForXPS(path);
			if (mTimeout <= 0) throw PDFException.Create(MagicString.XReadOptions_093);
			Doc doc = null;
			TempFile outputTemp = new TempFile(MagicString.XReadOptions_090);
			try
			{
				doc = new Doc();
				XUtils.PrintToXps(doc.mDoc, mTimeout, path, outputTemp.Path, MagicString.XReadOptions_015, mPassword, mAllowMacros);
				// Rely on clean up to defeat the optimiser that is angling to defeat us.
				GC.KeepAlive(doc);
				XImage image = NewImageFromFileForXPS(outputTemp.Path);
				// On success the output file is detached and owned by the image, which keeps it
				// for the later import.
				image.mReadPath = outputTemp.Detach();
				image.mOwnPath = true;
				return image;
			}
			finally
			{
				outputTemp.Dispose();
				if (doc != null) doc.Dispose();
			}
		}
		/// <summary>
		/// Converts through a full Doc read, which the returned image then wraps; Timeout must be
		/// positive.
		/// </summary>
		XImage NewImageFromFileForOpenOffice(string path)
		{
			if (mTimeout <= 0) throw PDFException.Create(MagicString.XReadOptions_093);
			Doc doc = new Doc();
			DoReadOpenOffice(doc, path);
			return NewImageFromDoc(doc);
		}
		XImage NewImageFromFileForSVG(string path)
		{
			Doc doc = new Doc();
			DoReadSVG(doc, path);
			return NewImageFromDoc(doc);
		}
		XImage NewImageFromFileForMSOffice(string path)
		{
			Doc doc = new Doc();
			DoReadMSOffice(doc, path);
			return NewImageFromDoc(doc);
		}
		XImage NewImageFromFileForWordGlue(string path)
		{
			Doc doc = new Doc();
			DoReadWordGlue(doc, path);
			return NewImageFromDoc(doc);
		}
		/// <summary>
		/// Reads the PDF with a fresh XReadOptions that carries only the Pdf module and the
		/// Password. All other settings stay at constructor defaults, so OpenPortfolios is on here
		/// whatever this instance says.
		/// </summary>
		XImage NewImageFromFileForPDF(string path, bool isTemporaryFile)
		{
			Doc doc = null;
			try
			{
				doc = new Doc();
				XReadOptions ros = new XReadOptions();
				try
				{
					ros.ReadModule = ReadModuleType.Pdf;
					ros.Password = mPassword;
					doc.Read(path, ros);
				}
				finally
				{
					ros.Dispose();
				}
			}
			catch
			{
				// A temporary source file is deleted if the read fails; on success it is handed to
				// the Doc through SetTempFile.
				if (isTemporaryFile && File.Exists(path)) File.Delete(path);
				if (doc != null) doc.Dispose();
				throw;
			}
			if (isTemporaryFile) doc.SetTempFile(path);
			return NewImageFromDoc(doc);
		}
		/// <summary>
		/// Wraps a converted Doc as an image: one frame per page, size taken from the current
		/// MediaBox at 72 dpi, with the selection covering the whole area. For example, a 612 by
		/// 792 media box gives a 612 by 792 image at 72 dpi.
		/// </summary>
		XImage NewImageFromDoc(Doc doc)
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
			image.Selection.SetRect(0, 0, image.mWidth, image.mHeight);
			return image;
		}
		private static void AdjustImported(Doc doc)
		{
			// A page ID of 0 means no current page, so there is no media box to copy.
			if (doc.Page == 0) return;
			doc.Rect.SetRect(doc.MediaBox);
		}

		/// <summary>
		/// Returns the caller's SwfImportOperation unowned if one is set, without adding any
		/// handlers. Otherwise it builds one the caller must dispose, filtering frames and
		/// capturing the added object's ID.
		/// </summary>
		SwfImportOperation PrepareSwfImportOperation(int[] frameIds, bool allFrames, out bool owned)
		{
			if (mOperation != null)
			{
				SwfImportOperation op = mOperation as SwfImportOperation;
				if (op == null) throw PDFException.Create(MagicString.XReadOptions_087);
				owned = false;
				return op;
			}
			// Frames are numbered from 1, so 0 or negative values become 1.
			long frame = Math.Max(1, mFrame);
			SwfImportOperation swfOp = new SwfImportOperation();
			// The cast to long comes before the multiply so large timeouts cannot overflow int.
			// For example, 300000 ms times 10000 is 3,000,000,000 ticks, which is beyond
			// int.MaxValue.
			swfOp.Timeout = TimeSpan.FromTicks((long)mTimeout * 10000);
			swfOp.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs args)
			{
				// With allFrames false, only the frame equal to the clamped Frame passes;
				// otherwise every frame passes.
				args.State[MagicString.XReadOptions_016] = XRepackingUtils.GetPageFilter(!allFrames ? frame.Equals : new Func<long, bool>(XRepackingUtils.IsTrueIgnoringArgs));
				args.Cancel = !allFrames;
			};
			// The captured array is filled only when the caller supplied one.
			swfOp.ProcessedObject += delegate(object sender, ProcessedObjectEventArgs args) { if (frameIds != null) frameIds[0] = args.ID; };
			owned = true;
			return swfOp;
		}
		/// <summary>
		/// Returns the caller's XpsImportOperation unowned if one is set; otherwise it builds one
		/// the caller disposes, whose page filter accepts every page when page is below 1 and only
		/// that page otherwise.
		/// </summary>
		XpsImportOperation PrepareXpsImportOperation(int page, out bool owned)
		{
			if (mOperation != null)
			{
				XpsImportOperation op = mOperation as XpsImportOperation;
				if (op == null) throw PDFException.Create(MagicString.XPath_00A);
				owned = false;
				return op;
			}
			XpsImportOperation xpsOp = new XpsImportOperation();
			xpsOp.AddAnnotations = (XpsImportOperation.AnnotationFlags)(mAddLinks ? 3 : 0);
			xpsOp.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs args)
			{
				// For example, page 3 accepts only XPS page 3, while -1 accepts all pages.
				args.State[MagicString.XReadOptions_017] = (Func<int, bool>)(xpsPage => page < 1 || xpsPage == page);
			};
			xpsOp.ProcessedObject += delegate { };
			owned = true;
			return xpsOp;
		}
		void DoReadXPS(Doc doc, string path, bool clear)
		{
			// -1 selects every page.
			DoReadXPS(doc, path, clear, -1);
		}
		void DoReadXPS(Doc doc, Stream stream, bool clear)
		{
			// The XPS reader takes a path, so the stream is written to a temp file with an XPS
			// extension first.
			using (TempFile temp = TempFile.FromStream(MagicString.XReadOptions_090, stream)) DoReadXPS(doc, temp.Path, true);
		}
		void DoReadXPS(Doc doc, byte[] data, bool clear)
		{
			using (TempFile temp = TempFile.FromData(MagicString.XReadOptions_090, data)) DoReadXPS(doc, temp.Path, true);
		}
		void DoReadXPS(Doc doc, string path, bool clear, int page)
		{
			if (path == null) throw new ArgumentNullException(MagicString.XReadOptions_018, MagicString.XReadOptions_002);
			bool owned;
			XpsImportOperation op = PrepareXpsImportOperation(page, out owned);
			try
			{
				// Clearing is optional, so AddImageObject can add a page into an existing
				// document.
				if (clear) doc.Clear();
				op.Import(doc, path);
			}
			finally
			{
				if (owned) op.Dispose();
			}
			// Only whole-document reads move back to page 1.
			if (page < 1) doc.PageNumber = 1;
			AdjustImported(doc);
		}
		void DoReadXPSAny(Doc doc, string path, bool clear)
		{
			DoReadXPSAny(doc, path, clear, -1);
		}
		void DoReadXPSAny(Doc doc, string path, bool clear, int page)
		{
			if (path == null) throw new ArgumentNullException(MagicString.XReadOptions_019, MagicString.XReadOptions_002);
			bool owned;
			XpsImportOperation op = PrepareXpsImportOperation(page, out owned);
			// The operation's own password is saved and restored in finally, so a caller-supplied
			// operation leaves the read unchanged. Password fills it only while it is empty.
			string password = op.Password;
			try
			{
				if (clear) doc.Clear();
				if (string.IsNullOrEmpty(op.Password)) op.Password = mPassword;
				// ImportAny converts the non-XPS source within Timeout before importing it.
				op.ImportAny(doc, path, mTimeout);
			}
			finally
			{
				op.Password = password;
				if (owned) op.Dispose();
			}
			if (page < 1) doc.PageNumber = 1;
			AdjustImported(doc);
		}
		void DoReadOpenOffice(Doc doc, string path)
		{
			if (path == null) throw new ArgumentNullException(MagicString.XReadOptions_023, MagicString.XReadOptions_002);
			doc.ReadOfficeDoc(path, false, this);
		}
		void DoReadMSOffice(Doc doc, string path)
		{
			// The importer works through the two adapter classes below, which expose this Doc and
			// these options.
			MSOfficeDetails.Importer.Import(new DocForMSOffice(doc), path, new MSOfficeReadOptions(this));
		}
		Doc DoReadRtf(Doc doc, string path)
		{
			// The page size for RTF layout comes from DefaultRect; the RTF task returns XPS bytes,
			// which are then imported as XPS with the doc cleared.
			ImportRtfTaskParameters parameters = new ImportRtfTaskParameters(mDefaultRect.DirectRect.GetSize());
			DoReadXPS(doc, ImportRtfTask.Run(parameters.SetSource(path), mTimeout).Data, true);
			// Returns the doc so the image paths can pass it straight to NewImageFromDoc.
			return doc;
		}
		Doc DoReadRtf(Doc doc, Stream stream)
		{
			ImportRtfTaskParameters parameters = new ImportRtfTaskParameters(mDefaultRect.DirectRect.GetSize());
			DoReadXPS(doc, ImportRtfTask.Run(parameters.SetSource(stream), mTimeout).Data, true);
			return doc;
		}
		Doc DoReadRtf(Doc doc, byte[] data)
		{
			ImportRtfTaskParameters parameters = new ImportRtfTaskParameters(mDefaultRect.DirectRect.GetSize());
			DoReadXPS(doc, ImportRtfTask.Run(parameters.SetSource(data), mTimeout).Data, true);
			return doc;
		}
		void DoReadWordGlue(Doc doc, string path)
		{
			if (path == null) throw new ArgumentNullException(MagicString.XReadOptions_025, MagicString.XReadOptions_002);
			// The doc is cleared, then its underlying document is wrapped in a ReincarnatedDoc so
			// WordGlueUtils writes into the same document; only the wrapper is disposed
			// afterwards.
			doc.Clear();
			ReincarnatedDoc newDoc = new ReincarnatedDoc();
			try
			{
				newDoc.Reincarnate(doc.mDoc, null);
				WordGlueUtils.Read(newDoc, path);
			}
			finally
			{
				newDoc.Dispose();
			}
		}
		void DoReadSVG(Doc doc, string path)
		{
			if (path == null) throw new ArgumentNullException(MagicString.XReadOptions_026, MagicString.XReadOptions_002);
			// DefaultRect, ShrinkToFit, DefaultFont and DotsPerInch are the only settings SVG
			// reads use.
			doc.ReadSVGDoc(path, false, mDefaultRect, mShrinkToFit, mDefaultFont, mDotsPerInch);
		}


		/// <summary>
		/// Has two roles. With a null doc it is the probe used by GetReadModule: failures are
		/// swallowed and the stream position is restored. With a doc it builds one page per frame,
		/// reusing any image the probe has already cached in result.Image.
		/// </summary>
		private bool DoReadImage(Doc doc, string path, byte[] data, Stream stream, XReadResult result)
		{
			if (result.Image == null)
			{
				bool succeeded = false;
				long position = -1;
				try
				{
					result.Image = new XImage();
					if (path != null) result.Image.SetFile(path);
					else if (data != null) result.Image.SetData(data);
					else if (stream != null)
					{
						if (stream.CanSeek) position = stream.Position;
						result.Image.SetStream(stream, null, true);
					}
					// Success means the image reports at least one frame; anything else is
					// disposed in finally.
					if (result.Image.FrameCount > 0) succeeded = true;
				}
				catch
				{
					// Exceptions are rethrown only for a real read; during probing they just mean
					// "not a raster image".
					if (doc != null) throw;
				}
				finally
				{
					if (!succeeded && result.Image != null)
					{
						result.Image.Dispose();
						result.Image = null;
					}
				}
				// Rewinding applies only to a failed probe on a seekable stream, so the next
				// detection step sees the original position.
				if (!succeeded && doc == null && position >= 0) stream.Position = position;
			}

			if (doc != null && result.Image != null && !ImageDelayLoad)
			{
				doc.Clear();
				for (int i = 1, n = result.Image.FrameCount; i <= n; i++)
				{
					result.Image.Frame = i;
					// Converts pixels to points, for example 1200 pixels at 300 dpi gives 1200 *
					// 72 / 300 = 288 points.
					double width = result.Image.Width * 72 / ImageUtils.NormalizeReadResolution(result.Image.HRes);
					double height = result.Image.Height * 72 / ImageUtils.NormalizeReadResolution(result.Image.VRes);
					doc.MediaBox.SetSides(0, 0, width, height);
					// The drawing rect is set to the new media box before AddPage so the image
					// fills the page.
					doc.Rect.String = doc.MediaBox.String;
					doc.Page = doc.AddPage();
					doc.AddImageObject(result.Image, mPreserveTransparency);
				}

				// Returns to the first page and resets the rect to that page's media box.
				doc.PageNumber = 1;
				doc.Rect.String = doc.MediaBox.String;
			}
			return result.Image != null;
		}
		/// <summary>
		/// Chooses a module in stages: header signatures, then the extension, then a trial image
		/// load, then a specific error for Office extensions with no usable handler, then a second
		/// signature pass over up to 100000 bytes. It returns the first match and never returns
		/// Default.
		/// </summary>
		internal ReadModuleType GetReadModule(string path, byte[] data, Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result)
		{
			bool tiffUnmanaged = UsesTiffUnmanaged(path);
			//test if can detect file type from its bytes
			if (data != null && data.Length > 4)
			{
				if (XUtils.StartsWithPdf(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_089;
					return ReadModuleType.Pdf;
				}
				if (XUtils.StartsWithEps(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_027;
					return ReadModuleType.Eps;
				}
				if (XUtils.StartsWithRtf(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_028;
					return ReadModuleType.RichTextFormat;
				}
				if (XUtils.StartsWithJpeg(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_029;
					return ReadModuleType.BasicImage;
				}
				if (XUtils.StartsWithPsd(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_030;
					return ReadModuleType.Photoshop;
				}
				if (XUtils.StartsWithTiff(data) && !tiffUnmanaged)
				{
					result.ActualFileExtension = MagicString.XReadOptions_031;
					return ReadModuleType.Tiff;
				}
			}

			//test if can detect from file extension
			MSOfficeAppType msoType = MSOfficeAppType.None;
			bool msoInstalled = false;		//stop repeated evaluation of things which don't change
			bool ooTest = false;
			bool wgTest = false;
			// The extension comes from the path when there is one, otherwise from FileExtension
			// with a leading dot removed and lowercased. For example, ".DOCX" becomes "docx"; a
			// null or empty FileExtension stays as it is.
			string ext = (path != null) ? Utilities.FindFileExtension(path).ToLowerInvariant()
				: (string.IsNullOrEmpty(mFileExtension) ? mFileExtension :
				((mFileExtension[0] == '.') ? mFileExtension.Substring(1) : mFileExtension).ToLowerInvariant());
			if (!string.IsNullOrEmpty(ext))
			{
				if (ext == MagicString.XReadOptions_032 || ext == MagicString.XReadOptions_033 || ext == MagicString.XReadOptions_034)
					return ReadModuleType.Pdf;
				if (ext == MagicString.XReadOptions_035 || ext == MagicString.XReadOptions_036)
					return ReadModuleType.Svg;
				if (ext == MagicString.XReadOptions_037 || ext == MagicString.XReadOptions_038)
					return ReadModuleType.Xps;
				if (ext == MagicString.XReadOptions_094)
					return ReadModuleType.SwfVector;
				if (ext == MagicString.XReadOptions_039 || ext == MagicString.XReadOptions_040 || ext == MagicString.XReadOptions_095)
					return ReadModuleType.Eps;
				if (ext == MagicString.XReadOptions_041 || ext == MagicString.XReadOptions_042)
					return ReadModuleType.Tiff;
				if (ext == MagicString.XReadOptions_043)
					return ReadModuleType.Photoshop;
				if (ext == MagicString.XReadOptions_044 || ext == MagicString.XReadOptions_096)
					return ReadModuleType.RichTextFormat;
				// An Office extension goes to MSOffice only when Office is installed with the
				// fixed-format add-in. Otherwise OpenOffice and WordGlue are tried, and Office
				// installed without the add-in falls back to XpsAny.
				msoType = MSOfficeUtils.ExtensionToApp(ext);
				if (msoType != MSOfficeAppType.None)
				{
					msoInstalled = MSOfficeUtils.MSOfficeInstalled(msoType);
					if (msoInstalled && MSOfficeUtils.HasFixedFormatAddIn(msoType)) return ReadModuleType.MSOffice;
				}
				if (OpenOfficeUtils.IsOpenOfficeExtension(ext))
				{
					ooTest = true;
					if (OpenOfficeUtils.OpenOfficeInstalled) return ReadModuleType.OpenOffice;
				}
				if (WordGlueUtils.IsWordGlueExtension(ext))
				{
					wgTest = true;
					if (WordGlueUtils.WordGlueInstalled) return ReadModuleType.WordGlue;
				}
				if (msoType != MSOfficeAppType.None && msoInstalled) return ReadModuleType.XpsAny;
				if (tiffUnmanaged) return ReadModuleType.BasicImage;
			}

			//test if can detect file type by having a go at reading it
			if (!pathIsIncomplete || !dataIsIncomplete || stream != null)
			{
				// The trial load gets only complete sources: the path when pathIsIncomplete is
				// false, the data when dataIsIncomplete is false, and any stream.
				if (DoReadImage(null, pathIsIncomplete ? null : path, dataIsIncomplete ? null : data, stream, result)) return ReadModuleType.BasicImage;
			}

			//give a good error message
			if (msoType != MSOfficeAppType.None && ooTest && wgTest) throw PDFException.Create(MagicString.XReadOptions_049);
			if (msoType != MSOfficeAppType.None) throw PDFException.Create(MagicString.XReadOptions_050);
			if (ooTest) throw PDFException.Create(MagicString.XReadOptions_051);
			if (wgTest) throw PDFException.Create(MagicString.XReadOptions_052);

			//try a bit harder with the data
			if (dataIsIncomplete)
			{
				// Only a partial header is retried; errors while re-reading are ignored and
				// detection goes on with the bytes already held.
				if (data == null || data.Length < 100000)
				{
					try
					{
						if (path != null) data = FileUtils.ReadPartialDataFromFile(path, 100000);
						else if (stream != null && stream.CanSeek)
						{
							long pos = stream.Position;
							long available = stream.Length - pos;
							int count = (available >= 100000) ? 100000 : (available <= 0 ? 0 : (int)available);
							int existing = (data == null) ? 0 : data.Length;
							if (existing < count)
							{
								try
								{
									// Reads on from what is already held, for example 32 existing
									// bytes of 5000 available skips 32 and reads 4968 more; the
									// position is always restored.
									if (existing > 0) stream.Seek(existing, SeekOrigin.Current);
									byte[] newData = new byte[count];
									if (existing > 0) Array.Copy(data, 0, newData, 0, existing);
									stream.Read(newData, existing, count - existing);
									data = newData;
								}
								finally
								{
									stream.Position = pos;
								}
							}
						}
					}
					catch
					{
					}
				}
			}
			// The second pass also checks PNG and searches inside the data for PDF or EPS content,
			// not just at its start.
			if (data != null && data.Length > 4)
			{
				if (XUtils.StartsWithPdf(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_089;
					return ReadModuleType.Pdf;
				}
				if (XUtils.StartsWithEps(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_027;
					return ReadModuleType.Eps;
				}
				if (XUtils.StartsWithPsd(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_030;
					return ReadModuleType.Photoshop;
				}
				if (XUtils.StartsWithTiff(data) && !tiffUnmanaged)
				{
					result.ActualFileExtension = MagicString.XReadOptions_031;
					return ReadModuleType.Tiff;
				}
				if (XUtils.StartsWithRtf(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_028;
					return ReadModuleType.RichTextFormat;
				}
				if (XUtils.StartsWithJpeg(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_029;
					return ReadModuleType.BasicImage;
				}
				if (XUtils.StartsWithPng(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_097;
					return ReadModuleType.BasicImage;
				}
				if (XUtils.ContainsPdf(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_089;
					return ReadModuleType.Pdf;
				}
				if (XUtils.ContainsEps(data))
				{
					result.ActualFileExtension = MagicString.XReadOptions_027;
					return ReadModuleType.Eps;
				}
			}
			throw PDFException.Create(MagicString.XReadOptions_053);
		}


		private static bool UsesTiffUnmanaged(string path)
		{
			return false;
		}




		/// <summary>
		/// Test whether the two XReadOptions are the same.
		/// </summary>
		[Category("Settings"),
			Description("Test whether the two XReadOptions are the same.")]
		public bool Equals(XReadOptions other)
		{
			// The first test is by reference. Dictionaries and ListDictionaries go through
			// object.Equals, which for those types compares references, so separately built
			// dictionaries make two instances unequal even with identical entries. ShrinkToFit,
			// OpenPortfolios, DotsPerInch and ImageDelayLoad do not take part.
			if (this == other) return true;
			if (other == null) return false;
			return
				mAddForms == other.mAddForms &&
				mAddLinks == other.mAddLinks &&
				mBookmark == other.mBookmark &&
				mContentItem == other.mContentItem &&
				mDefaultFont == other.mDefaultFont &&
				object.Equals(mDefaultRect, other.mDefaultRect) &&
				mFrame == other.mFrame &&
				mAllowMacros == other.mAllowMacros &&
				object.Equals(mOfficeOptions, other.mOfficeOptions) &&
				mErrorHandling == other.mErrorHandling &&
				mRepair == other.mRepair &&
				mFileExtension == other.mFileExtension &&
				mRasterImageImportLog == other.mRasterImageImportLog &&
				mMakeFieldNamesUnique == other.MakeFieldNamesUnique &&
				object.Equals(mOpenOfficePDFOptions, other.mOpenOfficePDFOptions) &&
				object.Equals(mMSOfficeParameters, other.mMSOfficeParameters) &&
				object.Equals(mOperation, other.mOperation) &&
				mPassword == other.mPassword &&
				mPreserveTransparency == other.mPreserveTransparency &&
				mReadModule == other.mReadModule &&
				mSkipRevisions == other.mSkipRevisions &&
				mTimeout == other.mTimeout;
		}
		/// <summary>
		/// Test whether the two read options are the same.
		/// </summary>
		[Category("Settings"),
			Description("Test whether the two read options are the same.")]
		public override bool Equals(object obj)
		{
			// Any object that is not an XReadOptions, and null, compares unequal.
			return Equals(obj as XReadOptions);
		}
		/// <summary>
		/// A hash code for the XReadOption.
		/// </summary>
		[Category("Settings"),
			Description("A hash code for the XReadOption.")]
		public override int GetHashCode()
		{
			// Combines the same fields that Equals compares, with null fields counted as 0, so
			// equal instances hash alike.
			int hash = 17;
			Utilities.CombineHash(ref hash, mAddForms.GetHashCode());
			Utilities.CombineHash(ref hash, mAddLinks.GetHashCode());
			Utilities.CombineHash(ref hash, mBookmark.GetHashCode());
			Utilities.CombineHash(ref hash, mContentItem.GetHashCode());
			Utilities.CombineHash(ref hash, (mDefaultFont == null) ? 0 : mDefaultFont.GetHashCode());
			Utilities.CombineHash(ref hash, (mDefaultRect == null) ? 0 : mDefaultRect.GetHashCode());
			Utilities.CombineHash(ref hash, mFrame.GetHashCode());
			Utilities.CombineHash(ref hash, mAllowMacros.GetHashCode());
			Utilities.CombineHash(ref hash, (mOfficeOptions == null) ? 0 : mOfficeOptions.GetHashCode());
			Utilities.CombineHash(ref hash, mErrorHandling.GetHashCode());
			Utilities.CombineHash(ref hash, mRepair.GetHashCode());
			Utilities.CombineHash(ref hash, (mFileExtension == null) ? 0 : mFileExtension.GetHashCode());
			Utilities.CombineHash(ref hash, (mRasterImageImportLog == null) ? 0 : mRasterImageImportLog.GetHashCode());
			Utilities.CombineHash(ref hash, mMakeFieldNamesUnique.GetHashCode());
			Utilities.CombineHash(ref hash, (mOpenOfficePDFOptions == null) ? 0 : mOpenOfficePDFOptions.GetHashCode());
			Utilities.CombineHash(ref hash, (mMSOfficeParameters == null) ? 0 : mMSOfficeParameters.GetHashCode());
			Utilities.CombineHash(ref hash, (mOperation == null) ? 0 : mOperation.GetHashCode());
			Utilities.CombineHash(ref hash, (mPassword == null) ? 0 : mPassword.GetHashCode());
			Utilities.CombineHash(ref hash, mPreserveTransparency.GetHashCode());
			Utilities.CombineHash(ref hash, mReadModule.GetHashCode());
			Utilities.CombineHash(ref hash, mSkipRevisions.GetHashCode());
			Utilities.CombineHash(ref hash, mTimeout.GetHashCode());
			return hash;
		}
		/// <summary>
		/// Creates a deep copy of the current XReadOptions.
		/// </summary>
		[Category("Settings"),
			Description("Creates a deep copy of the current XReadOptions.")]
		public XReadOptions Clone()
		{
			// Starts from constructor defaults, so fields not copied here, such as ShrinkToFit,
			// OpenPortfolios and DotsPerInch, take default values. The Operation is not copied
			// either, so disposing the clone never disposes this instance's operation.
			XReadOptions clone = new XReadOptions();
			clone.mAddForms = this.mAddForms;
			clone.mAddLinks = this.mAddLinks;
			clone.mBookmark = this.mBookmark;
			clone.mContentItem = this.mContentItem;
			clone.mDefaultFont = this.mDefaultFont;
			clone.mDefaultRect = (this.mDefaultRect == null) ? null : this.mDefaultRect.Clone();
			clone.mFrame = this.mFrame;
			clone.mAllowMacros = this.mAllowMacros;
			clone.mOfficeOptions = null;
			if (mOfficeOptions != null)
			{
				clone.mOfficeOptions = new ListDictionary();
				// Entries are copied into a new dictionary, but the key and value objects
				// themselves are shared.
				foreach (DictionaryEntry entry in mOfficeOptions)
					clone.mOfficeOptions.Add(entry.Key, entry.Value);
			}
			clone.mErrorHandling = this.mErrorHandling;
			clone.mRepair = this.mRepair;
			clone.mFileExtension = this.mFileExtension;
			clone.mRasterImageImportLog = this.mRasterImageImportLog;
			clone.mMakeFieldNamesUnique = this.mMakeFieldNamesUnique;
			clone.mOpenOfficePDFOptions = null;
			if (mOpenOfficePDFOptions != null)
			{
				clone.mOpenOfficePDFOptions = new ListDictionary();
				foreach (DictionaryEntry entry in mOpenOfficePDFOptions)
					clone.mOpenOfficePDFOptions.Add(entry.Key, entry.Value);
			}
			clone.mMSOfficeParameters = null;
			if (mMSOfficeParameters != null)
			{
				clone.mMSOfficeParameters = new Dictionary<string, string>();
				foreach (KeyValuePair<string, string> kvp in mMSOfficeParameters)
					clone.mMSOfficeParameters.Add(kvp.Key, kvp.Value);
			}
			clone.mPassword = this.mPassword;
			clone.mPreserveTransparency = this.mPreserveTransparency;
			clone.mReadModule = this.mReadModule;
			clone.mSkipRevisions = this.mSkipRevisions;
			clone.mTimeout = this.mTimeout;
			return clone;
		}

		private ReadModuleType mReadModule;
		private BookmarkType mBookmark;
		private ContentItemType mContentItem;
		private string mPassword;
		private string mFileExtension;
		/// <summary>
		/// Backing field for Log; it holds the last import log text from AddImageObject.
		/// </summary>
		private string mRasterImageImportLog;
		private bool mPreserveTransparency;
		private int mTimeout;
		private bool mAllowMacros;
		private bool mMakeFieldNamesUnique;
		/// <summary>
		/// Disposed by Dispose whether or not the caller created it.
		/// </summary>
		private Operation mOperation;
		private long mFrame;
		private bool mAddForms;
		private bool mAddLinks;
		private ListDictionary mOpenOfficePDFOptions;
		private Dictionary<string, string> mMSOfficeParameters;
		private ListDictionary mOfficeOptions;
		private XRect mDefaultRect;
		private bool mShrinkToFit;
		private string mDefaultFont;
		/// <summary>
		/// Internal only; it decides whether DoReadImage builds pages and how the Read wrappers
		/// release the result image.
		/// </summary>
		private bool mImageDelayLoad;
		private bool mRepair;
		private int mSkipRevisions;
		private bool mOpenPortfolios;
		private double mDotsPerInch;

		private ErrorHandlingType mErrorHandling;

		/// <summary>
		/// Exposes a Doc to the MS Office importer through its interface, forwarding each member to
		/// the wrapped Doc.
		/// </summary>
		internal sealed class DocForMSOffice : MSOfficeDetails.IDoc
		{
			private Doc mDoc;
			public DocForMSOffice(Doc doc) { mDoc = doc; }
			public int Page { get { return mDoc.Page; } set { mDoc.Page = value; } }
			public int Root { get { return mDoc.Root; } }
			public int PageNumber { get { return mDoc.PageNumber; } set { mDoc.PageNumber = value; } }
			public int PageCount { get { return mDoc.PageCount; } }
			/// <summary>
			/// Builds a new NRect.D from the media box's rectangle on each access.
			/// </summary>
			public NRect.D MediaBox { get { return new NRect.D(mDoc.MediaBox.mRect); } }
			public void Delete(int id) { mDoc.Delete(id); }
			public string ReadPDFDoc(string path, string password, bool isTempFile, MSOfficeDetails.IReadOptions options)
			{
				// The cast works because MSOfficeReadOptions.BaseOptions returns the XReadOptions
				// it wraps.
				return mDoc.ReadPDFDoc(path, password, isTempFile, (XReadOptions)options.BaseOptions);
			}
			public void ReadXPSDoc(string path, MSOfficeDetails.IReadOptions options)
			{
				// The options argument is not used for XPS reads.
				mDoc.ReadXPSDoc(path, false);
			}
			public string GetInfo(int id, string type) { return mDoc.GetInfo(id, type); }
			public int GetInfoInt(int id, string type) { return mDoc.GetInfoInt(id, type); }
			public double GetInfoDouble(int id, string type) { return mDoc.GetInfoDouble(id, type); }
			public void SetInfo(int id, string type, string info) { mDoc.SetInfo(id, type, info); }
			public void SetInfo(int id, string type, int info) { mDoc.SetInfo(id, type, info); }
			public void SetInfo(int id, string type, double info) { mDoc.SetInfo(id, type, info); }
			public void SetInfo(int id, string type, DateTime info) { mDoc.SetInfo(id, type, info); }
			public int AddFont(string font) { return mDoc.AddFont(font); }
			/// <summary>
			/// The language enum is converted between the two namespaces by numeric value.
			/// </summary>
			public int EmbedFont(string font, WebAlvetor.ABCpdf14.LanguageType language, bool vertical, bool subset) { return mDoc.EmbedFont(font, (WebAlvetor.ABCpdf11.LanguageType)language, vertical, subset); }
			public int AddObject(string obj) { return mDoc.AddObject(obj); }
			/// <summary>
			/// Creates a bookmark, adds it to the document's bookmarks and returns its object ID.
			/// </summary>
			public int AddNewBookmark() { Bookmark bookmark = Bookmark.Create(); mDoc.Bookmark.Add(bookmark); return bookmark.ID; }
		}

		/// <summary>
		/// A live view of the options for the MS Office importer: each property reads the current
		/// XReadOptions value when accessed, and the enums are cast across namespaces by numeric
		/// value.
		/// </summary>
		private sealed class MSOfficeReadOptions : MSOfficeDetails.IReadOptions
		{
			private XReadOptions mReadOptions;
			public MSOfficeReadOptions(XReadOptions readOptions) { mReadOptions = readOptions; }
			public IDisposable BaseOptions { get { return mReadOptions; } }
			public WebAlvetor.ABCpdf14.BookmarkType Bookmarks { get { return (WebAlvetor.ABCpdf14.BookmarkType)mReadOptions.Bookmarks; } }
			public WebAlvetor.ABCpdf14.ContentItemType ContentItem { get { return (WebAlvetor.ABCpdf14.ContentItemType)mReadOptions.ContentItem; } }
			public string Password { get { return mReadOptions.Password; } }
			public int Timeout { get { return mReadOptions.Timeout; } }
			public bool EnableMSOfficeMacros { get { return mReadOptions.EnableMSOfficeMacros; } }
			public bool MakeFieldNamesUnique { get { return mReadOptions.MakeFieldNamesUnique; } }
			public long Frame { get { return mReadOptions.Frame; } }
			public bool AddForms { get { return mReadOptions.AddForms; } }
			public Dictionary<string, string> Parameters { get { return mReadOptions.MSOfficeParameters; } }
			/// <summary>
			/// Always true for reads made through these options.
			/// </summary>
			public bool UseCommandUris { get { return true; } }
		}
	}
}
