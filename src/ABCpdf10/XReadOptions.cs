/*
 * Holds the settings for reading a source into a Doc or an XImage, and sends each read to the
 * module those settings select. The Read overloads clear the Doc and pass a path, byte array or
 * stream to the matching ReadInto. ReadInto resolves ReadModuleType.Default through DetermineType,
 * which tries magic bytes, then the extension, then a trial image load, then a wider sniff, and
 * switches to the per-format reader. Readers that only accept files get data and stream sources
 * spooled to a TempFile first. The NewImageFrom* methods build an XImage that records its source
 * or a pre-read Doc; AddImageObject later places it into a target Doc by switching on the current
 * ReadModule, so it expects the module that built the image. A caller-supplied Operation is shared
 * across reads and only checked for type here, while an internally created one is disposed after
 * each use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf10.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf10
{
	/// <summary>Settings for read operations.</summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Settings for read operations.")]
	public sealed class XReadOptions : IDisposable, IEquatable<XReadOptions>
	{
		/// <summary>
		/// Backing field for ReadModule. The constructor sets it to Default, which makes ReadInto
		/// sniff the source and sends the NewImageFrom* methods down the generic XImage path.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ReadModuleType readModule;
		/// <summary>The module to use.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The module to use.")]
		public ReadModuleType ReadModule
		{
			get { return this.readModule; }
			set { this.readModule = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BookmarkType bookmarks;
		/// <summary>Bookmark creation strategy.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Bookmark creation strategy.")]
		public BookmarkType Bookmarks
		{
			get { return this.bookmarks; }
			set { this.bookmarks = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentItemType contentItem;
		/// <summary>Content items to process.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Content items to process.")]
		public ContentItemType ContentItem
		{
			get { return this.contentItem; }
			set { this.contentItem = value; }
		}

		/// <summary>
		/// Starts as OutputUntilError. This class only compares, hashes and copies it; its effect
		/// comes from the readers that receive this options object.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ErrorHandlingType errorHandling = ErrorHandlingType.OutputUntilError;
		/// <summary>The error-handling option.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling
		{
			get { return this.errorHandling; }
			set { this.errorHandling = value; }
		}

		/// <summary>
		/// Sent to the PDF reader, to the print-to-XPS step and to the MSOffice adapter, and to an
		/// XpsImportOperation only when that operation's own Password is empty. PdfToImage copies
		/// it into a fresh options object.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string password;
		/// <summary>The password needed to read the source.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The password needed to read the source.")]
		public string Password
		{
			get { return this.password; }
			set { this.password = value; }
		}

		/// <summary>
		/// Used when the source has no name. It picks the TempFile suffix for data and stream
		/// sources, feeds DetermineType with or without a leading dot, and builds the base URI for
		/// SWF stream imports. MSOffice, WordGlue and OpenOffice check it with
		/// EnsureGoodFileExtension, XpsAny rejects only null, and Svg falls back to ".svg".
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string fileExtension;
		/// <summary>The file extension when the source is specified not with a path or a file name.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension
		{
			get { return this.fileExtension; }
			set { this.fileExtension = value; }
		}

		/// <summary>
		/// Set to null at the start of each ReadInto and refilled by AddImageObject from the added
		/// object's ImportLog info, with an empty string stored as null. Only internal code can set
		/// it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string importLog;
		/// <summary>The import warning and information log.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The import warning and information log.")]
		public string Log
		{
			get { return this.importLog; }
			internal set { this.importLog = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool preserveTransparency;
		/// <summary>Indicates whether the transparency of raster images should be preserved.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency
		{
			get { return this.preserveTransparency; }
			set { this.preserveTransparency = value; }
		}

		/// <summary>
		/// Milliseconds, starting at 60 000. CheckSwfOperation converts it to a TimeSpan through
		/// TicksPerMillisecond, so 60 000 becomes one minute. XuxToImage and OfficeToImage reject
		/// zero or negative values, and it is also passed to the RTF task, to ImportAny and to the
		/// print-to-XPS step.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int timeout = 60 * 1000;
		/// <summary>The timeout for external components.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The timeout for external components.")]
		public int Timeout
		{
			get { return this.timeout; }
			set { this.timeout = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool enableMacros;
		/// <summary>Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return this.enableMacros; }
			set { this.enableMacros = value; }
		}

		/// <summary>
		/// Starts as true and reaches the MSOffice reader through ReadOptionsForMSOffice.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool makeFieldNamesUnique = true;
		/// <summary>Whether the values of form elements with the same name are distinct.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the values of form elements with the same name are distinct.")]
		public bool MakeFieldNamesUnique
		{
			get { return this.makeFieldNamesUnique; }
			set { this.makeFieldNamesUnique = value; }
		}

		/// <summary>
		/// Optional caller-supplied import operation. CheckSwfOperation and CheckXpsOperation reuse
		/// it and throw when its type does not match the module; when it is null they build a new
		/// one that the calling reader disposes. Dispose releases it, and Equals compares it
		/// through object.Equals.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Operation operation;
		/// <summary>The Operation to use.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Operation to use.")]
		public Operation Operation
		{
			get { return this.operation; }
			set { this.operation = value; }
		}

		/// <summary>
		/// Frame to import. CheckSwfOperation raises values below 1 to 1 and then counts it up and
		/// down as images and pages pass. ReadOptionsForMSOffice forwards it unchanged.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long frame;
		/// <summary>The frame to be read from a multiple frame image such as a movie.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame
		{
			get { return this.frame; }
			set { this.frame = value; }
		}

		/// <summary>
		/// Reaches the MSOffice reader through ReadOptionsForMSOffice.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool addForms;
		/// <summary>Whether form fields should be live.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether form fields should be live.")]
		public bool AddForms
		{
			get { return this.addForms; }
			set { this.addForms = value; }
		}

		/// <summary>
		/// Chooses AnnotationFlags.Show or Hide on every XpsImportOperation this class creates.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool addLinks;
		/// <summary>Whether links should be live.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether links should be live.")]
		public bool AddLinks
		{
			get { return this.addLinks; }
			set { this.addLinks = value; }
		}

		/// <summary>
		/// Has no public accessor. Clone gives the copy a new ListDictionary holding the same
		/// entries instead of sharing the instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary fontCheck;

		/// <summary>
		/// Each instance starts with a new dictionary from NewDefaultParameters. The setter stores
		/// the given instance as is, while Clone copies its entries into a new dictionary whose
		/// keys and values are the same objects.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary openOfficeParameters = OfficeConversionParameters.NewDefaultParameters();
		/// <summary>OpenOffice.org PDF conversion control parameters.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters
		{
			get { return this.openOfficeParameters; }
			set { this.openOfficeParameters = value; }
		}

		/// <summary>
		/// Supplies the page size for RTF conversion through DirectRect.GetSize and the default
		/// rectangle for SVG reads. Clone gives the copy its own XRect.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect defaultRect = new XRect(1, 1, 420 * 5, 420 * 7);
		/// <summary>The default document size for documents that do not specify a size.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect
		{
			get { return this.defaultRect; }
			set { this.defaultRect = value; }
		}

		/// <summary>
		/// Passed to ReadSVGDoc. Unlike the public settings it has no property attributes.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool shrinkToFit;
		internal bool ShrinkToFit
		{
			get { return this.shrinkToFit; }
			set { this.shrinkToFit = value; }
		}

		/// <summary>
		/// Passed to ReadSVGDoc as the font for text that names none.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string defaultFont = "Arial 12";
		/// <summary>The font to use for text that does not specify a font.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The font to use for text that does not specify a font.")]
		public string DefaultFont
		{
			get { return this.defaultFont; }
			set { this.defaultFont = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool extraChecks;
		/// <summary>Perform extra checks when reading, for importing non-compliant PDF documents.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
		public bool ExtraChecks
		{
			get { return this.extraChecks; }
			set { this.extraChecks = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int skipRevisions;
		/// <summary>Skip back a number of revisions when reading an incrementally saved PDF document.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
		public int SkipRevisions
		{
			get { return this.skipRevisions; }
			set { this.skipRevisions = value; }
		}

		/// <summary>
		/// When true, which is the default, CheckForPortfolio replaces a just-read PDF portfolio
		/// with its main embedded document.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool openPortfolios = true;
		/// <summary>Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself.")]
		public bool OpenPortfolios
		{
			get { return this.openPortfolios; }
			set { this.openPortfolios = value; }
		}

		/// <summary>
		/// Passed to ReadSVGDoc as a nullable double; the literal 96f converts to exactly 96.0.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double dotsPerInch = 96f;
		/// <summary>The default resolution to use for the import.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The default resolution to use for the import.")]
		public double DotsPerInch
		{
			get { return this.dotsPerInch; }
			set { this.dotsPerInch = value; }
		}

		/// <summary>
		/// Groups the five modules that NewImageFrom* and AddImageObject route through the generic
		/// XImage path and Doc.AddImageObj rather than through an import operation or an
		/// intermediate Doc.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IsUnmanaged
		{
			get
			{
				return this.readModule == ReadModuleType.Eps || this.readModule == ReadModuleType.Default
					|| this.readModule == ReadModuleType.BasicImage || this.readModule == ReadModuleType.Tiff
					|| this.readModule == ReadModuleType.Photoshop;
			}
		}

		/// <summary>XReadOptions constructor.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XReadOptions constructor.")]
		public XReadOptions()
		{
			// Field initializers have already set the other defaults; only the module needs an
			// explicit value.
			this.ReadModule = ReadModuleType.Default;
		}

		/// <summary>Dispose of the XReadOptions.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XReadOptions.")]
		public void Dispose()
		{
			// Only the Operation is released. Setting the field to null makes a second Dispose do
			// nothing.
			if (this.operation != null)
			{
				this.operation.Dispose();
				this.operation = null;
			}
		}

		/// <summary>Clear cached data and terminate worker threads and worker processes for a read module.</summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
		public bool ClearCache()
		{
			// Only the MSOffice module has a cache to clear here: it cleans up the shared
			// application pool and the cached Office information, then reports true. Any other
			// module returns false and does nothing.
			if (this.ReadModule == ReadModuleType.MSOffice)
			{
				MSOfficeApplicationPool.Instance.CleanUp();
				MSOfficeUtils.ClearOfficeInfo();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clears the Doc first so every module starts from an empty document. A PDFException
		/// passes through unchanged, and any other exception is wrapped by Transcode, so callers
		/// see a single exception type.
		/// </summary>
		internal void Read(Doc doc, string path)
		{
			try
			{
				doc.Clear();
				this.ReadInto(doc, path, this.readModule);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// Same clear-and-wrap pattern as the path overload, for an in-memory byte array.
		/// </summary>
		internal void Read(Doc doc, byte[] data)
		{
			try
			{
				doc.Clear();
				this.ReadInto(doc, data, this.readModule);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// Same clear-and-wrap pattern as the path overload; the stream is read from its current
		/// position.
		/// </summary>
		internal void Read(Doc doc, Stream stream)
		{
			try
			{
				doc.Clear();
				this.ReadInto(doc, stream, this.readModule);
			}
			catch (PDFException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// Path source. With the Default module it reads the first 16 bytes so DetermineType can
		/// test magic numbers; any other module reads a single byte.
		/// </summary>
		private void ReadInto(Doc a, string b, ReadModuleType c)
		{
			// Reset so a log from an earlier read does not appear to belong to this one.
			this.importLog = null;
			if (b == null) throw new ArgumentNullException("path", "path");
			byte[] d = FileUtils.ReadPartialDataFromFile(b, (c == ReadModuleType.Default) ? 16 : 1);
			// DetermineType may load the source as an XImage while probing. The holder keeps that
			// image so FinishDynamicImage can reuse it instead of loading again, and the finally
			// block disposes whatever is still held.
			DynamicImageHolder dynamicImage = default(DynamicImageHolder);
			try
			{
				// Flags false and true make DetermineType's trial image load use the path, not the
				// 16 sniffed bytes.
				if (c == ReadModuleType.Default) c = this.DetermineType(b, d, null, false, true, ref dynamicImage);
				switch (c)
				{
					case ReadModuleType.SwfVector:
						{
							bool flag;
							// Passing true for clear makes a newly built operation empty the Doc
							// and add a page when the document event fires. The flag reports
							// whether this method created the operation and must dispose it.
							SwfImportOperation swfImportOperation = this.CheckSwfOperation(null, true, out flag);
							// The operation's previous Doc is saved and restored in finally, so a
							// shared Operation is not left pointing at this Doc.
							Doc doc = swfImportOperation.Doc;
							try
							{
								a.Clear();
								swfImportOperation.Doc = a;
								swfImportOperation.Import(b);
							}
							finally
							{
								swfImportOperation.Doc = doc;
								if (flag)
								{
									swfImportOperation.Dispose();
								}
							}
							ValidateDocumentPath(a);
						}
						break;
					case ReadModuleType.MSOffice:
						this.ReadMicrosoftFormat(a, b);
						break;
					case ReadModuleType.WordGlue:
						this.ReadWordGlueDoc(a, b);
						break;
					case ReadModuleType.RichTextFormat:
						this.ReadPath_Rtf(a, b);
						break;
					case ReadModuleType.Xps:
						this.ReadXPSDoc2(a, b, true);
						break;
					case ReadModuleType.XpsAny:
						this.ReadXPSDoc(a, b, true);
						break;
					case ReadModuleType.OpenOffice:
						this.ReadOfficeDoc(a, b);
						break;
					case ReadModuleType.Svg:
						this.ReadPath_Svg(a, b);
						break;
					case ReadModuleType.Pdf:
						{
							// ReadPDFDoc reports failure as a description string, and null means
							// success.
							string errorDescription = a.ReadPDFDoc(b, this.password, false, this);
							if (errorDescription != null)
							{
								throw PDFException.Create(errorDescription);
							}
							// May replace the portfolio just read with its embedded default
							// document.
							this.CheckForPortfolio(a);
						}
						break;
					case ReadModuleType.Eps:
						a.ReadEPSDoc(b, null, null, this);
						break;
					case ReadModuleType.BasicImage:
					case ReadModuleType.Tiff:
					case ReadModuleType.Photoshop:
						// Lays out every frame of the image as its own page, reusing the image
						// already loaded during detection when there is one.
						this.FinishDynamicImage(a, b, null, null, ref dynamicImage);
						break;
					default:
						// Any module value not handled above ends here.
						throw PDFException.Create("read module type not defined");
				}
			}
			finally
			{
				dynamicImage.Dispose();
			}
		}

		/// <summary>
		/// Byte source. DetermineType receives allowKnowledgeOfExtension true and
		/// allowImageDetermination false, so its trial image load gets the data itself and no path.
		/// </summary>
		private void ReadInto(Doc a, byte[] b, ReadModuleType c)
		{
			this.importLog = null;
			if (b == null) throw new ArgumentNullException("data", "data");
			DynamicImageHolder dynamicImage = default(DynamicImageHolder);
			try
			{
				if (c == ReadModuleType.Default) c = this.DetermineType(null, b, null, true, false, ref dynamicImage);

				switch (c)
				{
					// The bytes are wrapped in a read-only MemoryStream and sent back through
					// Read(Doc, Stream). That call clears the Doc again and uses this.readModule,
					// so a Default module is sniffed a second time on the stream.
					case ReadModuleType.SwfVector:
						{
							using (MemoryStream ms = new MemoryStream(b, false))
							{
								this.Read(a, ms);
								break;
							}
						}
					// These readers only take a file, so the data goes to a temp file with the
					// validated extension, which is removed when the using block ends.
					case ReadModuleType.MSOffice:
						FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
						using (TempFile tp = TempFile.FromData(this.fileExtension, b))
						{
							this.ReadMicrosoftFormat(a, tp.Path);
							break;
						}
					case ReadModuleType.WordGlue:
						FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
						using (TempFile tp = TempFile.FromData(this.fileExtension, b))
						{
							this.ReadWordGlueDoc(a, tp.Path);
							break;
						}
					case ReadModuleType.RichTextFormat:
						this.ReadBytes_Rtf(a, b);
						break;
					case ReadModuleType.Xps:
						this.ReadXPSDoc2(a, b, true);
						break;
					case ReadModuleType.XpsAny:
						// Only null is rejected here; an empty extension passes this check.
						if (this.fileExtension == null) throw PDFException.Create("fileExtension must be specified when source is data");
						using (TempFile tp = TempFile.FromData(this.fileExtension, b))
						{
							this.ReadXPSDoc(a, tp.Path, true);
						}
						break;
					case ReadModuleType.OpenOffice:
						FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
						using (TempFile tp = TempFile.FromData(this.fileExtension, b))
						{
							this.ReadOfficeDoc(a, tp.Path);
						}
						break;
					case ReadModuleType.Svg:
						// Without an extension the temp file is named as SVG.
						using (TempFile tp = TempFile.FromData(this.fileExtension ?? ".svg", b))
						{
							this.ReadPath_Svg(a, tp.Path);
						}
						break;
					case ReadModuleType.Pdf:
						{
							// PDF bytes are read directly, with no temp file.
							string s = a.ReadPDFDoc(b, this.password, this);
							if (s != null) throw PDFException.Create(s);
							this.CheckForPortfolio(a);
						}
						break;
					case ReadModuleType.Eps:
						a.ReadEPSDoc(null, b, null, this);
						break;
					case ReadModuleType.BasicImage:
					case ReadModuleType.Tiff:
					case ReadModuleType.Photoshop:
						this.FinishDynamicImage(a, null, b, null, ref dynamicImage);
						break;
					default:
						throw PDFException.Create("read module type not defined");
				}
			}
			finally
			{
				dynamicImage.Dispose();
			}
		}

		/// <summary>
		/// Stream source. Detection has to rewind, so an unseekable stream is first copied into a
		/// MemStream owned by this method and disposed in the finally block.
		/// </summary>
		private void ReadInto(Doc a, Stream b, ReadModuleType c)
		{
			this.importLog = null;
			if (b == null) throw new ArgumentNullException("stream", "stream");
			MemStream memStream = null;
			DynamicImageHolder dynamicImage = default(DynamicImageHolder);
			try
			{
				byte[] array = null;
				if (c == ReadModuleType.Default)
				{
					if (!b.CanSeek)
					{
						memStream = new MemStream();
						FileUtils.StreamToStream(b, memStream);
						memStream.Position = 0L;
						b = memStream;
					}
					// Peeks up to 16 bytes from the current position and then rewinds. With 5
					// bytes left the array has 5 entries; with 0 or fewer it is empty.
					long position = b.Position;
					long lLen = b.Length - position;
					array = new byte[(lLen >= 16L) ? 16 : ((lLen <= 0L) ? 0 : ((int)lLen))];
					b.Read(array, 0, array.Length);
					b.Position = position;
					// All flags are set and a stream is given, so DetermineType's trial image load
					// reads from the stream.
					c = this.DetermineType(null, array, b, true, true, ref dynamicImage);
				}
				switch (c)
				{
					case ReadModuleType.SwfVector:
						{
							bool flag;
							SwfImportOperation swfImportOperation = this.CheckSwfOperation(null, true, out flag);
							Doc doc = swfImportOperation.Doc;
							try
							{
								a.Clear();
								swfImportOperation.Doc = a;
								swfImportOperation.Import(b, string.IsNullOrEmpty(this.FileExtension) ? null : new Uri(XPath.GetFullPath(((this.FileExtension[0] == '.') ? "https://127.0.0.99/foo" : "https://127.0.0.99/demo.") + this.FileExtension)).AbsoluteUri);
							}
							finally
							{
								swfImportOperation.Doc = doc;
								if (flag)
								{
									swfImportOperation.Dispose();
								}
							}
							ValidateDocumentPath(a);
							break;
						}
					case ReadModuleType.MSOffice:
						FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
						using (TempFile tp = TempFile.FromStream(this.fileExtension, b))
						{
							this.ReadMicrosoftFormat(a, tp.Path);
							break;
						}
					case ReadModuleType.WordGlue:
						FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
						using (TempFile tp = TempFile.FromStream(this.fileExtension, b))
						{
							this.ReadWordGlueDoc(a, tp.Path);
							break;
						}
					case ReadModuleType.RichTextFormat:
						this.ReadStream_Rtf(a, b);
						break;
					case ReadModuleType.Xps:
						this.ReadXPSDoc2(a, b, true);
						break;
					case ReadModuleType.XpsAny:
						if (this.fileExtension == null) throw PDFException.Create("fileExtension must be specified when source is data");
						using (TempFile tp = TempFile.FromStream(this.fileExtension, b))
						{
							this.ReadXPSDoc(a, tp.Path, true);
						}
						break;
					case ReadModuleType.OpenOffice:
						FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
						using (TempFile tp = TempFile.FromStream(this.fileExtension, b))
						{
							this.ReadOfficeDoc(a, tp.Path);
						}
						break;
					case ReadModuleType.Svg:
						using (TempFile tp = TempFile.FromStream(this.fileExtension ?? ".svg", b))
						{
							this.ReadPath_Svg(a, tp.Path);
						}
						break;
					case ReadModuleType.Pdf:
						{
							// num stays -1 until PdfMaxLen has been fetched. A seekable stream is
							// checked against that limit before anything is copied.
							long num = -1L;
							if (b.CanSeek)
							{
								if (b.Length - b.Position > (num = a.mDoc.PdfMaxLen))
								{
									throw PDFException.Create("PDF source exceeds maximum permitted size, which can be increased by setting the doc's maxLen property before reading");
								}
							}
							// Keeps the Doc reachable until its inner mDoc has been used, so it
							// cannot be collected mid-call.
							GC.KeepAlive(a);
							// A MemStream is handed to the PDF reader as is; any other stream is
							// copied into a new MemStream first.
							MemStream memStream2 = b as MemStream;
							if (memStream2 == null)
							{
								if (memStream != null)
								{
									memStream.Dispose();
								}
								try
								{
									// limit is the remaining length, or -1 when the stream cannot
									// report it; Math.Max turns -1 into an initial capacity of 0.
									// The copy is bounded by num, the Doc's PdfMaxLen.
									long limit = b.CanSeek ? (b.Length - b.Position) : -1L;
									memStream = new MemStream(Math.Max(0L, limit));
									if (num < 0L) num = a.mDoc.PdfMaxLen;
									GC.KeepAlive(a);
									FileUtils.StreamToStream(b, memStream, limit, num);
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
								memStream2 = memStream;
							}
							// The second argument tells ReadPDFDoc whether the stream is the copy
							// made in this method.
							string text = a.ReadPDFDoc(memStream2, memStream2 == memStream, this.password, this);
							if (text != null)
							{
								throw PDFException.Create(text);
							}
							this.CheckForPortfolio(a);
							break;
						}
					case ReadModuleType.Eps:
						a.ReadEPSDoc(null, null, b, this);
						break;
					case ReadModuleType.BasicImage:
					case ReadModuleType.Tiff:
					case ReadModuleType.Photoshop:
						this.FinishDynamicImage(a, null, null, b, ref dynamicImage);
						break;
					default:
						throw PDFException.Create("read module type not defined");
				}
			}
			finally
			{
				// Releases the probe image and any MemStream this method created, on success and
				// failure alike.
				dynamicImage.Dispose();
				if (memStream != null)
				{
					memStream.Dispose();
				}
			}
		}

		/// <summary>
		/// Treats the string at the catalog's /AFRelationship entry as the name of the main
		/// embedded document. If that name is not among the embedded files, the file whose name
		/// sorts first is used instead. The chosen file is decompressed and read into the same Doc
		/// with these same options.
		/// </summary>
		private void CheckForPortfolio(Doc doc)
		{
			if (!this.openPortfolios) return;

			string pdfMainDocumentFileName = doc.GetInfo(doc.Root, "/AFRelationship");
			// An empty or missing entry leaves the document as read.
			if (string.IsNullOrEmpty(pdfMainDocumentFileName)) return; // Not a PDF portfolio.

			IDictionary<string, FileSpecification> embeddedFileSpecs = doc.ObjectSoup.Catalog.GetEmbeddedFiles();
			FileSpecification embeddedFileSpec = null;
			if (!embeddedFileSpecs.TryGetValue(pdfMainDocumentFileName, out embeddedFileSpec))
			{
				List<KeyValuePair<string, FileSpecification>> specs = new List<KeyValuePair<string, FileSpecification>>(embeddedFileSpecs);
				// An ordinal sort makes the fallback independent of dictionary order: for "b.pdf"
				// and "A.pdf", "A.pdf" comes first because uppercase letters precede lowercase.
				specs.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
				if (specs.Count == 0)
				{
					// With no embedded files at all, the result is an empty Doc with one new page.
					doc.Clear();
					doc.Page = doc.AddPage();
					return;
				}
				embeddedFileSpec = specs[0].Value;
			}
			// Data that cannot be decompressed stops the read instead of being parsed as-is.
			if (!embeddedFileSpec.EmbeddedFile.Decompress()) throw PDFException.Create("Unable to open default portfolio document");
			try
			{
				doc.Read(embeddedFileSpec.EmbeddedFile.GetData(), this);
			}
			catch (Exception ex)
			{
				// Any failure while reading the embedded document is wrapped, with the cause kept
				// as the inner exception.
				throw PDFException.Create("Unable to open portfolio document", ex);
			}
		}

		/// <summary>
		/// Builds an XImage that AddImageObject can place later. Default is the only module allowed
		/// a null path, and it goes to XImage.SetFile. SWF and XPS modules first require a matching
		/// Operation, if one is set.
		/// </summary>
		internal XImage NewImageFromFile(string path)
		{
			if (this.readModule != ReadModuleType.Default && path == null)
			{
				throw new ArgumentNullException("path", "path");
			}
			switch (readModule)
			{
				case ReadModuleType.SwfVector:
					if (this.operation != null && !(operation is SwfImportOperation))
					{
						throw PDFException.Create("Operation type must match read type");
					}
					// Only the SWF header is read now; the path is kept so AddImageObject can
					// import the movie later.
					using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
					{
						XImage image = this.NewSwfImage(fileStream);
						image.mReadPath = path;
						return image;
					}
				case ReadModuleType.Xps:
					if (this.operation != null && !(operation is XpsImportOperation))
					{
						throw PDFException.Create("Operation type must match read type");
					}
					return this.XpsToImage(path);
				case ReadModuleType.XpsAny:
					if (this.operation != null && !(operation is XpsImportOperation))
					{
						throw PDFException.Create("Operation type must match read type");
					}
					return this.XuxToImage(path);
				case ReadModuleType.MSOffice:
					return this.MicrosoftFormatToImage(path);
				case ReadModuleType.WordGlue:
					return this.WordGlueToImage(path);
				case ReadModuleType.RichTextFormat:
					// RTF is converted into a new Doc at once, and the image holds that Doc.
					return this.ConvertDocToXImage(this.ReadPath_Rtf(new Doc(), path));
				case ReadModuleType.OpenOffice:
					return this.OfficeToImage(path);
				case ReadModuleType.Svg:
					return this.SvgToImage(path);
				case ReadModuleType.Pdf:
					return this.PdfToImage(path, false);
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
					{
						XImage image = new XImage();
						image.SetFile(path, this);
						image.mReadOptions = this;
						return image;
					}
				default:
					throw PDFException.Create("read module type not defined");
			}
		}

		/// <summary>
		/// Same dispatch as NewImageFromFile for an in-memory array. Default is again the only
		/// module allowed a null value.
		/// </summary>
		internal XImage NewImageFromData(byte[] data)
		{
			if (this.readModule != ReadModuleType.Default && data == null)
			{
				throw new ArgumentNullException("data", "data");
			}
			switch (readModule)
			{
				case ReadModuleType.SwfVector:
					if (this.operation != null && !(operation is SwfImportOperation))
					{
						throw PDFException.Create("Operation type must match read type");
					}
					{
						// The MemoryStream is kept on the image for the later import, and is
						// disposed here only if reading the header fails.
						MemoryStream tts = new MemoryStream(data, false);
						XImage image;
						try
						{
							image = this.NewSwfImage(tts);
						}
						catch
						{
							tts.Dispose();
							throw;
						}
						image.mReadStream = tts;
						return image;
					}
				case ReadModuleType.Xps:
					if (this.operation != null && !(operation is XpsImportOperation))
					{
						throw PDFException.Create("Operation type must match read type");
					}
					using (TempFile tp = TempFile.FromData(".xps", data))
					{
						XImage image = this.XpsToImage(tp.Path);
						// Detaching the temp file and setting mOwnPath keeps the file after the
						// using block and hands it to the image, because AddImageObject reads it
						// again through mReadPath.
						image.mReadPath = tp.Detach();
						image.mOwnPath = true;
						return image;
					}
				case ReadModuleType.XpsAny:
					if (this.operation != null && !(operation is XpsImportOperation))
					{
						throw PDFException.Create("Operation type must match read type");
					}
					if (this.fileExtension == null) throw PDFException.Create("fileExtension must be specified when source is data");
					using (TempFile tp = TempFile.FromData(this.fileExtension, data))
					{
						return this.XuxToImage(tp.Path);
					}
				case ReadModuleType.MSOffice:
					FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
					using (TempFile tp = TempFile.FromData(this.fileExtension, data))
					{
						// MSOffice, WordGlue, OpenOffice and Svg read the whole document into a
						// Doc inside the using block, so the temp file can be removed afterwards.
						return this.MicrosoftFormatToImage(tp.Path);
					}
				case ReadModuleType.WordGlue:
					FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
					using (TempFile tp = TempFile.FromData(this.fileExtension, data))
					{
						return this.WordGlueToImage(tp.Path);
					}
				case ReadModuleType.RichTextFormat:
					return this.ConvertDocToXImage(this.ReadBytes_Rtf(new Doc(), data));
				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
					using (TempFile tp = TempFile.FromData(this.fileExtension, data))
					{
						return this.OfficeToImage(tp.Path);
					}
				case ReadModuleType.Svg:
					using (TempFile tp = TempFile.FromData(this.fileExtension ?? ".svg", data))
					{
						return this.SvgToImage(tp.Path);
					}
				case ReadModuleType.Pdf:
					using (TempFile tp = TempFile.FromData(".pdf", data))
					{
						// Detach hands the file to PdfToImage, which deletes it on failure or
						// gives it to doc.SetTempFile.
						return this.PdfToImage(tp.Detach(), true);
					}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
					{
						XImage image = new XImage();
						image.SetData(data, this);
						image.mReadOptions = this;
						return image;
					}
				default:
					throw PDFException.Create("read module type not defined");
			}
		}

		/// <summary>
		/// Same dispatch for a stream; the Office, Svg, PDF and XPS cases copy the stream into a
		/// temp file first.
		/// </summary>
		internal XImage NewImageFromStream(Stream stream)
		{
			if (this.readModule != ReadModuleType.Default && stream == null)
			{
				throw new ArgumentNullException("stream", "stream");
			}
			switch (readModule)
			{
				case ReadModuleType.SwfVector:
					if (this.operation != null && !(operation is SwfImportOperation))
					{
						throw PDFException.Create("Operation type must match read type");
					}
					{
						// NewSwfImage rewinds the stream to position 0, and the caller's stream
						// itself is stored on the image for the later import, so it must stay open
						// until AddImageObject runs.
						XImage image = this.NewSwfImage(stream);
						image.mReadStream = stream;
						return image;
					}
				case ReadModuleType.Xps:
					if (this.operation != null && !(operation is XpsImportOperation))
					{
						throw PDFException.Create("Operation type must match read type");
					}
					using (TempFile tp = TempFile.FromStream(".xps", stream))
					{
						XImage image = this.XpsToImage(tp.Path);
						image.mReadPath = tp.Detach();
						image.mOwnPath = true;
						return image;
					}
				case ReadModuleType.XpsAny:
					if (this.operation != null && !(operation is XpsImportOperation))
					{
						throw PDFException.Create("Operation type must match read type");
					}
					if (this.fileExtension == null) throw PDFException.Create("fileExtension must be specified when source is data");
					using (TempFile tp = TempFile.FromStream(this.fileExtension, stream))
					{
						return this.XuxToImage(tp.Path);
					}
				case ReadModuleType.MSOffice:
					FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
					using (TempFile tp = TempFile.FromStream(this.fileExtension, stream))
					{
						return this.MicrosoftFormatToImage(tp.Path);
					}
				case ReadModuleType.WordGlue:
					FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
					using (TempFile tp = TempFile.FromStream(this.fileExtension, stream))
					{
						return this.WordGlueToImage(tp.Path);
					}
				case ReadModuleType.RichTextFormat:
					return this.ConvertDocToXImage(this.ReadStream_Rtf(new Doc(), stream));
				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(this.fileExtension, "fileExtension");
					using (TempFile tp = TempFile.FromStream(this.fileExtension, stream))
					{
						return this.OfficeToImage(tp.Path);
					}
				case ReadModuleType.Svg:
					using (TempFile tp = TempFile.FromStream(this.fileExtension ?? ".svg", stream))
					{
						return this.SvgToImage(tp.Path);
					}
				case ReadModuleType.Pdf:
					using (TempFile tp = TempFile.FromStream(".pdf", stream))
					{
						return this.PdfToImage(tp.Detach(), true);
					}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
					{
						XImage image = new XImage();
						image.SetStream(stream, this, false);
						image.mReadOptions = this;
						return image;
					}
				default:
					throw PDFException.Create("read module type not defined");
			}
		}

		/// <summary>
		/// Places an image built by a NewImageFrom* method into doc and returns the new object's
		/// ID. The Xps and XpsAny cases assign no ID, so they return 0.
		/// </summary>
		internal int AddImageObject(Doc doc, XImage image, bool transparent, bool noCompress)
		{
			int result = 0;
			switch (readModule)
			{
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
					result = doc.AddImageObj(image, transparent, noCompress);
					break;
				case ReadModuleType.SwfVector:
					{
						int[] transientID = new int[1];
						bool flag;
						// clear is false here, so the target Doc keeps its content. The operation
						// writes its transient ID into the one-element array when the document
						// event fires.
						SwfImportOperation swfImportOperation = this.CheckSwfOperation(transientID, false, out flag);
						Doc doc2 = swfImportOperation.Doc;
						try
						{
							swfImportOperation.Doc = doc;
							// A path-based image imports from the file; a data or stream image
							// imports from mReadStream, with the same base-URI rule as ReadInto.
							if (image.mReadPath != null)
							{
								swfImportOperation.Import(image.mReadPath);
							}
							else
							{
								swfImportOperation.Import(image.mReadStream, string.IsNullOrEmpty(this.FileExtension) ? null : new Uri(XPath.GetFullPath(((this.FileExtension[0] == '.') ? "https://127.0.0.99/foo" : "https://127.0.0.99/demo.") + this.FileExtension)).AbsoluteUri);
							}
						}
						finally
						{
							swfImportOperation.Doc = doc2;
							if (flag)
							{
								swfImportOperation.Dispose();
							}
						}
						result = transientID[0];
					}
					break;
				case ReadModuleType.Xps:
					// image.Frame becomes the frame counter of the XPS operation and, being at
					// least 1 here, keeps ReadXPSDoc2 from resetting the page number.
					this.ReadXPSDoc2(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.XpsAny:
					this.ReadXPSDoc(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.OpenOffice:
				case ReadModuleType.Pdf:
				case ReadModuleType.Svg:
				case ReadModuleType.MSOffice:
				case ReadModuleType.WordGlue:
				case ReadModuleType.RichTextFormat:
					// These modules read the source into a Doc when the image was created; that
					// Doc is required here.
					if (image.mReadDoc == null) throw PDFException.Create("Read Doc source is null");
					result = doc.AddImageDoc(image.mReadDoc, image.Frame, null);
					break;
				default:
					throw PDFException.Create("read module type not defined");
			}
			// importLog is read from the returned ID; an empty string is stored as null.
			this.importLog = doc.GetInfo(result, "ImportLog");
			if (this.importLog == string.Empty) this.importLog = null;
			return result;
		}

		/// <summary>
		/// Reads only the SWF header to fill frame count, frame rate and size; HRes and VRes are
		/// fixed at 1920. A header error text is raised as a PDFException.
		/// </summary>
		private XImage NewSwfImage(Stream stream)
		{
			if (stream.Position != 0) stream.Seek(0, SeekOrigin.Begin);
			SwfHeader hdr = new SwfHeader();
			using (SwfReader reader = new SwfReader(stream, true))
			{
				int defaultFrameDelay;
				string text = reader.ReadFullHeader(ref hdr, out defaultFrameDelay);
				if (text != null) throw PDFException.Create(text);
			}
			return new XImage
			{
				mReadOptions = this,
				mFrameCount = hdr.FrameCount,
				mFrameRate = hdr.FrameRate.Float,
				mWidth = hdr.FrameBounds.Width,
				mHeight = hdr.FrameBounds.Height,
				mHRes = 1920,
				mVRes = 1920
			};
		}

		/// <summary>
		/// Imports the XPS into a Doc that is thrown away afterwards, only to capture the placement
		/// transform. The handler watches for a Shape object whose AdditionalInfo is "place" and
		/// stores the matrix that maps the image's bounds, taken from mIWrapper when present, onto
		/// the operation's resulting matrix. The returned image keeps the path for the real import
		/// in AddImageObject.
		/// </summary>
		private XImage XpsToImage(string path)
		{
			XImage image = null;
			XpsImportOperation? op = null;
			Doc? doc = null;
			try
			{
				op = new XpsImportOperation();
				op.AddAnnotations = this.addLinks ? XpsImportOperation.AnnotationFlags.Show : XpsImportOperation.AnnotationFlags.Hide;
				op.ProcessingObject += (s, e) =>
				{
					if (e.Subject != ObjectSubject.Shape || e.AdditionalInfo != "place") return;

					RectangleF bounds;
					if (image!.mIWrapper != null)
					{
						bounds = new RectangleF(image.mIWrapper.X1obj, image.mIWrapper.Y1obj, image.mIWrapper.X2obj - image.mIWrapper.X1obj, image.mIWrapper.Y2obj - image.mIWrapper.Y1obj);
					}
					else
					{
						bounds = new RectangleF(image.mX1obj, image.mY1obj, image.mX2obj - image.mX1obj, image.mY2obj - image.mY1obj);
					}
					// When the bounds end at or left of -500 and the matrix did not change, the
					// shape is marked handled and no transform is stored.
					if ((bounds.Right <= -500) && (e.MatrixBefore.Equals(e.MatrixAfter)))
					{
						e.Handled = true;
					}
					else
					{
						TextMatrix opMatrix = e.MatrixAfter;
						// A matrix that needs a download blocks preparation before the transform
						// is derived.
						if (opMatrix.RequiresDownload) e.BlockPreparation();
						bool boundInvalid;
						Matrix matrix = Matrix.GetTransform(ref opMatrix, bounds, out boundInvalid);
						image.mTransform = matrix.ToArray();
						// Only the first transform captured is also kept as the masked transform.
						if (image.mMaskedTransform == null)
							image.mMaskedTransform = image.mTransform;
					}
				};
				doc = new Doc();
				// The image must exist before Import runs, because the handler dereferences it.
				image = new XImage();
				op.Import(doc, path);
			}
			catch
			{
				// On failure the partly built image is disposed before the exception continues.
				if (image != null)
				{
					image.Dispose();
				}
				throw;
			}
			finally
			{
				if (op != null)
					op.Dispose();
				if (doc != null)
					doc.Dispose();
			}
			image.mReadOptions = this;
			image.mReadPath = path;
			return image;
		}

		/// <summary>
		/// Files named .xps or .oxps go straight to XpsToImage. Other formats are first printed to
		/// a new temp .xps file, with the timeout, password and macro setting, and then imported.
		/// </summary>
		private XImage XuxToImage(string path)
		{
			if (Utilities.HasFileExtension(path, ".xps", ".oxps")) return this.XpsToImage(path);

			if (timeout <= 0) throw PDFException.Create("Supplied timeout is too fast for this read module");

			Doc? doc = null;
			TempFile tempFile = new TempFile(".xps");
			try
			{
				doc = new Doc();
				XUtils.PrintToXps(doc.mDoc, timeout, path, tempFile.Path, ".xps", password, enableMacros);
				GC.KeepAlive(doc);
				XImage image = this.XpsToImage(tempFile.Path);
				// Detaching before the finally block's Dispose keeps the printed file, which the
				// image then owns through mOwnPath.
				image.mReadPath = tempFile.Detach();
				image.mOwnPath = true;
				return image;
			}
			finally
			{
				tempFile.Dispose();
				if (doc != null) doc.Dispose();
			}
		}

		/// <summary>
		/// Rejects a non-positive timeout before reading the document into a Doc held by the image.
		/// </summary>
		private XImage OfficeToImage(string path)
		{
			if (timeout <= 0) throw PDFException.Create("Supplied timeout is too fast for this read module");

			Doc doc = new Doc();
			this.ReadOfficeDoc(doc, path);
			return this.ConvertDocToXImage(doc);
		}

		private XImage SvgToImage(string path)
		{
			Doc doc = new Doc();
			this.ReadPath_Svg(doc, path);
			return this.ConvertDocToXImage(doc);
		}

		private XImage MicrosoftFormatToImage(string path)
		{
			Doc doc = new Doc();
			this.ReadMicrosoftFormat(doc, path);
			return this.ConvertDocToXImage(doc);
		}

		private XImage WordGlueToImage(string path)
		{
			Doc doc = new Doc();
			this.ReadWordGlueDoc(doc, path);
			return this.ConvertDocToXImage(doc);
		}

		/// <summary>
		/// Reads the PDF with fresh options that carry only the Pdf module and the password, so
		/// every other setting, including OpenPortfolios, is at its default. When tempFile is true
		/// the file is deleted on failure, or otherwise handed to the Doc through SetTempFile.
		/// </summary>
		private XImage PdfToImage(string path, bool tempFile)
		{
			Doc? doc = null;
			try
			{
				doc = new Doc();
				XReadOptions options = new XReadOptions();
				try
				{
					options.ReadModule = ReadModuleType.Pdf;
					options.Password = this.password;
					doc.Read(path, options);
				}
				finally
				{
					options.Dispose();
				}
			}
			catch
			{
				if (tempFile && File.Exists(path)) File.Delete(path);
				if (doc != null) doc.Dispose();
				throw;
			}
			if (tempFile) doc.SetTempFile(path);
			return this.ConvertDocToXImage(doc);
		}

		/// <summary>
		/// Wraps a read Doc as an image: one frame per page, size from the current MediaBox, and
		/// resolution 72 on both axes.
		/// </summary>
		private XImage ConvertDocToXImage(Doc doc)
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
			return image;
		}

		/// <summary>
		/// Resets Rect to the MediaBox of the current page, and only when a page is selected.
		/// </summary>
		private static void ValidateDocumentPath(Doc doc)
		{
			if (doc.Page != 0) doc.Rect.SetRect(doc.MediaBox);
		}

		/// <summary>
		/// Returns the shared Operation, checked for type, or builds a SWF operation that the
		/// caller must dispose, reported through core. In the built operation Save, Restore and
		/// Text are always marked handled. An Image event raises frame before testing, so that
		/// image is left unhandled only when frame becomes exactly 1. Other subjects are handled
		/// while frame is above 1, and each processed page subtracts the document's page count.
		/// </summary>
		private SwfImportOperation CheckSwfOperation(int[]? transientID, bool clear, out bool core)
		{
			if (this.operation != null)
			{
				SwfImportOperation? result = this.operation as SwfImportOperation;
				if (result == null)
				{
					throw PDFException.Create("Operation type must match read type");
				}
				core = false;
				return result;
			}

			SwfImportOperation op = new SwfImportOperation();
			op.Timeout = TimeSpan.FromTicks(timeout * TimeSpan.TicksPerMillisecond);
			// Values below 1 count as 1. For example, Frame 0 starts the counter at 1, so the
			// first Image event raises it to 2 and marks that image handled.
			long frame = Math.Max(1, this.frame);
			op.ProcessingObject += (s, e) =>
			{
				e.Handled = e.Subject switch
				{
					ObjectSubject.Save => true,
					ObjectSubject.Restore => true,
					ObjectSubject.Text => true,
					ObjectSubject.Image => ++frame < 0 || frame != 1,
					_ => frame > 1,
				};
			};
			op.ProcessedObject += (s, e) =>
			{
				switch (e.Subject)
				{
					case ObjectSubject.Page:
						frame -= e.Document.PageCount;
						break;
					case ObjectSubject.Document:
						// With clear set, the document is emptied and given a fresh page when the
						// document event fires. ImportDetails are stored only when the counter
						// sits at exactly 1.
						if (clear)
						{
							e.Document.Clear();
							e.Document.Page = e.Document.AddPage();
						}
						if (frame == 1) e.Document.SetInfo(e.Document.Page, "ImportDetails", e.Result);
						if (transientID != null) transientID[0] = e.TransientID;
						break;
				}
			};
			core = true;
			return op;
		}

		/// <summary>
		/// Same rules as CheckSwfOperation for XPS, except the frame is taken as given with no
		/// lower limit. For example, with frame 2 non-image objects are handled until processed
		/// pages bring the counter to 1 or below.
		/// </summary>
		private XpsImportOperation CheckXpsOperation(int frame, out bool core)
		{
			if (this.operation != null)
			{
				XpsImportOperation? result = this.operation as XpsImportOperation;
				if (result == null)
				{
					throw PDFException.Create("Operation type must match read type");
				}
				core = false;
				return result;
			}

			XpsImportOperation op = new XpsImportOperation();
			op.AddAnnotations = this.addLinks ? XpsImportOperation.AnnotationFlags.Show : XpsImportOperation.AnnotationFlags.Hide;
			op.ProcessingObject += (s, e) =>
			{
				e.Handled = e.Subject switch
				{
					ObjectSubject.Save => true,
					ObjectSubject.Restore => true,
					ObjectSubject.Text => true,
					ObjectSubject.Image => ++frame < 0 || frame != 1,
					_ => frame > 1,
				};
			};
			op.ProcessedObject += (s, e) => frame -= e.Subject == ObjectSubject.Page ? e.Document.PageCount : 0;
			core = true;
			return op;
		}

		/// <summary>
		/// A frame of -1 marks a full-document read, which resets the page number afterwards.
		/// </summary>
		private void ReadXPSDoc2(Doc a, string b, bool c)
		{
			this.ReadXPSDoc2(a, b, c, -1);
		}

		/// <summary>
		/// Spools the stream into a temp .xps file and reads that with clearing enabled.
		/// </summary>
		private void ReadXPSDoc2(Doc a, Stream b, bool c)
		{
			using (TempFile tp = TempFile.FromStream(".xps", b))
			{
				this.ReadXPSDoc2(a, tp.Path, true);
			}
		}

		/// <summary>
		/// Spools the bytes into a temp .xps file and reads that with clearing enabled.
		/// </summary>
		private void ReadXPSDoc2(Doc a, byte[] b, bool c)
		{
			using (TempFile tp = TempFile.FromData(".xps", b))
			{
				this.ReadXPSDoc2(a, tp.Path, true);
			}
		}

		/// <summary>
		/// c decides whether the target Doc is cleared first, and d is the frame counter for the
		/// operation. Only a d below 1 moves to page 1 after the import.
		/// </summary>
		private void ReadXPSDoc2(Doc a, string b, bool c, int d)
		{
			if (b == null) throw new ArgumentNullException("path", "path");
			bool flag;
			XpsImportOperation xpsImportOperation = this.CheckXpsOperation(d, out flag);
			try
			{
				if (c) a.Clear();
				xpsImportOperation.Import(a, b);
			}
			finally
			{
				if (flag) xpsImportOperation.Dispose();
			}
			if (d < 1) a.PageNumber = 1;
			ValidateDocumentPath(a);
		}

		private void ReadXPSDoc(Doc a, string b, bool c)
		{
			this.ReadXPSDoc(a, b, c, -1);
		}

		private void ReadXPSDoc(Doc a, string b, bool c, int d)
		{
			if (b == null) throw new ArgumentNullException("path", "path");
			bool flag;
			XpsImportOperation xpsImportOperation = this.CheckXpsOperation(d, out flag);
			// The operation's own password is saved and restored in finally. It is filled from
			// these options only when empty, so a shared Operation keeps its setting.
			string text = xpsImportOperation.Password;
			try
			{
				if (c) a.Clear();
				if (string.IsNullOrEmpty(xpsImportOperation.Password)) xpsImportOperation.Password = this.password;
				// ImportAny receives the timeout as well, since this path handles non-XPS formats.
				xpsImportOperation.ImportAny(a, b, this.timeout);
			}
			finally
			{
				xpsImportOperation.Password = text;
				if (flag) xpsImportOperation.Dispose();
			}
			if (d < 1) a.PageNumber = 1;
			ValidateDocumentPath(a);
		}

		private void ReadOfficeDoc(Doc a, string b)
		{
			if (b == null) throw new ArgumentNullException("path", "path");
			a.ReadOfficeDoc(b, false, this);
		}

		/// <summary>
		/// Wraps the Doc and these options in adapter types so the MSOffice importer can work
		/// through its own interfaces.
		/// </summary>
		private void ReadMicrosoftFormat(Doc a, string b)
		{
			Importer.Import(new DocForMSOffice(a), b, new ReadOptionsForMSOffice(this));
		}

		/// <summary>
		/// Converts the RTF with a page size taken from defaultRect and the timeout, then reads the
		/// task's Data as XPS bytes into the cleared Doc, which it returns. The stream and byte
		/// versions below differ only in the source passed to SetSource.
		/// </summary>
		private Doc ReadPath_Rtf(Doc a, string b)
		{
			ImportRtfTaskParameters importRtfTaskParameters = new ImportRtfTaskParameters(defaultRect.DirectRect.GetSize());
			this.ReadXPSDoc2(a, ImportRtfTask.Run(importRtfTaskParameters.SetSource(b), timeout).Data, true);
			return a;
		}

		private Doc ReadStream_Rtf(Doc a, Stream b)
		{
			ImportRtfTaskParameters importRtfTaskParameters = new ImportRtfTaskParameters(defaultRect.DirectRect.GetSize());
			this.ReadXPSDoc2(a, ImportRtfTask.Run(importRtfTaskParameters.SetSource(b), timeout).Data, true);
			return a;
		}

		private Doc ReadBytes_Rtf(Doc a, byte[] b)
		{
			ImportRtfTaskParameters importRtfTaskParameters = new ImportRtfTaskParameters(defaultRect.DirectRect.GetSize());
			this.ReadXPSDoc2(a, ImportRtfTask.Run(importRtfTaskParameters.SetSource(b), timeout).Data, true);
			return a;
		}

		/// <summary>
		/// Clears the Doc and hands its inner document to a ReincarnatedDoc for WordGlueUtils.Read,
		/// disposing the wrapper even when the read fails.
		/// </summary>
		private void ReadWordGlueDoc(Doc a, string b)
		{
			if (b == null) throw new ArgumentNullException("path", "path");
			a.Clear();
			ReincarnatedDoc mDoc = new ReincarnatedDoc();
			try
			{
				mDoc.Reincarnate(a.mDoc, null);
				WordGlueUtils.Read(mDoc, b);
			}
			finally
			{
				mDoc.Dispose();
			}
		}

		/// <summary>
		/// Passes the default rectangle, shrink flag, default font and resolution from these
		/// options.
		/// </summary>
		private void ReadPath_Svg(Doc a, string b)
		{
			if (b == null) throw new ArgumentNullException("path", "path");
			a.ReadSVGDoc(b, false, defaultRect, shrinkToFit, defaultFont, new double?(dotsPerInch));
		}

		/// <summary>
		/// Works in two ways. With a null Doc it is a probe: it tries to load the source as an
		/// image, swallows any load error, keeps the image only when it has at least one frame, and
		/// returns whether it did. With a Doc it clears it and adds one page per frame, each sized
		/// from the frame's pixels and normalized resolution. For example, a width of 600 at a
		/// resolution of 300 gives 600 * 72 / 300 = 144.
		/// </summary>
		private bool FinishDynamicImage(Doc a, string b, byte[] c, Stream d, ref DynamicImageHolder e)
		{
			if (e.Image == null)
			{
				bool FrameNeeded = false;
				long positionStored = -1;
				try
				{
					e.Image = new XImage();
					if (b != null)
						e.Image.SetFile(b);
					else if (c != null)
						e.Image.SetData(c);
					else if (d != null)
					{
						// The stream position is remembered so a failed probe can rewind it for
						// the next detection step.
						if (d.CanSeek) positionStored = d.Position;
						e.Image.SetStream(d, null, true);
					}
					if (e.Image.FrameCount > 0)
						FrameNeeded = true;
				}
				catch
				{
					// Errors only propagate when a Doc is being filled; during a probe they mean
					// "not an image".
					if (a != null) throw;
				}
				finally
				{
					// An image with no frames is discarded, and so is one that failed to load.
					if (!FrameNeeded && e.Image != null)
					{
						e.Image.Dispose();
						e.Image = null;
					}
				}
				if (!FrameNeeded && a == null && d != null && positionStored >= 0)
					d.Position = positionStored;
			}
			if ((a != null) && (e.Image != null))
			{
				a.Clear();
				int iFrame2, iFrames2;
				for (iFrame2 = 1, iFrames2 = e.Image.FrameCount; iFrame2 <= iFrames2; iFrame2++)
				{
					e.Image.Frame = iFrame2;
					double width = e.Image.Width * 72 / ImageUtils.NormalizeReadResolution(e.Image.HRes);
					double height = e.Image.Height * 72 / ImageUtils.NormalizeReadResolution(e.Image.VRes);
					a.MediaBox.SetSides(0, 0, width, height);
					a.Rect.String = a.MediaBox.String;
					a.Page = a.AddPage();
					a.AddImageObject(e.Image, this.preserveTransparency);
				}
				// After the loop the Doc returns to page 1, with Rect set to that page's MediaBox.
				a.PageNumber = 1;
				a.Rect.String = a.MediaBox.String;
			}
			return e.Image != null;
		}

		/// <summary>
		/// Chooses a module in a fixed order: magic numbers in the first bytes, then the extension,
		/// then whether MSOffice, OpenOffice or WordGlue is available, then a trial image load,
		/// then errors for office formats with no usable converter, and finally a sniff of up to
		/// 100 000 bytes. It throws when nothing matches.
		/// </summary>
		private ReadModuleType DetermineType(string? path, byte[]? data, Stream? stream, bool allowKnowledgeOfExtension, bool allowImageDetermination, ref DynamicImageHolder dynamicImage)
		{
			if (data != null && data.Length > 4)
			{
				if (XUtils.StartsWithPdf(data))
				{
					return ReadModuleType.Pdf;
				}
				if (XUtils.StartsWithEps(data))
				{
					return ReadModuleType.Eps;
				}
				if (XUtils.StartsWithRtf(data))
				{
					return ReadModuleType.RichTextFormat;
				}
				if (XUtils.StartsWithJpeg(data))
				{
					return ReadModuleType.BasicImage;
				}
				if (XUtils.StartsWithPsd(data))
				{
					return ReadModuleType.Photoshop;
				}
				if (XUtils.StartsWithTiff(data))
				{
					return ReadModuleType.Tiff;
				}
			}

			string resolvedExtension;
			MSOfficeAppType officeType = MSOfficeAppType.None;
			bool officeInstalled = false;
			bool haveOpenOfficeMatch = false;
			bool haveWordGlueMatch = false;
			// A path gives its lower-cased extension. Otherwise fileExtension is used with any
			// leading dot removed, so ".PDF" becomes "pdf"; a null or empty value is kept as is
			// and skips the extension checks.
			resolvedExtension = path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : string.IsNullOrEmpty(this.fileExtension) ? this.fileExtension : ((this.fileExtension[0] == '.') ? this.fileExtension[1..] : this.fileExtension).ToLowerInvariant();
			if (!string.IsNullOrEmpty(resolvedExtension))
			{
				// ai and eps extensions go to the Pdf module, while EPS magic bytes go to Eps.
				if (resolvedExtension == "pdf" || resolvedExtension == "ai" || resolvedExtension == "eps")
					return ReadModuleType.Pdf;

				if (resolvedExtension == "svg" || resolvedExtension == "svgz")
					return ReadModuleType.Svg;

				if (resolvedExtension == "xps" || resolvedExtension == "oxps")
					return ReadModuleType.Xps;

				if (resolvedExtension == "swf")
					return ReadModuleType.SwfVector;

				if (resolvedExtension == "png" || resolvedExtension == "jpg" || resolvedExtension == "jpeg")
					return ReadModuleType.BasicImage;

				if (resolvedExtension == "tif" || resolvedExtension == "tiff")
					return ReadModuleType.Tiff;

				if (resolvedExtension == "psd")
					return ReadModuleType.Photoshop;

				if (resolvedExtension == "rtf")
					return ReadModuleType.RichTextFormat;

				// MSOffice wins only when the application is installed and has the fixed-format
				// add-in. Otherwise OpenOffice, then WordGlue, are tried. If neither is installed
				// but the Office application is, XpsAny prints through it.
				officeType = MSOfficeUtils.ExtensionToApp(resolvedExtension);
				if (officeType != MSOfficeAppType.None)
				{
					officeInstalled = MSOfficeUtils.MSOfficeInstalled(officeType);
					if (officeInstalled && MSOfficeUtils.HasFixedFormatAddIn(officeType))
						return ReadModuleType.MSOffice;
				}

				if (OpenOfficeUtils.IsOpenOfficeExtension(resolvedExtension))
				{
					haveOpenOfficeMatch = true;
					if (OpenOfficeUtils.OpenOfficeInstalled)
						return ReadModuleType.OpenOffice;
				}

				if (WordGlueUtils.IsWordGlueExtension(resolvedExtension))
				{
					haveWordGlueMatch = true;
					if (WordGlueUtils.WordGlueInstalled)
						return ReadModuleType.WordGlue;
				}

				if (officeType != MSOfficeAppType.None && officeInstalled)
					return ReadModuleType.XpsAny;
			}

			// The trial load is skipped only for a path or data call that has both flags set and
			// no stream. The path call loads from the path, the byte call from the data, and the
			// stream call from the stream.
			if (!allowKnowledgeOfExtension || !allowImageDetermination || stream != null)
			{
				if (this.FinishDynamicImage(null, allowKnowledgeOfExtension ? null : path, allowImageDetermination ? null : data, stream, ref dynamicImage))
				{
					return ReadModuleType.BasicImage;
				}
			}

			// The matches recorded above turn into specific errors, so a recognised office
			// extension with no installed converter never reaches the byte sniff.
			if (officeType != MSOfficeAppType.None && haveOpenOfficeMatch && haveWordGlueMatch)
			{
				throw PDFException.Create("Unable to resolve between WordGlue and OpenOffice as format and both are installed");
			}
			if (officeType != MSOfficeAppType.None)
			{
				throw PDFException.Create("Unable to resolve between MSOffice and OpenOffice as needed format is not installed");
			}
			if (haveOpenOfficeMatch)
			{
				throw PDFException.Create("OpenOffice as needed format is not installed");
			}
			if (haveWordGlueMatch)
			{
				throw PDFException.Create("WordGlue as needed format is not installed");
			}
			if (allowImageDetermination)
			{
				// Widens the sniff to 100 000 bytes when fewer are held. A path is simply re-read.
				// For a seekable stream only the missing tail is read: with 16 bytes held and 50
				// 000 remaining, it skips 16, reads 49 984 into a new array after a copy of the
				// held bytes, and restores the position. Any read failure is ignored.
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
							long streamLength = stream.Length - position;
							int readLength = streamLength >= 100000 ? 100000 : streamLength <= 0 ? 0 : (int)streamLength;
							int length = data == null ? 0 : data.Length;
							if (length < readLength)
							{
								try
								{
									if (length > 0)
									{
										stream.Seek(length, SeekOrigin.Current);
									}
									byte[] interimData;
									interimData = new byte[readLength];
									if (length > 0)
									{
										Array.Copy(data!, 0, interimData, 0, length);
									}
									stream.Read(interimData, length, readLength - length);
									data = interimData;
								}
								finally
								{
									stream.Position = position;
								}
							}
						}
					}
					catch { }
				}
			}

			// The second pass also recognises PNG and searches the wider data for PDF or EPS
			// content anywhere, not only at the start.
			if (data != null && data.Length > 4)
			{
				if (XUtils.StartsWithPdf(data))
				{
					return ReadModuleType.Pdf;
				}
				if (XUtils.StartsWithEps(data))
				{
					return ReadModuleType.Eps;
				}
				if (XUtils.StartsWithPsd(data))
				{
					return ReadModuleType.Photoshop;
				}
				if (XUtils.StartsWithTiff(data))
				{
					return ReadModuleType.Tiff;
				}
				if (XUtils.StartsWithRtf(data))
				{
					return ReadModuleType.RichTextFormat;
				}
				if (XUtils.StartsWithJpeg(data))
				{
					return ReadModuleType.BasicImage;
				}
				if (XUtils.StartsWithPng(data))
				{
					return ReadModuleType.BasicImage;
				}

				if (XUtils.ContainsPdf(data))
				{
					return ReadModuleType.Pdf;
				}
				if (XUtils.ContainsEps(data))
				{
					return ReadModuleType.Eps;
				}
			}
			throw PDFException.Create("Unable to determine the document type");
		}

		/// <summary>Test whether the two XReadOptions are the same.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two XReadOptions are the same.")]
		public bool Equals(XReadOptions? other)
		{
			// Compares the same 21 fields that GetHashCode combines, strings by value and
			// reference-type fields through object.Equals. Because importLog is included, a read
			// can change whether two option sets compare equal.
			return object.ReferenceEquals(this, other)
				|| (other != null
				&& this.addForms == other.addForms
				&& this.addLinks == other.addLinks
				&& this.bookmarks == other.bookmarks
				&& this.contentItem == other.contentItem
				&& this.defaultFont == other.defaultFont
				&& object.Equals(this.defaultRect, other.defaultRect)
				&& this.frame == other.frame
				&& this.enableMacros == other.enableMacros
				&& object.Equals(this.fontCheck, other.fontCheck)
				&& this.errorHandling == other.errorHandling
				&& this.extraChecks == other.extraChecks
				&& this.fileExtension == other.fileExtension
				&& this.importLog == other.importLog
				&& this.makeFieldNamesUnique == other.makeFieldNamesUnique
				&& object.Equals(this.openOfficeParameters, other.openOfficeParameters)
				&& object.Equals(this.operation, other.operation)
				&& this.password == other.password
				&& this.preserveTransparency == other.preserveTransparency
				&& this.readModule == other.readModule
				&& this.skipRevisions == other.skipRevisions
				&& this.timeout == other.timeout);
		}

		/// <summary>Test whether the two read options are the same.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Test whether the two read options are the same.")]
		public override bool Equals(object? obj)
		{
			// Any object that is not an XReadOptions, including null, compares unequal.
			return Equals(obj as XReadOptions);
		}

		/// <summary>A hash code for the XReadOption.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A hash code for the XReadOption.")]
		public override int GetHashCode()
		{
			// unchecked lets the combined hash wrap on overflow instead of throwing.
			unchecked
			{
				int hash = 17;
				Utilities.CombineHash(ref hash, this.addForms.GetHashCode());
				Utilities.CombineHash(ref hash, this.addLinks.GetHashCode());
				Utilities.CombineHash(ref hash, this.bookmarks.GetHashCode());
				Utilities.CombineHash(ref hash, this.contentItem.GetHashCode());
				Utilities.CombineHash(ref hash, this.defaultFont == null ? 0 : this.defaultFont.GetHashCode());
				Utilities.CombineHash(ref hash, this.defaultRect == null ? 0 : this.defaultRect.GetHashCode());
				Utilities.CombineHash(ref hash, this.frame.GetHashCode());
				Utilities.CombineHash(ref hash, this.enableMacros.GetHashCode());
				Utilities.CombineHash(ref hash, this.fontCheck == null ? 0 : this.fontCheck.GetHashCode());
				Utilities.CombineHash(ref hash, this.errorHandling.GetHashCode());
				Utilities.CombineHash(ref hash, this.extraChecks.GetHashCode());
				Utilities.CombineHash(ref hash, this.fileExtension == null ? 0 : this.fileExtension.GetHashCode());
				Utilities.CombineHash(ref hash, this.importLog == null ? 0 : this.importLog.GetHashCode());
				Utilities.CombineHash(ref hash, this.makeFieldNamesUnique.GetHashCode());
				Utilities.CombineHash(ref hash, this.openOfficeParameters == null ? 0 : this.openOfficeParameters.GetHashCode());
				Utilities.CombineHash(ref hash, this.operation == null ? 0 : this.operation.GetHashCode());
				Utilities.CombineHash(ref hash, this.password == null ? 0 : this.password.GetHashCode());
				Utilities.CombineHash(ref hash, this.preserveTransparency.GetHashCode());
				Utilities.CombineHash(ref hash, this.readModule.GetHashCode());
				Utilities.CombineHash(ref hash, this.skipRevisions.GetHashCode());
				Utilities.CombineHash(ref hash, this.timeout.GetHashCode());
				return hash;
			}
		}

		/// <summary>Creates a deep copy of the current XReadOptions.</summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Creates a deep copy of the current XReadOptions.")]
		public XReadOptions Clone()
		{
			// The copy gets its own dictionaries and rectangle. No Operation is carried over, so
			// the copy builds its own import operations and disposing it leaves the original's
			// Operation untouched.
			XReadOptions options = new XReadOptions();
			options.addForms = this.addForms;
			options.addLinks = this.addLinks;
			options.bookmarks = this.bookmarks;
			options.contentItem = this.contentItem;
			options.defaultFont = this.defaultFont;
			options.defaultRect = this.defaultRect == null ? null : this.defaultRect.Clone();
			options.frame = this.frame;
			options.enableMacros = this.enableMacros;
			options.fontCheck = null;
			if (this.fontCheck != null)
			{
				options.fontCheck = new ListDictionary();
				foreach (DictionaryEntry entry in this.fontCheck)
				{
					options.fontCheck.Add(entry.Key, entry.Value);
				}
			}
			options.errorHandling = this.errorHandling;
			options.extraChecks = this.extraChecks;
			options.fileExtension = this.fileExtension;
			options.importLog = this.importLog;
			options.makeFieldNamesUnique = this.makeFieldNamesUnique;
			options.openOfficeParameters = null;
			if (this.openOfficeParameters != null)
			{
				options.openOfficeParameters = new ListDictionary();
				foreach (DictionaryEntry entry in this.openOfficeParameters)
				{
					options.openOfficeParameters.Add(entry.Key, entry.Value);
				}
			}
			options.password = this.password;
			options.preserveTransparency = this.preserveTransparency;
			options.readModule = this.readModule;
			options.skipRevisions = this.skipRevisions;
			options.openPortfolios = this.openPortfolios;
			options.dotsPerInch = this.dotsPerInch;
			options.timeout = this.timeout;
			return options;
		}

		/// <summary>
		/// Exposes these settings through the interface the MSOffice importer expects. Enums are
		/// cast between the two namespaces by numeric value. BaseOptions returns the wrapped
		/// object, which DocForMSOffice.ReadPDFDoc casts back to XReadOptions.
		/// </summary>
		private sealed class ReadOptionsForMSOffice : IReadOptions
		{
			private XReadOptions options;
			public ReadOptionsForMSOffice(XReadOptions options) { this.options = options; }
			public IDisposable BaseOptions { get { return this.options; } }
			public WebAlvetor.ABCpdf14.BookmarkType Bookmarks { get { return (WebAlvetor.ABCpdf14.BookmarkType)this.options.Bookmarks; } }
			public WebAlvetor.ABCpdf14.ContentItemType ContentItem { get { return (WebAlvetor.ABCpdf14.ContentItemType)this.options.ContentItem; } }
			public string Password { get { return this.options.Password; } }
			public int Timeout { get { return this.options.Timeout; } }
			public bool EnableMSOfficeMacros { get { return this.options.EnableMSOfficeMacros; } }
			public bool MakeFieldNamesUnique { get { return this.options.MakeFieldNamesUnique; } }
			public long Frame { get { return this.options.Frame; } }
			public bool AddForms { get { return this.options.AddForms; } }
			public Dictionary<string, string> Parameters { get { return null; } }
			public bool UseCommandUris { get { return true; } }
		}

		/// <summary>
		/// A struct passed by ref, so an image set during detection is seen by the caller that
		/// later disposes it. Dispose clears Image, so a second call does nothing.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct DynamicImageHolder : IDisposable
		{
			public XImage Image { get; set; }

			public void Dispose()
			{
				if (this.Image != null)
				{
					this.Image.Dispose();
					this.Image = null;
				}
			}
		}

		/// <summary>
		/// Exposes a Doc through the IDoc interface used by the MSOffice importer, forwarding each
		/// member. MediaBox returns a new NRect.D built from the current box, and AddNewBookmark
		/// creates a bookmark, adds it to the Doc and returns its ID.
		/// </summary>
		internal sealed class DocForMSOffice : IDoc
		{
			private Doc doc;
			public DocForMSOffice(Doc doc) { this.doc = doc; }
			public int Page { get { return this.doc.Page; } set { this.doc.Page = value; } }
			public int Root { get { return this.doc.Root; } }
			public int PageNumber { get { return this.doc.PageNumber; } set { this.doc.PageNumber = value; } }
			public int PageCount { get { return this.doc.PageCount; } }
			public NRect.D MediaBox { get { return new NRect.D(this.doc.MediaBox.mRect); } }
			public void Delete(int id) { this.doc.Delete(id); }
			public string ReadPDFDoc(string path, string password, bool isTempFile, IReadOptions options) { return this.doc.ReadPDFDoc(path, password, isTempFile, (XReadOptions)options.BaseOptions); }
			public void ReadXPSDoc(string path, IReadOptions options) { this.doc.ReadXPSDoc(path, false); }
			public string GetInfo(int id, string type) { return this.doc.GetInfo(id, type); }
			public int GetInfoInt(int id, string type) { return this.doc.GetInfoInt(id, type); }
			public double GetInfoDouble(int id, string type) { return this.doc.GetInfoDouble(id, type); }
			public void SetInfo(int id, string type, string info) { this.doc.SetInfo(id, type, info); }
			public void SetInfo(int id, string type, int info) { this.doc.SetInfo(id, type, info); }
			public void SetInfo(int id, string type, double info) { this.doc.SetInfo(id, type, info); }
			public void SetInfo(int id, string type, DateTime info) { this.doc.SetInfo(id, type, info); }
			public int AddFont(string font) { return this.doc.AddFont(font); }
			public int EmbedFont(string font, WebAlvetor.ABCpdf14.LanguageType language, bool vertical, bool subset) { return this.doc.EmbedFont(font, (LanguageType)language, vertical, subset); }
			public int AddObject(string obj) { return this.doc.AddObject(obj); }
			public int AddNewBookmark() { var bm = Bookmark.Create(); this.doc.Bookmark.Add(bm); return bm.ID; }
		}
	}
}
