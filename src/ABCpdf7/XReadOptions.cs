/*
 * Holds the settings for importing a source, given as a path, a byte array or a stream, into a
 * Doc, or for wrapping that source as an XImage. The Read methods clear the target doc and pick a
 * module. When ReadModule is Default they choose one from the header bytes, the file extension and
 * which converters are installed. They then pass the work to a PDF, EPS, SVG, XPS, Office, SWF or
 * raster-image reader and turn any other exception into a PDFException. The NewImageFrom methods
 * return an XImage that keeps the path, stream or already-read Doc, and AddImageObject later uses
 * that state with the same ReadModule to place the content into a target doc. Log is reset by each
 * Read and filled by AddImageObject.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Threading;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.ABCpdf7.Operations;
using WebAlvetor.FlashEngine;


namespace WebAlvetor.ABCpdf7
{
	/// <summary>
	/// Settings for read operations.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Settings for read operations.")]
	public sealed class XReadOptions : IDisposable
	{
		/// <summary>
		/// XReadOptions constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XReadOptions constructor.")]
		public XReadOptions()
		{
			// Timeout is in milliseconds: GetSwfImportOperation converts it with
			// TimeSpan.TicksPerMillisecond, so 60000 is one minute. DefaultRect and DefaultFont
			// are used only by the SVG reader.
			ReadModule = ReadModuleType.Default;
			Timeout = 60000;
			Frame = 1;
			OpenOfficeParameters = OfficeConversionParameters.NewDefaultParameters();
			DefaultRect = new XRect("0 0 594.96 841.92");
			DefaultFont = "Times-Roman";
			ErrorHandling = ErrorHandlingType.OutputUntilError;
		}

		/// <summary>
		/// Dispose of the XReadOptions.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XReadOptions.")]
		public void Dispose()
		{
			// The object assigned through Operation is disposed here, so a caller who supplies an
			// operation hands its lifetime to these options. Setting the field to null makes a
			// second Dispose do nothing.
			if (mOperation != null) {
				mOperation.Dispose();
				mOperation = null;
			}
		}

		/// <summary>
		/// The module to use.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The module to use.")]
		public ReadModuleType ReadModule
		{
			get { return mReadModule; }
			set { mReadModule = value; }
		}

		/// <summary>
		/// The error-handling option.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling
		{
			get { return mErrorHandling; }
			set { mErrorHandling = value; }
		}

		/// <summary>
		/// The password needed to read the source.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The password needed to read the source.")]
		public String Password
		{
			get { return mPassword; }
			set { mPassword = value; }
		}

		/// <summary>
		/// The file extension when the source is specified not with a path or a file name.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The file extension when the source is specified not with a path or a file name.")]
		public String FileExtension
		{
			get { return mFileExtension; }
			set { mFileExtension = value; }
		}

		/// <summary>
		/// The import warning and information log.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The import warning and information log.")]
		public string Log
		{
			get { return mLog; }
            // Only this assembly writes the log. Each ReadFromPath, ReadFromData and
            // ReadFromStream sets it to null, and AddImageObject fills it from the "Incl.Log" info
            // of the object it added.
            internal set { mLog = value; }
		}

		/// <summary>
		/// Indicates whether the transparency of raster images should be preserved.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency
		{
			get { return mPreserveTransparency; }
			set { mPreserveTransparency = value; }
		}

		/// <summary>
		/// The timeout for external components.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The timeout for external components.")]
		public int Timeout
		{
			// Values of zero or less make the Office and non-XPS XPS image paths throw G.S035
			// before any conversion starts. The same value is passed to ImportAny and becomes the
			// SWF import timeout.
			get { return mTimeout; }
			set { mTimeout = value; }
		}

		/// <summary>
		/// Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return mEnableMSOfficeMacros; }
			set { mEnableMSOfficeMacros = value; }
		}
		
		/// <summary>
		/// The Operation to use.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Operation to use.")]
		public Operation Operation
		{
			// When set, this replaces the import operation that would otherwise be built per call.
			// It must be a SwfImportOperation for SwfVector and an XpsImportOperation for Xps and
			// XpsAny, or G.S041, G.S040 or G.S043 is thrown. A supplied operation gets none of the
			// frame or page stop handlers, and it is disposed only by Dispose.
			get { return mOperation; }
			set { mOperation = value; }
		}

		/// <summary>
		/// The frame to be read from a multiple frame image such as a movie.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame
		{
			// Used only by GetSwfImportOperation, which treats values below 1 as 1.
			get { return mFrame; }
			set { mFrame = value; }
		}

		/// <summary>
		/// OpenOffice.org PDF conversion control parameters.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters
		{
			get { return mOpenOfficeParameters; }
			set { mOpenOfficeParameters = value; }
		}

		/// <summary>
		/// The default document size for documents that do not specify a size.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect
		{
			get { return mDefaultRect; }
			set { mDefaultRect = value; }
		}

		/// <summary>
		/// The font to use for text that does not specify a font.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The font to use for text that does not specify a font.")]
		public String DefaultFont
		{
			get { return mDefaultFont; }
			set { mDefaultFont = value; }
		}

		/// <summary>
		/// Perform extra checks when reading, for importing non-compliant PDF documents.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
		public bool ExtraChecks
		{
			get { return mExtraChecks; }
			set { mExtraChecks = value; }
		}

		/// <summary>
		/// Clears the doc and dispatches on the current ReadModule. A PDFException passes through
		/// unchanged, and any other exception is converted by PDFException.Transcode, so callers
		/// see a single exception type.
		/// </summary>
		internal void Read(Doc doc, String path)
		{
			try
			{
				doc.Clear();
				ReadFromPath(doc, path, mReadModule);
			}
			catch (PDFException) {
				throw;
			}
			catch (System.Exception ex) {
				throw PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// Same shape as the path overload, for an in-memory buffer.
		/// </summary>
		internal void Read(Doc doc, byte[] data)
		{
			try
			{
				doc.Clear();
				ReadFromData(doc, data, mReadModule);
			}
			catch (PDFException) {
				throw;
			}
			catch (System.Exception ex) {
				throw PDFException.Transcode(ex, false);
			}
		}

		/// <summary>
		/// Same shape as the path overload. The stream is read from its current position.
		/// </summary>
		internal void Read(Doc doc, Stream stream)
		{
			try
			{
				doc.Clear();
				ReadFromStream(doc, stream, mReadModule);
			}
			catch (PDFException) {
				throw;
			}
			catch (System.Exception ex) {
				throw PDFException.Transcode(ex, false);
			}
		}

		private void ReadFromPath(Doc doc, String path, ReadModuleType rmt)
		{
			// Resets the log so that text from an earlier AddImageObject is not reported for this
			// read.
			mLog = null;

			if (path == null)
				throw new ArgumentNullException("path", GSS.PATH_MUST_BE_VALID);

			// get first chunk of data to determine type
			byte[] firstData = FileUtils.ReadPartialDataFromFile(path, rmt == ReadModuleType.Default ? 16 : 1);

			// The holder is a struct so that its Image field can be passed by ref. Detection may
			// leave a decoded image there, the BasicImage case reuses it instead of decoding
			// twice, and the finally block disposes whatever is left.
			ImageHolder image0 = default(ImageHolder);
			try {
				// Detection returns the concrete module. For raster images it has already loaded
				// image0 from the path but has not yet touched the doc.
				if (rmt == ReadModuleType.Default)
					rmt = ReadFromPath(path, firstData, null, false, true, ref image0.Image);

				switch (rmt) {
					case ReadModuleType.SwfVector:
						// onlyFirst is true, so the import stops at the first image object
						// whatever Frame is set to. The operation's own Doc is swapped for the
						// target and restored in finally, so a supplied operation keeps its Doc,
						// and the operation is disposed only if it was created by
						// GetSwfImportOperation.
						SwfImportOperation swfAction = GetSwfImportOperation(null, true, out bool dispose);
						Doc swfDoc = swfAction.Doc;
						try {
							doc.Clear();
							swfAction.Doc = doc;
							swfAction.Import(path);
						}
						finally {
							swfAction.Doc = swfDoc;
							if (dispose) swfAction.Dispose();
						}
						// After the import the current page's MediaBox is copied into Rect so
						// later drawing uses the page bounds.
						ResetRectAndPage(doc);
						break;
					
					case ReadModuleType.Xps:
						// The three-argument overload passes -1 as pageToCapture, so the whole XPS
						// file is imported and PageNumber is reset to 1.
						ReadFromPath(doc, path, true);
						break;

					case ReadModuleType.XpsAny:
						ReadFromPathAny(doc, path, true);
						break;

					case ReadModuleType.OpenOffice:
						ReadFromPath(doc, path);
						break;

					case ReadModuleType.Svg:
						ReadFromPathAny(doc, path);
						break;

					case ReadModuleType.Pdf: {
						// ReadPDFDoc reports failure by returning a message instead of throwing,
						// and that message is turned into a PDFException here.
						String error = doc.ReadPDFDoc(path, mPassword, false, this);
						if (error != null)
							throw PDFException.Create(error);
						break;
					}
					
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(path, null, null, this);
						break;

					case ReadModuleType.BasicImage:
						// image0 is either the image decoded during detection or null, in which
						// case the helper decodes it from the path now. The helper then adds one
						// page per frame.
						ReadFromPath(doc, path, null, null, ref image0.Image);
						break;

					default:
						// Reached for a module value that none of the cases handle.
						throw PDFException.Create(G.S032);
				}
			}
			finally {
				image0.Dispose();
			}
		}

		private void ReadFromData(Doc doc, byte[] data, ReadModuleType rmt)
		{
			mLog = null;
			
			if (data == null)
				throw new ArgumentNullException("data", GSS.DATA_MUST_BE_VALID);

			// Detection for a buffer gets the whole buffer as firstData, so the header test and
			// the later marker scan both see all of the data.
			ImageHolder image0 = default(ImageHolder);
			try {
				if (rmt == ReadModuleType.Default)
					rmt = ReadFromPath(null, data, null, true, false, ref image0.Image);

				switch (rmt) {
					case ReadModuleType.SwfVector:
						// The buffer is wrapped read-only and sent through Read(Doc, Stream). That
						// call clears doc again, resets the log and dispatches on mReadModule, so
						// when the module is Default the stream is detected a second time.
						using (MemoryStream ms = new MemoryStream(data, false)) {
							Read(doc, ms);
						}
						break;

					case ReadModuleType.Xps:
						// The XPS importer takes a path, so the bytes are written to a temporary
						// .xps file first, and the temp file is disposed once the import returns.
						using (var tf = TempFile.FromData(".xps", data))
							ReadFromPath(doc, tf.Path, true);
						break;

					case ReadModuleType.XpsAny:
						// A buffer has no name to take an extension from, so XpsAny needs
						// FileExtension to name the temporary file and fails with G.S005 without
						// it.
						if (mFileExtension == null) throw PDFException.Create(G.S005);
						using (var tf = TempFile.FromData(mFileExtension, data))
							ReadFromPathAny(doc, tf.Path, true);
						break;

					case ReadModuleType.OpenOffice:
						// The Office converter is given a temporary file named with FileExtension,
						// which is checked first and rejected with G.S031 if unsuitable.
						FileUtils.EnsureGoodFileExtension(mFileExtension, G.S031);
						using (var tf = TempFile.FromData(mFileExtension, data))
							ReadFromPath(doc, tf.Path);
						break;

					case ReadModuleType.Svg:
						// SVG falls back to ".svg" when no extension is set, so a buffer can be
						// read without configuring FileExtension.
						using (var tf = TempFile.FromData(mFileExtension ?? ".svg", data))
							ReadFromPathAny(doc, tf.Path);
						break;

					case ReadModuleType.Pdf: {
						String error = doc.ReadPDFDoc(data, mPassword, this);
						if (error != null)
							throw PDFException.Create(error);
						break;
						}

					case ReadModuleType.Eps:
						doc.ReadEPSDoc(null, data, null, this);
						break;

					case ReadModuleType.BasicImage:
						ReadFromPath(doc, null, data, null, ref image0.Image);
						break;

					default:
						throw PDFException.Create(G.S032);
				}
			}
			finally {
				image0.Dispose();
			}
		}

		private void ReadFromStream(Doc doc, Stream stream, ReadModuleType rmt)
		{
			mLog = null;

			if (stream == null)
				throw new ArgumentNullException("stream", GSS.STREAM_MUST_BE_VALID);

			// memStream is created here only when the stream is copied, and the finally block
			// always disposes it.
			MemStream memStream = null;
			byte[] firstData = null;
			ImageHolder image0 = default(ImageHolder);
			try {
				if (rmt == ReadModuleType.Default)
				{
					// ensure stream is seekable, because we will need to use it twice
					if (!stream.CanSeek) {
						memStream = new MemStream();
						FileUtils.StreamToStream(stream, memStream);
						memStream.Position = 0;
						stream = memStream;
					}

					// get first chunk of data to determine type
					long startPos = stream.Position;
					long remainingBytes = stream.Length - startPos;
					// The header buffer holds at most 16 bytes and never more than what is left.
					// For example, 10 bytes remaining gives a 10-byte array, 100 bytes gives 16,
					// and a stream at or past its end gives an empty array.
					firstData = new byte[remainingBytes < 16 ? remainingBytes <= 0 ? 0 : (int)remainingBytes : 16];
					stream.Read(firstData, 0, firstData.Length);
					// Rewinding to the starting position lets the chosen reader see the data from
					// the same point the caller left it.
					stream.Position = startPos;
					rmt = ReadFromPath(null, firstData, stream, true, true, ref image0.Image);
				}
				switch (rmt) {
					case ReadModuleType.SwfVector: {
						SwfImportOperation swfAction = GetSwfImportOperation(null, true, out bool dispose);
						Doc swfDoc = swfAction.Doc;
						try {
							doc.Clear();
							swfAction.Doc = doc;
							// Without a FileExtension the base URI is null. Otherwise a missing
							// leading dot is added (for example "swf" becomes ".swf"), the result
							// is resolved with XPath.GetFullPath and passed as an absolute URI
							// string.
							swfAction.Import(stream, String.IsNullOrEmpty(mFileExtension) ? null : new Uri(XPath.GetFullPath((mFileExtension[0] == '.' ? "" : ".") + mFileExtension)).AbsoluteUri);
						}
						finally {
							swfAction.Doc = swfDoc;
							if (dispose) swfAction.Dispose();
						}
						ResetRectAndPage(doc);
						break;
					}

					case ReadModuleType.Xps:
						using (var tf = TempFile.FromStream(".xps", stream))
							ReadFromPath(doc, tf.Path, true);
						break;

					case ReadModuleType.XpsAny:
						if (mFileExtension == null) throw PDFException.Create(G.S005);
						using (var tf = TempFile.FromStream(mFileExtension, stream))
							ReadFromPathAny(doc, tf.Path, true);
						break;

					case ReadModuleType.OpenOffice:
						FileUtils.EnsureGoodFileExtension(mFileExtension, G.S031);
						using (var tf = TempFile.FromStream(mFileExtension, stream))
							ReadFromPath(doc, tf.Path);
						break;

					case ReadModuleType.Svg:
						using (var tf = TempFile.FromStream(mFileExtension ?? ".svg", stream))
							ReadFromPathAny(doc, tf.Path);
						break;

					case ReadModuleType.Pdf: {
						// -1 means the size limit has not been fetched yet. For a seekable stream
						// the remaining length is compared with the doc's PdfMaxLen up front, and
						// anything larger fails with G.S007 before any copying.
						long pdfMaxLen = -1;
						if (stream.CanSeek) {
							if (stream.Length - stream.Position > (pdfMaxLen = doc.mDoc.PdfMaxLen))
								throw PDFException.Create(G.S007);
						}
						// KeepAlive keeps doc reachable until after its inner mDoc has been used,
						// so it cannot be finalized while that member is still needed.
						System.GC.KeepAlive(doc);
						// A MemStream, including the copy made for a non-seekable source, is
						// handed to ReadPDFDoc directly. Any other stream is copied into a new
						// MemStream first.
						MemStream ms = stream as MemStream;
						if (ms == null) {
							if (memStream != null) memStream.Dispose();
							try {
								long remainingBytes = stream.CanSeek ? stream.Length - stream.Position : -1;
								// The buffer is pre-sized to the remaining length, or to 0 when
								// the length is unknown (-1). The copy is given the same remaining
								// length and pdfMaxLen as limits.
								memStream = new MemStream(Math.Max(0, remainingBytes));

								if (pdfMaxLen < 0)
									pdfMaxLen = doc.mDoc.PdfMaxLen;
								System.GC.KeepAlive(doc);
								FileUtils.StreamToStream(stream, memStream, remainingBytes, pdfMaxLen);
								memStream.Position = 0;
							} catch (PDFException) {
								throw;
							} catch (System.Exception ex) {
								throw PDFException.Transcode(ex, false);
							}
							ms = memStream;
						}
						// The second argument is true only when ms is the buffer this method
						// created, not a MemStream the caller passed in.
						String error = doc.ReadPDFDoc(ms, object.ReferenceEquals(ms, memStream), mPassword, this);
						if (error != null)
							throw PDFException.Create(error);
						break;
					}

					case ReadModuleType.Eps:
						doc.ReadEPSDoc(null, null, stream, this);
						break;

					case ReadModuleType.BasicImage:
						ReadFromPath(doc, null, null, stream, ref image0.Image);
						break;

					default:
						throw PDFException.Create(G.S032);
				}
			}
			finally {
				image0.Dispose();
				// Disposes the copy made here, whether it came from the non-seekable case or from
				// the PDF case.
				if (memStream != null) memStream.Dispose();
			}
		}

		internal XImage NewImageFromFile(String path)
		{
			// With Default the path is not checked here and goes straight to XImage.SetFile.
			if (mReadModule != ReadModuleType.Default && path == null)
				throw new ArgumentNullException("path", GSS.PATH_MUST_BE_VALID);

			switch (mReadModule)
			{
				case ReadModuleType.SwfVector: {
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw PDFException.Create(G.S041);
					// The file is opened only to read the SWF header for frame count and size. The
					// stream is closed afterwards, and AddImageObject later imports from the saved
					// mReadPath.
					using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
						var image = ReadFromStream(stream);
						image.mReadPath = path;
						return image;
					}
				}

				case ReadModuleType.Xps:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create(G.S040);
					// The XPS file is imported once here to count its pages. AddImageObject
					// imports it again from mReadPath and stops at the requested page.
					return ReadFromPath(path);

				case ReadModuleType.XpsAny:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create(G.S043);
					return ReadFromPathAny(path);

				case ReadModuleType.OpenOffice:
					return ReadDocumentFromPath(path);

				case ReadModuleType.Svg:
					return ReadSVGFromPath(path);

				case ReadModuleType.Pdf:
					return ReadDocumentFromPath(path, false);

				// These modules leave decoding to XImage itself. Because mReadOptions is kept,
				// AddImageObject later goes through doc.AddImageObj.
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					XImage image = new XImage();
					image.SetFile(path, this);
					image.mReadOptions = this;
					return image;

				default:
					throw PDFException.Create(G.S032);
			}
		}

		internal XImage NewImageFromData(byte[] data)
		{
			if (mReadModule != ReadModuleType.Default && data == null)
				throw new ArgumentNullException("data", GSS.DATA_MUST_BE_VALID);

			switch (mReadModule)
			{
				case ReadModuleType.SwfVector: {
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw PDFException.Create(G.S041);
					// On success the stream is not disposed, because the image keeps it as
					// mReadStream for the later import in AddImageObject. It is disposed only if
					// reading the header throws.
					MemoryStream stream = new MemoryStream(data, false);
					try {
						XImage image = ReadFromStream(stream);
						image.mReadStream = stream;
						return image;
					} catch {
						stream.Dispose();
						throw;
					}
				}

				case ReadModuleType.Xps:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create(G.S040);
					// The image has to be imported again later from mReadPath, so the path is
					// detached from the TempFile and kept by the image with mOwnPath set, instead
					// of being left to tf's disposal.
					using (var tf = TempFile.FromData(".xps", data)) {
						XImage image = ReadFromPath(tf.Path);
						image.mReadPath = tf.Detach();
						image.mOwnPath = true;
						return image;
					}

				case ReadModuleType.XpsAny:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create(G.S043);
					if (mFileExtension == null) throw PDFException.Create(G.S005);
					using (var tf = TempFile.FromData(mFileExtension, data)) {
						XImage anyImage = ReadFromPathAny(tf.Path);
						// For a non-.xps extension, ReadFromPathAny converts to its own temporary
						// XPS file and returns that path. Only when the result still points at
						// tf.Path, which happens in the .xps case, is tf detached. Otherwise tf is
						// disposed as normal.
						if (anyImage.mReadPath == tf.Path) {
							anyImage.mReadPath = tf.Detach();
							anyImage.mOwnPath = true;
						}
						return anyImage;
					}

				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, G.S031);
					// The Office conversion is already complete when ReadDocumentFromPath returns,
					// since the content is kept as the image's mReadDoc, so the temporary file is
					// disposed on return.
					using (var tf = TempFile.FromData(mFileExtension, data))
						return ReadDocumentFromPath(tf.Path);

				case ReadModuleType.Svg:
					using (var tf = TempFile.FromData(mFileExtension ?? ".svg", data))
						return ReadSVGFromPath(tf.Path);

				case ReadModuleType.Pdf:
					// The PDF path is detached and deleteAfter is true, so ReadDocumentFromPath
					// either ties the file to the read doc or deletes it if reading fails.
					using (var tf = TempFile.FromData(".pdf", data))
						return ReadDocumentFromPath(tf.Detach(), true);

				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					XImage image = new XImage();
					image.SetData(data, this);
					image.mReadOptions = this;
					return image;

				default:
					throw PDFException.Create(G.S032);
			}
		}

		internal XImage NewImageFromStream(Stream stream)
		{
			if (mReadModule != ReadModuleType.Default && stream == null)
				throw new ArgumentNullException("stream", GSS.STREAM_MUST_BE_VALID);

			switch (mReadModule)
			{
				case ReadModuleType.SwfVector: {
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw PDFException.Create(G.S041);
					XImage image = ReadFromStream(stream);
					// The caller's stream is stored, not copied, so it must stay open and
					// unchanged until AddImageObject has imported it.
					image.mReadStream = stream;
					return image;
				}

				case ReadModuleType.Xps:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create(G.S040);
					using (var tf = TempFile.FromStream(".xps", stream)) {
						XImage image = ReadFromPath(tf.Path);
						image.mReadPath = tf.Detach();
						image.mOwnPath = true;
						return image;
					}

				case ReadModuleType.XpsAny:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw PDFException.Create(G.S043);
					if (mFileExtension == null) throw PDFException.Create(G.S005);
					using (var tf = TempFile.FromStream(mFileExtension, stream)) {
						XImage anyImage = ReadFromPathAny(tf.Path);
						if (anyImage.mReadPath == tf.Path) {
							anyImage.mReadPath = tf.Detach();
							anyImage.mOwnPath = true;
						}
						return anyImage;
					}

				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, G.S031);
					using (var tf = TempFile.FromStream(mFileExtension, stream))
						return ReadDocumentFromPath(tf.Path);

				case ReadModuleType.Svg:
					using (var tf = TempFile.FromStream(mFileExtension ?? ".svg", stream))
						return ReadSVGFromPath(tf.Path);

				case ReadModuleType.Pdf:
					using (var tf = TempFile.FromStream(".pdf", stream))
						return ReadDocumentFromPath(tf.Detach(), true);

				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					XImage image = new XImage();
					image.SetStream(stream, this, false);
					image.mReadOptions = this;
					return image;

				default:
					throw PDFException.Create(G.S032);
			}
		}

		internal bool IsUnmanaged
		{
			// True for exactly the modules whose images AddImageObject sends to doc.AddImageObj.
			// The others keep a path, stream or Doc.
			get { return mReadModule == ReadModuleType.Eps || mReadModule == ReadModuleType.Default || mReadModule == ReadModuleType.BasicImage; }
		}

		/// <summary>
		/// Returns the object number of what was added. For Xps and XpsAny it stays 0, because
		/// those imports add pages straight into doc. The log is then read for that number.
		/// </summary>
		internal int AddImageObject(Doc doc, XImage image, bool transparent)
		{
			int intValue = 0;
			switch (mReadModule)
			{
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					intValue = doc.AddImageObj(image, transparent);
					break;

				case ReadModuleType.SwfVector: {
						// A one-element array lets the SWF ProcessingObject handler hand back the
						// object number of the frame it matched.
						int[] refOut = new int[] { 0 };
						// onlyFirst is false here, so the Frame setting chooses which image object
						// is captured.
						SwfImportOperation swfAction = GetSwfImportOperation(refOut, false, out bool dispose);
						var swfDoc = swfAction.Doc;
						try {
							swfAction.Doc = doc;
							if (image.mReadPath != null)
								swfAction.Import(image.mReadPath);
							else
								swfAction.Import(image.mReadStream, String.IsNullOrEmpty(mFileExtension) ? null : new Uri(XPath.GetFullPath((mFileExtension[0] == '.' ? "" : ".") + mFileExtension)).AbsoluteUri);
						}
						finally {
							swfAction.Doc = swfDoc;
							if (dispose) swfAction.Dispose();
						}
						intValue = refOut[0];
					}
					break;

				case ReadModuleType.Xps:
					// image.Frame is used as pageToCapture, so the import stops once that page is
					// reached and PageNumber is not reset to 1.
					ReadFromPath(doc, image.mReadPath, false, image.Frame);
					break;

				case ReadModuleType.XpsAny:
					ReadFromPathAny(doc, image.mReadPath, false, image.Frame);
					break;

				case ReadModuleType.OpenOffice:
				case ReadModuleType.Pdf:
				case ReadModuleType.Svg:
					// These modules need the Doc read by NewImageFrom. If it is missing, G.S039 is
					// thrown.
					if (image.mReadDoc == null)
						throw PDFException.Create(G.S039);
					// The chosen page of the already-read document is added as an image, with
					// Frame selecting the page.
					intValue = doc.AddImageDoc(image.mReadDoc, image.Frame, null);
					break;

				default:
					throw PDFException.Create(G.S032);
			}
			mLog = doc.GetInfo(intValue, "Incl.Log");
			// An empty log is stored as null, so callers can test for null alone.
			if (mLog == String.Empty)
				mLog = null;
			return intValue;
		}

		private XImage ReadFromStream(Stream stream)
		{
			// The header must be read from the start of the stream, and the second seek rewinds
			// again so the later import also starts at byte 0.
			if (stream.Position != 0) stream.Seek(0, SeekOrigin.Begin);
			var header = new SwfHeader();
			using (var reader = new SwfReader(stream, true)) {
				int offset;
				// ReadFullHeader reports failure as a message, which is thrown as a PDFException.
				String error = reader.ReadFullHeader(ref header, out offset);
				if (error != null)
					throw PDFException.Create(error);
			}
			stream.Seek(0, SeekOrigin.Begin);
			return new XImage() {
				mReadOptions = this,
				mFrameCount = header.FrameCount,
				mFrameRate = header.FrameRate.Float,
				mWidth = header.FrameBounds.Width,
				mHeight = header.FrameBounds.Height,
				mHRes = 1920.0f,
				mVRes = 1920.0f,
			};
		}

		/// <summary>
		/// Imports the whole XPS file into a throwaway Doc only to learn the page count from
		/// ProcessingObject events. The handler uses result, which is assigned before Import raises
		/// any event.
		/// </summary>
		private XImage ReadFromPath(String path)
		{
			XImage result = null;
			Doc doc = null;
			XpsImportOperation xia = null;
			try {
				xia = new XpsImportOperation();
				xia.ProcessingObject += delegate (object sender, ProcessingObjectEventArgs e) {
					result.mTotalFrames = e.Total;
					// A total beyond Int32.MaxValue sets FrameCount to 0, while mTotalFrames still
					// holds the full count.
					if (e.Total > (long)Int32.MaxValue)
						result.mFrameCount = 0;
					else
						result.mFrameCount = (int)e.Total;
				};
				doc = new Doc();
				result = new XImage();
				xia.Import(doc, path);
			}
			catch {
				// On failure the partly built image is disposed. The operation and the scratch doc
				// are always disposed in finally.
				if (result != null) result.Dispose();
				throw;
			}
			finally {
				if (xia != null) xia.Dispose();
				if (doc != null) doc.Dispose();
			}
			result.mReadOptions = this;
			result.mReadPath = path;
			return result;
		}

		private XImage ReadFromPathAny(String path)
		{
			// A .xps file, matched case-insensitively, needs no conversion and is counted
			// directly.
			if (path.EndsWith(".xps", StringComparison.OrdinalIgnoreCase))
				return ReadFromPath(path);

			if (mTimeout <= 0)
				throw PDFException.Create(G.S035);
			Doc doc = null;
			TempFile tempFile = new TempFile(".xps");
			try
			{
				doc = new Doc();
				// Other files are printed to a temporary XPS file with this timeout, password and
				// macro setting. That file is then counted and detached so the image keeps it for
				// AddImageObject.
				XUtils.PrintToXps(doc.mDoc, mTimeout, path, tempFile.Path, "", this.mPassword, this.EnableMSOfficeMacros);
				System.GC.KeepAlive(doc);

				XImage image = ReadFromPath(tempFile.Path);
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
		/// Reads an Office document into a new Doc and describes it as a multi-frame image: one
		/// frame per page, the size taken from the MediaBox, and 72 dpi so that one pixel equals
		/// one point. The doc is kept as mReadDoc.
		/// </summary>
		private XImage ReadDocumentFromPath(String path)
		{
			if (mTimeout <= 0)
				throw PDFException.Create(G.S035);
			Doc readDoc = new Doc();
			ReadFromPath(readDoc, path);
			XImage result = new XImage();
			result.mFrameCount = readDoc.PageCount;
			DirectRect mediaBox = readDoc.MediaBox.DirectRect;
			result.mWidth = mediaBox.Width;
			result.mHeight = mediaBox.Height;
			result.mHRes = 72;
			result.mVRes = 72;
			result.mReadDoc = readDoc;
			result.mReadOptions = this;
			return result;
		}

		/// <summary>
		/// Same as the Office version but read through the SVG reader, and without the timeout
		/// check.
		/// </summary>
		private XImage ReadSVGFromPath(String path)
		{
			Doc doc = new Doc();
			ReadFromPathAny(doc, path);
			XImage result = new XImage();
			result.mFrameCount = doc.PageCount;
			DirectRect mediaBox = doc.MediaBox.DirectRect;
			result.mWidth = mediaBox.Width;
			result.mHeight = mediaBox.Height;
			result.mHRes = 72;
			result.mVRes = 72;
			result.mReadDoc = doc;
			result.mReadOptions = this;
			return result;
		}

		private XImage ReadDocumentFromPath(String path, bool deleteAfter)
		{
			Doc doc = null;
			try
			{
				doc = new Doc();
				// A separate options object forces the PDF module and copies only the password, so
				// this instance's other settings are not applied to the read.
				using (XReadOptions xro = new XReadOptions()) {
					xro.ReadModule = ReadModuleType.Pdf;
					xro.Password = mPassword;
					doc.Read(path, xro);
				}
			}
			catch
			{
				// On failure a temporary source file is deleted and the partial doc disposed
				// before rethrowing. On success SetTempFile ties the file to the doc instead.
				if (deleteAfter && File.Exists(path)) File.Delete(path);
				if (doc != null) doc.Dispose();
				throw;
			}
			if (deleteAfter)
				doc.SetTempFile(path);
			return ReadDocumentFromPath(doc);
		}

		private XImage ReadDocumentFromPath(Doc doc)
		{
			XImage result = new XImage();
			result.mFrameCount = doc.PageCount;
			DirectRect mediaBox = doc.MediaBox.DirectRect;
			result.mWidth = mediaBox.Width;
			result.mHeight = mediaBox.Height;
			result.mHRes = 72;
			result.mVRes = 72;
			result.mReadDoc = doc;
			result.mReadOptions = this;
			return result;
		}

#region ReadFromPath Inline Helpers

		/// <summary>
		/// With no current page (Page is 0) there is no MediaBox to copy, so Rect is left as it is.
		/// </summary>
		private static void ResetRectAndPage(Doc doc)
		{
			// reset Rect so that the final doc has a displayable Rect
			if (doc.Page == 0)
				return;
			doc.Rect.SetRect(doc.MediaBox);
		}

		private SwfImportOperation GetSwfImportOperation(int[] refOut, bool onlyFirst, out bool mustDispose)
		{
			// A supplied operation is returned as is, without stop handlers, and the caller must
			// not dispose it.
			if (mOperation != null)
			{
				SwfImportOperation result = mOperation as SwfImportOperation;
				if (result == null)
					throw PDFException.Create(G.S041);
				mustDispose = false;
				return result;
			}
			long frame = Math.Max(1, mFrame);
			SwfImportOperation addResult = new SwfImportOperation();
			// Milliseconds become ticks as a long, so there is no int overflow: 60000 × 10000 =
			// 600,000,000 ticks, or 60 seconds.
			addResult.Timeout = TimeSpan.FromTicks(mTimeout * TimeSpan.TicksPerMillisecond);
			addResult.ProcessingObject += delegate (Object sender, ProcessingObjectEventArgs e) {
				// With Frame 3, image objects at Count 0 and 1 pass. At Count 2, where Count + 1
				// >= 3, the content is skipped and its object number recorded. With onlyFirst the
				// first image already matches.
				if (((e.Count + 1 >= frame) || (onlyFirst)) && (e.Action == ProcessingAction.Image)) {
					e.SkipContent = true;
					if (refOut != null)
						refOut[0] = e.ObjectNo;
				}
			};
			// Stops processing after the image matched by the ProcessingObject handler, so later
			// frames are not imported.
			addResult.ProcessedObject += delegate (Object sender, ProcessedObjectEventArgs e) {
				if (((e.Count + 1 >= frame) || (onlyFirst)) && (e.Action == ProcessingAction.Image))
					e.StopProcessing = true;
			};
			mustDispose = true;
			return addResult;
		}

		private XpsImportOperation GetOrCreateXpsImportOperation(int pageToCapture, out bool mustDispose)
		{
			if (mOperation != null)
			{
				// As in the SWF case, a supplied operation is used without page handlers and is
				// not disposed by the caller.
				XpsImportOperation result = mOperation as XpsImportOperation;
				if (result == null)
					throw PDFException.Create(G.S040);
				mustDispose = false;
				return result;
			}
			XpsImportOperation addResult = new XpsImportOperation();
			addResult.ProcessingObject += delegate (Object sender, ProcessingObjectEventArgs e) {
				// Stops when Count + 1 or Count equals pageToCapture.
				if (pageToCapture == e.Count + 1)
					e.StopProcessing = true;
			};
			addResult.ProcessedObject += delegate (Object sender, ProcessedObjectEventArgs e) {
				if (pageToCapture == e.Count)
					e.StopProcessing = true;
			};
			mustDispose = true;
			return addResult;
		}

		/// <summary>xreadoptions.readfrompath(doc, path, inlinehelper1)</summary>
		private void ReadFromPath(Doc doc, String path, bool clear)
		{
			ReadFromPath(doc, path, clear, -1);
		}

		/// <summary>xreadoptions.readfrompath(doc, path, inlinehelper2)</summary>
		private void ReadFromPath(Doc doc, String path, bool clear, int pageToCapture)
		{
			if (path == null)
				throw new ArgumentNullException("path", GSS.PATH_MUST_BE_VALID);

			XpsImportOperation xia = GetOrCreateXpsImportOperation(pageToCapture, out bool dispose);
			try {
				if (clear)
					doc.Clear();
				xia.Import(doc, path);
			}
			finally {
				if (dispose) xia.Dispose();
			}
			// A full read (pageToCapture below 1) returns to the first page. A single-page capture
			// keeps the page where the import ended.
			if (pageToCapture < 1)
				doc.PageNumber = 1;
			ResetRectAndPage(doc);
		}

		/// <summary>xreadoptions.readfrompathany(doc, path, inlinehelper1)</summary>
		private void ReadFromPathAny(Doc doc, String path, bool clear)
		{
			this.ReadFromPathAny(doc, path, clear, -1);
		}

		/// <summary>xreadoptions.readfrompathany(doc, path, inlinehelper2)</summary>
		private void ReadFromPathAny(Doc doc, String path, bool clear, int pageToCapture)
		{
			if (path == null)
				throw new ArgumentNullException("path", GSS.PATH_MUST_BE_VALID);

			XpsImportOperation xia = GetOrCreateXpsImportOperation(pageToCapture, out bool dispose);
			// The operation's own password is saved and restored in finally, so a supplied
			// operation is changed only during this call.
			var password = xia.Password;
			try {
				if (clear)
					doc.Clear();
				// This Password is applied only when the operation has none of its own.
				if (String.IsNullOrEmpty(xia.Password)) 
					xia.Password = Password;
				xia.ImportAny(doc, path, mTimeout);
			}
			finally {
				xia.Password = password;
				if (dispose) xia.Dispose();
			}
			if (pageToCapture < 1)
				doc.PageNumber = 1;
			ResetRectAndPage(doc);
		}

		/// <summary>xreadoptions.readfrompath(doc, path, inlinehelper3)</summary>
		private void ReadFromPath(Doc doc, String path)
		{
			if (path == null)
				throw new ArgumentNullException("path", GSS.PATH_MUST_BE_VALID);

			doc.ReadOfficeDoc(path, false, this);
		}

		/// <summary>xreadoptions.readfrompathany(doc, path, inlinehelper3)</summary>
		private void ReadFromPathAny(Doc doc, String path)
		{
			if (path == null)
				throw new ArgumentNullException("path", GSS.PATH_MUST_BE_VALID);
			// SVG content takes DefaultRect and DefaultFont for any size and font it does not
			// specify.
			doc.ReadSVGDoc(path, false, mDefaultRect, mDefaultFont);
		}

#endregion

#region ReadFromPath / ReadFromData / ReadFromStream Inline Helpers

		/// <summary>xreadoptions.readfrom___ (inlinehelper1)</summary>
		private bool ReadFromPath(Doc doc, String path, byte[] data, Stream stream, ref XImage image0)
		{
			// With image0 already set, for example decoded during detection, loading is skipped
			// and only the doc is filled.
			if (image0 == null)
			{
				bool success = false;
				long pos = -1;
				try
				{
					image0 = new XImage();
					if (path != null)
						image0.SetFile(path);
					else if (data != null)
						image0.SetData(data);
                    else if (stream != null)
                    {
                        if (stream.CanSeek)
                        {
                            pos = stream.Position;
                        }
                        image0.SetStream(stream, null, true);
                    }
					// A decode that yields no frames counts as failure, just like one that throws.
					if (image0.FrameCount > 0)
						success = true;
				}
				catch
				{
					// With no doc, the call is only a detection probe, so decode errors are
					// swallowed and the caller moves on to other checks. With a doc they
					// propagate.
					if (doc != null) throw;
				}
				finally
				{
					// A failed attempt never leaves a partly decoded image in the caller's slot.
					if (!success && image0 != null)
					{
						image0.Dispose();
						image0 = null;
					}
				}
				// For a failed probe on a seekable stream, the position is restored so the next
				// reader sees the data from the original point.
				if (!success && doc == null && pos >= 0)
				stream.Position = pos;
			}
			if (doc != null && image0 != null)
			{
				doc.Clear();
				DirectRect mBox = doc.MediaBox.DirectRect;
				// The page size is the pixel size converted to points at the normalized
				// resolution. For example, 600 pixels at 300 dpi gives 600 × 72 / 300 = 144
				// points.
				mBox.Width = image0.Width * 72 / ImageUtils.NormalizeReadResolution(image0.HRes);
				mBox.Height = image0.Height * 72 / ImageUtils.NormalizeReadResolution(image0.VRes);
				// Rect is set to the MediaBox so each added image fills its whole page.
				doc.Rect.String = doc.MediaBox.String;
				// Adds one page per frame, each holding that frame, with PreserveTransparency
				// controlling transparency.
				for (int frame = 1, frameCount = image0.FrameCount; frame <= frameCount; frame++)
				{
					image0.Frame = frame;
					doc.Page = doc.AddPage();
					doc.AddImageObject(image0, mPreserveTransparency);
				}
				doc.PageNumber = 1;
			}
			return image0 != null;
		}

		/// <summary>xreadoptions.readfrom___ (inlinehelper2)</summary>
		private ReadModuleType ReadFromPath(String path, byte[] firstData, Stream stream, bool data, bool onlyBasic, ref XImage image0)
		{
			// Header checks need more than 4 bytes. A PDF or EPS signature wins over any
			// extension.
			if (firstData != null && firstData.Length > 4)
			{
			if (XUtils.StartsWithPdf(firstData))
				return ReadModuleType.Pdf;
			if (XUtils.StartsWithEps(firstData))
				return ReadModuleType.Eps;
			}
			MSOfficeAppType app = MSOfficeAppType.None;
			bool isOOo = false;
			// The extension comes from the path when there is one. Otherwise FileExtension is used
			// without its leading dot and lower-cased, so ".DOCX" becomes "docx". An empty or null
			// FileExtension leaves the extension empty or null, and this whole block is skipped.
			String extension = path != null ? Utilities.FindFileExtension(path).ToLowerInvariant() : String.IsNullOrEmpty(mFileExtension) ? mFileExtension : (mFileExtension[0] == '.' ? mFileExtension.Substring(1) : mFileExtension).ToLowerInvariant();
			if (!String.IsNullOrEmpty(extension))
			{
				if (extension == "pdf" || extension == "pdfx" || extension == "ai")
					return ReadModuleType.Pdf;
				if (extension == "svg" || extension == "svgz")
					return ReadModuleType.Svg;
				if (extension == "xps")
					return ReadModuleType.Xps;
				if (extension == "swf")
					return ReadModuleType.SwfVector;
				if (extension == "eps" || extension == "epsf" || extension == "ps")
					return ReadModuleType.Eps;
				// An OpenOffice extension is routed to OpenOffice only when it is installed.
				// Otherwise isOOo is remembered for the error chosen below.
				if (OpenOfficeUtils.IsOpenOfficeExtension(extension))
				{
					isOOo = true;
					if (OpenOfficeUtils.OpenOfficeInstalled)
						return ReadModuleType.OpenOffice;
				}
				app = MSOfficeUtils.ExtensionToApp(extension);
				// XpsAny is chosen only when the matching Microsoft Office application is
				// installed.
				if (app != MSOfficeAppType.None && MSOfficeUtils.MSOfficeInstalled(app))
					return ReadModuleType.XpsAny;
			}
			if (!data || !onlyBasic || stream != null)
			{
				// For a path source the image is loaded from the path. firstData is passed as
				// image data only when onlyBasic is false, as in ReadFromData, where it holds the
				// whole buffer and not a 16-byte header.
				if (ReadFromPath(null, data ? null : path, onlyBasic ? null : firstData, stream, ref image0))
					return ReadModuleType.BasicImage;
			}
			// Once image decoding has failed, a recognized Office extension with no converter
			// installed gives a specific error: G.S045 when both suites claim it, G.S029 for
			// Microsoft Office only, and G.S028 for OpenOffice only.
			if (app != MSOfficeAppType.None && isOOo)
				throw PDFException.Create(G.S045);
			if (app != MSOfficeAppType.None)
				throw PDFException.Create(G.S029);
			if (isOOo)
				throw PDFException.Create(G.S028);
			byte[] secondData = firstData;
			try
			{
				// For a path, up to 100000 bytes are scanned for PDF or EPS markers not at the
				// start. Read errors are ignored and the header bytes are scanned instead.
				if (path != null)
					secondData = FileUtils.ReadPartialDataFromFile(path, 100000);
			}
			catch { }
			if (secondData != null && secondData.Length > 4)
			{
				if (XUtils.ContainsPdf(secondData))
					return ReadModuleType.Pdf;
				if (XUtils.ContainsEps(secondData))
					return ReadModuleType.Eps;
			}
			// Reached when no signature, extension, image decoder or embedded marker matched.
			throw PDFException.Create(G.S002);
		}

#endregion

		/// <summary>
		/// Disposing clears the field, so calling Dispose more than once is harmless.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		private struct ImageHolder : IDisposable
		{
			public XImage Image;

			public void Dispose()
			{
				if (Image != null) {
					Image.Dispose();
					Image = null;
				}
			}
		}

		private Boolean mPreserveTransparency;
		private Boolean mEnableMSOfficeMacros;
		private ReadModuleType mReadModule;
		private String mPassword;
		private String mFileExtension;
		private int mTimeout;
		private Boolean mExtraChecks;
		/// <summary>
		/// Either null or the operation supplied by the caller, which Dispose disposes.
		/// </summary>
		private Operation mOperation;
		private long mFrame;
		private ListDictionary mOpenOfficeParameters;
		private XRect mDefaultRect;
		private String mDefaultFont;
		private ErrorHandlingType mErrorHandling;
		/// <summary>
		/// Hidden from debugger windows. Readers use the Log property.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mLog;
	}
}
