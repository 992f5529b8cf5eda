/*
 * Holds the settings for importing a document into a Doc or an XImage, and carries out the import
 * itself. Each entry point works the same way: Read into a Doc from a path, byte array or stream,
 * or NewImageFromFile, NewImageFromData and NewImageFromStream for an XImage. It clears importLog,
 * resolves ReadModuleType.Default through TryGetReadModule using leading bytes, the extension and
 * an image-decoder probe, then hands off to a reader for that module. The NewImageFrom methods
 * store the resolved module back into mReadModule, and AddImageObject later switches on that field
 * to place the image, so changing ReadModule in between changes how the image is added.
 * XReadResult carries the chosen module, the extension and any decoded image from detection to
 * reading, and the nested adapter types expose these options and a Doc to the MSOffice importer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The XReadOptions for a read operation.  Note that
	/// some of these options only apply to certain ReadModule.
	/// </summary>
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Settings for read operations.")]
	public sealed class XReadOptions: IDisposable, IEquatable<XReadOptions>
	{
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private ReadModuleType mReadModule = ReadModuleType.Default;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private BookmarkType mBookmarks = BookmarkType.Default;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private ContentItemType mContentItem = ContentItemType.Default;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private string mPassword;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private string mFileExtension;
        /// <summary>
        /// Note that this is also internally declared in XReadOptions as a property.
        /// </summary>
        private bool mPreserveTransparency;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private int mTimeout = 60000;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// The MSOffice read module now disables macros by default, and this is now
        /// a strictly opt-in setting.
        /// </summary>
        private bool mEnableMSOfficeMacros;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private bool mMakeFieldNamesUnique = true;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private WebAlvetor.ABCpdf14.Operations.Operation mOperation;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private long mFrame;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private bool mAddForms;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private bool mAddLinks;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private ListDictionary mOpenOfficeParameters = Internal.OfficeConversionParameters.NewDefaultParameters();
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private Dictionary<string, string> mMSOfficeParameters = new Dictionary<string, string>();
        /// <summary>
        /// Has no property in this class and is used only by Equals, GetHashCode and Clone. A null
        /// dictionary and an empty one compare unequal in DictionaryEquals but give the same hash
        /// contribution of 0.
        /// </summary>
        private ListDictionary mOtherParameters;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private bool mRichConversion = true;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private XRect mDefaultRect = new XRect(XText.DefaultSVGRect);
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private bool mShrinkToFit = true;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private string mDefaultFont = XText.DefaultSVGFont;
        /// <summary>
        /// Backs Log. Every ReadSource overload and every NewImageFrom entry point resets it to
        /// null. AddImageObject refills it from the "Import.MSOfficeLog" info of the object it
        /// added.
        /// </summary>
        private string importLog;
        /// <summary>
        /// Note that this is also internally declared in XReadOptions as a property.
        /// </summary>
        private bool mImageDelayLoad;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private bool mRepair;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private int mVersionsToSkipBack;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private bool mOpenPortfolios = true;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private double mDotsPerInch = 96.0;
        /// <summary>
        /// Note that this is also explicitly declared in XReadOptions as a property.
        /// </summary>
        private ErrorHandlingType mErrorHandling = ErrorHandlingType.OutputUntilError;
        /// <summary>
        /// Note that this is also internally declared in XReadOptions as a property.
        /// </summary>
        private bool mPreferFlashOverVectorSWFModule;

		/// <summary>
		/// XReadOptions constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("XReadOptions constructor.")]
		public XReadOptions() {}

        /// <summary>
        /// TryGetReadModule consults this only for the "swf" extension: true selects FlashNative,
        /// and the default false selects SwfVector.
        /// </summary>
        internal bool PreferFlashOverVectorSWFModule
        {
            get { return mPreferFlashOverVectorSWFModule; }
            set { mPreferFlashOverVectorSWFModule = value; }
        }
    
        /// <summary>
        /// Dispose of the XReadOptions.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Dispose of the XReadOptions.")]
        public void Dispose()
        {
            // Disposes whatever Operation is assigned, including one a caller set through the
            // Operation property. The field is then cleared, so a second Dispose call does
            // nothing.
            if (mOperation != null)
            {
                mOperation.Dispose();
                mOperation = null;
            }
        }

        /// <summary>
        /// The module to use.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The module to use.")]
        public ReadModuleType ReadModule
        {
            // Default asks each read to detect the module. NewImageFromFile, NewImageFromData and
            // NewImageFromStream overwrite this field with the detected module. The Read paths
            // keep detection in a local and report it only through XReadResult.ActualReadModule.
            get { return mReadModule; }
            set { mReadModule = value; }
        }

        /// <summary>
        /// Bookmark creation strategy.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Bookmark creation strategy.")]
        public BookmarkType Bookmarks
        {
            get { return mBookmarks; }
            set { mBookmarks = value; }
        }

        /// <summary>
        /// Content items to process.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Content items to process.")]
        public ContentItemType ContentItem
        {
            get { return mContentItem; }
            set { mContentItem = value; }
        }

        /// <summary>
        /// The error-handling option.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The error-handling option.")]
        public ErrorHandlingType ErrorHandling
        {
            get { return mErrorHandling; }
            set { mErrorHandling = value; }
        }

        /// <summary>
        /// The password needed to read the source.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The password needed to read the source.")]
        public string Password
        {
            // Passed to the PDF reader, to PrintToXps, and through the adapter to the MSOffice
            // importer. ReadXpsAnyFile uses it only when the XpsImportOperation has no password of
            // its own.
            get { return mPassword; }
            set { mPassword = value; }
        }

        /// <summary>
        /// The file extension when the source is specified not with a path or
        /// a file name.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The file extension when the source is specified not with a path or a file name.")]
        public string FileExtension
        {
            // Used when the source has no path. TryGetReadModule strips one leading dot and
            // lowercases it, so ".SVG" and "svg" both select Svg. TempFile names and SWF stream
            // URIs use the value exactly as given.
            get { return mFileExtension; }
            set { mFileExtension = value; }
        }

        /// <summary>
        /// The import warning and information log.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The import warning and information log.")]
        public string Log
        {
            // The setter is internal. The value comes from importLog, so it reflects only the
            // latest AddImageObject since the last read reset it.
            get { return importLog; }
            internal set { importLog = value; }
        }

        /// <summary>
        /// Indicates whether the transparency of raster images
        /// should be preserved.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Indicates whether the transparency of raster images should be preserved.")]
        public bool PreserveTransparency
        {
            get { return mPreserveTransparency; }
            set { mPreserveTransparency = value; }
        }

        /// <summary>
        /// The timeout for external components.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The timeout for external components.")]
        public int Timeout
        {
            // Milliseconds, as MakeSwfImportOperation converts it with
            // TimeSpan.TicksPerMillisecond: the default 60000 is 60 seconds. It is also handed to
            // PrintToXps, ImportAny and ImportRtfTask.Run. XpsAny and OpenOffice image creation
            // reject zero or negative values.
            get { return mTimeout; }
            set { mTimeout = value; }
        }

        /// <summary>
        /// Whether to enable macros when opening MS Office documents.  This property
        /// is supported only for Word, Excel and Powerpoint.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
        public bool EnableMSOfficeMacros
        {
            get { return mEnableMSOfficeMacros; }
            set { mEnableMSOfficeMacros = value; }
        }

        /// <summary>
        /// Whether the values of form elements with the same name
        /// are distinct.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Whether the values of form elements with the same name are distinct.")]
        public bool MakeFieldNamesUnique
        {
            get { return mMakeFieldNamesUnique; }
            set { mMakeFieldNamesUnique = value; }
        }

        /// <summary>
        /// The Operation to use.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The Operation to use.")]
        public WebAlvetor.ABCpdf14.Operations.Operation Operation
        {
            // When set, SwfVector, Xps and XpsAny reads use this operation instead of building
            // their own. In that case they attach none of their page or frame handlers and do not
            // dispose it afterwards. An operation of the wrong type makes those modules throw.
            get { return mOperation; }
            set { mOperation = value; }
        }

        /// <summary>
        /// The frame to be read from a multiple frame image such
        /// as a movie.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The frame to be read from a multiple frame image such as a movie.")]
        public long Frame
        {
            // For SwfVector, MakeSwfImportOperation uses Math.Max(1, Frame), so the default 0 and
            // any negative value both read frame 1. The MSOffice adapter passes the raw value on.
            get { return mFrame; }
            set { mFrame = value; }
        }

        /// <summary>
        /// Whether form fields should be live.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Whether form fields should be live.")]
        public bool AddForms
        {
            get { return mAddForms; }
            set { mAddForms = value; }
        }

        /// <summary>
        /// Whether links should be live.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Whether links should be live.")]
        public bool AddLinks
        {
            get { return mAddLinks; }
            set { mAddLinks = value; }
        }

        /// <summary>
        /// OpenOffice.org PDF conversion control parameters.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("OpenOffice.org PDF conversion control parameters.")]
        public ListDictionary OpenOfficeParameters
        {
            // Starts as NewDefaultParameters() and may be replaced or set to null. Clone copies
            // the entries into a new ListDictionary, and Equals compares entries rather than
            // references.
            get { return mOpenOfficeParameters; }
            set { mOpenOfficeParameters = value; }
        }

        /// <summary>
        /// MS Office PDF conversion control parameters.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("MS Office PDF conversion control parameters.")]
        public Dictionary<string, string> MSOfficeParameters
        {
            // Reaches the MSOffice importer through XReadOptionsAdapter.Parameters. Clone copies
            // the key/value pairs into a new Dictionary.
            get { return mMSOfficeParameters; }
            set { mMSOfficeParameters = value; }
        }

        /// <summary>
        /// Whether to do rich conversion of documents.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Whether to do rich conversion of documents.")]
        public bool RichConversion
        {
            // Exposed to the MSOffice importer as UseCommandUris.
            get { return mRichConversion; }
            set { mRichConversion = value; }
        }

        /// <summary>
        /// The default document size for documents that
        /// do not specify a size.  The default is letter size.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The default document size for documents that do not specify a size.")]
        public XRect DefaultRect
        {
            // Passed to SVG reading. RTF import uses only its width and height, and falls back to
            // XText.DefaultSVGRect when it is null. Clone copies it with XRect.Clone, so the
            // copies can be changed independently.
            get { return mDefaultRect; }
            set { mDefaultRect = value; }
        }

        /// <summary>
        /// Whether to try and determine the document size
        /// based on the size of the content.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Whether to try and determine the document size based on the size of the content.")]
        public bool ShrinkToFit
        {
            get { return mShrinkToFit; }
            set { mShrinkToFit = value; }
        }

        /// <summary>
        /// The font to use for text that does not specify a font.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The font to use for text that does not specify a font.")]
        public string DefaultFont
        {
            // Handed to ReadSVGDoc together with DefaultRect, ShrinkToFit and DotsPerInch. The
            // other read modules here do not use it.
            get { return mDefaultFont; }
            set { mDefaultFont = value; }
        }

        /// <summary>
        /// When true, ReadImage decodes into result.Image but adds no pages to the doc.
        /// ReadInMultipleModes passes the flag on to result.DisposeImage.
        /// </summary>
        internal bool ImageDelayLoad
        {
            get { return mImageDelayLoad; }
            set { mImageDelayLoad = value; }
        }

        /// <summary>
        /// Perform extra checks when reading, for importing non-compliant
        /// PDF documents.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Perform extra checks when reading, for importing non-compliant PDF documents."), Obsolete("Use 'Repair' instead.")]
        public bool ExtraChecks
        {
            // Reads and writes the same field as Repair, so setting either property changes both.
            get { return mRepair; }
            set { mRepair = value; }
        }

        /// <summary>
        /// As far as possible, silently repair corrupt PDF documents
        /// during the read process.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("As far as possible, silently repair corrupt PDF documents during the read process.")]
        public bool Repair
        {
            get { return mRepair; }
            set { mRepair = value; }
        }

        /// <summary>
        /// Skip back a number of revisions when reading an
        /// incrementally saved PDF document.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
        public int SkipRevisions
        {
            get { return mVersionsToSkipBack; }
            set { mVersionsToSkipBack = value; }
        }

        /// <summary>
        /// Whether to automatically open the default document inside
        /// a PDF portfolio rather than the portfolio itself.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
        public bool OpenPortfolios
        {
            // When true, the default, every successful PDF read ends in ImportViaPortfolio, which
            // may replace a portfolio with one of its embedded documents.
            get { return mOpenPortfolios; }
            set { mOpenPortfolios = value; }
        }

        /// <summary>
        /// The default resolution to use for the import.
        /// </summary>
        [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The default resolution to use for the import.")]
        public double DotsPerInch
        {
            // Within this class, used only by SVG reading.
            get { return mDotsPerInch; }
            set { mDotsPerInch = value; }
        }

        /// <summary>
        /// Clear cached data and terminate worker threads and worker processes for a
        /// read module.  Possible use cases include a daemon process that's intended
        /// to run for a long period of time and shouldn't leak resources, or a test
        /// process that wants to reset the internal state for reproducible results.
        /// </summary>
        /// <returns>True if resources were cleared, false otherwise.</returns>
        [System.ComponentModel.Category("Operation"), System.ComponentModel.Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
        public bool ClearCache()
        {
            // Only the MSOffice module has anything to clear here. The application pool is reached
            // through a static Instance and the Office info through a static call, so the clean-up
            // is not limited to this options object. Every other ReadModule, Default included,
            // returns false without doing anything.
            if (mReadModule == ReadModuleType.MSOffice)
            {
                Internal.MSOfficeApplicationPool.Instance.CleanUp();
                Internal.MSOfficeUtils.ClearOfficeInfo();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Read into a doc.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="path"></param>
        internal void Read(Doc doc, string path)
        {
            // These result-less overloads build a throwaway XReadResult and dispose it afterwards,
            // so the chosen module, the extension and any decoded image are never reported to the
            // caller.
            using (var result = new XReadResult(96.0, 96.0))
            {
                Read(doc, path, result);
            }
        }

        /// <summary>
        /// Read into a doc.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        internal void Read(Doc doc, byte[] data)
        {
            using (var result = new XReadResult(96.0, 96.0))
            {
                Read(doc, data, result);
            }
        }

        /// <summary>
        /// Read into a doc from a stream.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="stream"></param>
        internal void Read(Doc doc, Stream stream)
        {
            using (var result = new XReadResult(96.0, 96.0))
            {
                Read(doc, stream, result);
            }
        }

        /// <summary>
        /// Read into a doc.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="path"></param>
        internal void Read(Doc doc, string path, XReadResult result)
        {
            // Each overload with a result goes through ReadInMultipleModes, and the generic
            // argument picks the matching ReadSource overload.
            ReadInMultipleModes<string>(doc, path, result, ReadSource);
        }

        /// <summary>
        /// Read into a doc.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        internal void Read(Doc doc, byte[] data, XReadResult result)
        {
            ReadInMultipleModes<byte[]>(doc, data, result, ReadSource);
        }

        /// <summary>
        /// Read into a doc from a stream.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="stream"></param>
        internal void Read(Doc doc, Stream stream, XReadResult result)
        {
            ReadInMultipleModes<Stream>(doc, stream, result, ReadSource);
        }

        /// <summary>
        /// Shared wrapper for the Read overloads. It clears the doc first, so the doc's previous
        /// content is gone whether the read succeeds or throws. A PDFException passes through
        /// unchanged, and any other exception is converted by Transcode. The finally block always
        /// hands ImageDelayLoad to the result's image clean-up.
        /// </summary>
        private void ReadInMultipleModes<T>(Doc doc, T source, XReadResult result, Action<Doc, T, XReadResult> read)
        {
            try
            {
                doc.Clear();
                read(doc, source, result);
            }
            catch (PDFException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw PDFException.Transcode(e, true);
            }
            finally
            {
                result.DisposeImage(ImageDelayLoad);
            }
        }

        /// <summary>
        /// Read into a doc.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="path"></param>
        private void ReadSource(Doc doc, string path, XReadResult result)
        {
            // The resolved module lives in a local, so mReadModule stays Default for the next
            // read. ActualReadModule is set only if the switch finishes without throwing.
            ReadModuleType readModule = this.mReadModule;
            importLog = null;
            if (path == null)
            {
                throw new ArgumentNullException("path", "Value cannot be null.");
            }
            // The extension taken from the path is provisional. When a leading-bytes check
            // matches, TryGetReadModule overwrites it: a file named report.dat that starts with a
            // PDF header leaves ".pdf" here.
            result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();
            // Reads a 256-byte sample only when detection is needed, and otherwise a single byte.
            // The bytes are used only by GetReadModule.
            byte[] data = FileUtils.ReadPartialDataFromFile(path, (readModule == ReadModuleType.Default) ? 256 : 1);
            if (readModule == ReadModuleType.Default) // derive read module
            {
                // pathIsIncomplete false lets the image probe decode the whole file by path.
                // dataIsIncomplete true keeps the 256-byte sample from being decoded as a whole
                // image, and allows the later 100000-byte re-read.
                readModule = GetReadModule(path, data, null, false, true, result);
            }
            switch (readModule)
            {
            case ReadModuleType.SwfVector:
                Doc refDocSWF;
                bool ownSWFOp;
                // Passing null for rootSWF: the handlers then leave the root alone and record no
                // id.
                var swfOp = MakeSwfImportOperation(null, true, out ownSWFOp);
                // The operation's previous Doc is saved and restored in finally, so a
                // caller-supplied Operation gets its own Doc back even if Import throws. Only an
                // operation built by MakeSwfImportOperation (ownSWFOp) is disposed.
                refDocSWF = swfOp.Doc;
                try
                {
                    doc.Clear();
                    swfOp.Doc = doc;
                    swfOp.Import(path);
                }
                finally
                {
                    swfOp.Doc = refDocSWF;
                    if (ownSWFOp)
                    {
                        swfOp.Dispose();
                    }
                }
                // After import, ReadAdjustments makes the drawing rect match the current page's
                // media box.
                ReadAdjustments(doc);
                break;
            case ReadModuleType.MSOffice:
                ReadMSOfficeFile(doc, path);
                break;
            case ReadModuleType.WordGlue:
                ReadWordGlueDoc(doc, path);
                break;
            case ReadModuleType.RichTextFormat:
                NewPdfDocumentFromRtfFile(doc, path);
                break;
            case ReadModuleType.Xps:
                ReadXpsFile(doc, path, true);
                break;
            case ReadModuleType.XpsAny:
                ReadXpsAnyFile(doc, path, true);
                break;
            case ReadModuleType.OpenOffice:
                ReadOpenOfficeFile(doc, path);
                break;
            case ReadModuleType.Svg:
                ReadSVGFile(doc, path);
                break;
            case ReadModuleType.Pdf:
                // ReadPDFDoc reports failure as a message instead of throwing. A non-null message
                // becomes a PDFException, so only a successful read reaches ImportViaPortfolio.
                string pdfMessage = doc.ReadPDFDoc(path, mPassword, false, this);
                if (pdfMessage != null)
                {
                    throw PDFException.Create(pdfMessage);
                }
                ImportViaPortfolio(doc);
                break;
            case ReadModuleType.Eps:
                // ReadEPSDoc and ReadImage each take exactly one of path, data or stream, with the
                // other two passed as null.
                doc.ReadEPSDoc(path, null, null, this, result);
                break;
            case ReadModuleType.BasicImage:
            case ReadModuleType.Tiff:
            case ReadModuleType.Photoshop:
            case ReadModuleType.Jpeg2000:
            case ReadModuleType.EmfVector:
            case ReadModuleType.WebP:
            case ReadModuleType.Png:
            case ReadModuleType.Gif:
            case ReadModuleType.Jpeg:
            case ReadModuleType.Bmp:
            case ReadModuleType.FlashNative:
                // If detection's decoder probe already filled result.Image, ReadImage reuses it,
                // so the file is not decoded a second time.
                ReadImage(doc, path, null, null, readModule, result);
                break;
            // Default cannot reach here: GetReadModule returns a concrete module or throws.
            default:
                throw PDFException.Create("Invalid read module for Read.");
            }
            result.ActualReadModule = readModule;
        }

        /// <summary>
        /// Create an XImage from a file.
        /// </summary>
        /// <param name='path'>The file path.</param>
        /// <param name='result'>The XReadResult.</param>
        /// <returns>An XImage.</returns>
        internal XImage NewImageFromFile(string path, XReadResult result)
        {
            // Unlike ReadSource, this stores the resolved module in mReadModule, because
            // AddImageObject later switches on that field to decide how the image is placed.
            ReadModuleType readModule = this.mReadModule;
            importLog = null;
            if (path == null)
            {
                throw new ArgumentNullException("path", "Value cannot be null.");
            }
            result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();
            byte[] data = FileUtils.ReadPartialDataFromFile(path, (readModule == ReadModuleType.Default) ? 256 : 1);
            if (readModule == ReadModuleType.Default) // derive read module
            {
                readModule = GetReadModule(path, data, null, false, true, result);
            }
            this.mReadModule = readModule;
            switch (readModule)
            {
            case ReadModuleType.SwfVector:
                // SwfVector and Xps images only record their source here. A caller-supplied
                // Operation of the wrong type is rejected now, before any file is opened, rather
                // than when the image is added.
                if (mOperation != null && !(mOperation is SwfImportOperation))
                {
                    throw PDFException.Create("Invalid operation for image creation.");
                }
                // The FileStream is used only to read the SWF header and is closed when the using
                // block ends. mReadPath makes AddImageObject import the file again by path.
                using (System.IO.FileStream stream = new System.IO.FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    var swfImage = NewImageFromStream(stream);
                    swfImage.mReadPath = path;
                    return swfImage;
                }

            case ReadModuleType.Xps:
                if (mOperation != null && !(mOperation is XpsImportOperation))
                {
                    throw PDFException.Create("Invalid operation for image creation.");
                }
                return NewImageFromXpsFile(path);

            case ReadModuleType.XpsAny:
                if (mOperation != null && !(mOperation is XpsImportOperation))
                {
                    throw PDFException.Create("Invalid operation for image creation.");
                }
                return NewImageFromXpsAnyFile(path);

            case ReadModuleType.MSOffice:
                return NewImageFromMSOfficeFile(path);

            case ReadModuleType.WordGlue:
                return NewImageFromWordGlueFile(path);

            case ReadModuleType.RichTextFormat:
                // The RTF is converted into a new Doc, which the image keeps as mReadDoc.
                return NewImageFromPdfDoc(NewPdfDocumentFromRtfFile(new Doc(), path));

            case ReadModuleType.OpenOffice:
                return NewImageFromOpenOfficeFile(path);

            case ReadModuleType.Svg:
                return NewImageFromSVGFile(path);

            case ReadModuleType.Pdf:
                // isTemp false means the caller's file is never deleted, whether or not the read
                // fails.
                return NewImageFromPdfFile(path, false);
                    
            case ReadModuleType.Default:
            case ReadModuleType.Eps:
            case ReadModuleType.BasicImage:
            case ReadModuleType.Tiff:
            case ReadModuleType.Photoshop:
            case ReadModuleType.Jpeg2000:
            case ReadModuleType.EmfVector:
            case ReadModuleType.WebP:
            case ReadModuleType.Png:
            case ReadModuleType.Gif:
            case ReadModuleType.Jpeg:
            case ReadModuleType.Bmp:
            case ReadModuleType.FlashNative:
                // Formats the unmanaged loader decodes go through XImage.SetFileUnmanaged with
                // these options. NewImageFromManagedCode then links the image back to this object.
                return NewImageFromManagedCode<string>(path, (xImage, source, tempOptions) => xImage.SetFileUnmanaged(source, tempOptions));
                    
            default:
                throw PDFException.Create("Invalid read module for NewImageFromFile.");
            }
        }

        /// <summary>
        /// Read into a doc.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        private void ReadSource(Doc doc, byte[] data, XReadResult result)
        {
            // The byte-array path detects on the full array (dataIsIncomplete false) with no path.
            // Only mFileExtension can give an extension hint, so formats with no leading-bytes
            // check here need FileExtension to be set.
            ReadModuleType readModule = this.mReadModule;
            importLog = null;
            if (data == null)
            {
                throw new ArgumentNullException("data", "Value cannot be null.");
            }
            result.ActualFileExtension = mFileExtension;
            if (readModule == ReadModuleType.Default)
            {
                readModule = GetReadModule(null, data, null, true, false, result);
            }
            switch (readModule)
            {
            case ReadModuleType.SwfVector:
                // Wraps the bytes in a read-only MemoryStream and re-enters Read(doc, Stream).
                // That runs a nested ReadInMultipleModes with its own result, which repeats module
                // detection when ReadModule is Default. The outer result still records SwfVector.
                using (MemoryStream stream = new MemoryStream(data, false))
                    Read(doc, stream);
                break;
            case ReadModuleType.MSOffice:
                // These modules need a real file with an accepted extension.
                // EnsureGoodFileExtension checks mFileExtension before the bytes are written to a
                // TempFile, which the using block disposes after the import.
                Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for import from data.");
                using (Internal.TempFile file = Internal.TempFile.FromData(mFileExtension, data))
                    ReadMSOfficeFile(doc, file.Path);
                break;
            case ReadModuleType.WordGlue:
                Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for import from data.");
                using (Internal.TempFile file = Internal.TempFile.FromData(mFileExtension, data))
                    ReadWordGlueDoc(doc, file.Path);
                break;
            case ReadModuleType.RichTextFormat:
                NewPdfDocumentFromRtfData(doc, data);
                break;
            case ReadModuleType.Xps:
                // Xps bytes go through ReadXpsAnyData, which writes them to a temporary .oxps file
                // and imports that.
                ReadXpsAnyData(doc, data, true);
                break;
            case ReadModuleType.XpsAny:
                // XpsAny names its temporary file from mFileExtension. Without one the read throws
                // before anything is written.
                if (mFileExtension == null)
                {
                    throw PDFException.Create("A file extension must be available when reading OpenXps or XAML.");
                }
                using (Internal.TempFile file = Internal.TempFile.FromData(mFileExtension, data))
                    ReadXpsAnyFile(doc, file.Path, true);
                break;
            case ReadModuleType.OpenOffice:
                Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for import from data.");
                using (Internal.TempFile file = Internal.TempFile.FromData(mFileExtension, data))
                    ReadOpenOfficeFile(doc, file.Path);
                break;
            case ReadModuleType.Svg:
                // SVG data with no FileExtension is written under ".svg".
                using (Internal.TempFile file = Internal.TempFile.FromData(mFileExtension ?? ".svg", data))
                    ReadSVGFile(doc, file.Path);
                break;
            case ReadModuleType.Pdf:
                // PDF bytes are read directly from the array, with no temporary file.
                string pdfMessage = doc.ReadPDFDoc(data, mPassword, this);
                if (pdfMessage != null)
                {
                    throw PDFException.Create(pdfMessage);
                }
                ImportViaPortfolio(doc);
                break;
            case ReadModuleType.Eps:
                doc.ReadEPSDoc(null, data, null, this, result);
                break;
            case ReadModuleType.BasicImage:
            case ReadModuleType.Tiff:
            case ReadModuleType.Photoshop:
            case ReadModuleType.Jpeg2000:
            case ReadModuleType.EmfVector:
            case ReadModuleType.WebP:
            case ReadModuleType.Png:
            case ReadModuleType.Gif:
            case ReadModuleType.Jpeg:
            case ReadModuleType.Bmp:
            case ReadModuleType.FlashNative:
                ReadImage(doc, null, data, null, readModule, result);
                break;
            default:
                throw PDFException.Create("Invalid read module for Read.");
            }
            result.ActualReadModule = readModule;
        }

        /// <summary>
        /// Create an XImage from data.
        /// </summary>
        /// <param name='data'>The data.</param>
        /// <param name='result'>The XReadResult.</param>
        /// <returns>An XImage.</returns>
        internal XImage NewImageFromData(byte[] data, XReadResult result)
        {
            // Same resolution steps as ReadSource(byte[]). The detected module is stored in
            // mReadModule for AddImageObject.
            ReadModuleType readModule = this.mReadModule;
            importLog = null;
            if (data == null)
            {
                throw new ArgumentNullException("data", "Value cannot be null.");
            }
            result.ActualFileExtension = mFileExtension;
            if (readModule == ReadModuleType.Default)
            {
                readModule = GetReadModule(null, data, null, true, false, result);
            }
            mReadModule = readModule;
            switch (readModule)
            {
            case ReadModuleType.SwfVector:
                if (mOperation != null && !(mOperation is SwfImportOperation))
                {
                    throw PDFException.Create("Invalid operation for image creation.");
                }
                // The MemoryStream outlives this method. On success the image keeps it in
                // mReadStream for AddImageObject's import. It is disposed here only if reading the
                // header throws.
                MemoryStream stream = new MemoryStream(data, false);
                XImage swfImage;
                try
                {
                    swfImage = NewImageFromStream(stream);
                }
                catch
                {
                    stream.Dispose();
                    throw;
                }
                swfImage.mReadStream = stream;
                return swfImage;

            case ReadModuleType.Xps:
                if (mOperation != null && !(mOperation is XpsImportOperation))
                {
                    throw PDFException.Create("Invalid operation for image creation.");
                }
                // The bytes are written to a temporary .oxps file and checked by
                // NewImageFromXpsFile. Detach moves the file to the image and mOwnPath marks the
                // image as responsible for it, so the using block no longer holds it.
                using (Internal.TempFile file = Internal.TempFile.FromData("abcpdfimage.oxps", data))
                {
                    var xpsImage = NewImageFromXpsFile(file.Path);
                    xpsImage.mReadPath = file.Detach();
                    xpsImage.mOwnPath = true;
                    return xpsImage;
                }

            case ReadModuleType.XpsAny:
                if (mOperation != null && !(mOperation is XpsImportOperation))
                {
                    throw PDFException.Create("Invalid operation for image creation.");
                }
                if (mFileExtension == null)
                {
                    throw PDFException.Create("A file extension must be available when reading OpenXps or XAML.");
                }
                // NewImageFromXpsAnyTempFile decides whether this temporary file passes to the
                // image or stays with the using block.
                using (Internal.TempFile file = Internal.TempFile.FromData(mFileExtension, data))
                    return NewImageFromXpsAnyTempFile(file);

            case ReadModuleType.MSOffice:
                Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for image creation from data.");
                using (Internal.TempFile file = Internal.TempFile.FromData(mFileExtension, data))
                    return NewImageFromMSOfficeFile(file.Path);

            case ReadModuleType.WordGlue:
                Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for image creation from data.");
                using (Internal.TempFile file = Internal.TempFile.FromData(mFileExtension, data))
                    return NewImageFromWordGlueFile(file.Path);

            case ReadModuleType.RichTextFormat:
                return NewImageFromPdfDoc(NewPdfDocumentFromRtfData(new Doc(), data));

            case ReadModuleType.OpenOffice:
                Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for image creation from data.");
                using (Internal.TempFile file = Internal.TempFile.FromData(mFileExtension, data))
                    return NewImageFromOpenOfficeFile(file.Path);

            case ReadModuleType.Svg:
                using (Internal.TempFile file = Internal.TempFile.FromData(mFileExtension ?? ".svg", data))
                    return NewImageFromSVGFile(file.Path);

            case ReadModuleType.Pdf:
                // Detach comes first because NewImageFromPdfFile, with isTemp true, takes over the
                // path. It deletes the file on failure or gives it to doc.SetTempFile on success.
                using (Internal.TempFile file = Internal.TempFile.FromData("abcpdfimage.pdf", data))
                    return NewImageFromPdfFile(file.Detach(), true);

            case ReadModuleType.Default:
            case ReadModuleType.Eps:
            case ReadModuleType.BasicImage:
            case ReadModuleType.Tiff:
            case ReadModuleType.Photoshop:
            case ReadModuleType.Jpeg2000:
            case ReadModuleType.EmfVector:
            case ReadModuleType.WebP:
            case ReadModuleType.Png:
            case ReadModuleType.Gif:
            case ReadModuleType.Jpeg:
            case ReadModuleType.Bmp:
            case ReadModuleType.FlashNative:
                return NewImageFromManagedCode<byte[]>(data, (xImage, source, tempOptions) => xImage.SetDataUnmanaged(source, tempOptions));

            default:
                throw PDFException.Create("Invalid read module for NewImageFromFile.");
            }
        }

        /// <summary>
        /// Read into a doc.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="stream"></param>
        private void ReadSource(Doc doc, Stream stream, XReadResult result)
        {
            // Stream counterpart of ReadSource. Detection reads a sample and restores the
            // position, so the module reader starts where the caller's stream stood.
            ReadModuleType readModule = this.mReadModule;
            importLog = null;
            if (stream == null)
            {
                throw new ArgumentNullException("stream", "Value cannot be null.");
            }
            result.ActualFileExtension = mFileExtension;
            Internal.MemStream copyStream = null;
            byte[] data = null;
            if (readModule == ReadModuleType.Default)
            {
                // Detection has to seek. A non-seekable stream is first copied into a MemStream,
                // and from then on the copy is read instead of the caller's stream.
                copyStream = Internal.FileUtils.CopyIfNotSeekable(stream);
                if (copyStream != null)
                {
                    stream = copyStream;
                }
                long position = stream.Position;
                long remaining = stream.Length - position;
                // Sample size is min(remaining, 256), clamped at 0. With 100 bytes left the buffer
                // is 100 bytes, with 5000 left it is 256, and an empty stream gives 0.
                data = new byte[(remaining < 0x100) ? ((remaining <= 0) ? 0 : ((int) remaining)) : 0x100];
                stream.Read(data, 0, data.Length);
                stream.Position = position;
                // Both flags are true, so the image probe decodes from the stream itself and the
                // 256-byte sample is never treated as the whole source.
                readModule = GetReadModule(null, data, stream, true, true, result);
            }
            switch (readModule)
            {
                case ReadModuleType.SwfVector:
                    Doc refDocSWF;
                    bool ownSWFOp;
                    var swfOp = MakeSwfImportOperation(null, true, out ownSWFOp);
                    refDocSWF = swfOp.Doc;
                    try
                    {
                        doc.Clear();
                        swfOp.Doc = doc;
                        // A FileExtension gives the import a file URI. ".swf" becomes the full
                        // path of "abcpdf_stream_.swf", and "swf" becomes "abcpdf_stream.swf". An
                        // empty extension passes null.
                        swfOp.Import(stream, string.IsNullOrEmpty(mFileExtension) ? null : new Uri(XPath.GetFullPath((mFileExtension[0] == '.' ? "abcpdf_stream_" : "abcpdf_stream.") + mFileExtension)).AbsoluteUri);
                    }
                    finally
                    {
                        swfOp.Doc = refDocSWF;
                        if (ownSWFOp)
                        {
                            swfOp.Dispose();
                        }
                    }
                    ReadAdjustments(doc);
                    break;
                case ReadModuleType.MSOffice:
                    Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for import from stream.");
                    using (Internal.TempFile file = Internal.TempFile.FromStream(mFileExtension, stream))
                        ReadMSOfficeFile(doc, file.Path);
                    break;
                case ReadModuleType.WordGlue:
                    Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for import from stream.");
                    using (Internal.TempFile file = Internal.TempFile.FromStream(mFileExtension, stream))
                        ReadWordGlueDoc(doc, file.Path);
                    break;
                case ReadModuleType.RichTextFormat:
                    NewPdfDocumentFromRtfStream(doc, stream);
                    break;
                case ReadModuleType.Xps:
                    ReadXpsFile(doc, stream, true);
                    break;
                case ReadModuleType.XpsAny:
                    if (mFileExtension == null)
                    {
                        throw PDFException.Create("A file extension must be available when reading OpenXps or XAML.");
                    }
                    using (Internal.TempFile file = Internal.TempFile.FromStream(mFileExtension, stream))
                        ReadXpsAnyFile(doc, file.Path, true);
                    break;
                case ReadModuleType.OpenOffice:
                    Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for import from stream.");
                    using (Internal.TempFile file = Internal.TempFile.FromStream(mFileExtension, stream))
                        ReadOpenOfficeFile(doc, file.Path);
                    break;
                case ReadModuleType.Svg:
                    using (Internal.TempFile file = Internal.TempFile.FromStream(mFileExtension ?? ".svg", stream))
                        ReadSVGFile(doc, file.Path);
                    break;
                case ReadModuleType.Pdf:
                    // -1 marks that no PdfMaxLen has been read yet.
                    long maxLength = -1;
                    if (stream.CanSeek)
                    {
                        // On a seekable stream, the bytes remaining from the current position are
                        // checked against PdfMaxLen before any copying. For example, 2000
                        // remaining against a limit of 1000 throws at once.
                        maxLength = doc.mDoc.PdfMaxLen;
                        if (stream.Length - stream.Position > maxLength)
                        {
                            throw PDFException.Create("Stream longer than PdfMaxLen in doc.  Use doc.PdfMaxLen to unlock.");
                        }
                    }
                    // Keeps doc reachable until after doc.mDoc has been used.
                    GC.KeepAlive(doc);
                    // ReadPDFDoc takes a MemStream. One passes straight through, including the
                    // copy made for detection, and any other stream is copied.
                    Internal.MemStream memStream = stream as Internal.MemStream;
                    if (memStream == null)
                    {
                        if (copyStream != null)
                        {
                            copyStream.Dispose();
                        }
                        try
                        {
                            // A non-seekable stream has unknown length (-1). The MemStream then
                            // starts at capacity 0, and StreamToStream is bounded by maxLength,
                            // fetched here if the seekable check did not already.
                            long length = stream.CanSeek ? (stream.Length - stream.Position) : -1;
                            copyStream = new Internal.MemStream(Math.Max(0, length));
                            if (maxLength < 0)
                            {
                                maxLength = doc.mDoc.PdfMaxLen;
                            }
                            GC.KeepAlive(doc);
                            Internal.FileUtils.StreamToStream(stream, copyStream, length, maxLength);
                            copyStream.Position = 0;
                        }
                        catch (PDFException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            throw PDFException.Transcode(e, true);
                        }
                        memStream = copyStream;
                    }
                    // The flag tells ReadPDFDoc whether memStream is a copy made in this method
                    // rather than a stream the caller passed in.
                    string pdfMessage = doc.ReadPDFDoc(memStream, object.ReferenceEquals(memStream, copyStream), mPassword, this);
                    if (pdfMessage != null)
                    {
                        throw PDFException.Create(pdfMessage);
                    }
                    ImportViaPortfolio(doc);
                    break;
                case ReadModuleType.Eps:
                    doc.ReadEPSDoc(null, null, stream, this, result);
                    break;
                case ReadModuleType.BasicImage:
                case ReadModuleType.Tiff:
                case ReadModuleType.Photoshop:
                case ReadModuleType.Jpeg2000:
                case ReadModuleType.EmfVector:
                case ReadModuleType.WebP:
                case ReadModuleType.Png:
                case ReadModuleType.Gif:
                case ReadModuleType.Jpeg:
                case ReadModuleType.Bmp:
                case ReadModuleType.FlashNative:
                    ReadImage(doc, null, null, stream, readModule, result);
                    break;
                default:
                    throw PDFException.Create("Invalid read module for Read.");
            }
            result.ActualReadModule = readModule;
        }

        /// <summary>
        /// Create an XImage from a stream.
        /// </summary>
        /// <param name='stream'>The stream.</param>
        /// <param name='result'>The XReadResult.</param>
        /// <returns>An XImage.</returns>
        internal XImage NewImageFromStream(Stream stream, XReadResult result)
        {
            // Same detection as ReadSource(Stream), but the module is stored in mReadModule, and
            // for some modules the stream itself becomes part of the returned image.
            ReadModuleType readModule = this.mReadModule;
            importLog = null;
            if (stream == null)
            {
                throw new ArgumentNullException("stream", "Value cannot be null.");
            }
            result.ActualFileExtension = mFileExtension;
            Internal.MemStream copyStream = null;
            byte[] data = null;
            if (readModule == ReadModuleType.Default)
            {
                copyStream = Internal.FileUtils.CopyIfNotSeekable(stream);
                if (copyStream != null)
                {
                    stream = copyStream;
                }
                long position = stream.Position;
                long remaining = stream.Length - position;
                data = new byte[(remaining < 0x100) ? ((remaining <= 0) ? 0 : ((int)remaining)) : 0x100];
                stream.Read(data, 0, data.Length);
                stream.Position = position;
                readModule = GetReadModule(null, data, stream, true, true, result);
            }
            this.mReadModule = readModule;
            switch (readModule)
            {
            case ReadModuleType.SwfVector:
                if (mOperation != null && !(mOperation is SwfImportOperation))
                {
                    throw PDFException.Create("Invalid operation for image creation.");
                }
                // The stream, or its detection copy, is kept in mReadStream and imported again by
                // AddImageObject, so it must stay open until the image is added. The header reader
                // works from position 0, not from the current position.
                var swfImage = NewImageFromStream(stream);
                swfImage.mReadStream = stream;
                return swfImage;

            case ReadModuleType.Xps:
                if (mOperation != null && !(mOperation is XpsImportOperation))
                {
                    throw PDFException.Create("Invalid operation for image creation.");
                }
                // The stream's remaining content is written to a temporary .oxps file. Detach and
                // mOwnPath pass that file to the image, as in the byte-array path.
                using (Internal.TempFile file = Internal.TempFile.FromStream("abcpdfimage.oxps", stream))
                {
                    var xpsImage = NewImageFromXpsFile(file.Path);
                    xpsImage.mReadPath = file.Detach();
                    xpsImage.mOwnPath = true;
                    return xpsImage;
                }

            case ReadModuleType.XpsAny:
                if (mOperation != null && !(mOperation is XpsImportOperation))
                {
                    throw PDFException.Create("Invalid operation for image creation.");
                }
                if (mFileExtension == null)
                {
                    throw PDFException.Create("A file extension must be available when reading OpenXps or XAML.");
                }
                using (Internal.TempFile file = Internal.TempFile.FromStream(mFileExtension, stream))
                    return NewImageFromXpsAnyTempFile(file);

            case ReadModuleType.MSOffice:
                Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for image creation from data.");
                using (Internal.TempFile file = Internal.TempFile.FromStream(mFileExtension, stream))
                    return NewImageFromMSOfficeFile(file.Path);

            case ReadModuleType.WordGlue:
                Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for image creation from data.");
                using (Internal.TempFile file = Internal.TempFile.FromStream(mFileExtension, stream))
                    return NewImageFromWordGlueFile(file.Path);

            case ReadModuleType.RichTextFormat:
                return NewImageFromPdfDoc(NewPdfDocumentFromRtfStream(new Doc(), stream));

            case ReadModuleType.OpenOffice:
                Internal.FileUtils.EnsureGoodFileExtension(mFileExtension, "Bad file extension for image creation from data.");
                using (Internal.TempFile file = Internal.TempFile.FromStream(mFileExtension, stream))
                    return NewImageFromOpenOfficeFile(file.Path);

            case ReadModuleType.Svg:
                using (Internal.TempFile file = Internal.TempFile.FromStream(mFileExtension ?? ".svg", stream))
                    return NewImageFromSVGFile(file.Path);

            case ReadModuleType.Pdf:
                // Detach comes before the call, so NewImageFromPdfFile owns the temporary PDF: it
                // deletes it on failure or ties it to the Doc on success.
                using (Internal.TempFile file = Internal.TempFile.FromStream("abcpdfimage.pdf", stream))
                    return NewImageFromPdfFile(file.Detach(), true);

            case ReadModuleType.Default:
            case ReadModuleType.Eps:
            case ReadModuleType.BasicImage:
            case ReadModuleType.Tiff:
            case ReadModuleType.Photoshop:
            case ReadModuleType.Jpeg2000:
            case ReadModuleType.EmfVector:
            case ReadModuleType.WebP:
            case ReadModuleType.Png:
            case ReadModuleType.Gif:
            case ReadModuleType.Jpeg:
            case ReadModuleType.Bmp:
            case ReadModuleType.FlashNative:
                return NewImageFromManagedCode<Stream>(stream, (xImage, source, tempOptions) => xImage.SetStreamUnmanaged(source, tempOptions, true));

            default:
                throw PDFException.Create("Invalid read module for NewImageFromFile.");
            }
        }

        /// <summary>
        /// Runs the loader action with this object as its options, then sets mReadOptions so the
        /// image refers back to these options and their mReadModule.
        /// </summary>
        private XImage NewImageFromManagedCode<T>(T source, Action<XImage, T, XReadOptions> action)
        {
            XImage img = new XImage();
            action(img, source, this);
            img.mReadOptions = this;
            return img;
        }

        /// <summary>
        /// Import from portfolio.
        /// </summary>
        private void ImportViaPortfolio(Doc doc)
        {
            // Only a doc whose root has a non-empty "PortfolioInit" info entry is treated as a
            // portfolio. Any other PDF is left as it was read.
            if (OpenPortfolios)
            {
                string defaultDocumentName = doc.GetInfo(doc.Root, "PortfolioInit");
                if (string.IsNullOrEmpty(defaultDocumentName))
                {
                    return;
                }
                IDictionary<string, FileSpecification> files = doc.ObjectSoup.Catalog.GetEmbeddedFiles();
                FileSpecification fs = null;
                // If the named default document is not among the embedded files, the first one in
                // case-insensitive ordinal order of FileSpecification.Name is chosen. For example,
                // "b.pdf" and "A.pdf" give "A.pdf".
                if (!files.TryGetValue(defaultDocumentName, out fs))
                {
                    // no proper default or defined default not found - just use first document
                    List<KeyValuePair<string, FileSpecification>> names = new List<KeyValuePair<string, FileSpecification>>(files);
                    names.Sort((x1, x2) => StringComparer.OrdinalIgnoreCase.Compare(x1.Value.Name, x2.Value.Name));
                    // A portfolio with no embedded files leaves the doc cleared, with a single new
                    // blank page made current.
                    if (names.Count == 0)
                    {
                        doc.Clear();
                        doc.Page = doc.AddPage();
                        return;
                    }
                    fs = names[0].Value;
                }
                // Decompress must succeed before the data is read. A false result is reported as
                // invalid portfolio data.
                if (!fs.EmbeddedFile.Decompress())
                {
                    throw PDFException.Create("Portfolio document contains invalid data.");
                }
                try
                {
                    // Reads the embedded bytes with this same options object, so Password and
                    // OpenPortfolios apply to the embedded document too. Any failure is wrapped in
                    // a PDFException that keeps the original as its inner exception.
                    doc.Read(fs.EmbeddedFile.GetData(), this);
                }
                catch (Exception e)
                {
                    throw PDFException.Create("Unable to read portfolio document.", e);
                }
            }
        }

        /// <summary>
        /// Is this manage at the moment?
        /// </summary>
        internal bool IsUnmanaged
        {
            get
            {
                // Reflects the current mReadModule. After a NewImageFrom call has stored a
                // detected module, it reports on that module rather than on Default.
                return (mReadModule == ReadModuleType.Eps
                     || mReadModule == ReadModuleType.Default
                     || mReadModule == ReadModuleType.BasicImage
                     || mReadModule == ReadModuleType.Tiff
                     || mReadModule == ReadModuleType.Photoshop
                     || mReadModule == ReadModuleType.Jpeg2000
                     || mReadModule == ReadModuleType.EmfVector
                     || mReadModule == ReadModuleType.WebP
                     || mReadModule == ReadModuleType.Png
                     || mReadModule == ReadModuleType.Gif
                     || mReadModule == ReadModuleType.Jpeg
                     || mReadModule == ReadModuleType.Bmp);
            }
        }

        /// <summary>
        /// Add object to the doc with the current read
        /// settings.
        /// </summary>
        internal int AddImageObject(Doc doc, XImage image, bool transparent, bool noCompress, bool formXObjectOnly)
        {
            // Dispatches on mReadModule, which the NewImageFrom call that made the image has set.
            // It returns the id of the object added, or 0 where a module reports none.
            int result = 0;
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
            case ReadModuleType.Png:
            case ReadModuleType.Gif:
            case ReadModuleType.Jpeg:
            case ReadModuleType.Bmp:
            case ReadModuleType.FlashNative:
                // unmanaged code handles the various formats
                result = doc.AddImageObj(image, transparent, noCompress, formXObjectOnly);
                break;
            case ReadModuleType.SwfVector:
                // A one-element array lets the ProcessedObject handler in MakeSwfImportOperation
                // write the root id back to this method.
                int[] rootSWF = new int[1];
                bool ownSWFOp;
                var swfOp = MakeSwfImportOperation(rootSWF, false, out ownSWFOp);
                Doc refDocSWF = swfOp.Doc;
                try
                {
                    swfOp.Doc = doc;
                    // Images made from a file carry mReadPath, and those made from data or a
                    // stream carry mReadStream.
                    if (image.mReadPath != null)
                    {
                        swfOp.Import(image.mReadPath);
                    }
                    else
                    {
                        swfOp.Import(image.mReadStream, string.IsNullOrEmpty(mFileExtension) ? null : new Uri(XPath.GetFullPath((mFileExtension[0] == '.' ? "abcpdf_stream_" : "abcpdf_stream.") + mFileExtension)).AbsoluteUri);
                    }
                }
                finally
                {
                    swfOp.Doc = refDocSWF;
                    if (ownSWFOp)
                    {
                        swfOp.Dispose();
                    }
                }
                // The id comes from whatever the ProcessedObject handler stored in rootSWF[0]
                // during the import.
                result = rootSWF[0];
                break;

            case ReadModuleType.Xps:
                // Xps and XpsAny import only page image.Frame of the recorded file into doc.
                // result stays 0 for them.
                ReadXpsFile(doc, image.mReadPath, false, image.Frame);
                break;
            case ReadModuleType.XpsAny:
                ReadXpsAnyFile(doc, image.mReadPath, false, image.Frame);
                break;

            case ReadModuleType.OpenOffice:
            case ReadModuleType.Pdf:
            case ReadModuleType.Svg:
            case ReadModuleType.MSOffice:
            case ReadModuleType.WordGlue:
            case ReadModuleType.RichTextFormat:
                // These modules need mReadDoc, the converted Doc that NewImageFromPdfDoc attached
                // to the image.
                if (image.mReadDoc == null)
                {
                    throw PDFException.Create("Missing page-based source for conversion to image.");
                }
                // A Selection with no area is passed as null, so AddImageDoc uses the whole page.
                XRect rect = image.Selection.HasArea ? image.Selection : null;
                result = doc.AddImageDoc(image.mReadDoc, image.Frame, rect);
                break;

            default:
                throw PDFException.Create("Invalid read module for AddImageObject.");
            }
            // Whatever log the added object carries becomes Log, and an empty string is stored as
            // null.
            importLog = doc.GetInfo(result, "Import.MSOfficeLog");
            if (importLog == string.Empty)
            {
                importLog = null;
            }
            return result;
        }

        /// <summary>
        /// Make a new XImage from a stream containing a Flash SWF file.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        private XImage NewImageFromStream(Stream stream)
        {
            // Rewinds to the start, since the SWF header is read from position 0 regardless of
            // where the stream stood.
            if (stream.Position != 0L)
            {
                stream.Seek(0L, SeekOrigin.Begin);
            }

            WebAlvetor.FlashEngine.SwfHeader info = new WebAlvetor.FlashEngine.SwfHeader();
            using (WebAlvetor.FlashEngine.SwfReader reader = new WebAlvetor.FlashEngine.SwfReader(stream, true))
            {
                int size;
                // ReadFullHeader reports failure as a message. A non-null message aborts image
                // creation with a PDFException.
                string message = reader.ReadFullHeader(ref info, out size);
                if (message != null)
                {
                    throw PDFException.Create(message);
                }
            }
            // Rewound again, because the stream is kept for the later import.
            stream.Seek(0L, SeekOrigin.Begin);
            // Frame count, frame rate and width and height come from the header. The resolutions
            // are set to 1920.
            return new XImage
            {
                mReadOptions = this,
                mFrameCount = info.FrameCount,
                mFrameRate = info.FrameRate.Float,
                mWidth = info.FrameBounds.Width,
                mHeight = info.FrameBounds.Height,
                mHRes = 1920,
                mVRes = 1920,
            };
        }

        /// <summary>
        /// Imports into a throwaway Doc only to confirm the XPS file can be read. That Doc and the
        /// operation are disposed whether or not the import works. The image records only the path,
        /// and AddImageObject imports the chosen page again later. On failure the half-built image
        /// is disposed before the exception continues.
        /// </summary>
        private XImage NewImageFromXpsFile(string path)
        {
            XImage img = null;
            Doc doc = null;
            XpsImportOperation op = null;
            try
            {
                op = new XpsImportOperation();
                // AddLinks turns on both link and form annotations for XPS. AddForms is not
                // consulted on this path.
                op.AddAnnotations = mAddLinks
                    ? (XpsImportOperation.AnnotationFlags.Links | XpsImportOperation.AnnotationFlags.Forms)
                    : 0;
                op.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs ev)
                {
                };
                doc = new Doc();
                img = new XImage();
                op.Import(doc, path);
            }
            catch
            {
                if (img != null)
                {
                    img.Dispose();
                }
                throw;
            }
            finally
            {
                if (op != null)
                {
                    op.Dispose();
                }
                if (doc != null)
                {
                    doc.Dispose();
                }
            }
            img.mReadOptions = this;
            img.mReadPath = path;
            return img;
        }

        // An XPS source is read in place, so its temp file passes to the image.
        private XImage NewImageFromXpsAnyTempFile(Internal.TempFile file)
        {
            XImage image = NewImageFromXpsAnyFile(file.Path);
            // Ownership moves only when the image reads this temporary file directly, the
            // .oxps/.xml branch. When NewImageFromXpsAnyFile converted it, the image already owns
            // its own temporary XPS, and this file stays with the caller's using block.
            if (image.mReadPath == file.Path)
            {
                image.mReadPath = file.Detach();
                image.mOwnPath = true;
            }
            return image;
        }

        /// <summary>
        /// Make a new XImage from a file.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private XImage NewImageFromXpsAnyFile(string path)
        {
            // Files matching "*.oxps" or "*.xml" are read as XPS directly. Anything else is first
            // printed to a temporary XPS file using Timeout, Password and EnableMSOfficeMacros.
            if (Internal.Utilities.HasFileExtension(path, new string[] { "*.oxps", "*.xml" }))
            {
                return NewImageFromXpsFile(path);
            }
            if (mTimeout <= 0)
            {
                throw PDFException.Create("Timeout for image creation must be positive.");
            }
            Internal.TempFile tempXps = new Internal.TempFile("abcpdfimage.oxps");
            try
            {
                using (Doc doc = new Doc())
                {
                    Internal.XUtils.PrintToXps(doc.mDoc, mTimeout, path, tempXps.Path, "abcpdf_src", mPassword, mEnableMSOfficeMacros);
                    // Keeps the Doc reachable until PrintToXps, which received doc.mDoc, has
                    // returned.
                    GC.KeepAlive(doc);
                    XImage img = NewImageFromXpsFile(tempXps.Path);
                    // Detach runs before the finally block disposes tempXps, so on success the
                    // image owns the converted file. On failure tempXps is disposed without being
                    // detached.
                    img.mReadPath = tempXps.Detach();
                    img.mOwnPath = true;
                    return img;
                }
            }
            finally
            {
                tempXps.Dispose();
            }
        }

        /// <summary>
        /// The converted Doc is not disposed here, because the image keeps it as mReadDoc.
        /// </summary>
        private XImage NewImageFromOpenOfficeFile(string path)
        {
            if (mTimeout <= 0)
            {
                throw PDFException.Create("Timeout for image creation must be positive.");
            }
            Doc doc = new Doc();
            ReadOpenOfficeFile(doc, path);
            return NewImageFromPdfDoc(doc);
        }

        private XImage NewImageFromSVGFile(string path)
        {
            Doc doc = new Doc();
            ReadSVGFile(doc, path);
            return NewImageFromPdfDoc(doc);
        }

        private XImage NewImageFromMSOfficeFile(string path)
        {
            Doc doc = new Doc();
            ReadMSOfficeFile(doc, path);
            return NewImageFromPdfDoc(doc);
        }

        private XImage NewImageFromWordGlueFile(string path)
        {
            Doc doc = new Doc();
            ReadWordGlueDoc(doc, path);
            return NewImageFromPdfDoc(doc);
        }

        /// <summary>
        /// Reads with fresh options that carry only ReadModule Pdf and the Password. Repair,
        /// SkipRevisions and the other settings take their defaults, and OpenPortfolios defaults to
        /// true.
        /// </summary>
        private XImage NewImageFromPdfFile(string path, bool isTemp)
        {
            Doc doc = null;
            try
            {
                doc = new Doc();
                using (XReadOptions opts = new XReadOptions())
                {
                    opts.ReadModule = ReadModuleType.Pdf;
                    opts.Password = mPassword;
                    doc.Read(path, opts);
                }
            }
            catch
            {
                // A temporary source is deleted when the read fails, and the partly built Doc is
                // disposed before rethrowing.
                if (isTemp && File.Exists(path))
                {
                    File.Delete(path);
                }
                if (doc != null)
                {
                    doc.Dispose();
                }
                throw;
            }
            if (isTemp)
            {
                // On success the temporary file is handed to the Doc through SetTempFile, and the
                // image then keeps that Doc.
                doc.SetTempFile(path);
            }
            return NewImageFromPdfDoc(doc);
        }

        /// <summary>
        /// Describes the doc as an image. Its frames are its pages, and its size is the current
        /// MediaBox at 72 dpi, so the values stay in points: a 612 by 792 box gives a 612 by 792
        /// image. The Selection covers the whole box.
        /// </summary>
        private XImage NewImageFromPdfDoc(Doc doc)
        {
            XImage image = new XImage();
            image.mFrameCount = doc.PageCount;
            Internal.DirectRect box = doc.MediaBox.DirectRect;
            image.mWidth = box.Width;
            image.mHeight = box.Height;
            image.mHRes = 72.0;
            image.mVRes = 72.0;
            image.mReadDoc = doc;
            image.mReadOptions = this;
            image.Selection.SetRect(0.0, 0.0, image.mWidth, image.mHeight);
            return image;
        }

        private static void ReadAdjustments(Doc doc)
        {
            // With no current page (Page 0) nothing is changed. Otherwise the drawing rect is
            // reset to the page's media box.
            if (doc.Page == 0)
            {
                return;
            }
            doc.Rect.SetRect(doc.MediaBox);
        }

        /// <summary>
        /// A caller-supplied Operation is returned as it is with own false, so callers neither add
        /// handlers to it nor dispose it. It must be a SwfImportOperation. Otherwise a new
        /// operation is built with handlers that choose the frame and keep pages aligned.
        /// </summary>
        private SwfImportOperation MakeSwfImportOperation(int[] rootSWF, bool needsPlatform, out bool own)
        {
            if (mOperation != null)
            {
                SwfImportOperation op = mOperation as SwfImportOperation;
                if (op == null)
                {
                    throw PDFException.Create("Invalid operation for import.");
                }
                own = false;
                return op;
            }

            // Captured by both handlers: a Frame of 0 or below reads frame 1.
            long usedFrame = Math.Max(1, this.mFrame);
            SwfImportOperation result = new SwfImportOperation();
            // Converts Timeout from milliseconds to a TimeSpan: 60000 ms gives 60 seconds.
            result.Timeout = TimeSpan.FromTicks(this.mTimeout * TimeSpan.TicksPerMillisecond);
            result.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs ev)
            {
                SwfImportOperation op = (SwfImportOperation) ev.Operation;
                // rootSWF is captured by the closure. ReadSource passes null, and then the root is
                // left as it is.
                if (rootSWF != null) op.Root = rootSWF[0];
                // Each object starts at the doc's current page.
                op.Page = result.Doc.Page;
                // AllowTransparency is tested before it is overwritten by mPreserveTransparency.
                // Only in this branch are images included in the object types and the exact frame
                // chosen.
                if (op.AllowTransparency)
                {
                    ev.ObjectName = string.Empty;
                    ev.ObjectTypes = new ObjectTypeCollection(ObjectType.Process | ObjectType.Image | ObjectType.Object);
                    op.AllowTransparency = mPreserveTransparency;
                    // The frame comes from usedFrame. needsPlatform is true for ReadSource and
                    // false for AddImageObject.
                    op.SetExactFrame((int) usedFrame, needsPlatform);
                }
                else
                {
                    ev.ObjectName = null;
                    ev.ObjectTypes = new ObjectTypeCollection(ObjectType.Process | ObjectType.Object);
                }
            };
            result.ProcessedObject += delegate(object sender, ProcessedObjectEventArgs ev)
            {
                SwfImportOperation op = (SwfImportOperation) ev.Operation;
                // Writes the operation's integer property into the caller's rootSWF array when one
                // was given. ReadSource passes null and gets nothing back.
                if (rootSWF != null) op.GetPropertyInt(26, ref rootSWF[0]);
                // Moves the page forward by usedFrame - 1: for Frame 3 the page goes up by 2, and
                // for Frame 1 it stays the same.
                op.Page += ((int) usedFrame) - 1;
            };
            own = true;
            return result;
        }

        /// <summary>
        /// As with SWF, a caller-supplied Operation is used as it is with own false. It must be an
        /// XpsImportOperation. A new one gets handlers that shift the page by page - 1 and then
        /// apply 1 - page.
        /// </summary>
        private XpsImportOperation MakeXpsImportOperation(int page, out bool own)
        {
            if (mOperation != null)
            {
                XpsImportOperation op = mOperation as XpsImportOperation;
                if (op == null)
                {
                    throw PDFException.Create("Invalid operation for import.");
                }
                own = false;
                return op;
            }

            XpsImportOperation result = new XpsImportOperation();
            result.AddAnnotations = mAddLinks
                ? (XpsImportOperation.AnnotationFlags.Links | XpsImportOperation.AnnotationFlags.Forms)
                : 0;
            result.ProcessingObject += delegate(object sender, ProcessingObjectEventArgs ev)
            {
                XpsImportOperation op = (XpsImportOperation) ev.Operation;
                // Before each object, the page is set to the doc's current page plus page - 1:
                // with a current page of 10 and page 3 it becomes 12.
                op.Page = result.Doc.Page + page - 1;
            };
            result.ProcessedObject += delegate(object sender, ProcessedObjectEventArgs ev)
            {
                XpsImportOperation op = (XpsImportOperation) ev.Operation;
                // After the object, adds 1 - page, so with page 3 the page drops by 2 again.
                op.Page += 1 - page;
            };
            own = true;
            return result;
        }

        /// <summary>
        /// Read XPS file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="path"></param>
        private void ReadXpsFile(Doc doc, string path, bool clear)
        {
            // Whole-document reads pass page -1. ReadXpsFile then selects page 1 when it finishes.
            ReadXpsFile(doc, path, clear, -1);
        }

        private void ReadXpsFile(Doc doc, Stream stream, bool clear)
        {
            // Copies the stream's content into a temporary .oxps file and imports that path.
            using (Internal.TempFile file = Internal.TempFile.FromStream("abcpdf.oxps", stream))
                ReadXpsFile(doc, file.Path, true);
        }

        private void ReadXpsAnyData(Doc doc, byte[] data, bool clear)
        {
            using (Internal.TempFile file = Internal.TempFile.FromData("abcpdf.oxps", data))
                ReadXpsFile(doc, file.Path, true);
        }

        /// <summary>
        /// Shared XPS import. clear decides whether doc is emptied first. page is the image frame
        /// when AddImageObject calls, and -1 for whole reads.
        /// </summary>
        private void ReadXpsFile(Doc doc, string path, bool clear, int page)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path", "Value cannot be null.");
            }

            bool ownXps;
            XpsImportOperation op = MakeXpsImportOperation(page, out ownXps);
            try
            {
                if (clear)
                {
                    doc.Clear();
                }
                op.Import(doc, path);
            }
            finally
            {
                if (ownXps)
                {
                    op.Dispose();
                }
            }
            // A whole-document read, page below 1, leaves page 1 selected.
            if (page < 1)
            {
                doc.PageNumber = 1;
            }
            ReadAdjustments(doc);
        }

        private void ReadXpsAnyFile(Doc doc, string path, bool clear)
        {
            ReadXpsAnyFile(doc, path, clear, -1);
        }

        private void ReadXpsAnyFile(Doc doc, string path, bool clear, int page)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path", "Value cannot be null.");
            }

            bool ownXps;
            XpsImportOperation op = MakeXpsImportOperation(page, out ownXps);
            // The operation's own password is restored in finally, so mPassword never stays on a
            // caller-supplied operation.
            string savePassword = op.Password;
            try
            {
                if (clear)
                {
                    doc.Clear();
                }
                // mPassword is used only when the operation has no password set.
                if (string.IsNullOrEmpty(op.Password))
                {
                    op.Password = mPassword;
                }
                // ImportAny converts the file within mTimeout and imports the result.
                op.ImportAny(doc, path, mTimeout);
            }
            finally
            {
                op.Password = savePassword;
                if (ownXps)
                {
                    op.Dispose();
                }
            }
            if (page < 1)
            {
                doc.PageNumber = 1;
            }
            ReadAdjustments(doc);
        }

        /// <summary>
        /// Read OpenOffice file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="path"></param>
        private void ReadOpenOfficeFile(Doc doc, string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path", "Value cannot be null.");
            }
            // ReadOfficeDoc receives this whole object, so the conversion settings reach it
            // through these options.
            doc.ReadOfficeDoc(path, false, this);
        }

        private void ReadMSOfficeFile(Doc doc, string path)
        {
            // The MSOffice importer works only through the two adapters, which wrap doc and these
            // options.
            Internal.MSOfficeDetails.Importer.Import(new DocForMSOffice(doc), path, new XReadOptionsAdapter(this));
        }

        /// <summary>
        /// Read-only view of these options for the MSOffice importer. Each property reads the live
        /// value, so changes made during an import are seen.
        /// </summary>
        private sealed class XReadOptionsAdapter : Internal.MSOfficeDetails.IReadOptions
        {
            public XReadOptionsAdapter(XReadOptions o)
            {
                this.options = o;
            }

            /// <summary>
            /// Exposes the wrapped XReadOptions as IDisposable. DocForMSOffice.ReadPDFDoc casts it
            /// back, so it must wrap an XReadOptions.
            /// </summary>
            public IDisposable BaseOptions
            {
                get { return options; }
            }

            public BookmarkType Bookmarks
            {
                get { return options.Bookmarks; }
            }

            public ContentItemType ContentItem
            {
                get { return options.ContentItem; }
            }

            public string Password
            {
                get { return options.Password; }
            }

            public int Timeout
            {
                get { return options.Timeout; }
            }

            public bool EnableMSOfficeMacros
            {
                get { return options.EnableMSOfficeMacros; }
            }

            public bool MakeFieldNamesUnique
            {
                get { return options.MakeFieldNamesUnique; }
            }

            public long Frame
            {
                get { return options.Frame; }
            }

            public bool AddForms
            {
                get { return options.AddForms; }
            }

            public Dictionary<string, string> Parameters
            {
                get { return options.MSOfficeParameters; }
            }

            /// <summary>
            /// RichConversion is exposed under this name.
            /// </summary>
            public bool UseCommandUris
            {
                get { return options.RichConversion; }
            }

            private readonly XReadOptions options;
        }

        /// <summary>
        /// Passes each call straight on to the wrapped Doc for the MSOffice importer.
        /// </summary>
        internal sealed class DocForMSOffice : Internal.MSOfficeDetails.IDoc
        {
            public DocForMSOffice(Doc doc)
            {
                this.doc = doc;
            }

            public int Page
            {
                get
                {
                    return doc.Page;
                }
                set
                {
                    doc.Page = value;
                }
            }

            public int Root
            {
                get
                {
                    return doc.Root;
                }
            }

            public int PageNumber
            {
                get
                {
                    return doc.PageNumber;
                }
                set
                {
                    doc.PageNumber = value;
                }
            }

            public int PageCount
            {
                get
                {
                    return doc.PageCount;
                }
            }

            public Internal.NRect.D MediaBox
            {
                get
                {
                    // Copies the current media box into a new NRect.D on each call.
                    return new Internal.NRect.D(doc.MediaBox.mRect);
                }
            }

            public void Delete(int id)
            {
                doc.Delete(id);
            }

            public string ReadPDFDoc(string path, string password, bool isTempFile, Internal.MSOfficeDetails.IReadOptions options)
            {
                // Recovers the XReadOptions from BaseOptions, so options that did not come from
                // XReadOptionsAdapter would fail the cast.
                return doc.ReadPDFDoc(path, password, isTempFile, (XReadOptions) (options.BaseOptions));
            }

            public void ReadXPSDoc(string path, Internal.MSOfficeDetails.IReadOptions options)
            {
                doc.ReadXPSDoc(path, false);
            }

            public string GetInfo(int id, string type)
            {
                return doc.GetInfo(id, type);
            }

            public int GetInfoInt(int id, string type)
            {
                return doc.GetInfoInt(id, type);
            }

            public double GetInfoDouble(int id, string type)
            {
                return doc.GetInfoDouble(id, type);
            }

            public void SetInfo(int id, string type, string info)
            {
                doc.SetInfo(id, type, info);
            }

            public void SetInfo(int id, string type, int info)
            {
                doc.SetInfo(id, type, info);
            }

            public void SetInfo(int id, string type, double info)
            {
                doc.SetInfo(id, type, info);
            }

            public void SetInfo(int id, string type, DateTime info)
            {
                doc.SetInfo(id, type, info);
            }

            public int AddFont(string font)
            {
                return doc.AddFont(font);
            }

            public int EmbedFont(string font, LanguageType language, bool vertical, bool subset)
            {
                return doc.EmbedFont(font, language, vertical, subset);
            }

            public int AddObject(string obj)
            {
                return doc.AddObject(obj);
            }

            /// <summary>
            /// Creates a bookmark, appends it to the doc's bookmarks and returns its ID.
            /// </summary>
            public int AddNewBookmark()
            {
                Bookmark bookmark = Bookmark.Create();
                doc.Bookmark.Add(bookmark);
                return bookmark.ID;
            }

            private readonly Doc doc;
        }

        /// <summary>
        /// Make the parameters for a RichTextFormat import.
        /// </summary>
        private Internal.ImportRtfTaskParameters MakeImportRtfTaskParameters()
        {
            // Only the page size is taken from DefaultRect. When it is null, the size of
            // XText.DefaultSVGRect is used.
            double width;
            double height;
            if (mDefaultRect == null)
            {
                Internal.PDFRect a4 = new Internal.PDFRect(XText.DefaultSVGRect);
                width = a4.Width;
                height = a4.Height;
            }
            else
            {
                WebAlvetor.FlashEngine.SizeD size = mDefaultRect.DirectRect.GetSize();
                width = size.Width;
                height = size.Height;
            }
            return new Internal.ImportRtfTaskParameters(width, height);
        }

        /// <summary>
        /// Read RichTextFormat.
        /// </summary>
        private Doc NewPdfDocumentFromRtfFile(Doc doc, string filePath)
        {
            // RTF import runs in two stages. ImportRtfTask converts the file within mTimeout into
            // data, which ReadXpsAnyData writes to a temporary .oxps file and imports with the doc
            // cleared.
            Internal.ImportRtfTaskParameters p = MakeImportRtfTaskParameters();
            ReadXpsAnyData(doc, Internal.ImportRtfTask.Run(p.SetSource(filePath), mTimeout).Data, true);
            return doc;
        }

        /// <summary>
        /// Read RichTextFormat from stream.
        /// </summary>
        private Doc NewPdfDocumentFromRtfStream(Doc doc, Stream stream)
        {
            Internal.ImportRtfTaskParameters p = MakeImportRtfTaskParameters();
            ReadXpsAnyData(doc, Internal.ImportRtfTask.Run(p.SetSource(stream), mTimeout).Data, true);
            return doc;
        }

        /// <summary>
        /// Read RichTextFormat from data.
        /// </summary>
        private Doc NewPdfDocumentFromRtfData(Doc doc, byte[] data)
        {
            Internal.ImportRtfTaskParameters p = MakeImportRtfTaskParameters();
            ReadXpsAnyData(doc, Internal.ImportRtfTask.Run(p.SetSource(data), mTimeout).Data, true);
            return doc;
        }

        /// <summary>
        /// Read MSWordGlue file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="path"></param>
        private void ReadWordGlueDoc(Doc doc, string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path", "Value cannot be null.");
            }
            // The doc is cleared before WordGlueUtils.Read fills it.
            doc.Clear();

            Internal.WordGlueUtils.Read(doc, path);
        }

        /// <summary>
        /// Read SVG file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="path"></param>
        private void ReadSVGFile(Doc doc, string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path", "Value cannot be null.");
            }
            // SVG import takes its page size, shrink-to-fit flag, font and resolution from these
            // options.
            doc.ReadSVGDoc(path, false, mDefaultRect, mShrinkToFit, mDefaultFont, mDotsPerInch);
        }

        /// <summary>
        /// Read an image from an image source (file, data, or stream).
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="path"></param>
        /// <param name="data"></param>
        /// <param name="stream"></param>
        private bool ReadImage(Doc doc, string path, byte[] data, Stream stream, ReadModuleType? readModuleTypeParam, XReadResult result)
        {
            // Serves two callers. With doc null it is the detection probe in TryGetReadModule and
            // only reports whether decoding worked. With a doc it builds one page per frame.
            XReadOptions o = null;

            // An image already decoded by an earlier probe is reused without decoding again.
            if (result.Image == null)
            {
                bool success = false;
                long position = -1;
                try
                {
                    // Exactly one of path, data or stream is used, in that order of preference.
                    // The stream's position is recorded first if it can seek.
                    result.Image = new XImage();
                    if (path != null)
                    {
                        result.Image.SetFileUnmanaged(path, o);
                    }
                    else if (data != null)
                    {
                        result.Image.SetDataUnmanaged(data, o);
                    }
                    else if (stream != null)
                    {
                        if (stream.CanSeek)
                        {
                            position = stream.Position;
                        }
                        result.Image.SetStreamUnmanaged(stream, o, true);
                    }
                    // Decoding counts as successful only if it yields at least one frame.
                    if (result.Image.FrameCount > 0)
                    {
                        success = true;
                    }
                }
                catch
                {
                    // Errors matter only when reading into a doc. During a probe they are
                    // swallowed and just mean "not an image".
                    if (doc != null)
                    {
                        throw;
                    }
                }
                finally
                {
                    // A failed decode never leaves a half-built image in the result.
                    if (!success && result.Image != null)
                    {
                        result.Image.Dispose();
                        result.Image = null;
                    }
                }
                // After a failed probe on a seekable stream, the position is put back, so the next
                // detection step reads from the same place.
                if (!success && doc == null && position >= 0)
                {
                    stream.Position = position;
                }
            }
            // With ImageDelayLoad the decoded image stays in the result and no pages are built.
            if (doc != null && result.Image != null && !ImageDelayLoad)
            {
                doc.Clear();
                for (int i = 1, n = result.Image.FrameCount; i <= n; i++)
                {
                    result.Image.Frame = i;
                    // Converts pixels to points using the normalized resolution. With a normalized
                    // 96 dpi, a 960-pixel-wide frame gives 960 * 72 / 96 = 720 points.
                    double usedWidth = result.Image.Width * 72 / Internal.ImageUtils.NormalizeReadResolution(result.Image.HRes);
                    double usedHeight = result.Image.Height * 72 / Internal.ImageUtils.NormalizeReadResolution(result.Image.VRes);
                    doc.MediaBox.SetSides(0, 0, usedWidth, usedHeight);
                    doc.Rect.String = doc.MediaBox.String;
                    doc.Page = doc.AddPage();
                    doc.AddImageObject(result.Image, mPreserveTransparency);
                }
                // Leaves the first page selected and the drawing rect matching its media box.
                doc.PageNumber = 1;
                doc.Rect.String = doc.MediaBox.String;
            }
            return (result.Image != null);
        }

        internal ReadModuleType GetReadModule(string path, byte[] data, Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result)
        {
            // Wraps TryGetReadModule and throws when no module can be found, so callers always
            // receive a concrete module and never Default.
            ReadModuleType? module = TryGetReadModule(path, data, stream, pathIsIncomplete, dataIsIncomplete, result);
            return (module != null) ? (ReadModuleType) module : throw PDFException.Create("You cannot read this file or type of document.  The most likely explanation is that a read method has been called that is not appropriate for the document - use Doc.XReadOptions.ReadModule to force a specific method or check that ABCpdf supports the format.");
        }

        internal ReadModuleType? TryGetReadModule(string path, byte[] data, Stream stream, bool pathIsIncomplete, bool dataIsIncomplete, XReadResult result)
        {
            // When true, this stops the TIFF and WebP header checks from claiming the file, and an
            // extension-based lookup ends in BasicImage.
            bool probablyTIFFDecoder = IsProbablyTIFFDecoder(path);

            // The first check looks only at the leading bytes, which take priority over any
            // extension. A match also fixes ActualFileExtension.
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
                if (XUtils.StartsWithRtf(data))
                {
                    result.ActualFileExtension = ".rtf";
                    return ReadModuleType.RichTextFormat;
                }
                if (XUtils.StartsWithPsd(data))
                {
                    result.ActualFileExtension = ".psd";
                    return ReadModuleType.Photoshop;
                }
                if (XUtils.StartsWithTiff(data) && !probablyTIFFDecoder)
                {
                    result.ActualFileExtension = ".tif";
                    return ReadModuleType.Tiff;
                }
                if (XUtils.StartsWithWebP(data) && !probablyTIFFDecoder)
                {
                    result.ActualFileExtension = ".webp";
                    return ReadModuleType.WebP;
                }
                if (XUtils.StartsWithJpeg2000(data))
                {
                    result.ActualFileExtension = ".jp2";
                    return ReadModuleType.Jpeg2000;
                }
                if (XUtils.StartsWithPng(data))
                {
                    result.ActualFileExtension = ".png";
                    return ReadModuleType.Png;
                }
                if (XUtils.StartsWithGif(data))
                {
                    result.ActualFileExtension = ".gif";
                    return ReadModuleType.Gif;
                }
                if (XUtils.StartsWithJpeg(data))
                {
                    result.ActualFileExtension = ".jpg";
                    return ReadModuleType.Jpeg;
                }
                if (XUtils.StartsWithBmp(data))
                {
                    result.ActualFileExtension = ".bmp";
                    return ReadModuleType.Bmp;
                }
                // EMF and WMF headers both choose BasicImage, each with its own extension.
                if (XUtils.StartsWithEMF(data))
                {
                    result.ActualFileExtension = ".emf";
                    return ReadModuleType.BasicImage;
                }
                if (XUtils.StartsWithWMF(data))
                {
                    result.ActualFileExtension = ".wmf";
                    return ReadModuleType.BasicImage;
                }
            }


            var installedMsOfficeApp = Internal.MSOfficeAppType.None;
            bool msOfficeIsInstalled = false;
            bool openOfficeDetected = false;
            bool wordGlueDetected = false;

            // The extension hint comes from the path if there is one, otherwise from FileExtension
            // without a leading dot. Both are lowercased: ".DOCX" becomes "docx", and a null or
            // empty FileExtension stays as it is.
            string ext = path != null
                ? Internal.Utilities.FindFileExtension(path).ToLowerInvariant()
                : string.IsNullOrEmpty(mFileExtension) ? mFileExtension
                : (mFileExtension[0] == '.' ? mFileExtension.Substring(1) : mFileExtension).ToLowerInvariant()
                ;
            if (!string.IsNullOrEmpty(ext))
            {
                // Fixed extensions map straight to modules, and these checks run before any Office
                // lookup.
                if (ext == "pdf" || ext == "ai" || ext == "ait")
                {
                    return ReadModuleType.Pdf;
                }
                if (ext == "svg" || ext == "svgz")
                {
                    return ReadModuleType.Svg;
                }
                if (ext == "oxps" || ext == "xps")
                {
                    return ReadModuleType.Xps;
                }
                if (ext == "swf")
                {
                    return PreferFlashOverVectorSWFModule ? ReadModuleType.FlashNative : ReadModuleType.SwfVector;
                }
                if (ext == "eps" || ext == "epsf" || ext == "epsi")
                {
                    return ReadModuleType.Eps;
                }
                if (ext == "tif" || ext == "tiff")
                {
                    return ReadModuleType.Tiff;
                }
                if (ext == "png")
                {
                    return ReadModuleType.Png;
                }
                if (ext == "gif")
                {
                    return ReadModuleType.Gif;
                }
                if (ext == "jpg" || ext == "jpeg" || ext == "jfif" || ext == "jpeg2" || ext == "jpe" || ext == "jfi")
                {
                    return ReadModuleType.Jpeg;
                }
                if (ext == "bmp" || ext == "dib")
                {
                    return ReadModuleType.Bmp;
                }
                if (ext == "psd")
                {
                    return ReadModuleType.Photoshop;
                }
                if (ext == "rtf" || ext == "edn")
                {
                    return ReadModuleType.RichTextFormat;
                }
                // For an extension an Office application handles, MSOffice is chosen only when
                // that application is installed and HasFixedFormatAddIn is true.
                installedMsOfficeApp = Internal.MSOfficeUtils.ExtensionToApp(ext);
                if (installedMsOfficeApp != Internal.MSOfficeAppType.None)
                {
                    msOfficeIsInstalled = Internal.MSOfficeUtils.MSOfficeInstalled(installedMsOfficeApp);
                    if (msOfficeIsInstalled && Internal.MSOfficeUtils.HasFixedFormatAddIn(installedMsOfficeApp))
                    {
                        return ReadModuleType.MSOffice;
                    }
                }
                
                // Each detected-but-missing converter is remembered, so the error messages below
                // can name it.
                if (Internal.OpenOfficeUtils.IsOpenOfficeExtension(ext))
                {
                    openOfficeDetected = true;
                    if (Internal.OpenOfficeUtils.OpenOfficeInstalled)
                    {
                        return ReadModuleType.OpenOffice;
                    }
                }

                // WordGlueUtils expects the extension with its dot.
                if (Internal.WordGlueUtils.IsWordGlueExtension("." + ext))
                {
                    wordGlueDetected = true;
                    if (Internal.WordGlueUtils.WordGlueInstalled)
                    {
                        return ReadModuleType.WordGlue;
                    }
                }

                // An installed application without the add-in falls back to XpsAny, which converts
                // through PrintToXps.
                if (installedMsOfficeApp != Internal.MSOfficeAppType.None && msOfficeIsInstalled)
                {
                    return ReadModuleType.XpsAny;
                }
                
                if (probablyTIFFDecoder)
                {
	                return ReadModuleType.BasicImage;
                }
            }

            // A probe is possible only with a complete path, complete data or a stream.
            if (pathIsIncomplete && dataIsIncomplete && stream == null)
            {
                // no more checks possible
            }
            else
            {
                // Probes with the image decoder. An incomplete path or sample is passed as null so
                // that only complete sources are decoded. A success leaves the decoded image in
                // result for the read that follows.
                if (ReadImage(null, pathIsIncomplete ? null : path, dataIsIncomplete ? null : data, stream, ReadModuleType.BasicImage, result))
                {
                    return ReadModuleType.BasicImage;
                }
            }

            // Reached only when no suitable converter was found. A message naming every missing
            // one is preferred over the single-converter messages below.
            if (installedMsOfficeApp != Internal.MSOfficeAppType.None && openOfficeDetected && wordGlueDetected)
            {
                throw PDFException.Create("This type of source document requires Microsoft Office or OpenOffice.org, but neither of them is installed on this workstation.  Also, a MS Word add-in for import is not available.");
            }
            if (installedMsOfficeApp != Internal.MSOfficeAppType.None)
            {
                throw PDFException.Create("This type of source document requires Microsoft Office, which is not available on this workstation.");
            }
            if (openOfficeDetected)
            {
                throw PDFException.Create("This type of source document requires OpenOffice.org, which is not available on this workstation.");
            }
            if (wordGlueDetected)
            {
                throw PDFException.Create("This type of source document requires WordGlue, which is not available on this workstation.");
            }
            // With only a sample, up to 100000 bytes are re-read so that the deeper checks below
            // can see more of the source.
            if (dataIsIncomplete)
            {
                if (data == null || data.Length < 100000)
                {
                    try
                    {
                        if (path != null)
                        {
                            data = FileUtils.ReadPartialDataFromFile(path, 100000);
                        }
                        else if (stream != null && stream.CanSeek)
                        {
                            long position = stream.Position;
                            long remaining = stream.Length - position;
                            // Takes min(remaining, 100000) bytes, clamped at 0. With 256 bytes
                            // already sampled and 5000 remaining, it skips 256, keeps the old
                            // bytes and reads the other 4744. The position is restored in finally.
                            int n = (remaining < 0x186a0) ? ((remaining <= 0) ? 0 : ((int)remaining)) : 0x186a0;
                            int length = data == null ? 0 : data.Length;
                            if (length < n)
                            {
                                try
                                {
                                    if (length > 0)
                                    {
                                        stream.Seek(length, SeekOrigin.Current);
                                    }
                                    byte[] data2 = new byte[n];
                                    if (length > 0)
                                    {
                                        Array.Copy(data, 0, data2, 0, length);
                                    }
                                    stream.Read(data2, length, n - length);
                                    data = data2;
                                }
                                finally
                                {
                                    stream.Position = position;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // Second check on the larger sample. Besides the header checks it has ContainsPdf and
            // ContainsEps, which can match a PDF or EPS signature that is not at the very start.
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
                if (XUtils.StartsWithTiff(data) && !probablyTIFFDecoder)
                {
                    result.ActualFileExtension = ".tif";
                    return ReadModuleType.Tiff;
                }
                if (XUtils.StartsWithJpeg2000(data))
                {
                    result.ActualFileExtension = ".jp2";
                    return ReadModuleType.Jpeg2000;
                }
                if (XUtils.StartsWithRtf(data))
                {
                    result.ActualFileExtension = ".rtf";
                    return ReadModuleType.RichTextFormat;
                }
                if (XUtils.StartsWithPng(data))
                {
                    result.ActualFileExtension = ".png";
                    return ReadModuleType.Png;
                }
                if (XUtils.StartsWithGif(data))
                {
                    result.ActualFileExtension = ".gif";
                    return ReadModuleType.Gif;
                }
                if (XUtils.StartsWithJpeg(data))
                {
                    result.ActualFileExtension = ".jpg";
                    return ReadModuleType.Jpeg;
                }
                if (XUtils.StartsWithBmp(data))
                {
                    result.ActualFileExtension = ".bmp";
                    return ReadModuleType.Bmp;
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
        /// Test whether the tiff decoder is probably the right one to use for this format.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <returns>True if so, false if not.</returns>
        private static bool IsProbablyTIFFDecoder(string path)
        {
            // With no path there is no extension to check, so the result is false.
            if (path == null)
            {
                return false;
            }

            string extension = Path.GetExtension(path);
            foreach (XSettings.Codec codec in XSettings.WicDecoders)
            {
                string name = codec.Name.ToUpperInvariant();
                // Skips decoders whose upper-cased name starts with PNG, GIF, ICO, JPEG, WMPHOTO,
                // BMP or DDS, or contains TIFF.
                if (!name.StartsWith("PNG") &&
                    !name.StartsWith("GIF") &&
                    !name.StartsWith("ICO") &&
                    !name.StartsWith("JPEG") &&
                    !name.StartsWith("WMPHOTO") &&
                    !name.StartsWith("BMP") &&
                    !name.StartsWith("DDS") &&
                    !name.Contains("TIFF"))
                {
                    // True when any other decoder lists the path's extension as returned by
                    // Path.GetExtension, leading dot included.
                    if (codec.Extensions.Contains(extension))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// Test whether the two XReadOptions are the same.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Test whether the two XReadOptions are the same.")]
		public bool Equals(XReadOptions other)
		{
			// Reference-equal options are equal. Otherwise every listed field must match, with
			// dictionaries compared by content and importLog included, so two options differ once
			// a read has filled Log for only one. Fields left out of the list, such as
			// OpenPortfolios, DotsPerInch, ShrinkToFit and RichConversion, do not affect equality.
			return ReferenceEquals(this, other) || (!ReferenceEquals(other, null)
				&& mAddForms == other.mAddForms && mAddLinks == other.mAddLinks
				&& Object.Equals(mBookmarks, other.mBookmarks)
				&& Object.Equals(mContentItem, other.mContentItem)
				&& Object.Equals(mDefaultFont, other.mDefaultFont)
				&& Object.Equals(mDefaultRect, other.mDefaultRect)
				&& mFrame == other.mFrame && mEnableMSOfficeMacros == other.mEnableMSOfficeMacros
				&& DictionaryEquals(mOtherParameters, other.mOtherParameters)
				&& Object.Equals(mErrorHandling, other.mErrorHandling)
				&& mRepair == other.mRepair && Object.Equals(mFileExtension, other.mFileExtension)
				&& Object.Equals(importLog, other.importLog)
                && Object.Equals(mMakeFieldNamesUnique, other.MakeFieldNamesUnique)
                && DictionaryEquals(mOpenOfficeParameters, other.mOpenOfficeParameters)
				&& DictionaryEquals(mMSOfficeParameters, other.mMSOfficeParameters)
				&& Object.Equals(mOperation, other.mOperation)
				&& Object.Equals(mPassword, other.mPassword)
				&& Object.Equals(mPreserveTransparency, other.mPreserveTransparency)
				&& mReadModule == other.mReadModule
				&& mVersionsToSkipBack == other.mVersionsToSkipBack && mTimeout == other.mTimeout);
		}
        
		/// <summary>
		/// Test whether the two read options are the same.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Test whether the two read options are the same.")]
		public override bool Equals(object obj)
		{
			// Anything that is not an XReadOptions, null included, becomes null and compares
			// unequal.
			return Equals(obj as XReadOptions);
		}

		// Dictionaries are equal when they hold the same keys with equal values.
		private static bool DictionaryEquals(System.Collections.IDictionary a, System.Collections.IDictionary b)
		{
			// Two nulls or the same instance are equal. Otherwise the counts must match and each
			// key of a must be in b with an equal value. Because the counts match, no extra key
			// can hide in b.
			if (ReferenceEquals(a, b))
				return true;
			if (a == null || b == null || a.Count != b.Count)
				return false;
			foreach (System.Collections.DictionaryEntry entry in a)
			{
				if (!b.Contains(entry.Key) || !Object.Equals(entry.Value, b[entry.Key]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// A hash code for the XReadOption.
		/// </summary>
		/// <returns></returns>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("A hash code for the XReadOption.")]
		public override int GetHashCode()
		{
			// Covers the same fields as Equals, starting from 17 and combining each value in turn.
			int hash = 17;
            Internal.Utilities.CombineHash(ref hash, mAddForms.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, mAddLinks.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, mBookmarks.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, mContentItem.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, (mDefaultFont == null) ? 0 : mDefaultFont.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, (mDefaultRect == null) ? 0 : mDefaultRect.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, mFrame.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, mEnableMSOfficeMacros.GetHashCode());
			// Dictionaries contribute only their Count. Equal dictionaries then hash alike even
			// though Equals compares their entries.
			Internal.Utilities.CombineHash(ref hash, (mOtherParameters == null) ? 0 : mOtherParameters.Count);
			Internal.Utilities.CombineHash(ref hash, mErrorHandling.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, mRepair.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, (mFileExtension == null) ? 0 : mFileExtension.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, (importLog == null) ? 0 : importLog.GetHashCode());
            Internal.Utilities.CombineHash(ref hash, mMakeFieldNamesUnique.GetHashCode());
            Internal.Utilities.CombineHash(ref hash, (mOpenOfficeParameters == null) ? 0 : mOpenOfficeParameters.Count);
			Internal.Utilities.CombineHash(ref hash, (mMSOfficeParameters == null) ? 0 : mMSOfficeParameters.Count);
			Internal.Utilities.CombineHash(ref hash, (mOperation == null) ? 0 : mOperation.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, (mPassword == null) ? 0 : mPassword.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, mPreserveTransparency.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, mReadModule.GetHashCode());
            Internal.Utilities.CombineHash(ref hash, mVersionsToSkipBack.GetHashCode());
			Internal.Utilities.CombineHash(ref hash, mTimeout.GetHashCode());
			return hash;
		}

		/// <summary>
		/// Creates a deep copy of the current XReadOptions.
		/// </summary>
		/// <returns></returns>
		[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Creates a deep copy of the current XReadOptions.")]
		public XReadOptions Clone()
		{
            // Copies settings into a new instance. The three parameter dictionaries are rebuilt,
            // so adding or removing entries on the clone does not touch the original, but the
            // values inside are shared. Operation is not assigned, so the clone has none.
            XReadOptions other = new XReadOptions();
            other.mAddForms = mAddForms;
            other.mAddLinks = mAddLinks;
			other.mBookmarks = mBookmarks;
			other.mContentItem = mContentItem;
			other.mDefaultFont = mDefaultFont;
			// A null DefaultRect stays null. Any other value is cloned, so the two options never
			// share one XRect.
			other.mDefaultRect = mDefaultRect == null ? null : mDefaultRect.Clone();
			other.mFrame = mFrame;
			other.mEnableMSOfficeMacros = mEnableMSOfficeMacros;
			other.mOtherParameters = null;
			if (mOtherParameters != null)
			{
				// A new ListDictionary is filled only when the source has one, so a null
				// mOtherParameters stays null in the clone.
				other.mOtherParameters = new ListDictionary();
				foreach (System.Collections.DictionaryEntry entry in mOtherParameters)
				{
					other.mOtherParameters.Add(entry.Key, entry.Value);
				}
			}
			other.mErrorHandling = this.mErrorHandling;
			other.mRepair = mRepair;
			other.mFileExtension = mFileExtension;
			other.importLog = importLog;
			other.mMakeFieldNamesUnique = mMakeFieldNamesUnique;
            other.mOpenOfficeParameters = null;
            if (mOpenOfficeParameters != null)
            {
                other.mOpenOfficeParameters = new ListDictionary();
                foreach (System.Collections.DictionaryEntry entry in mOpenOfficeParameters)
                {
                    other.mOpenOfficeParameters.Add(entry.Key, entry.Value);
                }
            }
			other.mMSOfficeParameters = null;
			if (mMSOfficeParameters != null)
			{
				other.mMSOfficeParameters = new Dictionary<string, string>();
				foreach (KeyValuePair<string, string> entry in mMSOfficeParameters)
				{
					other.mMSOfficeParameters.Add(entry.Key, entry.Value);
				}
			}
			other.mPassword = mPassword;
			other.mPreserveTransparency = mPreserveTransparency;
			other.mReadModule = mReadModule;
            other.mVersionsToSkipBack = mVersionsToSkipBack;
			other.mOpenPortfolios = mOpenPortfolios;
			other.mDotsPerInch = mDotsPerInch;
			other.mRichConversion = mRichConversion;
			other.mShrinkToFit = mShrinkToFit;
			other.mTimeout = mTimeout;
			return other;
		}

	}
}
