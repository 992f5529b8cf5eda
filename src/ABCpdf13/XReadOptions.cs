/*
 * Holds the settings for reading PDF, image, vector, XPS, RTF and office sources, and sends each
 * source to the reader that handles it. The Read paths clear the target Doc and pick a module:
 * when ReadModule is Default, they sniff the leading bytes, then the extension. They then run that
 * reader, record the module and extension in an XReadResult, and rethrow other exceptions as
 * PDFException. The NewImageFrom paths build an XImage bound to these options and store the
 * detected module in ReadModule, which AddImageObject later switches on. Nested adapters expose
 * these options and a Doc to the MS Office importer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.FlashEngine;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf13
{
  /// <summary>
  /// Options for reading documents.
  /// </summary>
  [Category("Settings")]
  [Description("Settings for read operations.")]
  public sealed partial class XReadOptions : IDisposable, IEquatable<XReadOptions>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ReadModuleType m_type = ReadModuleType.Default;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BookmarkType m_bookmark;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ContentItemType m_contentItem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string m_password;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string m_fileExtension;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_transparency;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int m_timeout = 60000;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_enableMSOfficeMacros;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_makeFieldNamesUnique = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Operation m_operation;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long m_frame;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_addForms;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_addLinks;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ListDictionary m_openOfficeParameters = OfficeConversionParameters.NewDefaultParameters();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<string, string> m_msOfficeParameters = new Dictionary<string, string>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ListDictionary m_parameters;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_richConversion = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private XRect m_defaultRect;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_shrinkToFit = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string m_defaultFont = ResourceClasses.Encoding.Font;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string m_importLog;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_extraChecks;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int m_skipRevisions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_openPortfolios = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double m_dotsPerInch = 96.0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ErrorHandlingType m_errorHandling = ErrorHandlingType.OutputUntilError;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_preferFlashOverVectorSWFModule;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_canDelayLoadImages;

    /// <summary>
    /// XReadOptions constructor.
    /// </summary>
    [Category("Settings")]
    [Description("XReadOptions constructor.")]
    public XReadOptions()
    {
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool PreferFlashOverVectorSWFModule
    {
      get => m_preferFlashOverVectorSWFModule;
      set => m_preferFlashOverVectorSWFModule = value;
    }

    /// <summary>Releases resources used by the XReadOptions.</summary>
    [Category("Settings")]
    [Description("Dispose of the XReadOptions.")]
    public void Dispose()
    {
      if (m_operation == null)
        return;
      m_operation.Dispose();
      m_operation = null;
    }

    /// <summary>Gets or sets the module to use.</summary>
    [Category("Settings")]
    [Description("The module to use.")]
    public ReadModuleType ReadModule
    {
      get => m_type;
      set => m_type = value;
    }

    /// <summary>
    /// Gets or sets the bookmark creation strategy.
    /// </summary>
    [Category("Settings")]
    [Description("Bookmark creation strategy.")]
    public BookmarkType Bookmarks
    {
      get => m_bookmark;
      set => m_bookmark = value;
    }

    /// <summary>Gets or sets the content items to process.</summary>
    [Category("Settings")]
    [Description("Content items to process.")]
    public ContentItemType ContentItem
    {
      get => m_contentItem;
      set => m_contentItem = value;
    }

    /// <summary>Gets or sets the error-handling option.</summary>
    [Category("Settings")]
    [Description("The error-handling option.")]
    public ErrorHandlingType ErrorHandling
    {
      get => m_errorHandling;
      set => m_errorHandling = value;
    }

    /// <summary>
    /// Gets or sets the password required to read the source.
    /// </summary>
    [Category("Settings")]
    [Description("The password needed to read the source.")]
    public string Password
    {
      get => m_password;
      set => m_password = value;
    }

    /// <summary>
    /// Gets or sets the file extension if reading a memory blob or a stream (not a path).
    /// </summary>
    [Category("Settings")]
    [Description("The file extension when the source is specified not with a path or a file name.")]
    public string FileExtension
    {
      get => m_fileExtension;
      set => m_fileExtension = value;
    }

    /// <summary>
    /// Gets the import warning and information log.
    /// </summary>
    [Category("Settings")]
    [Description("The import warning and information log.")]
    public string Log
    {
      get => m_importLog;
      internal set => m_importLog = value;
    }

    /// <summary>
    /// Gets or sets whether the transparency of raster images should be preserved.
    /// </summary>
    [Category("Settings")]
    [Description("Indicates whether the transparency of raster images should be preserved.")]
    public bool PreserveTransparency
    {
      get => m_transparency;
      set => m_transparency = value;
    }

    /// <summary>Gets or sets the timeout.</summary>
    [Category("Settings")]
    [Description("The timeout for external components.")]
    public int Timeout
    {
      get => m_timeout;
      set => m_timeout = value;
    }

    /// <summary>
    /// Gets or sets whether to enable macros when opening MS Office documents.
    /// </summary>
    [Category("Settings")]
    [Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
    public bool EnableMSOfficeMacros
    {
      get => m_enableMSOfficeMacros;
      set => m_enableMSOfficeMacros = value;
    }

    /// <summary>
    /// Gets or sets whether the values of form elements with the same name are distinct.
    /// </summary>
    [Category("Settings")]
    [Description("Whether the values of form elements with the same name are distinct.")]
    public bool MakeFieldNamesUnique
    {
      get => m_makeFieldNamesUnique;
      set => m_makeFieldNamesUnique = value;
    }

    /// <summary>Gets or sets the Operation to use.</summary>
    [Category("Settings")]
    [Description("The Operation to use.")]
    public Operation Operation
    {
      get => m_operation;
      set => m_operation = value;
    }

    /// <summary>The frame to be read from a multiple frame image such as a movie.</summary>
    [Category("Settings")]
    [Description("The frame to be read from a multiple frame image such as a movie.")]
    public long Frame
    {
      get => m_frame;
      set => m_frame = value;
    }

    /// <summary>
    /// Gets or sets whether form fields should be live.
    /// </summary>
    [Category("Settings")]
    [Description("Whether form fields should be live.")]
    public bool AddForms
    {
      get => m_addForms;
      set => m_addForms = value;
    }

    /// <summary>
    /// Gets or sets whether links should be live.
    /// </summary>
    [Category("Settings")]
    [Description("Whether links should be live.")]
    public bool AddLinks
    {
      get => m_addLinks;
      set => m_addLinks = value;
    }

    /// <summary>OpenOffice.org PDF conversion control parameters.</summary>
    [Category("Settings")]
    [Description("OpenOffice.org PDF conversion control parameters.")]
    public ListDictionary OpenOfficeParameters
    {
      get => m_openOfficeParameters;
      set => m_openOfficeParameters = value;
    }

    /// <summary>MS Office PDF conversion control parameters.</summary>
    [Category("Settings")]
    [Description("MS Office PDF conversion control parameters.")]
    public Dictionary<string, string> MSOfficeParameters
    {
      get => m_msOfficeParameters;
      set => m_msOfficeParameters = value;
    }

    /// <summary>
    /// Gets or sets whether to do rich conversion of documents.
    /// </summary>
    [Category("Settings")]
    [Description("Whether to do rich conversion of documents.")]
    public bool RichConversion
    {
      get => m_richConversion;
      set => m_richConversion = value;
    }

    /// <summary>
    /// Gets or sets the default document size for documents that do not specify a size.
    /// </summary>
    [Category("Settings")]
    [Description("The default document size for documents that do not specify a size.")]
    public XRect DefaultRect
    {
      // Creates the rect on first read: 612 by 792 points is 8.5 by 11 inches at 72 points per
      // inch. Because Equals and GetHashCode use the field, reading this property can change their
      // results for an instance whose field was null.
      get => m_defaultRect ?? (m_defaultRect = new XRect("0 0 612 792"));
      set => m_defaultRect = value;
    }

    /// <summary>
    /// Gets or sets whether to try and determine the document size based on the size of the content.
    /// </summary>
    [Category("Settings")]
    [Description("Whether to try and determine the document size based on the size of the content.")]
    public bool ShrinkToFit
    {
      get => m_shrinkToFit;
      set => m_shrinkToFit = value;
    }

    /// <summary>
    /// Gets or sets the default font to use for text that does not specify a font.
    /// </summary>
    [Category("Settings")]
    [Description("The font to use for text that does not specify a font.")]
    public string DefaultFont
    {
      get => m_defaultFont;
      set => m_defaultFont = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool ImageDelayLoad
    {
      get => m_canDelayLoadImages;
      set => m_canDelayLoadImages = value;
    }

    /// <summary>
    /// Gets or sets whether extra checks should be performed when reading, for importing non-compliant PDF documents.
    /// </summary>
    [Category("Settings")]
    [Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
    [Obsolete("Use 'Repair' instead.")]
    public bool ExtraChecks
    {
      get => m_extraChecks;
      set => m_extraChecks = value;
    }

    /// <summary>
    /// Gets or sets whether to silently repair corrupt PDF documents during the read process, as far as possible.
    /// </summary>
    [Category("Settings")]
    [Description("As far as possible, silently repair corrupt PDF documents during the read process.")]
    public bool Repair
    {
      // Same field as the obsolete ExtraChecks, so both names always report the same value.
      get => m_extraChecks;
      set => m_extraChecks = value;
    }

    /// <summary>
    /// Gets or sets the number of revisions back that should be skipped when reading incrementally saved PDF documents.
    /// </summary>
    [Category("Settings")]
    [Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
    public int SkipRevisions
    {
      get => m_skipRevisions;
      set => m_skipRevisions = value;
    }

    /// <summary>
    /// Gets or sets whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.
    /// </summary>
    [Category("Settings")]
    [Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
    public bool OpenPortfolios
    {
      get => m_openPortfolios;
      set => m_openPortfolios = value;
    }

    /// <summary>Gets or sets the resolution to use for the import.</summary>
    [Category("Settings")]
    [Description("The default resolution to use for the import.")]
    public double DotsPerInch
    {
      get => m_dotsPerInch;
      set => m_dotsPerInch = value;
    }

    /// <summary>
    /// Clears cached data and terminates worker processes for the read module.
    /// </summary>
    [Category("Operation")]
    [Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
    public bool ClearCache()
    {
      // Only the MSOffice module has caches to clear here: the shared application pool and the
      // cached office information. For any other module, Default included, nothing happens and
      // false is returned.
      if (this.m_type == ReadModuleType.MSOffice)
      {
        MSOfficeApplicationPool.Instance.CleanUp();
        MSOfficeUtils.ClearOfficeInfo();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Convenience overload for callers that don't need the result. It reads with a throwaway
    /// XReadResult at 96 by 96 dpi and disposes that result even when the read throws.
    /// </summary>
    internal void Read(Doc doc, string path)
    {
      XReadResult result = new XReadResult(96.0, 96.0);
      try
      {
        this.Read(doc, path, result);
      }
      finally
      {
        ((IDisposable) result).Dispose();
      }
    }

    /// <summary>
    /// Same as the path overload, but for an in-memory byte array.
    /// </summary>
    internal void Read(Doc doc, byte[] data)
    {
      XReadResult result = new XReadResult(96.0, 96.0);
      try
      {
        this.Read(doc, data, result);
      }
      finally
      {
        ((IDisposable) result).Dispose();
      }
    }

    /// <summary>
    /// Same as the path overload, but for a stream.
    /// </summary>
    internal void Read(Doc doc, Stream stream)
    {
      XReadResult result = new XReadResult(96.0, 96.0);
      try
      {
        this.Read(doc, stream, result);
      }
      finally
      {
        ((IDisposable) result).Dispose();
      }
    }

    /// <summary>
    /// Each result-taking overload routes through the generic InternalRead, which supplies clearing
    /// and error handling, with a lambda that calls the matching typed private overload.
    /// </summary>
    internal void Read(Doc doc, string path, XReadResult result)
    {
      this.InternalRead<string>(doc, path, result, (Action<Doc, string, XReadResult>) ((a, b, c) => this.InternalRead(a, b, c)));
    }

    internal void Read(Doc doc, byte[] data, XReadResult result)
    {
      this.InternalRead<byte[]>(doc, data, result, (Action<Doc, byte[], XReadResult>) ((a, b, c) => this.InternalRead(a, b, c)));
    }

    internal void Read(Doc doc, Stream stream, XReadResult result)
    {
      this.InternalRead<Stream>(doc, stream, result, (Action<Doc, Stream, XReadResult>) ((a, b, c) => this.InternalRead(a, b, c)));
    }

    /// <summary>
    /// Shared wrapper for every Read path. The Doc is cleared before the attempt so nothing from an
    /// earlier read mixes with the new content. A PDFException passes through unchanged, any other
    /// exception is transcoded into one, and the finally block hands the result the ImageDelayLoad
    /// flag whether the read worked or failed.
    /// </summary>
    private void InternalRead<T>(Doc doc, T data, XReadResult result, Action<Doc, T, XReadResult> attempt)
    {
      try
      {
        doc.Clear();
        attempt(doc, data, result);
      }
      catch (PDFException)
      {
        throw;
      }
      catch (Exception ex)
      {
        throw PDFException.Transcode(ex, false);
      }
      finally
      {
        result.DisposeImage(this.ImageDelayLoad);
      }
    }

    /// <summary>
    /// Path reader. It records the lower-cased extension (e.g. "Report.PDF" gives ".pdf"), which
    /// sniffing may replace. It reads a 256-byte head only when the module must be detected, one
    /// byte otherwise. Detection is told that the path is complete but the data is only a head.
    /// </summary>
    private void InternalRead(Doc doc, string path, XReadResult result)
    {
      ReadModuleType readModule = this.m_type;
      this.m_importLog = (string) null;
      if (path == null)
        throw new ArgumentNullException(nameof (path), "path cannot be null.");
      result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();
      // The head is the first sniffing input in TryGetReadModule; with a fixed module only a
      // single byte is read.
      byte[] data = FileUtils.ReadPartialDataFromFile(path, readModule == ReadModuleType.Default ? 256 : 1);
      if (readModule == ReadModuleType.Default)
        readModule = this.GetReadModule(path, data, (Stream) null, false, true, result);
      switch (readModule)
      {
        // The SWF operation may be a caller's, so its own Doc is swapped out for this one and
        // restored in finally. The operation is disposed only when it was built for this call.
        case ReadModuleType.SwfVector:
          bool shouldDispose;
          SwfImportOperation operation = this.GetImportOperation((int[]) null, true, out shouldDispose);
          Doc doc1 = operation.Doc;
          try
          {
            doc.Clear();
            operation.Doc = doc;
            operation.Import(path);
          }
          finally
          {
            operation.Doc = doc1;
            if (shouldDispose)
              operation.Dispose();
          }
          // Points Doc.Rect at the imported page's MediaBox.
          FixMediaBox(doc);
          break;
        case ReadModuleType.MSOffice:
          this.ReadMSOfficeFileToDoc(doc, path);
          break;
        case ReadModuleType.WordGlue:
          this.ReadWordGlueFileToDoc(doc, path);
          break;
        case ReadModuleType.RichTextFormat:
          this.ReadRtfFileToDoc(doc, path);
          break;
        case ReadModuleType.Xps:
          this.AddImageFromXPS(doc, path, true);
          break;
        case ReadModuleType.XpsAny:
          this.AddImageFromAnyXPS(doc, path, true);
          break;
        case ReadModuleType.OpenOffice:
          this.ReadOpenOfficeFileToDoc(doc, path);
          break;
        case ReadModuleType.Svg:
          this.ReadSvgFileToDoc(doc, path);
          break;
        case ReadModuleType.Pdf:
          // ReadPDFDoc reports failure as a message string rather than an exception; null means
          // success.
          string str = doc.ReadPDFDoc(path, this.m_password, false, this);
          if (str != null)
            throw PDFException.Create(str);
          // Replaces the portfolio wrapper with its default embedded document when OpenPortfolios
          // is on.
          FixPageBoxes(doc);
          break;
        case ReadModuleType.Eps:
          doc.ReadEPSDoc(path, (byte[]) null, (Stream) null, this, result);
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
          // Every raster-style and EMF module goes through the same unmanaged image loader, which
          // adds one page per frame.
          this.InitialiseImageFromPathOrDataOrStream(doc, path, (byte[]) null, (Stream) null, new ReadModuleType?(readModule), result);
          break;
        default:
          throw PDFException.Create("No readable files.");
      }
      // Set only after the reader returns, so a failed read leaves the result's module unchanged.
      result.ActualReadModule = readModule;
    }

    /// <summary>
    /// Builds an XImage from a file without drawing it into a Doc. Detection works as in the path
    /// reader. The detected module is written back into ReadModule, because AddImageObject and
    /// IsUnmanaged later switch on it to place this image.
    /// </summary>
    internal XImage NewImageFromFile(string path, XReadResult result)
    {
      ReadModuleType readModule = this.m_type;
      this.m_importLog = (string) null;
      if (path == null)
        throw new ArgumentNullException(nameof (path), "path cannot be null.");
      result.ActualFileExtension = Path.GetExtension(path).ToLowerInvariant();
      byte[] data = FileUtils.ReadPartialDataFromFile(path, readModule == ReadModuleType.Default ? 256 : 1);
      if (readModule == ReadModuleType.Default)
        readModule = this.GetReadModule(path, data, (Stream) null, false, true, result);
      this.m_type = readModule;
      switch (readModule)
      {
        case ReadModuleType.SwfVector:
          // A caller's Operation of the wrong kind is rejected before any work is done.
          if (this.m_operation != null && !(this.m_operation is SwfImportOperation))
            throw PDFException.Create("Must use a Swf Import operation.");
          // The file is opened only to read the SWF header. The image keeps the path, not the
          // stream, because the stream closes here and AddImageObject re-imports from the path.
          using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
          {
            XImage ximage = this.NewImageFromStream((Stream) stream);
            ximage.mReadPath = path;
            return ximage;
          }
        case ReadModuleType.Xps:
          if (this.m_operation != null && !(this.m_operation is XpsImportOperation))
            throw PDFException.Create("Must use an Xps Import operation.");
          return this.NewImageFromXPS(path);
        case ReadModuleType.XpsAny:
          if (this.m_operation != null && !(this.m_operation is XpsImportOperation))
            throw PDFException.Create("Must use an Xps Import operation.");
          return this.NewImageFromAnyXPS(path);
        case ReadModuleType.MSOffice:
          return this.NewImageFromMSOfficeDocument(path);
        case ReadModuleType.WordGlue:
          return this.NewImageFromWordGlue(path);
        case ReadModuleType.RichTextFormat:
          // The RTF is converted into a fresh Doc, which the returned image then holds as its
          // source document.
          return this.NewImageFromDoc(this.ReadRtfFileToDoc(new Doc(), path));
        case ReadModuleType.OpenOffice:
          return this.NewImageFromOpenOffice(path);
        case ReadModuleType.Svg:
          return this.NewImageFromSvg(path);
        case ReadModuleType.Pdf:
          return this.NewImageFromPdf(path, false);
        // Default can reach this point only if detection returns it, as it does for a .swf
        // extension when PreferFlashOverVectorSWFModule is true. Such a file is then loaded as a
        // basic image.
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
          return this.NewImageFromBasicImageFormat<string>(path, (a, b, c) => a.SetFileUnmanaged(b, c));
        default:
          throw PDFException.Create("No readable files.");
      }
    }

    /// <summary>
    /// Byte-array reader. With no path, the extension comes from FileExtension. Detection is told
    /// the whole data is present but there is no path to go by.
    /// </summary>
    private void InternalRead(Doc doc, byte[] data, XReadResult result)
    {
      ReadModuleType readModule = this.m_type;
      this.m_importLog = (string) null;
      if (data == null)
        throw new ArgumentNullException(nameof (data), "data cannot be null.");
      result.ActualFileExtension = this.m_fileExtension;
      if (readModule == ReadModuleType.Default)
        readModule = this.GetReadModule((string) null, data, (Stream) null, true, false, result);
      switch (readModule)
      {
        // Wraps the bytes in a read-only MemoryStream and goes through the public stream Read,
        // which clears the Doc again and uses its own XReadResult. This result still gets
        // SwfVector at the end.
        case ReadModuleType.SwfVector:
          using (MemoryStream stream = new MemoryStream(data, false))
            this.Read(doc, (Stream) stream);
          break;
        case ReadModuleType.MSOffice:
          // The temporary file takes its extension from FileExtension, so that value is checked
          // first, with "DOCX" as the supplied default. The using block deletes the file once the
          // reader returns.
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "DOCX");
          using (TempFile tempFile = TempFile.FromData(this.m_fileExtension, data))
          {
            this.ReadMSOfficeFileToDoc(doc, tempFile.Path);
            break;
          }
        case ReadModuleType.WordGlue:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "CDA");
          using (TempFile tempFile = TempFile.FromData(this.m_fileExtension, data))
          {
            this.ReadWordGlueFileToDoc(doc, tempFile.Path);
            break;
          }
        case ReadModuleType.RichTextFormat:
          // RTF bytes go straight to the converter; no temporary file is needed here.
          this.ReadRtfDataToDoc(doc, data);
          break;
        case ReadModuleType.Xps:
          this.AddImageFromXPS(doc, data, true);
          break;
        case ReadModuleType.XpsAny:
          // Unlike Svg, which falls back to ".svg", the XpsAny path has no default extension and
          // fails without one.
          if (this.m_fileExtension == null)
            throw PDFException.Create("Must specify a file extension when SourceDataType is Any.");
          using (TempFile tempFile = TempFile.FromData(this.m_fileExtension, data))
          {
            this.AddImageFromAnyXPS(doc, tempFile.Path, true);
            break;
          }
        case ReadModuleType.OpenOffice:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "SXW");
          using (TempFile tempFile = TempFile.FromData(this.m_fileExtension, data))
          {
            this.ReadOpenOfficeFileToDoc(doc, tempFile.Path);
            break;
          }
        case ReadModuleType.Svg:
          using (TempFile tempFile = TempFile.FromData(this.m_fileExtension ?? ".svg", data))
          {
            this.ReadSvgFileToDoc(doc, tempFile.Path);
            break;
          }
        case ReadModuleType.Pdf:
          // Same error-string rule as the path case; the byte overload has no temporary-file flag.
          string str = doc.ReadPDFDoc(data, this.m_password, this);
          if (str != null)
            throw PDFException.Create(str);
          FixPageBoxes(doc);
          break;
        case ReadModuleType.Eps:
          doc.ReadEPSDoc((string) null, data, (Stream) null, this, result);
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
          this.InitialiseImageFromPathOrDataOrStream(doc, (string) null, data, (Stream) null, new ReadModuleType?(readModule), result);
          break;
        default:
          throw PDFException.Create("No readable files.");
      }
      result.ActualReadModule = readModule;
    }

    /// <summary>
    /// Byte-array counterpart of NewImageFromFile. The detected module is stored in ReadModule, and
    /// the returned XImage holds whatever AddImageObject later needs: a stream, a path it owns, or
    /// a loaded Doc.
    /// </summary>
    internal XImage NewImageFromData(byte[] data, XReadResult result)
    {
      ReadModuleType readModule = this.m_type;
      this.m_importLog = (string) null;
      if (data == null)
        throw new ArgumentNullException(nameof (data), "data cannot be null.");
      result.ActualFileExtension = this.m_fileExtension;
      if (readModule == ReadModuleType.Default)
        readModule = this.GetReadModule((string) null, data, (Stream) null, true, false, result);
      this.m_type = readModule;
      switch (readModule)
      {
        case ReadModuleType.SwfVector:
          if (this.m_operation != null && !(this.m_operation is SwfImportOperation))
            throw PDFException.Create("Must use a Swf Import operation.");
          // The stream is not disposed on success, because the image keeps it in mReadStream for
          // AddImageObject to re-import. It is disposed only if reading the header throws.
          MemoryStream dataStream = new MemoryStream(data, false);
          XImage img;
          try
          {
            img = this.NewImageFromStream((Stream) dataStream);
          }
          catch
          {
            dataStream.Dispose();
            throw;
          }
          img.mReadStream = (Stream) dataStream;
          return img;
        case ReadModuleType.Xps:
          if (this.m_operation != null && !(this.m_operation is XpsImportOperation))
            throw PDFException.Create("Must use an Xps Import operation.");
          using (TempFile tempFile = TempFile.FromData(".xps", data))
          {
            // Detach keeps the temporary XPS file after the using block ends. mOwnPath marks the
            // image as the owner of that path, since AddImageObject re-imports from it.
            XImage ximage = this.NewImageFromXPS(tempFile.Path);
            ximage.mReadPath = tempFile.Detach();
            ximage.mOwnPath = true;
            return ximage;
          }
        case ReadModuleType.XpsAny:
          if (this.m_operation != null && !(this.m_operation is XpsImportOperation))
            throw PDFException.Create("Must use an Xps Import operation.");
          if (this.m_fileExtension == null)
            throw PDFException.Create("Must specify a file extension when SourceDataType is Any.");
          // NewImageFromAnyXPS converts into its own temporary XPS file, which the image owns, so
          // this input copy can be deleted when the block ends.
          using (TempFile tempFile = TempFile.FromData(this.m_fileExtension, data))
            return this.NewImageFromAnyXPS(tempFile.Path);
        case ReadModuleType.MSOffice:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "DOCX");
          // The returned image holds a fully loaded Doc, so the temporary source file is no longer
          // needed once this block ends.
          using (TempFile tempFile = TempFile.FromData(this.m_fileExtension, data))
            return this.NewImageFromMSOfficeDocument(tempFile.Path);
        case ReadModuleType.WordGlue:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "CDA");
          using (TempFile tempFile = TempFile.FromData(this.m_fileExtension, data))
            return this.NewImageFromWordGlue(tempFile.Path);
        case ReadModuleType.RichTextFormat:
          return this.NewImageFromDoc(this.ReadRtfDataToDoc(new Doc(), data));
        case ReadModuleType.OpenOffice:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "SXW");
          using (TempFile tempFile = TempFile.FromData(this.m_fileExtension, data))
            return this.NewImageFromOpenOffice(tempFile.Path);
        case ReadModuleType.Svg:
          using (TempFile tempFile = TempFile.FromData(this.m_fileExtension ?? ".svg", data))
            return this.NewImageFromSvg(tempFile.Path);
        case ReadModuleType.Pdf:
          // Detach hands the file to NewImageFromPdf with shouldDelete true. That method either
          // passes it on to the Doc with SetTempFile or deletes it on failure.
          using (TempFile tempFile = TempFile.FromData(".pdf", data))
            return this.NewImageFromPdf(tempFile.Detach(), true);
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
          return this.NewImageFromBasicImageFormat<byte[]>(data, (a, b, c) => a.SetDataUnmanaged(b, c));
        default:
          throw PDFException.Create("No readable files.");
      }
    }

    /// <summary>
    /// Stream reader. Only Default needs the first switch: it copies a non-seekable stream to a
    /// MemStream so the head can be peeked and the position put back. Sniffing gets the stream too,
    /// so later detection steps can read further or probe it as an image.
    /// </summary>
    private void InternalRead(Doc doc, Stream stream, XReadResult result)
    {
      ReadModuleType readModule = this.m_type;
      this.m_importLog = (string) null;
      if (stream == null)
        throw new ArgumentNullException(nameof (stream), "stream cannot be null.");
      result.ActualFileExtension = this.m_fileExtension;
      byte[] data;
      MemStream memStream = (MemStream) null;
      data = (byte[]) null;
      switch (readModule)
      {
        case ReadModuleType.Default:
          memStream = FileUtils.CopyIfNotSeekable(stream);
          if (memStream != null)
            stream = (Stream) memStream;
          long position1 = stream.Position;
          long val1 = stream.Length - position1;
          // Head size is the remaining length clamped to 0..256: 1000 bytes left gives 256, 100
          // left gives 100, and a position at or past the end gives 0.
          data = new byte[val1 >= 256L ? 256 : (val1 <= 0L ? 0 : (int) val1)];
          stream.Read(data, 0, data.Length);
          // Rewinding to the starting position lets every reader below see the stream from where
          // the caller left it.
          stream.Position = position1;
          readModule = this.GetReadModule((string) null, data, stream, true, true, result);
          break;
      }
      switch (readModule)
      {
        case ReadModuleType.SwfVector:
          bool shouldDispose;
          SwfImportOperation operation = this.GetImportOperation((int[]) null, true, out shouldDispose);
          Doc doc1 = operation.Doc;
          try
          {
            doc.Clear();
            operation.Doc = doc;
            // Without a path, the importer gets a placeholder file URI built from the extension:
            // ".swf" and "swf" both become "X.swf", resolved to a full path. An empty extension
            // passes null instead.
            operation.Import(stream, string.IsNullOrEmpty(this.m_fileExtension) ? (string) null : new Uri(XPath.GetFullPath((this.m_fileExtension[0] == '.' ? "X" : "X.") + this.m_fileExtension)).AbsoluteUri);
          }
          finally
          {
            operation.Doc = doc1;
            if (shouldDispose)
              operation.Dispose();
          }
          FixMediaBox(doc);
          break;
        case ReadModuleType.MSOffice:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "DOCX");
          using (TempFile tempFile = TempFile.FromStream(this.m_fileExtension, stream))
          {
            this.ReadMSOfficeFileToDoc(doc, tempFile.Path);
            break;
          }
        case ReadModuleType.WordGlue:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "CDA");
          using (TempFile tempFile = TempFile.FromStream(this.m_fileExtension, stream))
          {
            this.ReadWordGlueFileToDoc(doc, tempFile.Path);
            break;
          }
        case ReadModuleType.RichTextFormat:
          this.ReadRtfStreamToDoc(doc, stream);
          break;
        case ReadModuleType.Xps:
          this.AddImageFromXPS(doc, stream, true);
          break;
        case ReadModuleType.XpsAny:
          if (this.m_fileExtension == null)
            throw PDFException.Create("Must specify a file extension when SourceDataType is Any.");
          using (TempFile tempFile = TempFile.FromStream(this.m_fileExtension, stream))
          {
            this.AddImageFromAnyXPS(doc, tempFile.Path, true);
            break;
          }
        case ReadModuleType.OpenOffice:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "SXW");
          using (TempFile tempFile = TempFile.FromStream(this.m_fileExtension, stream))
          {
            this.ReadOpenOfficeFileToDoc(doc, tempFile.Path);
            break;
          }
        case ReadModuleType.Svg:
          using (TempFile tempFile = TempFile.FromStream(this.m_fileExtension ?? ".svg", stream))
          {
            this.ReadSvgFileToDoc(doc, tempFile.Path);
            break;
          }
        case ReadModuleType.Pdf:
          // When the stream can't seek, the short-circuited && skips the assignment and num stays
          // -1; it is then filled from PdfMaxLen before copying. A seekable stream longer than
          // PdfMaxLen from its current position is refused up front.
          long num = -1;
          if (stream.CanSeek && stream.Length - stream.Position > (num = doc.mDoc.PdfMaxLen))
            throw PDFException.Create("Pdf Exceeds maximum length.");
          // GC.KeepAlive keeps the Doc, and with it doc.mDoc, from being collected while its
          // native limit is read.
          GC.KeepAlive((object) doc);
          // A MemStream, whether the caller's or the copy made during detection, is used as it is.
          // Any other stream is copied into a new MemStream sized to the remaining length, or 0
          // when unknown, with the copy capped at the limit.
          if (!(stream is MemStream memStream1))
          {
            memStream?.Dispose();
            try
            {
              long num1 = stream.CanSeek ? stream.Length - stream.Position : -1L;
              memStream = new MemStream(Math.Max(0L, num1));
              if (num < 0L)
                num = doc.mDoc.PdfMaxLen;
              GC.KeepAlive((object) doc);
              FileUtils.StreamToStream(stream, (Stream) memStream, num1, num);
              memStream.Position = 0L;
            }
            catch (PDFException)
            {
              throw;
            }
            catch (Exception ex)
            {
              throw PDFException.Transcode(ex, false);
            }
            memStream1 = memStream;
          }
          // The second argument is true only when the MemStream was created in this method, so the
          // Doc takes ownership of its own copies but not of a MemStream the caller passed in.
          string str = doc.ReadPDFDoc((Stream) memStream1, (object) memStream1 == (object) memStream, this.m_password, this);
          if (str != null)
            throw PDFException.Create(str);
          FixPageBoxes(doc);
          break;
        case ReadModuleType.Eps:
          doc.ReadEPSDoc((string) null, (byte[]) null, stream, this, result);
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
          this.InitialiseImageFromPathOrDataOrStream(doc, (string) null, (byte[]) null, stream, new ReadModuleType?(readModule), result);
          break;
        default:
          throw PDFException.Create("No readable files.");
      }
      result.ActualReadModule = readModule;
    }

    /// <summary>
    /// Stream counterpart of NewImageFromFile. Detection works as in the stream reader, and the
    /// detected module is stored in ReadModule for AddImageObject.
    /// </summary>
    internal XImage NewImageFromStream(Stream stream, XReadResult result)
    {
      ReadModuleType readModule = this.m_type;
      this.m_importLog = (string) null;
      if (stream == null)
        throw new ArgumentNullException(nameof (stream), "stream cannot be null.");
      result.ActualFileExtension = this.m_fileExtension;
      byte[] data;
      MemStream memStream = (MemStream) null;
      data = (byte[]) null;
      switch (readModule)
      {
        case ReadModuleType.Default:
          memStream = FileUtils.CopyIfNotSeekable(stream);
          if (memStream != null)
            stream = (Stream) memStream;
          long position1 = stream.Position;
          long val1 = stream.Length - position1;
          data = new byte[val1 >= 256L ? 256 : (val1 <= 0L ? 0 : (int) val1)];
          stream.Read(data, 0, data.Length);
          stream.Position = position1;
          readModule = this.GetReadModule((string) null, data, stream, true, true, result);
          break;
      }
      this.m_type = readModule;
      switch (readModule)
      {
        case ReadModuleType.SwfVector:
          if (this.m_operation != null && !(this.m_operation is SwfImportOperation))
            throw PDFException.Create("Must use a Swf Import operation.");
          // The image keeps this stream, or the internal copy made during detection, in
          // mReadStream. AddImageObject imports from it later, so it must still be readable at
          // that point.
          XImage img = this.NewImageFromStream(stream);
          img.mReadStream = stream;
          return img;
        case ReadModuleType.Xps:
          if (this.m_operation != null && !(this.m_operation is XpsImportOperation))
            throw PDFException.Create("Must use an Xps Import operation.");
          // The stream is copied to a temporary XPS file that the image then owns, as in the
          // byte-array path.
          using (TempFile tempFile = TempFile.FromStream(".xps", stream))
          {
            XImage ximage = this.NewImageFromXPS(tempFile.Path);
            ximage.mReadPath = tempFile.Detach();
            ximage.mOwnPath = true;
            return ximage;
          }
        case ReadModuleType.XpsAny:
          if (this.m_operation != null && !(this.m_operation is XpsImportOperation))
            throw PDFException.Create("Must use an Xps Import operation.");
          if (this.m_fileExtension == null)
            throw PDFException.Create("Must specify a file extension when SourceDataType is Any.");
          using (TempFile tempFile = TempFile.FromStream(this.m_fileExtension, stream))
            return this.NewImageFromAnyXPS(tempFile.Path);
        case ReadModuleType.MSOffice:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "DOCX");
          using (TempFile tempFile = TempFile.FromStream(this.m_fileExtension, stream))
            return this.NewImageFromMSOfficeDocument(tempFile.Path);
        case ReadModuleType.WordGlue:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "CDA");
          using (TempFile tempFile = TempFile.FromStream(this.m_fileExtension, stream))
            return this.NewImageFromWordGlue(tempFile.Path);
        case ReadModuleType.RichTextFormat:
          return this.NewImageFromDoc(this.ReadRtfStreamToDoc(new Doc(), stream));
        case ReadModuleType.OpenOffice:
          FileUtils.EnsureGoodFileExtension(this.m_fileExtension, "SXW");
          using (TempFile tempFile = TempFile.FromStream(this.m_fileExtension, stream))
            return this.NewImageFromOpenOffice(tempFile.Path);
        case ReadModuleType.Svg:
          using (TempFile tempFile = TempFile.FromStream(this.m_fileExtension ?? ".svg", stream))
            return this.NewImageFromSvg(tempFile.Path);
        case ReadModuleType.Pdf:
          // PDF streams are always spooled to a temporary file, whose ownership passes through
          // NewImageFromPdf to the loaded Doc.
          using (TempFile tempFile = TempFile.FromStream(".pdf", stream))
            return this.NewImageFromPdf(tempFile.Detach(), true);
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
          return this.NewImageFromBasicImageFormat<Stream>(stream, (a, b, c) => a.SetStreamUnmanaged(b, c));
        default:
          throw PDFException.Create("No readable files.");
      }
    }

    /// <summary>
    /// Creates the image, lets the delegate load it through the file, data or stream unmanaged
    /// setter with these options, then binds the options to it for later placement.
    /// </summary>
    private XImage NewImageFromBasicImageFormat<T>(
      T source,
      Action<XImage, T, XReadOptions> iniImg)
    {
      XImage ximage = new XImage();
      iniImg(ximage, source, this);
      ximage.mReadOptions = this;
      return ximage;
    }

    /// <summary>
    /// Runs after every PDF read. When OpenPortfolios is on and the catalog has a Collection entry,
    /// that value is looked up as an embedded-file name, and the chosen file's bytes are read into
    /// the same Doc with these options. A portfolio nested inside is therefore opened in the same
    /// way.
    /// </summary>
    private void FixPageBoxes(Doc doc)
    {
      if (!this.OpenPortfolios)
        return;
      string info = doc.GetInfo(doc.Root, "Collection");
      if (string.IsNullOrEmpty(info))
        return;
      IDictionary<string, FileSpecification> embeddedFiles = doc.ObjectSoup.Catalog.GetEmbeddedFiles();
      FileSpecification fileSpecification = (FileSpecification) null;
      // If the named file isn't embedded, the first name after sorting with string.CompareTo is
      // used: with "b.pdf" and "a.pdf" embedded and "c.pdf" named, "a.pdf" is opened.
      if (!embeddedFiles.TryGetValue(info, out fileSpecification))
      {
        List<KeyValuePair<string, FileSpecification>> keyValuePairList = new List<KeyValuePair<string, FileSpecification>>((IEnumerable<KeyValuePair<string, FileSpecification>>) embeddedFiles);
        keyValuePairList.Sort((Comparison<KeyValuePair<string, FileSpecification>>) ((a, b) => a.Key.CompareTo(b.Key)));
        // A portfolio with no embedded files is read as a cleared Doc with one blank page.
        if (keyValuePairList.Count == 0)
        {
          doc.Clear();
          doc.Page = doc.AddPage();
          return;
        }
        fileSpecification = keyValuePairList[0].Value;
      }
      // The embedded data must be decompressed before GetData can return the PDF bytes.
      if (!fileSpecification.EmbeddedFile.Decompress())
        throw PDFException.Create("Failed to open portfolio (missing or incompatible Zlib library).");
      try
      {
        // Reading the embedded bytes clears the Doc first, so the portfolio wrapper is replaced
        // rather than merged; any failure is wrapped with the portfolio message.
        doc.Read(fileSpecification.EmbeddedFile.GetData(), this);
      }
      catch (Exception ex)
      {
        throw PDFException.Create("Failed to open portfolio.", ex);
      }
    }

    /// <summary>
    /// True for the modules loaded by the unmanaged image code. NewImageFromXPS uses it to decide
    /// which XPS objects to let through.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsUnmanaged => this.m_type == ReadModuleType.Eps || this.m_type == ReadModuleType.Default || this.m_type == ReadModuleType.BasicImage || this.m_type == ReadModuleType.Tiff || this.m_type == ReadModuleType.Photoshop || this.m_type == ReadModuleType.Jpeg2000 || this.m_type == ReadModuleType.EmfVector || this.m_type == ReadModuleType.WebP || this.m_type == ReadModuleType.Png || this.m_type == ReadModuleType.Gif || this.m_type == ReadModuleType.Jpeg || this.m_type == ReadModuleType.Bmp;

    /// <summary>
    /// Places an image made by a NewImageFrom method into the Doc and returns the new object's ID.
    /// The branch follows ReadModule, which those methods set. Image-file modules add the decoded
    /// image, SWF and XPS re-import from the stored path or stream, and document-backed modules
    /// draw a page of the held Doc.
    /// </summary>
    internal int AddImageObject(
      Doc doc,
      XImage image,
      bool transparent,
      bool noCompress,
      bool formXObjectOnly)
    {
      int to = 0;
      switch (this.m_type)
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
          to = doc.AddImageObj(image, transparent, noCompress, formXObjectOnly);
          break;
        case ReadModuleType.SwfVector:
          // One-slot array that the operation's event handlers fill with the ID of the page copied
          // from the target frame. If the operation is the caller's own, no handlers are attached
          // and the slot stays 0.
          int[] to1 = new int[1];
          bool shouldDispose;
          SwfImportOperation importOperation = this.GetImportOperation(to1, false, out shouldDispose);
          Doc doc1 = importOperation.Doc;
          try
          {
            importOperation.Doc = doc;
            if (image.mReadPath != null)
              importOperation.Import(image.mReadPath);
            else
              importOperation.Import(image.mReadStream, string.IsNullOrEmpty(this.m_fileExtension) ? (string) null : new Uri(XPath.GetFullPath((this.m_fileExtension[0] == '.' ? "X" : "X.") + this.m_fileExtension)).AbsoluteUri);
          }
          finally
          {
            importOperation.Doc = doc1;
            if (shouldDispose)
              importOperation.Dispose();
          }
          to = to1[0];
          break;
        case ReadModuleType.Xps:
          // The stored path is re-imported with the image's current frame as the sprite; the
          // returned ID stays 0 in this branch.
          this.AddImageFromXPS(doc, image.mReadPath, false, image.Frame);
          break;
        case ReadModuleType.XpsAny:
          this.AddImageFromAnyXPS(doc, image.mReadPath, false, image.Frame);
          break;
        case ReadModuleType.OpenOffice:
        case ReadModuleType.Pdf:
        case ReadModuleType.Svg:
        case ReadModuleType.MSOffice:
        case ReadModuleType.WordGlue:
        case ReadModuleType.RichTextFormat:
          // Document-backed modules need the Doc loaded by NewImageFromDoc; an image not created
          // that way fails here.
          if (image.mReadDoc == null)
            throw PDFException.Create("Invalid source");
          // The selection clips the page only when it has area; otherwise the whole page is drawn.
          XRect r = image.Selection.HasArea ? image.Selection : (XRect) null;
          to = doc.AddImageDoc(image.mReadDoc, image.Frame, r);
          break;
        default:
          throw PDFException.Create("Read module not supported.");
      }
      // The log comes from the newly added object, and an empty string is stored as null, so Log
      // never returns "".
      this.m_importLog = doc.GetInfo(to, "ImportLog");
      if (this.m_importLog == string.Empty)
        this.m_importLog = (string) null;
      return to;
    }

    /// <summary>
    /// Reads only the SWF header to size the image. The stream is rewound to 0 first, so the
    /// caller's starting position is ignored. The header supplies frame count, rate and bounds, and
    /// a failed read comes back as a message that is thrown as PDFException.
    /// </summary>
    private XImage NewImageFromStream(Stream stream)
    {
      if (stream.Position != 0L)
        stream.Seek(0L, SeekOrigin.Begin);
      SwfHeader header = new SwfHeader();
      using (SwfReader readerUnmanaged = new SwfReader(stream, true))
      {
        int hr;
        string str = readerUnmanaged.ReadFullHeader(ref header, out hr);
        if (str != null)
          throw PDFException.Create(str);
      }
      return new XImage()
      {
        mReadOptions = this,
        mFrameCount = header.FrameCount,
        mFrameRate = header.FrameRate.Float,
        mWidth = header.FrameBounds.Width,
        mHeight = header.FrameBounds.Height,
        mHRes = 1920.0,
        mVRes = 1920.0
      };
    }

    /// <summary>
    /// Scans an XPS file into a throwaway Doc to collect its images, then keeps only the XImage
    /// bound to the path. The Doc and the operation are always disposed, and the image is disposed
    /// if the import throws.
    /// </summary>
    private XImage NewImageFromXPS(string path)
    {
      XImage img = (XImage) null;
      Doc doc = (Doc) null;
      XpsImportOperation xpsImportOperation = (XpsImportOperation) null;
      try
      {
        doc = new Doc();
        xpsImportOperation = new XpsImportOperation()
        {
          AddAnnotations = this.m_addLinks ? XpsImportOperation.AnnotationFlags.Live : XpsImportOperation.AnnotationFlags.None
        };
        xpsImportOperation.ProcessingObject += (ProcessingObjectEventHandler) ((sender, e) =>
        {
          if (img == null)
            img = new XImage();
          // Precedence makes this !IsUnmanaged || (setting && !render). Objects are cancelled when
          // the module isn't an unmanaged one. They are also cancelled when unmanaged XPS
          // rendering is switched on and the render call reports failure. They pass when that
          // setting is off.
          e.Cancel = !this.IsUnmanaged || XSettings.RenderUnmanagedXpsImages && !XUtils.RenderUnmanagedXpsImages(doc.mDoc, ((ImportOperation<ImportOptions>) sender).EffectiveTimeout, img, e.Index);
        });
        // The image exists before Import starts, so the null check inside the handler only guards
        // against that order changing.
        img = new XImage();
        xpsImportOperation.Import(doc, path);
      }
      catch
      {
        if (img != null)
          img.Dispose();
        throw;
      }
      finally
      {
        if (xpsImportOperation != null)
          xpsImportOperation.Dispose();
        if (doc != null)
          doc.Dispose();
      }
      img.mReadOptions = this;
      img.mReadPath = path;
      return img;
    }

    private XImage NewImageFromAnyXPS(string path)
    {
      // Real XPS files (.xps or .oxps) skip conversion. Anything else is printed to a temporary
      // XPS file using the password and macro setting, and that file is then scanned.
      if (Utilities.HasFileExtension(path, new string[] { ".xps", ".oxps" }))
        return this.NewImageFromXPS(path);
      if (this.m_timeout <= 0)
        throw PDFException.Create("AnyXPS is not available in the current configuration.");
      Doc doc = (Doc) null;
      TempFile tempFile = new TempFile(".xps");
      try
      {
        doc = new Doc();
        XUtils.PrintToXps(doc.mDoc, this.m_timeout, path, tempFile.Path, (string) null, this.m_password, this.m_enableMSOfficeMacros);
        GC.KeepAlive((object) doc);
        XImage ximage = this.NewImageFromXPS(tempFile.Path);
        // After Detach the image owns the converted file. The finally block still disposes the
        // TempFile object and the helper Doc on every path.
        ximage.mReadPath = tempFile.Detach();
        ximage.mOwnPath = true;
        return ximage;
      }
      finally
      {
        tempFile.Dispose();
        if (doc != null)
          doc.Dispose();
      }
    }

    private XImage NewImageFromOpenOffice(string path)
    {
      // Same timeout rule as the AnyXPS path: zero or less disables this route.
      if (this.m_timeout <= 0)
        throw PDFException.Create("OpenOffice is not available in the current configuration.");
      Doc doc = new Doc();
      this.ReadOpenOfficeFileToDoc(doc, path);
      return this.NewImageFromDoc(doc);
    }

    private XImage NewImageFromSvg(string path)
    {
      Doc doc = new Doc();
      this.ReadSvgFileToDoc(doc, path);
      return this.NewImageFromDoc(doc);
    }

    private XImage NewImageFromMSOfficeDocument(string path)
    {
      Doc doc = new Doc();
      this.ReadMSOfficeFileToDoc(doc, path);
      return this.NewImageFromDoc(doc);
    }

    private XImage NewImageFromWordGlue(string path)
    {
      Doc doc = new Doc();
      this.ReadWordGlueFileToDoc(doc, path);
      return this.NewImageFromDoc(doc);
    }

    /// <summary>
    /// Loads the PDF into a new Doc using fresh options that carry only the Pdf module and this
    /// password. Other settings here, such as Repair or SkipRevisions, don't apply to this load.
    /// </summary>
    private XImage NewImageFromPdf(string path, bool shouldDelete)
    {
      Doc doc = (Doc) null;
      try
      {
        doc = new Doc();
        XReadOptions xreadOptions = new XReadOptions();
        try
        {
          xreadOptions.ReadModule = ReadModuleType.Pdf;
          xreadOptions.Password = this.m_password;
          doc.Read(path, xreadOptions);
        }
        finally
        {
          xreadOptions.Dispose();
        }
      }
      catch
      {
        // On failure the temporary file is deleted when this method owns it, and the half-built
        // Doc is disposed.
        if (shouldDelete && File.Exists(path))
          File.Delete(path);
        if (doc != null)
          doc.Dispose();
        throw;
      }
      if (shouldDelete)
        doc.SetTempFile(path);
      return this.NewImageFromDoc(doc);
    }

    /// <summary>
    /// Describes a loaded Doc as an image: one frame per page, and size from the current page's
    /// MediaBox in points. Its resolution is 72 so that pixels equal points, and the selection
    /// covers the whole page.
    /// </summary>
    private XImage NewImageFromDoc(Doc doc)
    {
      XImage ximage = new XImage();
      ximage.mFrameCount = doc.PageCount;
      DirectRect mediaBox = doc.MediaBox.DirectRect;
      ximage.mWidth = mediaBox.Width;
      ximage.mHeight = mediaBox.Height;
      ximage.mHRes = 72.0;
      ximage.mVRes = 72.0;
      ximage.mReadDoc = doc;
      ximage.mReadOptions = this;
      ximage.Selection.SetRect(0.0, 0.0, ximage.mWidth, ximage.mHeight);
      return ximage;
    }

    /// <summary>
    /// Leaves Rect alone when the Doc has no current page (Page is 0); otherwise Rect matches the
    /// current MediaBox.
    /// </summary>
    private static void FixMediaBox(Doc doc)
    {
      if (doc.Page == 0)
        return;
      doc.Rect.SetRect(doc.MediaBox);
    }

    /// <summary>
    /// Supplies the SWF import operation. A caller's Operation is returned as it is and must not be
    /// disposed here, while a new one is built with event handlers and flagged for disposal. In
    /// safe mode, used by Read, all objects import. Otherwise, used by AddImageObject, only the
    /// target frame is kept and its page ID goes into sprites[0].
    /// </summary>
    private SwfImportOperation GetImportOperation(
      int[] sprites,
      bool safe,
      out bool shouldDispose)
    {
      if (this.m_operation != null)
      {
        SwfImportOperation operation = this.m_operation as SwfImportOperation;
        if (operation == null)
          throw PDFException.Create("Must use a Swf Import operation.");
        shouldDispose = false;
        return operation;
      }
      // Frames count from 1, so a Frame of 0 or less selects the first frame.
      long frame = Math.Max(1L, this.m_frame);
      SwfImportOperation swfImportOperation = new SwfImportOperation()
      {
        Timeout = TimeSpan.FromTicks(this.m_timeout * 10000L)
      };
      swfImportOperation.ProcessingObject += (sender, e) =>
      {
        SwfImportOperation importOperation = (SwfImportOperation) sender;
        if (sprites != null)
          sprites[0] = importOperation.Doc.mDoc.PageCopyFromSpriteSeries(importOperation.lastSeries, e.Index, 0);
        AnnotationOptions options;
        if (e.Item.TryGetOption<AnnotationOptions>(out options))
        {
          // AddForms and AddLinks only add behaviour flags to annotation options; they never
          // remove ones already set.
          if (this.m_addForms)
            options.Behaviors |= AnnotationBehaviors.EnableFormFields;
          if (this.m_addLinks)
            options.Behaviors |= AnnotationBehaviors.EnableLinks;
        }
        // In non-safe mode, objects that belong to a frame other than the target are cancelled.
        if (safe || importOperation.lastSeries.Frame == frame)
          return;
        e.Cancel = true;
      };
      swfImportOperation.ProcessedObject += (sender, e) =>
      {
        SwfImportOperation importOperation = (SwfImportOperation) sender;
        // Once an object of the target frame finishes uncancelled, the page built from the sprite
        // series is copied and its ID stored for AddImageObject.
        if (e.Cancel || importOperation.lastSeries.Frame != frame || sprites == null)
          return;
        sprites[0] = importOperation.Doc.mDoc.PageCopyFromSpriteSeries(importOperation.lastSeries, 0, 0);
      };
      shouldDispose = true;
      return swfImportOperation;
    }

    /// <summary>
    /// XPS counterpart of the SWF factory. A caller's Operation is reused and not disposed, and a
    /// new operation gets live annotations when AddLinks is on. The sprite number is captured into
    /// the ProcessingObject handler.
    /// </summary>
    private XpsImportOperation GetImportOperation(int sprite, out bool shouldDispose)
    {
      if (this.m_operation != null)
      {
        XpsImportOperation importOperation = this.m_operation as XpsImportOperation;
        if (importOperation == null)
          throw PDFException.Create("Must use an Xps Import operation.");
        shouldDispose = false;
        return importOperation;
      }
      XpsImportOperation xpsImportOperation = new XpsImportOperation()
      {
        AddAnnotations = this.m_addLinks ? XpsImportOperation.AnnotationFlags.Live : XpsImportOperation.AnnotationFlags.None
      };
      xpsImportOperation.ProcessingObject += (sender, e) => OnXpsProcessingObject(sprite, sender, e);
      xpsImportOperation.ProcessedObject += OnXpsProcessedObject;
      shouldDispose = true;
      return xpsImportOperation;
    }

    /// <summary>
    /// A sprite of -1 means the whole document, with no frame selection.
    /// </summary>
    private void AddImageFromXPS(Doc doc, string xpsPath, bool clearDoc) => this.AddImageFromXPS(doc, xpsPath, clearDoc, -1);

    private void AddImageFromXPS(Doc doc, Stream stream, bool clearDoc)
    {
      // The stream is spooled to a temporary .xps file for the path-based import and deleted
      // afterwards.
      using (TempFile tempFile = TempFile.FromStream(".xps", stream))
        this.AddImageFromXPS(doc, tempFile.Path, true);
    }

    private void AddImageFromXPS(Doc doc, byte[] data, bool clearDoc)
    {
      // Same spooling as the stream overload, for in-memory bytes.
      using (TempFile tempFile = TempFile.FromData(".xps", data))
        this.AddImageFromXPS(doc, tempFile.Path, true);
    }

    /// <summary>
    /// Imports an XPS file into the Doc. The operation is disposed only if it was built here.
    /// </summary>
    private void AddImageFromXPS(Doc doc, string path, bool clearDoc, int sprite)
    {
      if (path == null)
        throw new ArgumentNullException(nameof (path), "path cannot be null.");
      bool shouldDispose;
      XpsImportOperation importOperation = this.GetImportOperation(sprite, out shouldDispose);
      try
      {
        if (clearDoc)
          doc.Clear();
        importOperation.Import(doc, path);
      }
      finally
      {
        if (shouldDispose)
          importOperation.Dispose();
      }
      if (sprite < 1)
        doc.PageNumber = 1;
      FixMediaBox(doc);
    }

    private void AddImageFromAnyXPS(Doc doc, string anyPath, bool clearDoc) => this.AddImageFromAnyXPS(doc, anyPath, clearDoc, -1);

    /// <summary>
    /// Imports a non-XPS file through ImportAny with this options' Timeout, otherwise like the XPS
    /// import.
    /// </summary>
    private void AddImageFromAnyXPS(Doc doc, string anyPath, bool clearDoc, int sprite)
    {
      if (anyPath == null)
        throw new ArgumentNullException(nameof (anyPath), "path cannot be null.");
      bool shouldDispose;
      XpsImportOperation importOperation = this.GetImportOperation(sprite, out shouldDispose);
      // The operation's own password wins: this options' password is filled in only when that one
      // is empty. The original is put back in finally so a caller's operation isn't left changed.
      string password = importOperation.Password;
      try
      {
        if (clearDoc)
          doc.Clear();
        if (string.IsNullOrEmpty(importOperation.Password))
          importOperation.Password = this.m_password;
        importOperation.ImportAny(doc, anyPath, this.Timeout);
      }
      finally
      {
        importOperation.Password = password;
        if (shouldDispose)
          importOperation.Dispose();
      }
      if (sprite < 1)
        doc.PageNumber = 1;
      FixMediaBox(doc);
    }

    private void ReadOpenOfficeFileToDoc(Doc doc, string path)
    {
      if (path == null)
        throw new ArgumentNullException(nameof (path), "path cannot be null.");
      doc.ReadOfficeDoc(path, false, this);
    }

    /// <summary>
    /// The importer sees the Doc and these options only through the two nested adapters below.
    /// </summary>
    private void ReadMSOfficeFileToDoc(Doc doc, string path) => Importer.Import((IDoc) new DocForMSOffice(doc), path, (IReadOptions) new MSOfficeReadOptions(this));

    /// <summary>
    /// Page size for RTF conversion: the default 612 by 792 points when no DefaultRect has been
    /// set, otherwise the size of the rect the caller set. The field is used rather than the
    /// property, so nothing is allocated here.
    /// </summary>
    private ImportRtfTaskParameters CalculateRtfImportParameters()
    {
      double width;
      double height;
      if (this.m_defaultRect == null)
      {
        PDFRect pdfRect = new PDFRect("0 0 612 792");
        width = pdfRect.Width;
        height = pdfRect.Height;
      }
      else
      {
        SizeD size = this.m_defaultRect.DirectRect.GetSize();
        width = size.Width;
        height = size.Height;
      }
      return new ImportRtfTaskParameters(width, height);
    }

    private Doc ReadRtfFileToDoc(Doc doc, string path)
    {
      ImportRtfTaskParameters rtfImportParameters = this.CalculateRtfImportParameters();
      // RTF is converted with the timeout into XPS bytes, which are then read like an XPS file.
      // The Doc is returned so callers can pass it straight to NewImageFromDoc.
      this.AddImageFromXPS(doc, ImportRtfTask.Run(rtfImportParameters.SetSource(path), this.m_timeout).Data, true);
      return doc;
    }

    private Doc ReadRtfStreamToDoc(Doc doc, Stream stream)
    {
      ImportRtfTaskParameters rtfImportParameters = this.CalculateRtfImportParameters();
      this.AddImageFromXPS(doc, ImportRtfTask.Run(rtfImportParameters.SetSource(stream), this.m_timeout).Data, true);
      return doc;
    }

    private Doc ReadRtfDataToDoc(Doc doc, byte[] data)
    {
      ImportRtfTaskParameters rtfImportParameters = this.CalculateRtfImportParameters();
      this.AddImageFromXPS(doc, ImportRtfTask.Run(rtfImportParameters.SetSource(data), this.m_timeout).Data, true);
      return doc;
    }

    private void ReadWordGlueFileToDoc(Doc doc, string path)
    {
      if (path == null)
        throw new ArgumentNullException(nameof (path), "path cannot be null.");
      doc.Clear();
      ReincarnatedDoc reincarnatedDoc = new ReincarnatedDoc();
      try
      {
        // The WordGlue reader writes through a wrapper around the Doc's internal object; the
        // wrapper is disposed even if reading fails.
        reincarnatedDoc.Reincarnate(doc.mDoc, null);
        WordGlueUtils.Read(reincarnatedDoc, path);
      }
      finally
      {
        reincarnatedDoc.Dispose();
      }
    }

    private void ReadSvgFileToDoc(Doc doc, string path)
    {
      if (path == null)
        throw new ArgumentNullException(nameof (path), "path cannot be null.");
      // The raw DefaultRect field is passed, so it is null unless the caller set it or read the
      // property.
      doc.ReadSVGDoc(path, false, this.m_defaultRect, this.m_shrinkToFit, this.m_defaultFont, new double?(this.m_dotsPerInch));
    }

    /// <summary>
    /// Two roles. With a null Doc it is a detection probe: errors are swallowed, a failed image is
    /// disposed, and a seekable stream is put back at its start. With a Doc it loads, and it also
    /// fills the Doc unless ImageDelayLoad is set. An image already in the result, such as one left
    /// by the probe, is reused rather than decoded twice. Returns whether the result now holds an
    /// image.
    /// </summary>
    private bool InitialiseImageFromPathOrDataOrStream(
      Doc doc,
      string path,
      byte[] data,
      Stream stream,
      ReadModuleType? module,
      XReadResult result)
    {
      XReadOptions xreadOptions = (XReadOptions) null;
      module = new ReadModuleType?();
      if (result.Image == null)
      {
        bool flag1 = false;
        long val2 = -1;
        try
        {
          result.Image = new XImage();
          if (module.HasValue)
            this.m_type = module.Value;
          if (path != null)
          {
            result.Image.SetFileUnmanaged(path, xreadOptions);
          }
          else if (data != null)
          {
            result.Image.SetDataUnmanaged(data, xreadOptions);
          }
          else
          {
            if (stream != null)
            {
              if (stream.CanSeek)
                val2 = stream.Position;
              result.Image.SetStreamUnmanaged(stream, xreadOptions, true);
            }
          }
          // An image with no frames counts as a failure, and the finally block disposes it.
          if (result.Image.FrameCount > 0)
            flag1 = true;
        }
        catch
        {
          // Exceptions propagate only when loading into a Doc; a probe simply reports false.
          if (doc != null)
            throw;
        }
        finally
        {
          if (!flag1 && result.Image != null)
          {
            result.Image.Dispose();
            result.Image = (XImage) null;
          }
        }
        // Only a failed probe restores the stream position; a successful one leaves it for the
        // reader that follows.
        if (!flag1 && doc == null && val2 >= 0L)
          stream.Position = val2;
      }
      if (doc != null && result.Image != null && !this.ImageDelayLoad)
      {
        doc.Clear();
        int frameCount = result.Image.FrameCount;
        // One page per frame. Each page is sized from pixels and resolution: a 1920-pixel-wide
        // frame at a normalized 96 dpi gives 1920 × 72 / 96 = 1440 points.
        for (int index = 1; index <= frameCount; ++index)
        {
          result.Image.Frame = index;
          double val2_1 = (double) result.Image.Width * 72.0 / ImageUtils.NormalizeReadResolution(result.Image.HRes);
          double val2_2 = (double) result.Image.Height * 72.0 / ImageUtils.NormalizeReadResolution(result.Image.VRes);
          doc.MediaBox.SetSides(0.0, 0.0, val2_1, val2_2);
          doc.Rect.String = doc.MediaBox.String;
          doc.Page = doc.AddPage();
          doc.AddImageObject(result.Image, this.m_transparency);
        }
        // After all frames are added, the first page becomes current and Rect matches its
        // MediaBox.
        doc.PageNumber = 1;
        doc.Rect.String = doc.MediaBox.String;
      }
      return result.Image != null;
    }

    /// <summary>
    /// Same as TryGetReadModule, but finding no module throws instead of returning null.
    /// </summary>
    internal ReadModuleType GetReadModule(
      string path,
      byte[] data,
      Stream stream,
      bool pathIsIncomplete,
      bool dataIsIncomplete,
      XReadResult result)
    {
      ReadModuleType? readModule = this.TryGetReadModule(path, data, stream, pathIsIncomplete, dataIsIncomplete, result);
      if (!readModule.HasValue)
        throw PDFException.Create("Unable to determine the appropriate read module from the available data.");
      return readModule.Value;
    }

    /// <summary>
    /// Chooses a module in stages. First it sniffs the leading bytes (more than 4 needed), then it
    /// checks the extension from the path or FileExtension. Next comes office availability, then an
    /// image probe, then an error for office-type extensions with no usable application. Last, it
    /// reads up to 100000 bytes and sniffs again, also searching for PDF or EPS markers inside the
    /// data. Returns null when nothing matches.
    /// </summary>
    internal ReadModuleType? TryGetReadModule(
      string path,
      byte[] data,
      Stream stream,
      bool pathIsIncomplete,
      bool dataIsIncomplete,
      XReadResult result)
    {
      bool hasNonTiffFormatAvailable = HasNonTiffFormatAvailable(path);
      if (data != null && data.Length > 4)
      {
        if (XUtils.StartsWithPdf(data))
        {
          result.ActualFileExtension = ".pdf";
          return new ReadModuleType?(ReadModuleType.Pdf);
        }
        if (XUtils.StartsWithEps(data))
        {
          result.ActualFileExtension = ".eps";
          return new ReadModuleType?(ReadModuleType.Eps);
        }
        if (XUtils.StartsWithRtf(data))
        {
          result.ActualFileExtension = ".rtf";
          return new ReadModuleType?(ReadModuleType.RichTextFormat);
        }
        if (XUtils.StartsWithPsd(data))
        {
          result.ActualFileExtension = ".psd";
          return new ReadModuleType?(ReadModuleType.Photoshop);
        }
        // TIFF and WebP signatures are skipped when another installed WIC decoder claims the
        // path's extension, so such files fall through to the extension checks and then
        // BasicImage.
        if (XUtils.StartsWithTiff(data) && !hasNonTiffFormatAvailable)
        {
          result.ActualFileExtension = ".tif";
          return new ReadModuleType?(ReadModuleType.Tiff);
        }
        if (XUtils.StartsWithWebP(data) && !hasNonTiffFormatAvailable)
        {
          result.ActualFileExtension = ".webp";
          return new ReadModuleType?(ReadModuleType.WebP);
        }
        if (XUtils.StartsWithJpeg2000(data))
        {
          result.ActualFileExtension = ".jpf";
          return new ReadModuleType?(ReadModuleType.Jpeg2000);
        }
        if (XUtils.StartsWithPng(data))
        {
          result.ActualFileExtension = ".png";
          return new ReadModuleType?(ReadModuleType.Png);
        }
        if (XUtils.StartsWithGif(data))
        {
          result.ActualFileExtension = ".gif";
          return new ReadModuleType?(ReadModuleType.Gif);
        }
        if (XUtils.StartsWithJpeg(data))
        {
          result.ActualFileExtension = ".jpg";
          return new ReadModuleType?(ReadModuleType.Jpeg);
        }
        if (XUtils.StartsWithBmp(data))
        {
          result.ActualFileExtension = ".bmp";
          return new ReadModuleType?(ReadModuleType.Bmp);
        }
        if (XUtils.StartsWithEMF(data))
        {
          result.ActualFileExtension = ".emf";
          return new ReadModuleType?(ReadModuleType.BasicImage);
        }
        if (XUtils.StartsWithWMF(data))
        {
          result.ActualFileExtension = ".wmf";
          return new ReadModuleType?(ReadModuleType.BasicImage);
        }
      }
      MSOfficeAppType b = MSOfficeAppType.None;
      bool officeInstalled = false;
      bool libraryInstalled = false;
      bool wordGlueInstalled = false;
      // Extension in lower case without its dot: a path gives it directly, while FileExtension
      // ".DOCX" becomes "docx". An empty FileExtension stays as it is and skips the extension
      // checks.
      string str = path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : (string.IsNullOrEmpty(this.m_fileExtension) ? this.m_fileExtension : (this.m_fileExtension[0] == '.' ? this.m_fileExtension.Substring(1) : this.m_fileExtension).ToLowerInvariant());
      if (!string.IsNullOrEmpty(str))
      {
        if (str == "pdf" || str == "ai" || str == "txw")
          return new ReadModuleType?(ReadModuleType.Pdf);
        if (str == "svg" || str == "svgz")
          return new ReadModuleType?(ReadModuleType.Svg);
        if (str == "xps" || str == "oxps")
          return new ReadModuleType?(ReadModuleType.Xps);
        if (str == "swf")
          return new ReadModuleType?(this.PreferFlashOverVectorSWFModule ? ReadModuleType.Default : ReadModuleType.SwfVector);
        if (str == "eps" || str == "ai8" || str == "epsf")
          return new ReadModuleType?(ReadModuleType.Eps);
        if (str == "tif" || str == "tiff")
          return new ReadModuleType?(ReadModuleType.Tiff);
        if (str == "png")
          return new ReadModuleType?(ReadModuleType.Png);
        if (str == "gif")
          return new ReadModuleType?(ReadModuleType.Gif);
        if (str == "jfif" || str == "jpe" || str == "jpeg" || str == "jpg" || str == "jtf" || str == "jif")
          return new ReadModuleType?(ReadModuleType.Jpeg);
        if (str == "bmp" || str == "dib")
          return new ReadModuleType?(ReadModuleType.Bmp);
        if (str == "psd")
          return new ReadModuleType?(ReadModuleType.Photoshop);
        if (str == "rtf" || str == "richtextformat")
          return new ReadModuleType?(ReadModuleType.RichTextFormat);
        // Office extensions go to MSOffice only when the matching application and its fixed-format
        // add-in are both present. Otherwise OpenOffice and WordGlue get a turn before XpsAny.
        b = MSOfficeUtils.ExtensionToApp(str);
        if (b != MSOfficeAppType.None)
        {
          officeInstalled = MSOfficeUtils.MSOfficeInstalled(b);
          if (officeInstalled && MSOfficeUtils.HasFixedFormatAddIn(b))
            return new ReadModuleType?(ReadModuleType.MSOffice);
        }
        if (OpenOfficeUtils.IsOpenOfficeExtension(str))
        {
          // libraryInstalled and wordGlueInstalled are set when the extension belongs to that
          // family, whether or not the software is present. The error messages below rely on this.
          libraryInstalled = true;
          if (OpenOfficeUtils.OpenOfficeInstalled)
            return new ReadModuleType?(ReadModuleType.OpenOffice);
        }
        if (WordGlueUtils.IsWordGlueExtension(str))
        {
          wordGlueInstalled = true;
          if (WordGlueUtils.WordGlueInstalled)
            return new ReadModuleType?(ReadModuleType.WordGlue);
        }
        // The application is present but lacks the add-in, so the file is printed to XPS instead.
        if (b != MSOfficeAppType.None & officeInstalled)
          return new ReadModuleType?(ReadModuleType.XpsAny);
        if (hasNonTiffFormatAvailable)
          return new ReadModuleType?(ReadModuleType.BasicImage);
      }
      // Probes the source as an image unless both the path and the data are partial and there is
      // no stream. Path reads probe by path, byte reads by data, and stream reads by stream.
      if (!pathIsIncomplete || !dataIsIncomplete || stream != null)
      {
        if (this.InitialiseImageFromPathOrDataOrStream((Doc) null, pathIsIncomplete ? (string) null : path, dataIsIncomplete ? (byte[]) null : data, stream, new ReadModuleType?(ReadModuleType.BasicImage), result))
          return new ReadModuleType?(ReadModuleType.BasicImage);
      }
      // The error depends on which families claimed the extension, with office taking precedence
      // over OpenOffice and then WordGlue.
      if (b != MSOfficeAppType.None & libraryInstalled && wordGlueInstalled)
        throw PDFException.Create("Cannot determine file type, no extension.");
      if (b != MSOfficeAppType.None)
        throw PDFException.Create("MS Office is not available.");
      if (libraryInstalled)
        throw PDFException.Create("OpenOffice is not installed.");
      if (wordGlueInstalled)
        throw PDFException.Create("Word Glue is not installed.");
      // Widens the sample when only a head was read and it is under 100000 bytes, as long as more
      // can be read from the path or a seekable stream.
      if (dataIsIncomplete && ((data == null ? 1 : (data.Length < 100000 ? 1 : 0)) != 0 && (path != null || stream != null && stream.CanSeek)))
      {
        try
        {
          if (path != null)
          {
            data = FileUtils.ReadPartialDataFromFile(path, 100000);
          }
          else
          {
            long position = stream.Position;
            long val1 = stream.Length - position;
            // Target length is the remaining length clamped to 0..100000. With a 256-byte head and
            // 5000 bytes left, the stream skips 256, reads 4744 into the new buffer after the
            // copied head, and returns to its start.
            int num1 = val1 >= 100000L ? 100000 : (val1 <= 0L ? 0 : (int) val1);
            int num2 = data != null ? data.Length : 0;
            if (num2 < num1)
            {
              try
              {
                if (num2 > 0)
                  stream.Seek((long) num2, SeekOrigin.Current);
                byte[] data1 = new byte[num1];
                if (num2 > 0)
                  Array.Copy((Array) data, 0, (Array) data1, 0, num2);
                stream.Read(data1, num2, num1 - num2);
                data = data1;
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
      // Second sniffing pass on the wider sample. It ends with searches for PDF or EPS markers
      // anywhere in the data; WebP, EMF and WMF are not tested again.
      if (data != null && data.Length > 4)
      {
        if (XUtils.StartsWithPdf(data))
        {
          result.ActualFileExtension = ".pdf";
          return new ReadModuleType?(ReadModuleType.Pdf);
        }
        if (XUtils.StartsWithEps(data))
        {
          result.ActualFileExtension = ".eps";
          return new ReadModuleType?(ReadModuleType.Eps);
        }
        if (XUtils.StartsWithPsd(data))
        {
          result.ActualFileExtension = ".psd";
          return new ReadModuleType?(ReadModuleType.Photoshop);
        }
        if (XUtils.StartsWithTiff(data) && !hasNonTiffFormatAvailable)
        {
          result.ActualFileExtension = ".tif";
          return new ReadModuleType?(ReadModuleType.Tiff);
        }
        if (XUtils.StartsWithJpeg2000(data))
        {
          result.ActualFileExtension = ".jpf";
          return new ReadModuleType?(ReadModuleType.Jpeg2000);
        }
        if (XUtils.StartsWithRtf(data))
        {
          result.ActualFileExtension = ".rtf";
          return new ReadModuleType?(ReadModuleType.RichTextFormat);
        }
        if (XUtils.StartsWithPng(data))
        {
          result.ActualFileExtension = ".png";
          return new ReadModuleType?(ReadModuleType.Png);
        }
        if (XUtils.StartsWithGif(data))
        {
          result.ActualFileExtension = ".gif";
          return new ReadModuleType?(ReadModuleType.Gif);
        }
        if (XUtils.StartsWithJpeg(data))
        {
          result.ActualFileExtension = ".jpg";
          return new ReadModuleType?(ReadModuleType.Jpeg);
        }
        if (XUtils.StartsWithBmp(data))
        {
          result.ActualFileExtension = ".bmp";
          return new ReadModuleType?(ReadModuleType.Bmp);
        }
        if (XUtils.ContainsPdf(data))
        {
          result.ActualFileExtension = ".pdf";
          return new ReadModuleType?(ReadModuleType.Pdf);
        }
        if (XUtils.ContainsEps(data))
        {
          result.ActualFileExtension = ".eps";
          return new ReadModuleType?(ReadModuleType.Eps);
        }
      }
      return new ReadModuleType?();
    }

    /// <summary>
    /// True when a WIC decoder outside the listed built-in families lists the path's extension.
    /// Without a path it is false, so byte and stream sources always get TIFF and WebP sniffing.
    /// </summary>
    private static bool HasNonTiffFormatAvailable(string path)
    {
      if (path == null)
        return false;
      string extension = Path.GetExtension(path);
      foreach (XSettings.Codec wicDecoder in XSettings.WicDecoders)
      {
        string upperInvariant2 = wicDecoder.Name.ToUpperInvariant();
        if (!upperInvariant2.StartsWith("TIFF") && !upperInvariant2.StartsWith("JPEG") && !upperInvariant2.StartsWith("JP2") && !upperInvariant2.StartsWith("GIF") && !upperInvariant2.StartsWith("PNG") && !upperInvariant2.StartsWith("BMP") && !upperInvariant2.StartsWith("WEBP") && !upperInvariant2.Contains("DDS") && wicDecoder.Extensions.Contains(extension))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Compares the listed settings field by field. The dictionaries and the Operation go through
    /// object.Equals, which for Dictionary and ListDictionary compares references, not contents.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two XReadOptions are the same.")]
    public bool Equals(XReadOptions other)
    {
      if ((object) this == (object) other)
        return true;
      return other != null && this.m_addForms == other.m_addForms && this.m_addLinks == other.m_addLinks && this.m_bookmark == other.m_bookmark && this.m_contentItem == other.m_contentItem && this.m_defaultFont == other.m_defaultFont && object.Equals((object) this.m_defaultRect, (object) other.m_defaultRect) && this.m_frame == other.m_frame && this.m_enableMSOfficeMacros == other.m_enableMSOfficeMacros && object.Equals((object) this.m_parameters, (object) other.m_parameters) && this.m_errorHandling == other.m_errorHandling && this.m_extraChecks == other.m_extraChecks && this.m_fileExtension == other.m_fileExtension && this.m_importLog == other.m_importLog && this.m_makeFieldNamesUnique == other.MakeFieldNamesUnique && object.Equals((object) this.m_openOfficeParameters, (object) other.m_openOfficeParameters) && object.Equals((object) this.m_msOfficeParameters, (object) other.m_msOfficeParameters) && object.Equals((object) this.m_operation, (object) other.m_operation) && this.m_password == other.m_password && this.m_transparency == other.m_transparency && this.m_type == other.m_type && this.m_skipRevisions == other.m_skipRevisions && this.m_timeout == other.m_timeout;
    }

    [Category("Settings")]
    [Description("Test whether the two read options are the same.")]
    public override bool Equals(object obj)
    {
      return this.Equals(obj as XReadOptions);
    }

    [Category("Settings")]
    [Description("A hash code for the XReadOption.")]
    public override int GetHashCode()
    {
      int hash = 17;
      Utilities.CombineHash(ref hash, this.m_addForms.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_addLinks.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_bookmark.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_contentItem.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_defaultFont != null ? this.m_defaultFont.GetHashCode() : 0);
      Utilities.CombineHash(ref hash, this.m_defaultRect != null ? this.m_defaultRect.GetHashCode() : 0);
      Utilities.CombineHash(ref hash, this.m_frame.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_enableMSOfficeMacros.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_parameters != null ? this.m_parameters.GetHashCode() : 0);
      Utilities.CombineHash(ref hash, this.m_errorHandling.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_extraChecks.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_fileExtension != null ? this.m_fileExtension.GetHashCode() : 0);
      Utilities.CombineHash(ref hash, this.m_importLog != null ? this.m_importLog.GetHashCode() : 0);
      Utilities.CombineHash(ref hash, this.m_makeFieldNamesUnique.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_openOfficeParameters != null ? this.m_openOfficeParameters.GetHashCode() : 0);
      Utilities.CombineHash(ref hash, this.m_msOfficeParameters != null ? this.m_msOfficeParameters.GetHashCode() : 0);
      Utilities.CombineHash(ref hash, this.m_operation != null ? this.m_operation.GetHashCode() : 0);
      Utilities.CombineHash(ref hash, this.m_password != null ? this.m_password.GetHashCode() : 0);
      Utilities.CombineHash(ref hash, this.m_transparency.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_type.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_skipRevisions.GetHashCode());
      Utilities.CombineHash(ref hash, this.m_timeout.GetHashCode());
      return hash;
    }

    [Category("Settings")]
    [Description("Creates a deep copy of the current XReadOptions.")]
    public XReadOptions Clone()
    {
      XReadOptions xreadOptions = new XReadOptions();
      xreadOptions.m_addForms = this.m_addForms;
      xreadOptions.m_addLinks = this.m_addLinks;
      xreadOptions.m_bookmark = this.m_bookmark;
      xreadOptions.m_contentItem = this.m_contentItem;
      xreadOptions.m_defaultFont = this.m_defaultFont;
      xreadOptions.m_defaultRect = this.m_defaultRect == null ? (XRect) null : this.m_defaultRect.Clone();
      xreadOptions.m_frame = this.m_frame;
      xreadOptions.m_enableMSOfficeMacros = this.m_enableMSOfficeMacros;
      xreadOptions.m_parameters = (ListDictionary) null;
      if (this.m_parameters != null)
      {
        xreadOptions.m_parameters = new ListDictionary();
        foreach (DictionaryEntry parameter in this.m_parameters)
          xreadOptions.m_parameters.Add(parameter.Key, parameter.Value);
      }
      xreadOptions.m_errorHandling = this.m_errorHandling;
      xreadOptions.m_extraChecks = this.m_extraChecks;
      xreadOptions.m_fileExtension = this.m_fileExtension;
      xreadOptions.m_importLog = this.m_importLog;
      xreadOptions.m_makeFieldNamesUnique = this.m_makeFieldNamesUnique;
      xreadOptions.m_openOfficeParameters = (ListDictionary) null;
      if (this.m_openOfficeParameters != null)
      {
        xreadOptions.m_openOfficeParameters = new ListDictionary();
        foreach (DictionaryEntry openOfficeParameter in this.m_openOfficeParameters)
          xreadOptions.m_openOfficeParameters.Add(openOfficeParameter.Key, openOfficeParameter.Value);
      }
      xreadOptions.m_msOfficeParameters = (Dictionary<string, string>) null;
      if (this.m_msOfficeParameters != null)
      {
        xreadOptions.m_msOfficeParameters = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> msOfficeParameter in this.m_msOfficeParameters)
          xreadOptions.m_msOfficeParameters.Add(msOfficeParameter.Key, msOfficeParameter.Value);
      }
      xreadOptions.m_password = this.m_password;
      xreadOptions.m_transparency = this.m_transparency;
      xreadOptions.m_type = this.m_type;
      xreadOptions.m_skipRevisions = this.m_skipRevisions;
      xreadOptions.m_timeout = this.m_timeout;
      return xreadOptions;
    }

    /// <summary>
    /// Live view of an XReadOptions for the MS Office importer: each property reads the current
    /// option value when asked. Enum values are cast by number into the other namespace's types, so
    /// the two enum definitions must keep matching values.
    /// </summary>
    private sealed class MSOfficeReadOptions : IReadOptions
    {
      private XReadOptions m_options;

      public MSOfficeReadOptions(XReadOptions options)
      {
        m_options = options;
      }

      /// <summary>
      /// Exposes the wrapped options so DocForMSOffice.ReadPDFDoc can cast them back to
      /// XReadOptions.
      /// </summary>
      public IDisposable BaseOptions => m_options;

      public WebAlvetor.ABCpdf14.BookmarkType Bookmarks => (WebAlvetor.ABCpdf14.BookmarkType) m_options.Bookmarks;

      public WebAlvetor.ABCpdf14.ContentItemType ContentItem => (WebAlvetor.ABCpdf14.ContentItemType) m_options.ContentItem;

      public string Password => m_options.Password;

      public int Timeout => m_options.Timeout;

      public bool EnableMSOfficeMacros => m_options.EnableMSOfficeMacros;

      public bool MakeFieldNamesUnique => m_options.MakeFieldNamesUnique;

      public long Frame => m_options.Frame;

      public bool AddForms => m_options.AddForms;

      public Dictionary<string, string> Parameters => m_options.MSOfficeParameters;

      /// <summary>
      /// The importer's command-URI switch follows RichConversion.
      /// </summary>
      public bool UseCommandUris => m_options.RichConversion;
    }

    /// <summary>
    /// Thin pass-through that lets the MS Office importer drive a Doc through IDoc; each member
    /// forwards to the wrapped Doc.
    /// </summary>
    internal sealed class DocForMSOffice : IDoc
    {
      private Doc m_doc;

      public DocForMSOffice(Doc doc)
      {
        m_doc = doc;
      }

      public int Page
      {
        get => m_doc.Page;
        set => m_doc.Page = value;
      }

      public int Root => m_doc.Root;

      public int PageNumber
      {
        get => m_doc.PageNumber;
        set => m_doc.PageNumber = value;
      }

      public int PageCount => m_doc.PageCount;

      /// <summary>
      /// Copies the current MediaBox rectangle into the importer's rect type.
      /// </summary>
      public NRect.D MediaBox => new NRect.D(m_doc.MediaBox.mRect);

      public void Delete(int id) => m_doc.Delete(id);

      public string ReadPDFDoc(string path, string password, bool isTempFile, IReadOptions options)
      {
        // Works only when options.BaseOptions is an XReadOptions, as MSOfficeReadOptions provides;
        // any other IReadOptions fails the cast.
        return m_doc.ReadPDFDoc(path, password, isTempFile, (XReadOptions) (object) options.BaseOptions);
      }

      /// <summary>
      /// The options argument is not used; the XPS file is read with the Doc's own settings.
      /// </summary>
      public void ReadXPSDoc(string path, IReadOptions options) => m_doc.ReadXPSDoc(path, false);

      public string GetInfo(int id, string type) => m_doc.GetInfo(id, type);

      public int GetInfoInt(int id, string type) => m_doc.GetInfoInt(id, type);

      public double GetInfoDouble(int id, string type) => m_doc.GetInfoDouble(id, type);

      public void SetInfo(int id, string type, string info) => m_doc.SetInfo(id, type, info);

      public void SetInfo(int id, string type, int info) => m_doc.SetInfo(id, type, info);

      public void SetInfo(int id, string type, double info) => m_doc.SetInfo(id, type, info);

      public void SetInfo(int id, string type, DateTime info) => m_doc.SetInfo(id, type, info);

      public int AddFont(string font) => m_doc.AddFont(font);

      public int EmbedFont(string font, WebAlvetor.ABCpdf14.LanguageType language, bool vertical, bool subset)
      {
        // The language is cast by numeric value between the two LanguageType enums.
        return m_doc.EmbedFont(font, (LanguageType) language, vertical, subset);
      }

      public int AddObject(string obj) => m_doc.AddObject(obj);

      /// <summary>
      /// Creates a bookmark, appends it to the Doc's bookmark list and returns its object ID for
      /// the importer to fill in.
      /// </summary>
      public int AddNewBookmark()
      {
        Bookmark bookmark = Bookmark.Create();
        m_doc.Bookmark.Add(bookmark);
        return bookmark.ID;
      }
    }
  }
}
