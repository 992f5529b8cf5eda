/*
 * Reads documents into a Doc, or into XImage placeholders, choosing a converter for each source
 * format and carrying the settings that each converter needs. Each internal Read overload clears
 * the Doc and then calls a DoRead overload for a path, a byte array or a stream. DoRead either
 * uses the set ReadModule or calls DetectReadModule, which checks the leading bytes, then the
 * extension and the installed converters, then a trial image load, then a wider content sniff.
 * Byte and stream sources for converters that need a file are first written to a TempFile. The
 * NewImageFrom methods only build an XImage holding a path, a stream or a preloaded Doc, and
 * AddImageObject later turns it into PDF content using the same module.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;
using WebAlvetor.ABCpdf9.Objects;
using WebAlvetor.ABCpdf9.Operations;

using am = WebAlvetor.ABCpdf14.Internal.AppMessages;

#endregion

namespace WebAlvetor.ABCpdf9 {
	///////////////////////////////////////////////////////////////////////////
	[Category("Settings"), Description("Settings for read operations.")]
	public sealed partial class XReadOptions : IDisposable, IEquatable<XReadOptions> {
		/// <summary>
		/// Selects the converter for the source; Default makes DoRead and AddImageObject choose by
		/// detection or by XImage itself.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ReadModuleType mReadModule;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BookmarkType mBookmarks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentItemType mContentItem;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mPassword;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mFileExtension;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mPreserveTransparency;
		/// <summary>
		/// Holds milliseconds: PrepareImport converts it to ticks, and the XpsAny and OpenOffice
		/// image paths refuse values of zero or less.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mTimeout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mEnableMSOfficeMacros;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mMakeFieldNamesUnique;
		/// <summary>
		/// Holds an import operation supplied by the caller. The SWF and XPS paths require the
		/// matching operation type, and Dispose disposes whatever is held here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Operation mOperation;
		/// <summary>
		/// Holds the frame to import. PrepareImport raises it to at least 1 before the SWF
		/// callbacks see it, so 0 behaves like 1.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long mFrame;
		/// <summary>
		/// Starts with the OfficeConversionParameters defaults; Clone copies its entries into a new
		/// dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary mOpenOfficeParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mAddForms;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary mParameters;
		/// <summary>
		/// Gives the page size for SVG sources that give none; it is passed to ReadSVGDoc together
		/// with mDefaultFont.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mDefaultRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mDefaultFont;
		/// <summary>
		/// Reset to null at the start of every DoRead. AddImageObject sets it from the ImportLog
		/// info, and an empty log is stored as null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mLog;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mExtraChecks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mSkipRevisions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ErrorHandlingType mErrorHandling;

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("XReadOptions constructor.")]
		public XReadOptions() {
			// Sets a 60000 ms timeout, unique field names, the default conversion parameters, the
			// default read rectangle and font, and OutputUntilError handling. Every other field
			// keeps its zero value, so Password and FileExtension start as null and Frame starts
			// at 0.
			mReadModule = ReadModuleType.Default;
			mTimeout = 60000;
			mMakeFieldNamesUnique = true;
			mOpenOfficeParameters = ABCpdf14.Internal.OfficeConversionParameters.NewDefaultParameters();
			mDefaultRect = new XRect(am.DefaultReadRect);
			mDefaultFont = am.DefaultReadFont;
			mErrorHandling = ErrorHandlingType.OutputUntilError;
	}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Dispose of the XReadOptions.")]
		public void Dispose() {
			// Disposes the assigned Operation whether this object or the caller created it. The
			// field is then cleared, so a second Dispose does nothing.
			if (mOperation != null) {
				mOperation.Dispose();
				mOperation = null;
			}
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("The module to use.")]
		public ReadModuleType ReadModule {
			get { return mReadModule; }
			set { mReadModule = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Bookmark creation strategy.")]
		public BookmarkType Bookmarks {
			get { return mBookmarks; }
			set { mBookmarks = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Content items to process.")]
		public ContentItemType ContentItem {
			get { return mContentItem; }
			set { mContentItem = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling {
			get { return mErrorHandling; }
			set { mErrorHandling = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("The password needed to read the source.")]
		public string Password {
			get { return mPassword; }
			set { mPassword = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension {
			// For byte and stream sources this is the only format hint. Detection strips one
			// leading dot and lowercases it, and the Office, WordGlue, OpenOffice and XpsAny
			// branches name their temp files with it.
			get { return mFileExtension; }
			set { mFileExtension = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("The import warning and information log.")]
		public string Log {
			// Only code in this assembly can set it; see mLog for when it changes.
			get { return mLog; }
			internal set { mLog = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency {
			get { return mPreserveTransparency; }
			set { mPreserveTransparency = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("The timeout for external components.")]
		public int Timeout {
			// Milliseconds; PrepareImport turns 60000 into a 60-second TimeSpan.
			get { return mTimeout; }
			set { mTimeout = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros {
			get { return mEnableMSOfficeMacros; }
			set { mEnableMSOfficeMacros = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Whether the values of form elements with the same name are distinct.")]
		public bool MakeFieldNamesUnique {
			get { return mMakeFieldNamesUnique; }
			set { mMakeFieldNamesUnique = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("The Operation to use.")]
		public Operation Operation {
			// Clone does not copy this value, and Dispose disposes it.
			get { return mOperation; }
			set { mOperation = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame {
			get { return mFrame; }
			set { mFrame = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Whether form fields should be live.")]
		public bool AddForms {
			get { return mAddForms; }
			set { mAddForms = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters {
			get { return mOpenOfficeParameters; }
			// Replacing the dictionary is allowed; Equals compares it through object.Equals.
			set { mOpenOfficeParameters = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect {
			get { return mDefaultRect; }
			set { mDefaultRect = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("The font to use for text that does not specify a font.")]
		public string DefaultFont {
			get { return mDefaultFont; }
			set { mDefaultFont = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
		public bool ExtraChecks {
			// Reaches PDF reads because ReadPDFDoc receives this object. The inner read in
			// DoNewImageFromFilePdf uses fresh options and does not carry it.
			get { return mExtraChecks; }
			set { mExtraChecks = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Skip back a number of revisions when reading an incrementally saved PDF document.")]
		public int SkipRevisions {
			get { return mSkipRevisions; }
			set { mSkipRevisions = value; }
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Operation"), Description("Clear cached data and terminate worker threads and worker processes for a read module.")]
		public bool ClearCache() {
			// Only the MSOffice module has cached state here. For MSOffice it cleans the
			// application pool and the cached Office info and returns true; every other module
			// does nothing and returns false.
			if (mReadModule == ReadModuleType.MSOffice) {
				ABCpdf14.Internal.MSOfficeApplicationPool.Instance.CleanUp();
				MSOfficeUtils.ClearOfficeInfo();
				return true;
			}
			return false;
		}

		///////////////////////////////////////////////////////////////////////
		internal void Read(Doc doc, string path) {
			// Clears the target first, so content from an earlier read is gone even if this read
			// fails. A PDFException passes through unchanged, and any other exception is converted
			// by Transcode.
			try {
				doc.Clear();
				DoRead(doc, path, mReadModule);
			} catch (ABCpdf14.PDFException) {
				throw;
			} catch (Exception x) {
				throw ABCpdf14.PDFException.Transcode(x, false);
			}
		}

		///////////////////////////////////////////////////////////////////////
		internal void Read(Doc doc, byte[] data) {
			// Same wrapping as the path overload, for a byte array.
			try {
				doc.Clear();
				DoRead(doc, data, mReadModule);
			} catch (ABCpdf14.PDFException) {
				throw;
			} catch (Exception x) {
				throw ABCpdf14.PDFException.Transcode(x, false);
			}
		}

		///////////////////////////////////////////////////////////////////////
		internal void Read(Doc doc, Stream stream) {
			// Same wrapping as the path overload, for a stream.
			try {
				doc.Clear();
				DoRead(doc, stream, mReadModule);
			} catch (ABCpdf14.PDFException) {
				throw;
			} catch (Exception x) {
				throw ABCpdf14.PDFException.Transcode(x, false);
			}
		}

		///////////////////////////////////////////////////////////////////////
		private void DoRead(Doc doc, string path, ReadModuleType readModule) {
			// Clears the log so that a value from an earlier read does not survive this one.
			mLog = null;
			if (path == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetPath);
			// Detection uses up to 16 leading bytes for its signature checks. With a fixed module
			// only 1 byte is read, and the header is not used further.
			byte[] header = ABCpdf14.Internal.FileUtils.ReadPartialDataFromFile(path, (readModule == ReadModuleType.Default) ? 16 : 1);
			// Holder is a struct passed by ref into detection, so an image loaded while probing
			// stays in this local. The BasicImage branch reuses it, and the finally disposes
			// whatever it holds.
			Holder holder = default(Holder);
			try {
				if (readModule == ReadModuleType.Default)
					readModule = DetectReadModule(path, header, null, false, true, ref holder);

				switch (readModule) {
					case ReadModuleType.SwfVector:
						bool addedImport;
						// PrepareImport returns either the caller's SwfImportOperation or a new
						// one, and addedImport says which, so only an operation made here is
						// disposed. Its Doc is swapped for the target and restored afterwards, so
						// a caller's operation keeps its own Doc.
						SwfImportOperation swfImport = PrepareImport(null, true, out addedImport);
						Doc savedDoc = swfImport.Doc;
						try {
							doc.Clear();
							swfImport.Doc = doc;
							swfImport.Import(path);
						} finally {
							swfImport.Doc = savedDoc;
							if (addedImport)
								swfImport.Dispose();
						}
						// The import may leave Rect unrelated to the page; FinalizeRead sets Rect
						// to the MediaBox of the current page.
						FinalizeRead(doc);
						break;
					case ReadModuleType.MSOffice:
						ReadMSOfficeDocument(doc, path);
						break;
					case ReadModuleType.WordGlue:
						ReadWordGlueDocument(doc, path);
						break;
					case ReadModuleType.Xps:
						DoReadXps(doc, path, true);
						break;
					case ReadModuleType.XpsAny:
						DoReadXpsAny(doc, path, true);
						break;
					case ReadModuleType.OpenOffice:
						ReadOfficeDocument(doc, path);
						break;
					case ReadModuleType.Svg:
						ReadSvgDocument(doc, path);
						break;
					// ReadPDFDoc reports failure as a message string rather than throwing, so a
					// non-null result becomes a PDFException.
					case ReadModuleType.Pdf: {
						string error = doc.ReadPDFDoc(path, mPassword, false, this);
						if (error != null)
							throw ABCpdf14.PDFException.Create(error);
						break;
					}
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(path, null, null, this);
						break;
					case ReadModuleType.BasicImage:
						// After detection the holder already has the image, so FinalizeReadImage
						// skips loading and only builds the pages. With a set module, the image is
						// loaded from the path here.
						FinalizeReadImage(doc, path, null, null, ref holder);
						break;
					default:
						throw ABCpdf14.PDFException.Create(am.ReadSettingInvalid);
				}
			} finally {
				holder.Dispose();
			}
		}

		///////////////////////////////////////////////////////////////////////
		private void DoRead(Doc doc, byte[] data, ReadModuleType readModule) {
			mLog = null;
			if (data == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetData);

			Holder holder = default(Holder);
			try {
				if (readModule == ReadModuleType.Default)
					readModule = DetectReadModule(null, data, null, true, false, ref holder);

				switch (readModule) {
					case ReadModuleType.SwfVector:
						// SWF import works from a stream, so the bytes are wrapped read-only and
						// sent through Read. Read clears the Doc again, dispatches on mReadModule
						// and re-runs detection from the stream when that is Default.
						using (MemoryStream dataStream = new MemoryStream(data, false))
							Read(doc, dataStream);
						break;
					case ReadModuleType.MSOffice:
						// Converters that take a file need the bytes on disk with a usable
						// extension. EnsureGoodFileExtension rejects mFileExtension before the
						// TempFile is written, and the using block disposes the TempFile once the
						// read returns.
						FileUtils.EnsureGoodFileExtension(mFileExtension, am.MSOfficeSourceRequiresExtension);
						using (TempFile basicFile = TempFile.FromData(mFileExtension, data)) {
							ReadMSOfficeDocument(doc, basicFile.Path);
						}
						break;
					case ReadModuleType.WordGlue:
						FileUtils.EnsureGoodFileExtension(mFileExtension, am.WordGlueSourceRequiresExtension);
						using (TempFile basicFile = TempFile.FromData(mFileExtension, data)) {
							ReadWordGlueDocument(doc, basicFile.Path);
						}
						break;
					case ReadModuleType.Xps:
						// XPS sources are written with the fixed MSDataExtension whatever
						// mFileExtension says.
						using (TempFile basicFile = TempFile.FromData(Constants.MSDataExtension, data)) {
							DoReadXps(doc, basicFile.Path, true);
						}
						break;
					case ReadModuleType.XpsAny:
						// XpsAny has no other way to learn the source format than the extension,
						// so a missing extension is an error here.
						if (mFileExtension == null)
							throw ABCpdf14.PDFException.Create(am.UnknownDocFormatForXps);
						using (TempFile basicFile = TempFile.FromData(mFileExtension, data)) {
							DoReadXpsAny(doc, basicFile.Path, true);
						}
						break;
					case ReadModuleType.OpenOffice:
						FileUtils.EnsureGoodFileExtension(mFileExtension, am.StarDocSourceRequiresExtension);
						using (TempFile basicFile = TempFile.FromData(mFileExtension, data)) {
							ReadOfficeDocument(doc, basicFile.Path);
						}
						break;
					case ReadModuleType.Svg:
						// SVG falls back to SvgFileExtension, so an unset extension still gives a
						// valid SVG temp file.
						using (TempFile basicFile = TempFile.FromData((mFileExtension == null) ? Constants.SvgFileExtension : mFileExtension, data)) {
							ReadSvgDocument(doc, basicFile.Path);
						}
						break;
					case ReadModuleType.Pdf: {
							string error = doc.ReadPDFDoc(data, mPassword, this);
							if (error != null)
								throw ABCpdf14.PDFException.Create(error);
							break;
						}
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(null, data, null, this);
						break;
					case ReadModuleType.BasicImage:
						FinalizeReadImage(doc, null, data, null, ref holder);
						break;
					default:
						throw ABCpdf14.PDFException.Create(am.ReadSettingInvalid);
				}
			} finally {
				holder.Dispose();
			}
		}

		///////////////////////////////////////////////////////////////////////
		private void DoRead(Doc doc, Stream stream, ReadModuleType readModule) {
			mLog = null;
			if (stream == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetStream);
			// Holds a MemStream made in this method, either a whole copy of a non-seekable stream
			// or the PDF copy below; the finally disposes it.
			MemStream cachedStreamData = null;

			Holder holder = default(Holder);
			try {
				byte[] header = null;
				if (readModule == ReadModuleType.Default) {
					// Detection must peek at the stream and rewind it, which needs seeking. A
					// non-seekable stream is therefore copied whole into memory, and the copy
					// replaces it for the rest of the method.
					if (!stream.CanSeek) {
						cachedStreamData = new MemStream();
						FileUtils.StreamToStream(stream, cachedStreamData);
						cachedStreamData.Position = 0;
						stream = cachedStreamData;
					}
					long pos = stream.Position;
					long rem = stream.Length - pos;
					// Takes up to 16 of the remaining bytes: 100 remaining give 16, 10 give 10,
					// and none or a negative count give an empty header. The position is restored
					// afterwards, so the chosen reader starts where the caller left the stream.
					header = new byte[(rem >= 16) ? 16 : ((rem <= 0) ? 0 : (int)rem)];
					stream.Read(header, 0, header.Length);
					stream.Position = pos;
					// Both flags are true and a stream is given, so detection may try an image
					// load from the stream and may sniff more bytes, rewinding each time.
					readModule = DetectReadModule(null, header, stream, true, true, ref holder);
				}

				switch (readModule) {
					case ReadModuleType.SwfVector:
						bool addedImport;
						SwfImportOperation swfImport = PrepareImport(null, true, out addedImport);
						Doc savedDoc = swfImport.Doc;
						try {
							doc.Clear();
							swfImport.Doc = doc;
							// When an extension is set, XPath.GetFullPath turns it into an
							// absolute URI that goes to the import with the stream; with none set,
							// the import gets null.
							swfImport.Import(stream, (string.IsNullOrEmpty(mFileExtension)) ? null : new Uri(ABCpdf14.Internal.XPath.GetFullPath(((mFileExtension[0] == '.') ? "." : "") + mFileExtension)).AbsoluteUri);
						} finally {
							swfImport.Doc = savedDoc;
							if (addedImport)
								swfImport.Dispose();
						}
						FinalizeRead(doc);
						break;
					case ReadModuleType.MSOffice:
						FileUtils.EnsureGoodFileExtension(mFileExtension, am.MSOfficeSourceRequiresExtension);
						using (TempFile basicFile = TempFile.FromStream(mFileExtension, stream)) {
							ReadMSOfficeDocument(doc, basicFile.Path);
						}
						break;
					case ReadModuleType.WordGlue:
						FileUtils.EnsureGoodFileExtension(mFileExtension, am.WordGlueSourceRequiresExtension);
						using (TempFile basicFile = TempFile.FromStream(mFileExtension, stream)) {
							ReadWordGlueDocument(doc, basicFile.Path);
						}
						break;
					case ReadModuleType.Xps:
						using (TempFile basicFile = TempFile.FromStream(Constants.MSDataExtension, stream)) {
							DoReadXps(doc, basicFile.Path, true);
						}
						break;
					case ReadModuleType.XpsAny:
						if (mFileExtension == null)
							throw ABCpdf14.PDFException.Create(am.UnknownDocFormatForXps);
						using (TempFile basicFile = TempFile.FromStream(mFileExtension, stream)) {
							DoReadXpsAny(doc, basicFile.Path, true);
						}
						break;
					case ReadModuleType.OpenOffice:
						FileUtils.EnsureGoodFileExtension(mFileExtension, am.StarDocSourceRequiresExtension);
						using (TempFile basicFile = TempFile.FromStream(mFileExtension, stream)) {
							ReadOfficeDocument(doc, basicFile.Path);
						}
						break;
					case ReadModuleType.Svg:
						using (TempFile basicFile = TempFile.FromStream((mFileExtension == null) ? Constants.SvgFileExtension : mFileExtension, stream)) {
							ReadSvgDocument(doc, basicFile.Path);
						}
						break;
					case ReadModuleType.Pdf: {
							// maxSize stays -1 unless it is read from PdfMaxLen here. A seekable
							// stream whose remaining length exceeds that limit fails before
							// anything is copied.
							long maxSize = -1;
							if (stream.CanSeek) {
								if (stream.Length - stream.Position > (maxSize = doc.mDoc.PdfMaxLen))
									throw ABCpdf14.PDFException.Create(am.FileTooLarge);
							}
							// Keeps doc reachable past the use of doc.mDoc, so a finalizer cannot
							// run while that inner object is in use.
							GC.KeepAlive(doc);
							// ReadPDFDoc takes a MemStream. A stream that already is one,
							// including the copy made for a non-seekable source, is used directly;
							// anything else is copied.
							MemStream readAsMemStream = stream as MemStream;
							if (readAsMemStream == null) {
								if (cachedStreamData != null)
									((IDisposable)cachedStreamData).Dispose();
								try {
									// readLength is -1 for a non-seekable stream, so the buffer
									// starts at size 0 and only maxSize bounds the copy. For a
									// seekable stream the buffer is sized to the remaining bytes.
									long readLength = (stream.CanSeek) ? stream.Length - stream.Position : -1;
									cachedStreamData = new MemStream(Math.Max(0, readLength));
									if (maxSize < 0)
										maxSize = doc.mDoc.PdfMaxLen;
									GC.KeepAlive(doc);
									FileUtils.StreamToStream(stream, cachedStreamData, readLength, maxSize);
									cachedStreamData.Position = 0;
								} catch (ABCpdf14.PDFException) {
									throw;
								} catch (Exception x) {
									throw ABCpdf14.PDFException.Transcode(x, false);
								}
								readAsMemStream = cachedStreamData;
							}
							// The second argument is true when the MemStream is the one made in
							// this method rather than the caller's own stream.
							string error = doc.ReadPDFDoc(readAsMemStream, (object)readAsMemStream == (object)cachedStreamData, mPassword, this);
							if (error != null)
								throw ABCpdf14.PDFException.Create(error);
							break;
						}
					case ReadModuleType.Eps:
						doc.ReadEPSDoc(null, null, stream, this);
						break;
					case ReadModuleType.BasicImage:
						FinalizeReadImage(doc, null, null, stream, ref holder);
						break;
					default:
						throw ABCpdf14.PDFException.Create(am.ReadSettingInvalid);
				}
			} finally {
				// The holder and the cached copy are disposed whether or not the read succeeded.
				holder.Dispose();
				if (cachedStreamData != null)
					((IDisposable)cachedStreamData).Dispose();
			}
		}

		///////////////////////////////////////////////////////////////////////
		internal XImage NewImageFromFile(string path) {
			// Default falls through to XImage.SetFile below, so this null check covers only the
			// fixed modules.
			if ((mReadModule != ReadModuleType.Default) && path == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetPath);

			// Each branch returns an XImage that records where the content is: a path, a stream or
			// a preloaded Doc. AddImageObject later imports from that record according to the same
			// mReadModule.
			switch (mReadModule) {
				case ReadModuleType.SwfVector:
					// An operation of the wrong kind is rejected now rather than later, when
					// AddImageObject calls PrepareImport.
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw ABCpdf14.PDFException.Create(am.MustUseSwfImport);
					// The file is opened only to read the SWF header for the size and frame count.
					// The stream closes on return, and the path is kept for the later import.
					using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
						XImage xImage = NewSwfImageFromStream(fileStream);
						xImage.mReadPath = path; // bend the rules and store the path so that XReadOptions can know about the file when it adds the object
						return xImage;
					}
				case ReadModuleType.Xps:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw ABCpdf14.PDFException.Create(am.MustUseXpsImport);
					return DoNewImageFromFileXps(path);
				case ReadModuleType.XpsAny:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw ABCpdf14.PDFException.Create(am.MustUseXpsImport);
					return DoNewImageFromFileXpsAny(path);
				case ReadModuleType.MSOffice:
					// Office-type sources are converted to PDF now, into a new Doc that the image
					// holds.
					return DoNewImageFromFileMSOffice(path);
				case ReadModuleType.WordGlue:
					return DoNewImageFromFileWordGlue(path);
				case ReadModuleType.OpenOffice:
					return DoNewImageFromFileOpenOffice(path);
				case ReadModuleType.Svg:
					return DoNewImageFromFileSvg(path);
				case ReadModuleType.Pdf:
					return DoNewImageFromFilePdf(path, false);
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					// These modules load through XImage itself; mReadOptions links the image back
					// to these options for AddImageObject.
					XImage image = new XImage();
					image.SetFile(path, this);
					image.mReadOptions = this;
					return image;
				default:
					throw ABCpdf14.PDFException.Create(am.ReadSettingInvalid);
			}
		}

		///////////////////////////////////////////////////////////////////////
		internal XImage NewImageFromData(byte[] data) {
			if ((mReadModule != ReadModuleType.Default) && data == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetData);

			switch (mReadModule) {
				case ReadModuleType.SwfVector:
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw ABCpdf14.PDFException.Create(am.MustUseSwfImport);
					// The stream is not disposed here because AddImageObject imports from
					// mReadStream later. It is disposed only when reading the header fails.
					MemoryStream memStream = new MemoryStream(data, false);
					XImage suppose;
					try {
						suppose = NewSwfImageFromStream(memStream);
					} catch {
						memStream.Dispose();
						throw;
					}
					suppose.mReadStream = memStream; // keep the stream alive
					return suppose;
				case ReadModuleType.Xps:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw ABCpdf14.PDFException.Create(am.MustUseXpsImport);
					// Detach keeps the temp XPS file after the using block ends, and mOwnPath
					// marks the image as the owner of that path.
					using (TempFile basicFile = TempFile.FromData(Constants.MSDataExtension, data)) {
						XImage xpsImage = DoNewImageFromFileXps(basicFile.Path);
						xpsImage.mReadPath = basicFile.Detach(); // bend the rules and store the path so that XReadOptions can know about the file when it adds the object
						xpsImage.mOwnPath = true;
						return xpsImage;
					}
				case ReadModuleType.XpsAny:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw ABCpdf14.PDFException.Create(am.MustUseXpsImport);
					if (mFileExtension == null)
						throw ABCpdf14.PDFException.Create(am.UnknownDocFormatForXps);
					using (TempFile basicFile = TempFile.FromData(mFileExtension, data)) {
						return DoNewImageFromFileXpsAny(basicFile.Path);
					}
				case ReadModuleType.MSOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, am.MSOfficeSourceRequiresExtension);
					using (TempFile basicFile = TempFile.FromData(mFileExtension, data)) {
						return DoNewImageFromFileMSOffice(basicFile.Path);
					}
				case ReadModuleType.WordGlue:
					FileUtils.EnsureGoodFileExtension(mFileExtension, am.WordGlueSourceRequiresExtension);
					using (TempFile basicFile = TempFile.FromData(mFileExtension, data)) {
						return DoNewImageFromFileWordGlue(basicFile.Path);
					}
				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, am.StarDocSourceRequiresExtension);
					using (TempFile basicFile = TempFile.FromData(mFileExtension, data)) {
						return DoNewImageFromFileOpenOffice(basicFile.Path);
					}
				case ReadModuleType.Svg:
					using (TempFile basicFile = TempFile.FromData((mFileExtension == null) ? Constants.SvgFileExtension : mFileExtension, data)) {
						return DoNewImageFromFileSvg(basicFile.Path);
					}
				case ReadModuleType.Pdf:
					// The file is detached and handed on with removeTempFile true.
					// DoNewImageFromFilePdf deletes it on failure and gives it to the Doc on
					// success.
					using (TempFile basicFile = TempFile.FromData(Constants.TempFileExtension, data)) {
						return DoNewImageFromFilePdf(basicFile.Detach(), true);
					}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					XImage image = new XImage();
					image.SetData(data, this);
					image.mReadOptions = this;
					return image;
				default:
					throw ABCpdf14.PDFException.Create(am.ReadSettingInvalid);
			}
		}

		///////////////////////////////////////////////////////////////////////
		internal XImage NewImageFromStream(Stream stream) {
			if ((mReadModule != ReadModuleType.Default) && stream == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetStream);

			switch (mReadModule) {
				case ReadModuleType.SwfVector:
					if (mOperation != null && !(mOperation is SwfImportOperation))
						throw ABCpdf14.PDFException.Create(am.MustUseSwfImport);
					// The caller's stream itself is stored for the later import, so it has to stay
					// open until AddImageObject has run.
					XImage xImage = NewSwfImageFromStream(stream);
					xImage.mReadStream = stream;
					return xImage;
				case ReadModuleType.Xps:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw ABCpdf14.PDFException.Create(am.MustUseXpsImport);
					using (TempFile basicFile = TempFile.FromStream(Constants.MSDataExtension, stream)) {
						XImage xpsImage = DoNewImageFromFileXps(basicFile.Path);
						xpsImage.mReadPath = basicFile.Detach(); // bend the rules and store the path so that XReadOptions can know about the file when it adds the object
						xpsImage.mOwnPath = true;
						return xpsImage;
					}
				case ReadModuleType.XpsAny:
					if (mOperation != null && !(mOperation is XpsImportOperation))
						throw ABCpdf14.PDFException.Create(am.MustUseXpsImport);
					if (mFileExtension == null)
						throw ABCpdf14.PDFException.Create(am.UnknownDocFormatForXps);
					using (TempFile basicFile = TempFile.FromStream(mFileExtension, stream)) {
						return DoNewImageFromFileXpsAny(basicFile.Path);
					}
				case ReadModuleType.MSOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, am.MSOfficeSourceRequiresExtension);
					using (TempFile basicFile = TempFile.FromStream(mFileExtension, stream)) {
						return DoNewImageFromFileMSOffice(basicFile.Path);
					}
				case ReadModuleType.WordGlue:
					FileUtils.EnsureGoodFileExtension(mFileExtension, am.WordGlueSourceRequiresExtension);
					using (TempFile basicFile = TempFile.FromStream(mFileExtension, stream)) {
						return DoNewImageFromFileWordGlue(basicFile.Path);
					}
				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension(mFileExtension, am.StarDocSourceRequiresExtension);
					using (TempFile basicFile = TempFile.FromStream(mFileExtension, stream)) {
						return DoNewImageFromFileOpenOffice(basicFile.Path);
					}
				case ReadModuleType.Svg:
					using (TempFile basicFile = TempFile.FromStream((mFileExtension == null) ? Constants.SvgFileExtension : mFileExtension, stream)) {
						return DoNewImageFromFileSvg(basicFile.Path);
					}
				case ReadModuleType.Pdf:
					using (TempFile basicFile = TempFile.FromStream(Constants.TempFileExtension, stream)) {
						return DoNewImageFromFilePdf(basicFile.Detach(), true);
					}
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					XImage image = new XImage();
					image.SetStream(stream, this, false);
					image.mReadOptions = this;
					return image;
				default:
					throw ABCpdf14.PDFException.Create(am.ReadSettingInvalid);
			}
		}

		///////////////////////////////////////////////////////////////////////
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IsUnmanaged {
			get {
				// True for exactly the modules whose images are built by XImage.SetFile, SetData
				// or SetStream and are added through doc.AddImageObj.
				return (mReadModule == ReadModuleType.Eps || mReadModule == ReadModuleType.Default || mReadModule == ReadModuleType.BasicImage);
			}
		}

		///////////////////////////////////////////////////////////////////////
		internal int AddImageObject(Doc doc, XImage image, bool transparent) {
			// id stays 0 for the XPS branches, which import straight into doc without returning an
			// object ID.
			int id = 0;

			switch (mReadModule) {
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
					id = doc.AddImageObj(image, transparent);
					break;
				case ReadModuleType.SwfVector:
					// A one-element array is passed to the SWF callbacks through PrepareImport's
					// parameter bundle. id is read from it after the import and stays 0 if nothing
					// wrote to it.
					int[] ids = new int[1];
					bool addedImport;
					SwfImportOperation swfImport = PrepareImport(ids, false, out addedImport);
					Doc savedDoc = swfImport.Doc;
					try {
						swfImport.Doc = doc;
						// NewImageFromFile leaves a path; the data and stream overloads leave
						// mReadStream instead.
						if (image.mReadPath != null) {
							swfImport.Import(image.mReadPath);
						} else {
							swfImport.Import(image.mReadStream, (string.IsNullOrEmpty(mFileExtension)) ? null : new Uri(ABCpdf14.Internal.XPath.GetFullPath(((mFileExtension[0] == '.') ? "." : "") + mFileExtension)).AbsoluteUri);
						}
					} finally {
						swfImport.Doc = savedDoc;
						if (addedImport)
							swfImport.Dispose();
					}
					id = ids[0];
					break;
				case ReadModuleType.Xps:
					// image.Frame reaches the XPS callbacks through PrepareImport. A frame below 1
					// also makes DoReadXps reset PageNumber to 1.
					DoReadXps(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.XpsAny:
					DoReadXpsAny(doc, image.mReadPath, false, image.Frame);
					break;
				case ReadModuleType.MSOffice:
				case ReadModuleType.WordGlue:
				case ReadModuleType.OpenOffice:
				case ReadModuleType.Pdf:
				case ReadModuleType.Svg:
					// These modules were converted when the image was made, and without mReadDoc
					// there is nothing to add. This happens when the XImage did not come from the
					// matching NewImage method.
					if (image.mReadDoc == null)
						throw ABCpdf14.PDFException.Create(am.BadSettings);
					id = doc.AddImageDoc(image.mReadDoc, image.Frame, null);
					break;
				default:
					throw ABCpdf14.PDFException.Create(am.ReadSettingInvalid);
			}

			// The import log belongs to the added object.
			mLog = doc.GetInfo(id, Constants.ImportLog);
			if (mLog == "")
				mLog = null;
			return id;
		}

		///////////////////////////////////////////////////////////////////////
		private XImage NewSwfImageFromStream(Stream stream) {
			// The header is read from the start, so a stream at a non-zero position must be
			// seekable.
			if (stream.Position != 0)
				stream.Seek(0, SeekOrigin.Begin);
			WebAlvetor.FlashEngine.SwfHeader header = new WebAlvetor.FlashEngine.SwfHeader();
			using (WebAlvetor.FlashEngine.SwfReader reader = new WebAlvetor.FlashEngine.SwfReader(stream, true)) {
				int headerLength;
				// ReadFullHeader reports failure as a message string, which becomes a
				// PDFException.
				string errmsg = reader.ReadFullHeader(ref header, out headerLength);
				if (errmsg != null)
					throw ABCpdf14.PDFException.Create(errmsg);
			}
			// Both resolutions are set to this fixed value next to the frame bounds taken from the
			// header.
			const float nativeRes = 1920f;
			return new XImage() {
				mReadOptions = this,
				mFrameCount = (int)header.FrameCount,
				mFrameRate = header.FrameRate.Float,
				mWidth = header.FrameBounds.Width,
				mHeight = header.FrameBounds.Height,
				mHRes = nativeRes,
				mVRes = nativeRes,
			};
		}

		///////////////////////////////////////////////////////////////////////
		private XImage DoNewImageFromFileXps(string path) {
			// Runs a full XPS import into a throwaway Doc only to capture an image. Every Image
			// event replaces container, so the last image wins, and if there is none the empty
			// XImage made before the import is returned. On failure container is disposed before
			// the exception continues.
			XImage container = null;
			try {
				using (XpsImportOperation xpsOp = new XpsImportOperation()) {
					xpsOp.ProcessingObject += delegate(Operation sender, ProcessingObjectEventArgs e) {
						if (e.Kind == ABCpdf9.ObjectType.Image) {
							ImageProperties imageProperties = (ImageProperties)e.Properties;
							container = imageProperties.CreateImageWithOptions(false, true, 0);
						}
					};
					using (Doc importDoc = new Doc()) {
						container = new XImage();
						xpsOp.Import(importDoc, path);
					}
				}
			} catch {
				if (container != null)
					container.Dispose();
				throw;
			}
			container.mReadOptions = this;
			container.mReadPath = path;
			return container;
		}

		///////////////////////////////////////////////////////////////////////
		private XImage DoNewImageFromFileXpsAny(string path) {
			// A source that already has the XPS extension is read directly, with no conversion.
			if (path.EndsWith(Constants.MSDataExtension, StringComparison.OrdinalIgnoreCase))
				return DoNewImageFromFileXps(path);

			// The conversion below runs with mTimeout, so a non-positive timeout is refused before
			// anything starts.
			if (mTimeout <= 0)
				throw ABCpdf14.PDFException.Create(am.XPSTimeout);

			using (Doc xpsDoc = new Doc())
			using (TempFile xpsPath = new TempFile(Constants.MSDataExtension)) {
				// Prints the source to the temp XPS file with the local printer name, the password
				// and the macro setting.
				ABCpdf14.Internal.XUtils.PrintToXps(xpsDoc.mDoc, mTimeout, path, xpsPath.Path, am.LocalPrinterName, mPassword, mEnableMSOfficeMacros);
				// Keeps xpsDoc alive until the print that uses its mDoc has returned.
				GC.KeepAlive(xpsDoc);

				XImage image = DoNewImageFromFileXps(xpsPath.Path);
				// Detach keeps the XPS file after the using block disposes the TempFile. The image
				// owns that file and imports from it in AddImageObject.
				image.mReadPath = xpsPath.Detach(); // bend the rules and store the path so that XReadOptions can know about the file when it adds the object
				image.mOwnPath = true;
				return image;
			}
		}

		///////////////////////////////////////////////////////////////////////
		private XImage DoNewImageFromFileOpenOffice(string path) {
			// Applies the same timeout rule as XpsAny; the source is then read into a new Doc that
			// the returned image keeps.
			if (mTimeout <= 0)
				throw ABCpdf14.PDFException.Create(am.XPSTimeout);
			Doc openOfficeDoc = new Doc();
			ReadOfficeDocument(openOfficeDoc, path);
			return DoNewImageFromFilePdf(openOfficeDoc);
		}

		///////////////////////////////////////////////////////////////////////
		private XImage DoNewImageFromFileSvg(string path) {
			// SVG, MS Office and WordGlue sources follow the same pattern: convert into a new Doc
			// now, then wrap that Doc in an XImage.
			Doc svgDoc = new Doc();
			ReadSvgDocument(svgDoc, path);
			return DoNewImageFromFilePdf(svgDoc);
		}

		///////////////////////////////////////////////////////////////////////
		private XImage DoNewImageFromFileMSOffice(string path) {
			Doc officeDoc = new Doc();
			ReadMSOfficeDocument(officeDoc, path);
			return DoNewImageFromFilePdf(officeDoc);
		}

		///////////////////////////////////////////////////////////////////////
		private XImage DoNewImageFromFileWordGlue(string path) {
			Doc wordGlueDoc = new Doc();
			ReadWordGlueDocument(wordGlueDoc, path);
			return DoNewImageFromFilePdf(wordGlueDoc);
		}

		///////////////////////////////////////////////////////////////////////
		// removeTempFile indicates whether we're responsible for deleting the file if we do not create the image from it successfully (only caller is aware of it)
		private XImage DoNewImageFromFilePdf(string path, bool removeTempFile) {
			// Reads with fresh XReadOptions forced to Pdf that carry only the password, so
			// settings such as ExtraChecks or SkipRevisions do not apply to this inner read.
			Doc pdfDoc = null;
			try {
				pdfDoc = new Doc();
				XReadOptions readOptions = new XReadOptions();
				try {
					readOptions.ReadModule = ReadModuleType.Pdf;
					readOptions.Password = mPassword;
					pdfDoc.Read(path, readOptions);
				} finally {
					readOptions.Dispose();
				}
			} catch {
				// On failure the temp file, when owned, is deleted and the partly read Doc is
				// disposed before rethrowing.
				if (removeTempFile && File.Exists(path))
					File.Delete(path);
				if (pdfDoc != null)
					pdfDoc.Dispose();
				throw;
			}
			// On success SetTempFile hands the owned file to the Doc instead of deleting it.
			if (removeTempFile)
				pdfDoc.SetTempFile(path);
			return DoNewImageFromFilePdf(pdfDoc);
		}

		///////////////////////////////////////////////////////////////////////
		private XImage DoNewImageFromFilePdf(Doc pdfDoc) {
			// Makes one frame per page, with the size taken from the MediaBox in points at 72 per
			// inch. A 612 by 792 box gives an image of 612 by 792 at 72 dpi, which is 8.5 by 11
			// inches.
			XImage image = new XImage() { mFrameCount = pdfDoc.PageCount };
			DirectRect rect = pdfDoc.MediaBox.DirectRect;
			image.mWidth = rect.Width;
			image.mHeight = rect.Height;
			image.mHRes = 72.0;
			image.mVRes = 72.0;
			image.mReadDoc = pdfDoc;
			image.mReadOptions = this;
			return image;
		}

		///////////////////////////////////////////////////////////////////////
		private static void FinalizeRead(Doc doc) {
			// Page 0 means there is no current page, so Rect is left unchanged; otherwise Rect is
			// set to that page's MediaBox.
			if (doc.Page == 0)
				return;
			doc.Rect.SetRect(doc.MediaBox);
			return;
		}

		///////////////////////////////////////////////////////////////////////
		private SwfImportOperation PrepareImport(int[] ids, bool force, out bool addedImport) {
			// Both event handlers capture this bundle and pass it to SwfOnProcessed. force is true
			// from the DoRead paths and false from AddImageObject, ids is the result slot, and the
			// frame is raised to at least 1.
			Params4<bool, XReadOptions, int[], long> p = new Params4<bool, XReadOptions, int[], long>() {
				P1 = force,
				P2 = this,
				P3 = ids,
				P4 = Math.Max(1, mFrame)
			};
			// when an import operation has been supplied from the caller just use it else make our own - with callbacks set
			if (mOperation != null) {
				// An operation supplied by the caller gets no handlers attached, so the bundle
				// with ids and the frame is never passed to it.
				SwfImportOperation swfOperation = mOperation as SwfImportOperation;
				if (swfOperation == null)
					throw ABCpdf14.PDFException.Create(am.MustUseSwfImport);
				addedImport = false;
				return swfOperation;
			} else {
				// Timeout is in milliseconds and one millisecond is 10000 ticks, so 60000 ms
				// becomes 600,000,000 ticks, or 60 seconds. The long literal keeps the
				// multiplication out of int overflow.
				SwfImportOperation swfOperation = new SwfImportOperation () {
					Timeout = TimeSpan.FromTicks(mTimeout * 10000L),
				};
				swfOperation.ProcessingObject += delegate(Operation sender, ProcessingObjectEventArgs e) {
					SwfOnProcessed(e, p);
				};
				swfOperation.ProcessedObject += delegate(Operation sender, ProcessedObjectEventArgs e) {
					SwfOnProcessed(e, p);
				};
				addedImport = true;
				return swfOperation;
			}
		}

		///////////////////////////////////////////////////////////////////////
		private XpsImportOperation PrepareImport(int frame, out bool addedImport) {
			// The frame is -1 from the DoRead paths or image.Frame from AddImageObject. It reaches
			// XpsOnProcessing through this bundle, and only for operations made here.
			Params1<int> p = new Params1<int>() {
				P1 = frame,
			};
			// when an import operation has been supplied from the caller just use it else make our own - with callbacks set
			if (mOperation != null) {
				XpsImportOperation xpsOperation = mOperation as XpsImportOperation;
				if (xpsOperation == null)
					throw ABCpdf14.PDFException.Create(am.MustUseXpsImport);
				addedImport = false;
				return xpsOperation;
			} else {
				XpsImportOperation xpsOperation = new XpsImportOperation ();
				xpsOperation.ProcessingObject += delegate(Operation sender, ProcessingObjectEventArgs e) {
					XpsOnProcessing(e, p);
				};
				xpsOperation.ProcessedObject += delegate(Operation sender, ProcessedObjectEventArgs e) {
				};
				addedImport = true;
				return xpsOperation;
			}
		}

		///////////////////////////////////////////////////////////////////////
		private void DoReadXps(Doc doc, string path, bool clear) {
			// -1 marks a whole-document read, which later resets the current page to 1.
			DoReadXps(doc, path, clear, -1);
		}

		///////////////////////////////////////////////////////////////////////
		private void DoReadXps(Doc doc, string path, bool clear, int frame) {
			if (path == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetPath);
			bool addedImport;
			XpsImportOperation xpsImport = PrepareImport(frame, out addedImport);
			try {
				if (clear)
					doc.Clear();
				xpsImport.Import(doc, path);
			} finally {
				if (addedImport)
					xpsImport.Dispose();
			}
			// A frame below 1, as passed by the DoRead paths, sets the current page back to the
			// first page after the import.
			if (frame < 1)
				doc.PageNumber = 1;
			FinalizeRead(doc);
		}

		///////////////////////////////////////////////////////////////////////
		private void DoReadXpsAny(Doc doc, string path, bool clear) {
			DoReadXpsAny(doc, path, clear, -1);
		}

		///////////////////////////////////////////////////////////////////////
		private void DoReadXpsAny(Doc doc, string path, bool clear, int frame) {
			if (path == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetPath);
			bool addedImport;
			XpsImportOperation xpsImport = PrepareImport(frame, out addedImport);
			// The operation's own password wins, and mPassword fills in only when that password is
			// empty. The saved value is restored in the finally, so a caller's operation is left
			// as it was.
			string savedOperationPassword = xpsImport.Password;
			try {
				if (clear)
					doc.Clear();
				if (string.IsNullOrEmpty(xpsImport.Password))
					xpsImport.Password = mPassword;
				xpsImport.ImportAny(doc, path, mTimeout);
			} finally {
				xpsImport.Password = savedOperationPassword;
				if (addedImport)
					xpsImport.Dispose();
			}
			// Uses the same page reset as DoReadXps.
			if (frame < 1)
				doc.PageNumber = 1;
			FinalizeRead(doc);
		}

		///////////////////////////////////////////////////////////////////////
		private void ReadOfficeDocument(Doc doc, string path) {
			if (path == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetPath);
			// The read options go along with the path, so the OpenOffice reader sees
			// OpenOfficeParameters and the other settings.
			doc.ReadOfficeDoc(path, false, this);
		}

		///////////////////////////////////////////////////////////////////////
		private void ReadMSOfficeDocument(Doc doc, string path) {
			// The Office importer works through IDoc and IReadOptions, so the Doc and these
			// options are wrapped in the adapters defined below.
			Importer.Import(new MsOfficeDocSupport(doc), path, new ReadOptionsProperties(this));
		}

		///////////////////////////////////////////////////////////////////////
		private void ReadWordGlueDocument(Doc doc, string path) {
			if (path == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetPath);
			// Clears the Doc, then wraps its inner mDoc in a ReincarnatedDoc for the WordGlue
			// reader; the wrapper is disposed when the read finishes.
			doc.Clear();
			using (ReincarnatedDoc reincarnatedDoc = new ReincarnatedDoc()) {
				reincarnatedDoc.Reincarnate(doc.mDoc, null);
				WordGlueUtils.Read(reincarnatedDoc, path);
			}
		}

		///////////////////////////////////////////////////////////////////////
		private void ReadSvgDocument(Doc doc, string path) {
			if (path == null)
				throw new ArgumentNullException(am.InvalidValue, am.GetPath);
			// DefaultRect and DefaultFont cover SVG content that gives no size or font.
			doc.ReadSVGDoc(path, false, mDefaultRect, mDefaultFont);
		}

		///////////////////////////////////////////////////////////////////////
		private bool FinalizeReadImage(Doc doc, string path, byte[] data, Stream stream, ref Holder holder) {
			// Works as a probe when doc is null, as called by DetectReadModule, and fills pages
			// otherwise. An image is loaded only when the holder is empty, so an image loaded
			// while probing is reused.
			if (holder.Image == null) {
				bool success = false;
				long streamPos = -1;
				try {
					holder.Image = new XImage();
					if (path != null)
						holder.Image.SetFile(path);
					else if (data != null)
						holder.Image.SetData(data);
					else if (stream != null) {
						// Remembering a seekable stream's position lets a failed probe rewind, so
						// the next detection step sees the same bytes.
						if (stream.CanSeek)
							streamPos = stream.Position;
						holder.Image.SetStream(stream, null, true);
					}
					if (holder.Image.FrameCount > 0) // only commit to the XImage if it discovered some data we can use - indicates data was successfully read
						success = true;
				} catch {
					if (doc != null) // we only continue to fail if we're being asked to populate, otherwise treat the exception as failure to read the source file format
						throw;
				} finally {
					// An image that produced no usable frames is disposed and removed, so the
					// holder holds either a usable image or nothing.
					if (!success && holder.Image != null) {
						holder.Image.Dispose();
						holder.Image = null;
					}
				}
				// Only a probe rewinds; a read that fails with a doc has already thrown.
				if (!success && doc == null && streamPos >= 0)
					stream.Position = streamPos;
			}

			if (doc != null && holder.Image != null) {
				doc.Clear();
				DirectRect rect = doc.MediaBox.DirectRect;
				const float nativeRes = 72f;
				// Page size in points is pixels times 72 over the resolution. A 1200 by 600 pixel
				// image at a normalized 300 dpi gives 288 by 144 points.
				rect.Width = holder.Image.Width * nativeRes / ImageUtils.NormalizeReadResolution(holder.Image.HRes);
				rect.Height = holder.Image.Height * nativeRes / ImageUtils.NormalizeReadResolution(holder.Image.VRes);
				doc.Rect.String = doc.MediaBox.String;
				// Adds one page per frame, with frames numbered from 1. A three-frame image gives
				// pages 1 to 3, each showing its own frame, and the current page then returns to
				// 1.
				for (int frame = 1, frames = holder.Image.FrameCount; frame <= frames; ++frame) {
					holder.Image.Frame = frame;
					doc.Page = doc.AddPage();
					doc.AddImageObject(holder.Image, mPreserveTransparency);
				}
				doc.PageNumber = 1;
			}

			// A true result tells DetectReadModule that the source loaded as an image.
			return (holder.Image != null);
		}

		///////////////////////////////////////////////////////////////////////
		private ReadModuleType DetectReadModule(string path, byte[] data, Stream stream, bool tryData, bool tryStream, ref Holder holder) {
			// Checks the first bytes for a PDF or EPS signature; this needs at least 5 bytes.
			if (data != null && data.Length > 4) {
				if (ABCpdf14.Internal.XUtils.StartsWithPdf(data))
					return ReadModuleType.Pdf;
				if (ABCpdf14.Internal.XUtils.StartsWithEps(data))
					return ReadModuleType.Eps;
			}

			MSOfficeAppType msOfficeType = MSOfficeAppType.None;
			bool msOfficeInstalled = false;
			bool isOpenOfficeExtension = false;
			bool isWordGlueExtension = false;

			// attempt to obtain an extension, if we haven't got one already we'll have to sniff the content
			string readExtension = (path != null) ? ABCpdf14.Internal.Utilities.FindFileExtension(path).ToLowerInvariant() : ((string.IsNullOrEmpty(mFileExtension)) ? mFileExtension : ((mFileExtension[0] == '.') ? mFileExtension.Substring(1) : mFileExtension).ToLowerInvariant());
			if (!string.IsNullOrEmpty(readExtension)) {
				// supplied extension already identifies certain formats unambiguously
				switch (readExtension) {
					// formats we support natively
					case "pdf":
					case "ai":
					case "pai":
						return ReadModuleType.Pdf;
					case "svg":
					case "svgz":
						return ReadModuleType.Svg;
					case "xps":
						return ReadModuleType.Xps;
					case "swf":
						return ReadModuleType.SwfVector;
					case "eps":
					case "epsf":
					case "epsi":
						return ReadModuleType.Eps;
				}

				// An Office extension selects MSOffice only when the matching application is
				// installed and has its fixed-format add-in. The installed state is remembered for
				// the XpsAny fallback below.
				msOfficeType = MSOfficeUtils.ExtensionToApp(readExtension);
				if (msOfficeType != MSOfficeAppType.None) {
					msOfficeInstalled = MSOfficeUtils.MSOfficeInstalled(msOfficeType);
					if (msOfficeInstalled && MSOfficeUtils.HasFixedFormatAddIn(msOfficeType))
						return ReadModuleType.MSOffice;
				}

				// next, try OpenOffice
				if (OpenOfficeUtils.IsOpenOfficeExtension(readExtension)) {
					isOpenOfficeExtension = true;
					if (OpenOfficeUtils.OpenOfficeInstalled)
						return ReadModuleType.OpenOffice;
				}

				// next, try wordglue
				if (WordGlueUtils.IsWordGlueExtension(readExtension)) {
					isWordGlueExtension = true;
					if (WordGlueUtils.WordGlueInstalled)
						return ReadModuleType.WordGlue;
				}

				// as a last resort, try xps
				if (msOfficeType != MSOfficeAppType.None) {
					// An installed Office application without the add-in still allows the XpsAny
					// route.
					if (msOfficeInstalled) {
						return ReadModuleType.XpsAny;
					}
				}
			}

			// For each DoRead caller in this class this condition holds: the path caller has
			// tryData false, the data caller has tryStream false, and the stream caller gives a
			// stream. The flags then pick the one source to try: the path, the bytes or the
			// stream.
			if (!tryData || !tryStream || stream != null) {
				if (FinalizeReadImage(null, (tryData ? null : path), (tryStream ? null : data), stream, ref holder))
					return ReadModuleType.BasicImage;
			}

			// When no image loaded, a converter extension without its installed converter ends
			// detection with a specific error. The case with all three kinds is checked first.
			if ((msOfficeType != MSOfficeAppType.None) && isOpenOfficeExtension && isWordGlueExtension)
				throw ABCpdf14.PDFException.Create(am.MultipleConvertersAvailables);
			if (msOfficeType != MSOfficeAppType.None)
				throw ABCpdf14.PDFException.Create(am.ReadAsOfficeFormatNotImplemented);
			if (isOpenOfficeExtension)
				throw ABCpdf14.PDFException.Create(am.ReadAsOpenOfficeFormatNotImplemented);
			if (isWordGlueExtension)
				throw ABCpdf14.PDFException.Create(am.ReadAsWordGlueFormatNotImplemented);

			// load more data from the source if we can
			if (tryStream) {
				// Sniffing widens to the first 100000 bytes, so the content checks below can find
				// PDF or EPS markers that are not at the start. Only the path and stream callers
				// set tryStream.
				const int SniffingSize = 100000;
				if (data == null || data.Length < SniffingSize) {
					try {
						if (path != null) {
							data = FileUtils.ReadPartialDataFromFile(path, SniffingSize);
						} else if (stream != null && stream.CanSeek) {
							long streamPos = stream.Position;
							long rem = stream.Length - streamPos;
							int required = (rem >= SniffingSize) ? SniffingSize : ((rem <= 0) ? 0 : (int)rem);
							int have = (data == null) ? 0 : data.Length;
							// Keeps the header bytes already held. With 16 held and 50 remaining,
							// the stream skips 16 bytes, reads 34 into the rest of a 50-byte
							// buffer and returns to the saved position.
							if (have < required) {
								try {
									if (have > 0)
										stream.Seek(have, SeekOrigin.Current);
									byte[] extended = new byte[required];
									if (have > 0)
										Array.Copy(data, 0, extended, 0, have);
									stream.Read(extended, have, required - have);
									data = extended;
								} finally {
									stream.Position = streamPos;
								}
							}
						}
					} catch { // just swallow the exception
					}
				}
			}

			// ContainsPdf and ContainsEps search the wider data rather than only its start.
			if (data != null && data.Length > 4) {
				if (ABCpdf14.Internal.XUtils.ContainsPdf(data))
					return ReadModuleType.Pdf;
				if (ABCpdf14.Internal.XUtils.ContainsEps(data))
					return ReadModuleType.Eps;
			}

			throw ABCpdf14.PDFException.Create(am.ReadAsFormatUnknown);
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Test whether the two XReadOptions are the same.")]
		public bool Equals(XReadOptions other) {
			// Compares all twenty fields, including the Log output. Strings compare by value; the
			// rectangle, the dictionaries and Operation go through the static object.Equals, which
			// treats two nulls as equal.
			return ReferenceEquals(this, other) || (other != null
				&& mAddForms == other.mAddForms
				&& mBookmarks == other.mBookmarks
				&& mContentItem == other.mContentItem
				&& mDefaultFont == other.mDefaultFont
				&& Equals(mDefaultRect, other.mDefaultRect)
				&& mFrame == other.mFrame
				&& mEnableMSOfficeMacros == other.mEnableMSOfficeMacros
				&& Equals(mParameters, other.mParameters)
				&& mErrorHandling == other.mErrorHandling
				&& mExtraChecks == other.mExtraChecks
				&& mFileExtension == other.mFileExtension
				&& mLog == other.mLog
				&& mMakeFieldNamesUnique == other.mMakeFieldNamesUnique
				&& Equals(mOpenOfficeParameters, other.mOpenOfficeParameters)
				&& Equals(mOperation, other.mOperation)
				&& mPassword == other.mPassword
				&& mPreserveTransparency == other.mPreserveTransparency
				&& mReadModule == other.mReadModule
				&& mSkipRevisions == other.mSkipRevisions
				&& mTimeout == other.mTimeout
				);
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Test whether the two read options are the same.")]
		public override bool Equals(object obj) {
			// A non-XReadOptions argument becomes null and so compares unequal.
			return Equals(obj as XReadOptions);
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("A hash code for the XReadOption.")]
		public override int GetHashCode() {
			// Mixes the same fields as Equals, with null adding 0, so options that are equal hash
			// alike as long as each field's hash agrees with its Equals.
			int hash = 17;
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mAddForms.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mBookmarks.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mContentItem.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, ((mDefaultFont != null) ? mDefaultFont.GetHashCode() : 0));
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, (mDefaultRect != null) ? mDefaultRect.GetHashCode() : 0);
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mFrame.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mEnableMSOfficeMacros.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, (mParameters != null) ? mParameters.GetHashCode() : 0);
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mErrorHandling.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mExtraChecks.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, ((mFileExtension != null) ? mFileExtension.GetHashCode() : 0));
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, ((mLog != null) ? mLog.GetHashCode() : 0));
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mMakeFieldNamesUnique.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, (mOpenOfficeParameters != null) ? mOpenOfficeParameters.GetHashCode() : 0);
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, (mOperation != null) ? mOperation.GetHashCode() : 0);
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, (mPassword != null) ? mPassword.GetHashCode() : 0);
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mPreserveTransparency.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mReadModule.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mSkipRevisions.GetHashCode());
			ABCpdf14.Internal.Utilities.CombineHash(ref hash, mTimeout.GetHashCode());
			return hash;
		}

		///////////////////////////////////////////////////////////////////////
		[Category("Settings"), Description("Creates a deep copy of the current XReadOptions.")]
		public XReadOptions Clone() {
			// Starts from the constructor defaults and overwrites each field except mOperation.
			// That field stays null, so PrepareImport in the clone creates its own operations.
			XReadOptions clone = new XReadOptions();
			clone.mAddForms = mAddForms;
			clone.mBookmarks = mBookmarks;
			clone.mContentItem = mContentItem;
			clone.mDefaultFont = mDefaultFont;
			// DefaultRect and both dictionaries get new containers, while the dictionary keys and
			// values themselves are shared.
			clone.mDefaultRect = (mDefaultRect == null) ? null : mDefaultRect.Clone();
			clone.mFrame = mFrame;
			clone.mEnableMSOfficeMacros = mEnableMSOfficeMacros;
			clone.mParameters = null;
			if (mParameters != null) {
				clone.mParameters = new ListDictionary();
				foreach (DictionaryEntry entry in mParameters)
					clone.mParameters.Add(entry.Key, entry.Value);
			}
			clone.mErrorHandling = mErrorHandling;
			clone.mExtraChecks = mExtraChecks;
			clone.mFileExtension = mFileExtension;
			clone.mLog = mLog;
			clone.mMakeFieldNamesUnique = mMakeFieldNamesUnique;
			clone.mOpenOfficeParameters = null;
			if (mOpenOfficeParameters != null) {
				clone.mOpenOfficeParameters = new ListDictionary();
				foreach (DictionaryEntry entry in mOpenOfficeParameters)
					clone.mOpenOfficeParameters.Add(entry.Key, entry.Value);
			}
			clone.mPassword = mPassword;
			clone.mPreserveTransparency = mPreserveTransparency;
			clone.mReadModule = mReadModule;
			clone.mSkipRevisions = mSkipRevisions;
			clone.mTimeout = mTimeout;
			return clone;
		}

		///////////////////////////////////////////////////////////////////////
		private struct Params4<T1, T2, T3, T4> {
			/// <summary>
			/// Used by PrepareImport: P1 is force, P2 these options, P3 the ID slot and P4 the
			/// frame.
			/// </summary>
			public T1 P1;
			public T2 P2;
			public T3 P3;
			public T4 P4;
		}

		///////////////////////////////////////////////////////////////////////
		private struct Params1<T1> {
			/// <summary>
			/// Carries the XPS frame to XpsOnProcessing.
			/// </summary>
			public T1 P1;
		}

		///////////////////////////////////////////////////////////////////////
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		private struct Holder : IDisposable {
			/// <summary>
			/// Holder is a struct, so changes survive only when it is passed by ref, as
			/// DetectReadModule and FinalizeReadImage do.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XImage mXImage;

			///////////////////////////////////////////////////////////////////
			public XImage Image {
				get { return mXImage; }
				set { mXImage = value; }
			}

			///////////////////////////////////////////////////////////////////
			public void Dispose() {
				// A second Dispose does nothing because Image is cleared after the first.
				if (Image != null) {
					Image.Dispose();
					Image = null;
				}
			}
		}

		///////////////////////////////////////////////////////////////////////
		private sealed class MsOfficeDocSupport : IDoc {
			/// <summary>
			/// Gives the Office importer an IDoc view; each member forwards to the wrapped Doc.
			/// </summary>
			private Doc mSourceDoc;

			///////////////////////////////////////////////////////////////////
			public MsOfficeDocSupport(Doc sourceDoc) {
				mSourceDoc = sourceDoc;
			}

			///////////////////////////////////////////////////////////////////
			public int Page {
				get { return mSourceDoc.Page; }
				set { mSourceDoc.Page = value; }
			}

			///////////////////////////////////////////////////////////////////
			public int Root {
				get { return mSourceDoc.Root; }
			}

			///////////////////////////////////////////////////////////////////
			public int PageNumber {
				get { return mSourceDoc.PageNumber; }
				set { mSourceDoc.PageNumber = value; }
			}

			///////////////////////////////////////////////////////////////////
			public int PageCount {
				get { return mSourceDoc.PageCount; }
			}

			///////////////////////////////////////////////////////////////////
			public NRect.D MediaBox {
				// Each call builds a new NRect.D from the Doc's current MediaBox rectangle.
				get { return new NRect.D(mSourceDoc.MediaBox.mRect); }
			}

			///////////////////////////////////////////////////////////////////
			public void Delete(int id) {
				mSourceDoc.Delete(id);
			}

			///////////////////////////////////////////////////////////////////
			public string ReadPDFDoc(string path, string password, bool useCommandUris, IReadOptions readOptions) {
				// The cast holds when readOptions is a ReadOptionsProperties, because its
				// BaseOptions returns the wrapped XReadOptions.
				return mSourceDoc.ReadPDFDoc(path, password, useCommandUris, (XReadOptions)readOptions.BaseOptions);
			}

			///////////////////////////////////////////////////////////////////
			public void ReadXPSDoc(string path, IReadOptions readOptions) {
				// The read options are ignored, and the Doc is not cleared before the XPS content
				// is added.
				mSourceDoc.ReadXPSDoc(path, false /* clear doc */);
			}

			///////////////////////////////////////////////////////////////////
			public string GetInfo(int id, string name) {
				return mSourceDoc.GetInfo(id, name);
			}

			///////////////////////////////////////////////////////////////////
			public int GetInfoInt(int id, string name) {
				return mSourceDoc.GetInfoInt(id, name);
			}

			///////////////////////////////////////////////////////////////////
			public double GetInfoDouble(int id, string name) {
				return mSourceDoc.GetInfoDouble(id, name);
			}

			///////////////////////////////////////////////////////////////////
			public void SetInfo(int id, string name, string value) {
				mSourceDoc.SetInfo(id, name, value);
			}

			///////////////////////////////////////////////////////////////////
			public void SetInfo(int id, string name, int value) {
				mSourceDoc.SetInfo(id, name, value);
			}

			///////////////////////////////////////////////////////////////////
			public void SetInfo(int id, string name, double value) {
				mSourceDoc.SetInfo(id, name, value);
			}

			///////////////////////////////////////////////////////////////////
			public void SetInfo(int id, string name, DateTime value) {
				mSourceDoc.SetInfo(id, name, value);
			}

			///////////////////////////////////////////////////////////////////
			public int AddFont(string fontName) {
				return mSourceDoc.AddFont(fontName);
			}

			///////////////////////////////////////////////////////////////////
			public int EmbedFont(string fontName, ABCpdf14.LanguageType language, bool forceWidths, bool subsetFont) {
				// The language enum is converted between namespaces by its numeric value.
				return mSourceDoc.EmbedFont(fontName, (LanguageType)language, forceWidths, subsetFont);
			}

			///////////////////////////////////////////////////////////////////
			public int AddObject(string text) {
				return mSourceDoc.AddObject(text);
			}

			///////////////////////////////////////////////////////////////////
			public int AddNewBookmark() {
				// Creates a bookmark, adds it to the Doc's bookmark list and returns its object
				// ID.
				Bookmark bookmark = Bookmark.Create();
				mSourceDoc.Bookmark.Add(bookmark);
				return bookmark.ID;
			}
		}

		///////////////////////////////////////////////////////////////////////
		private sealed class ReadOptionsProperties : IReadOptions {
			/// <summary>
			/// Each getter reads the wrapped options at the time of the call, so later changes are
			/// seen.
			/// </summary>
			private XReadOptions mXReadOptions;

			///////////////////////////////////////////////////////////////////
			public ReadOptionsProperties(XReadOptions readOptions) {
				mXReadOptions = readOptions;
			}

			///////////////////////////////////////////////////////////////////
			public IDisposable BaseOptions {
				// Returns the wrapped object, so MsOfficeDocSupport.ReadPDFDoc can cast it back.
				get { return mXReadOptions; }
			}

			///////////////////////////////////////////////////////////////////
			public ABCpdf14.BookmarkType Bookmarks {
				// The enums are converted between namespaces by numeric value, as are those in
				// ContentItem.
				get { return (ABCpdf14.BookmarkType)mXReadOptions.Bookmarks; }
			}

			///////////////////////////////////////////////////////////////////
			public ABCpdf14.ContentItemType ContentItem {
				get { return (ABCpdf14.ContentItemType)mXReadOptions.ContentItem; }
			}

			///////////////////////////////////////////////////////////////////
			public string Password {
				get { return mXReadOptions.Password; }
			}

			///////////////////////////////////////////////////////////////////
			public int Timeout {
				get { return mXReadOptions.Timeout; }
			}

			///////////////////////////////////////////////////////////////////
			public bool EnableMSOfficeMacros {
				get { return mXReadOptions.EnableMSOfficeMacros; }
			}

			///////////////////////////////////////////////////////////////////
			public bool MakeFieldNamesUnique {
				get { return mXReadOptions.MakeFieldNamesUnique; }
			}

			///////////////////////////////////////////////////////////////////
			public long Frame {
				get { return mXReadOptions.Frame; }
			}

			///////////////////////////////////////////////////////////////////
			public bool AddForms {
				get { return mXReadOptions.AddForms; }
			}

			///////////////////////////////////////////////////////////////////
			public Dictionary<string, string> Parameters {
				// Returns null whatever the settings; UseCommandUris likewise returns true.
				get { return null; }
			}

			///////////////////////////////////////////////////////////////////
			public bool UseCommandUris {
				get { return true; }
			}
		}
	}
}
