/*
 * Reads a file, byte array or stream into a Doc, or into an XImage that is placed later, by
 * sending it to one of several format modules chosen by ReadModule. When ReadModule is Default,
 * DetectModule picks a module from the leading bytes, the file extension or FileExtension, which
 * converters are installed, and a trial image load, and throws when nothing fits. The Read entry
 * points clear the document, route to ReadFromFile, ReadFromData or ReadFromStream, and turn any
 * failure that is not a PDFException into one through Transcode. The NewImageFrom methods build an
 * XImage that records its source (a path, a stream or an already read Doc) together with these
 * options, and AddImageObject later uses that record to put the content into a document. A
 * caller-set Operation is borrowed for SWF and XPS imports; otherwise each call creates a
 * temporary operation and disposes it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf8 {
	/// <summary>
	/// Settings for read operations.
	/// </summary>
	/// <seealso cref="Doc.Read(string,XReadOptions)"/>
	/// <seealso cref="XImage.SetFile(string,XReadOptions)"/>
	/// <seealso cref="XImage.SetData(byte[])"/>
	/// <seealso cref="XImage.SetData(byte[],XReadOptions)"/>
	[Category("Settings")]
	[Description("Settings for read operations.")]
	public sealed partial class XReadOptions : IDisposable {
		/// <summary>
		/// XReadOptions constructor.
		/// </summary>
		[Category("Settings")]
		[Description("XReadOptions constructor.")]
		public XReadOptions() {
			mReadModule = ReadModuleType.Default;
			// Milliseconds. GetSwfOperation multiplies the value by 10000 to get ticks, so 60000
			// gives a 60-second limit. NewXpsAnyImage and NewOpenOfficeImage refuse any value of
			// zero or less.
			mTimeout = 60000;
			// Defaults to true and reaches the MSOffice importer only through XReadOptionsAdapter.
			mMakeFieldNamesUnique = true;
			mOpenOfficeParameters = WebAlvetor.ABCpdf14.Internal.OfficeConversionParameters.NewDefaultParameters();
			// ReadSvg passes this rect and DefaultFont to ReadSVGDoc, for sources that give no
			// size or font.
			mDefaultRect = new XRect(XUtils.cReadDefaultRect);
			mDefaultFont = XUtils.cReadDefaultFont;
			mErrorHandling = ErrorHandlingType.OutputUntilError;
		}
		/// <summary>
		/// Dispose of the XReadOptions.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XReadOptions.")]
		public void Dispose() {
			// Disposes whatever Operation is assigned, including one the caller supplied. It then
			// clears the field, so later SWF or XPS reads fall back to temporary operations.
			if (mOperation != null) {
				mOperation.Dispose();
				mOperation = null;
			}
		}
		/// <summary>
		/// The module to use.
		/// </summary>
		/// <seealso cref="ReadModuleType" />
		/// <seealso cref="XReadOptions.Operation" />
		[Category("Settings")]
		[Description("The module to use.")]
		public ReadModuleType ReadModule {
			// Default triggers DetectModule on each read. NewImageFromFile/Data/Stream,
			// IsUnmanaged and AddImageObject all switch on the current value. The value in effect
			// when AddImageObject runs must match the one used to create the image.
			get { return mReadModule; }
			set { mReadModule = value; }
		}
		/// <summary>
		/// Bookmark creation strategy.
		/// </summary>
		/// <seealso cref="BookmarkType" />
		[Category("Settings")]
		[Description("Bookmark creation strategy.")]
		public BookmarkType Bookmarks {
			// Read here only by XReadOptionsAdapter, which casts it by value to the importer's own
			// BookmarkType.
			get { return mBookmarks; }
			set { mBookmarks = value; }
		}
		/// <summary>
		/// Content items to process.
		/// </summary>
		/// <seealso cref="ContentItemType" />
		[Category("Settings")]
		[Description("Content items to process.")]
		public ContentItemType ContentItem {
			get { return mContentItem; }
			set { mContentItem = value; }
		}
		/// <summary>
		/// The error-handling option.
		/// </summary>
		/// <seealso cref="ErrorHandlingType" />
		[Category("Settings")]
		[Description("The error-handling option.")]
		public ErrorHandlingType ErrorHandling {
			get { return mErrorHandling; }
			set { mErrorHandling = value; }
		}
		/// <summary>
		/// The password needed to read the source.
		/// </summary>
		[Category("Settings")]
		[Description("The password needed to read the source.")]
		public string Password {
			// Passed to PDF reads, to the PDF reader inside NewPdfImage, to the XpsAny conversion
			// when the operation has no password of its own, and to the MSOffice importer.
			get { return mPassword; }
			set { mPassword = value; }
		}
		/// <summary>
		/// The file extension when the source is specified not with a path or a file name.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The value of this property may include a leading dot. If it is specified without one
		/// the assumption is made that a dot should be in front. For example, ".dwf" is a valid
		/// extension as is "dwf".
		/// </para>
		/// </remarks>
		[Category("Settings")]
		[Description("The file extension when the source is specified not with a path or a file name.")]
		public string FileExtension {
			// Used only when the source has no path. DetectModule strips one leading dot and
			// lowercases the rest, so ".Docx" and "docx" both compare as "docx". Byte and stream
			// reads use the value unchanged as the temp file extension for MSOffice, XpsAny,
			// OpenOffice and Svg. XpsAny throws when the value is null, and Svg falls back to a
			// fixed extension.
			get { return mFileExtension; }
			set { mFileExtension = value; }
		}
		/// <summary>
		/// The import warning and information log.
		/// </summary>
		[Category("Settings")]
		[Description("The import warning and information log.")]
		public string Log {
			// Each ReadFrom method sets this to null at its start. AddImageObject fills it from
			// the warning log of the added object and maps an empty string to null.
			get { return mLog; }
			internal set { mLog = value; }
		}
		/// <summary>
		/// Indicates whether the transparency of raster images should be preserved.
		/// </summary>
		[Category("Settings")]
		[Description("Indicates whether the transparency of raster images should be preserved.")]
		public bool PreserveTransparency {
			get { return mPreserveTransparency; }
			set { mPreserveTransparency = value; }
		}
		/// <summary>
		/// The timeout for external components.
		/// </summary>
		[Category("Settings")]
		[Description("The timeout for external components.")]
		public int Timeout {
			get { return mTimeout; }
			set { mTimeout = value; }
		}
		/// <summary>
		/// Whether to enable macros when opening MS Office documents. This property is supported only for
		/// Word, Excel and Powerpoint.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros {
			get { return mEnableMSOfficeMacros; }
			set { mEnableMSOfficeMacros = value; }
		}
		/// <summary>
		/// Whether the values of form elements with the same name are distinct.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the values of form elements with the same name are distinct.")]
		public bool MakeFieldNamesUnique {
			get { return mMakeFieldNamesUnique; }
			set { mMakeFieldNamesUnique = value; }
		}
		/// <summary>
		/// The Operation to use.
		/// </summary>
		/// <seealso cref="ReadModuleType" />
		/// <seealso cref="XReadOptions.ReadModule" />
		[Category("Settings")]
		[Description("The Operation to use.")]
		public Operations.Operation Operation {
			// Must be an SwfImportOperation for SwfVector reads, or an XpsImportOperation for Xps
			// and XpsAny reads; any other type makes those reads throw. Reads borrow it and never
			// dispose it.
			get { return mOperation; }
			set { mOperation = value; }
		}
		/// <summary>
		/// The frame to be read from a multiple frame image such as a movie.
		/// </summary>
		[Category("Settings")]
		[Description("The frame to be read from a multiple frame image such as a movie.")]
		public long Frame {
			// GetSwfOperation raises values below 1 to 1, so 0 and negative values both select the
			// first frame.
			get { return mFrame; }
			set { mFrame = value; }
		}
		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[Category("Settings")]
		[Description("Whether form fields should be live.")]
		public bool AddForms {
			get { return mAddForms; }
			set { mAddForms = value; }
		}
		/// <summary>
		/// OpenOffice.org PDF conversion control parameters.
		/// </summary>
		[Category("Settings")]
		[Description("OpenOffice.org PDF conversion control parameters.")]
		public ListDictionary OpenOfficeParameters {
			get { return mOpenOfficeParameters; }
			set { mOpenOfficeParameters = value; }
		}
		/// <summary>
		/// The default document size for documents that do not specify a size.
		/// </summary>
		[Category("Settings")]
		[Description("The default document size for documents that do not specify a size.")]
		public XRect DefaultRect {
			get { return mDefaultRect; }
			set { mDefaultRect = value; }
		}
		/// <summary>
		/// The font to use for text that does not specify a font.
		/// </summary>
		[Category("Settings")]
		[Description("The font to use for text that does not specify a font.")]
		public string DefaultFont {
			get { return mDefaultFont; }
			set { mDefaultFont = value; }
		}
		/// <summary>
		/// Perform extra checks when reading, for importing non-compliant PDF documents.
		/// </summary>
		[Category("Settings")]
		[Description("Perform extra checks when reading, for importing non-compliant PDF documents.")]
		public bool ExtraChecks {
			get { return mExtraChecks; }
			set { mExtraChecks = value; }
		}
		/// <summary>
		/// The document is cleared before anything else, so a failed read still leaves it empty. A
		/// PDFException passes through unchanged; any other exception is converted by Transcode.
		/// </summary>
		internal void Read(Doc doc,string path) {
			try {
				doc.Clear();
				ReadFromFile(doc,path,mReadModule);
			} catch (WebAlvetor.ABCpdf14.PDFException) {
				throw;
			} catch (Exception e) {
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(e,false);
			}
		}
		internal void Read(Doc doc,byte[] data) {
			try {
				doc.Clear();
				ReadFromData(doc,data,mReadModule);
			} catch (WebAlvetor.ABCpdf14.PDFException) {
				throw;
			} catch (Exception e) {
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(e,false);
			}
		}
		internal void Read(Doc doc,Stream stream) {
			try {
				doc.Clear();
				ReadFromStream(doc,stream,mReadModule);
			} catch (WebAlvetor.ABCpdf14.PDFException) {
				throw;
			} catch (Exception e) {
				throw WebAlvetor.ABCpdf14.PDFException.Transcode(e,false);
			}
		}
		/// <summary>
		/// Reads from a path. The module is chosen by detection when it is Default, and the
		/// ownedImage holding any image loaded during detection is disposed on every exit.
		/// </summary>
		private void ReadFromFile(Doc document,string path,ReadModuleType module) {
			mLog = null;
			if (path == null) {
				throw new ArgumentNullException(XException.ArgName(false),XException.cFileNull);
			}
			// With Default, 16 bytes are read for the signature checks in DetectModule; otherwise
			// 1 byte is read. In both cases the header is used only by detection.
			byte[] header = WebAlvetor.ABCpdf14.Internal.FileUtils.ReadPartialDataFromFile(path,module==ReadModuleType.Default ? 16 : 1);
			OwnedImage ownedImage = default(OwnedImage);
			try {
				if (module==ReadModuleType.Default) {
					// skipPath is false and skipData is true, so the trial image load in
					// DetectModule uses the file itself rather than the 16-byte header. A
					// successful load stays in ownedImage and is reused by ReadBasicImage below.
					module = DetectModule(path,header,null,false,true,ref ownedImage);
				}
				switch (module) {
					case ReadModuleType.SwfVector :
					{
						bool auto;
						// The operation's own Doc is swapped for the target document and put back
						// in the finally block, so a caller-owned operation keeps its Doc. Only an
						// operation that GetSwfOperation created (auto) is disposed here.
						Operations.SwfImportOperation swfOperation = GetSwfOperation(null,true,out auto);
						Doc origDoc = swfOperation.Doc;
						try {
							document.Clear();
							swfOperation.Doc = document;
							swfOperation.Import(path);
						} finally {
							swfOperation.Doc = origDoc;
							if (auto)
								swfOperation.Dispose();
						}
						// Points Rect at the media box of the current page after the import.
						ResetRect(document);
					} break;
					case ReadModuleType.MSOffice :
						ReadMSOffice(document,path);break;
					case ReadModuleType.Xps :
						ReadXps(document,path,true);break;
					case ReadModuleType.XpsAny :
						ReadXpsAny(document,path,true);break;
					case ReadModuleType.OpenOffice :
						ReadOpenOffice(document,path);break;
					case ReadModuleType.Svg :
						ReadSvg(document,path);break;
					case ReadModuleType.Pdf :
					{
						// ReadPDFDoc reports failure by returning an error string, which is
						// rethrown as a PDFException. A null result means success.
						string error = document.ReadPDFDoc(path,mPassword,false,this);
						if (error!=null)
							throw WebAlvetor.ABCpdf14.PDFException.Create(error);
					} break;
					case ReadModuleType.Eps :
						document.ReadEPSDoc(path,null,null,this);break;
					case ReadModuleType.BasicImage :
						ReadBasicImage(document,path,null,null,ref ownedImage);
						break;
					default :
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionUnknownReadModule);
				}
			} finally {
				// Releases the image loaded by detection or by ReadBasicImage once its frames are
				// on pages. A default OwnedImage holds null, so this does nothing when no image
				// was loaded.
				ownedImage.Dispose();
			}
		}
		private void ReadFromData(Doc document,byte[] data,ReadModuleType module) {
			mLog = null;
			if (data == null) {
				throw new ArgumentNullException(XException.ArgName(true),XException.cNullData);
			}
			OwnedImage ownedImage = default(OwnedImage);
			try {
				if (module==ReadModuleType.Default) {
					// skipPath is true and skipData is false, so the trial image load in
					// DetectModule is given the whole byte array.
					module = DetectModule(null,data,null,true,false,ref ownedImage);
				}
				switch (module) {
					case ReadModuleType.SwfVector :
						// Goes through Read(Doc,Stream), which clears the document again, resets
						// Log, and passes mReadModule rather than the module detected here. With
						// Default, detection therefore runs again on the stream.
						using (MemoryStream msm = new MemoryStream(data,false)) { // data isn't modified
							Read(document,msm);
						}
						break;
					case ReadModuleType.MSOffice : {
						// The temp file takes FileExtension as its extension, so the extension is
						// checked before the bytes are written.
						WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(mFileExtension,"Office");
						using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(mFileExtension,data)) {
							ReadMSOffice(document,tff.Path);
						}
					} break;
					case ReadModuleType.Xps : {
						// XPS always gets the fixed XPS extension, whatever FileExtension holds.
						using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(XUtils.cReadXpsExtension,data)) {
							ReadXps(document,tff.Path,true);
						}
					} break;
					case ReadModuleType.XpsAny : {
						if (mFileExtension==null) {
							throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionXpsExtension);
						}
						using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(mFileExtension,data)) {
							ReadXpsAny(document,tff.Path,true);
						}
					} break;
					case ReadModuleType.OpenOffice : {
						WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(mFileExtension,"OpenOffice");
						using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(mFileExtension,data)) {
							ReadOpenOffice(document,tff.Path);
						}
					} break;
					case ReadModuleType.Svg : {
						using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(mFileExtension ?? XUtils.cReadSvgExtension,data)) {
							ReadSvg(document,tff.Path);
						}
					} break;
					case ReadModuleType.Pdf :
					{
						// PDF is the only format read straight from the array, with no temp file.
						string error = document.ReadPDFDoc(data,mPassword,this);
						if (error!=null)
							throw WebAlvetor.ABCpdf14.PDFException.Create(error);
					} break;
					case ReadModuleType.Eps :
						document.ReadEPSDoc(null,data,null,this);break;
					case ReadModuleType.BasicImage :
						ReadBasicImage(document,null,data,null,ref ownedImage);
						break;
					default :
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionUnknownReadModule);
				}
			} finally {
				ownedImage.Dispose();
			}
		}
		/// <summary>
		/// Reads from a stream. A stream that cannot seek is copied into localStream first when
		/// detection needs it. localStream is disposed in the finally block together with any image
		/// loaded during detection.
		/// </summary>
		private void ReadFromStream(Doc document,Stream stream,ReadModuleType module) {
			mLog = null;
			if (stream == null) {
				throw new ArgumentNullException(XException.ArgName(true),XException.cStreamNull);
			}
			WebAlvetor.ABCpdf14.Internal.MemStream localStream = null;
			OwnedImage ownedImage = default(OwnedImage);
			try {
				byte[] header = null;
				if (module==ReadModuleType.Default) {
					// The header must be read and the position rewound before dispatch, which
					// needs seeking. The MemStream copy then stands in for the caller's stream for
					// the rest of the method.
					if (!stream.CanSeek) {
						localStream = new WebAlvetor.ABCpdf14.Internal.MemStream();
						WebAlvetor.ABCpdf14.Internal.FileUtils.StreamToStream(stream,localStream);
						localStream.Position = 0;
						stream = localStream;
					}
					long streamStartPos = stream.Position;
					long streamLength = stream.Length-streamStartPos;
					// The header holds the smaller of 16 and the remaining length, or 0 when
					// nothing remains. A 100-byte stream at position 0 gives 16 bytes; a 20-byte
					// stream at position 10 gives 10 bytes.
					header = new byte[streamLength<16 ? (streamLength<=0 ? 0 : (int)streamLength) : 16];
					stream.Read(header,0,header.Length);
					// Rewinds to the starting position so the chosen module reads from the same
					// place the header came from.
					stream.Position = streamStartPos;
					// Both skip flags are true, so the trial image load works only on the stream.
					// ReadBasicImage puts the stream back where it was when that load fails.
					module = DetectModule(null,header,stream,true,true,ref ownedImage);
				}
				switch (module) {
					case ReadModuleType.SwfVector :
					{
						bool auto;
						Operations.SwfImportOperation swfOperation = GetSwfOperation(null,true,out auto);
						Doc origDoc = swfOperation.Doc;
						try {
							document.Clear();
							swfOperation.Doc = document;
							// When FileExtension is set, one of two constants is chosen by whether
							// the extension already starts with a dot. That constant plus the
							// extension is made into a full path, and the path is passed as an
							// absolute URI with the stream. With no extension, null is passed.
							swfOperation.Import(stream,String.IsNullOrEmpty(mFileExtension) ? null : new Uri(WebAlvetor.ABCpdf14.Internal.XPath.GetFullPath((mFileExtension[0]=='.' ? XUtils.cReadSwfExtension0 : XUtils.cReadSwfExtension1)+mFileExtension)).AbsoluteUri);
						} finally {
							swfOperation.Doc = origDoc;
							if (auto)
								swfOperation.Dispose();
						}
						ResetRect(document);
					} break;
					case ReadModuleType.MSOffice : {
						WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(mFileExtension,"Office");
						using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(mFileExtension,stream)) {
							ReadMSOffice(document,tff.Path);
						}
					} break;
					case ReadModuleType.Xps : {
						using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(XUtils.cReadXpsExtension,stream)) {
							ReadXps(document,tff.Path,true);
						}
					} break;
					case ReadModuleType.XpsAny : {
						if (mFileExtension==null) {
							throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionXpsExtension);
						}
						using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(mFileExtension,stream)) {
							ReadXpsAny(document,tff.Path,true);
						}
					} break;
					case ReadModuleType.OpenOffice : {
						WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(mFileExtension,"OpenOffice");
						using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(mFileExtension,stream)) {
							ReadOpenOffice(document,tff.Path);
						}
					} break;
					case ReadModuleType.Svg : {
						using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(mFileExtension ?? XUtils.cReadSvgExtension,stream)) {
							ReadSvg(document,tff.Path);
						}
					} break;
					case ReadModuleType.Pdf :
					{
						// pdfMaxLen is assigned inside the condition, so it stays -1 only when the
						// stream cannot seek. A seekable stream longer than the document's limit
						// from its current position is rejected before anything is copied.
						long pdfMaxLen = -1;
						if (stream.CanSeek) {
							if (stream.Length-stream.Position > (pdfMaxLen = document.mDoc.PdfMaxLen))
								throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionReadNonSeekableFileTooLarge);
						}
						// Keeps document reachable until its inner mDoc has been read, so it
						// cannot be finalized while that object is in use.
						GC.KeepAlive(document);
						// A MemStream, including the copy made for detection, is read directly.
						// Any other stream is first copied into a new MemStream.
						WebAlvetor.ABCpdf14.Internal.MemStream readStream = stream as WebAlvetor.ABCpdf14.Internal.MemStream;
						if (readStream==null) {
							if (localStream != null) {
								localStream.Dispose();
							}
							try {
								// A length of -1 marks a stream that cannot seek. Math.Max keeps
								// the initial capacity at 0 or more.
								long streamLength = stream.CanSeek ? stream.Length-stream.Position : -1L;
								localStream = new WebAlvetor.ABCpdf14.Internal.MemStream(Math.Max(0L,streamLength));
								if (pdfMaxLen<0) {
									pdfMaxLen = document.mDoc.PdfMaxLen;
								}
								GC.KeepAlive(document);
								// Copies the rest of the stream, passing the known length (or -1)
								// and the document's size limit to the copy routine.
								WebAlvetor.ABCpdf14.Internal.FileUtils.StreamToStream(stream,localStream,streamLength,pdfMaxLen);
								localStream.Position = 0;
							} catch (WebAlvetor.ABCpdf14.PDFException) {
								throw;
							} catch (Exception e) {
								throw WebAlvetor.ABCpdf14.PDFException.Transcode(e,false);
							}
							readStream = localStream;
						}
						// The second argument tells ReadPDFDoc whether the stream is this method's
						// own copy rather than the caller's.
						string error = document.ReadPDFDoc(readStream,readStream==localStream,mPassword,this);
						if (error!=null)
							throw WebAlvetor.ABCpdf14.PDFException.Create(error);
					} break;
					case ReadModuleType.Eps :
						document.ReadEPSDoc(null,null,stream,this);break;
					case ReadModuleType.BasicImage :
						ReadBasicImage(document,null,null,stream,ref ownedImage);
						break;
					default :
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionUnknownReadModule);
				}
			} finally {
				ownedImage.Dispose();
				if (localStream != null) {
					localStream.Dispose();
				}
			}
		}
		/// <summary>
		/// Builds an XImage that stands for the file without adding it to any document. A null path
		/// is allowed only with Default, where XImage.SetFile receives it.
		/// </summary>
		internal XImage NewImageFromFile(string path) {
			if (mReadModule!=ReadModuleType.Default && path == null) {
				throw new ArgumentNullException(XException.ArgName(false),XException.cFileNull);
			}
			XImage image;
			switch (mReadModule) {
				case ReadModuleType.SwfVector : {
					if (mOperation!=null && !(mOperation is Operations.SwfImportOperation)) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadSwfOperation);
					}
					// Only the SWF header is read from the file, to size the image, and the file
					// is then closed. AddImageObject imports it again from the recorded mReadPath.
					using (FileStream stream = new FileStream(path,FileMode.Open,FileAccess.Read,FileShare.Read)) {
						XImage swfImage=NewSwfImage(stream);
						swfImage.mReadPath = path;
						image=swfImage;
					}
				} break;
				case ReadModuleType.Xps : {
					if (mOperation!=null && !(mOperation is Operations.XpsImportOperation)) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadXpsOperation);
					}
					image = NewXpsImage(path);
				} break;
				case ReadModuleType.XpsAny : {
					if (mOperation!=null && !(mOperation is Operations.XpsImportOperation)) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadXpsOperation);
					}
					image = NewXpsAnyImage(path);
				} break;
				case ReadModuleType.MSOffice :
					image = NewMSOfficeImage(path);
					break;
				case ReadModuleType.OpenOffice :
					image = NewOpenOfficeImage(path);
					break;
				case ReadModuleType.Svg :
					image = NewSvgImage(path);
					break;
				case ReadModuleType.Pdf :
					// false: the caller's file is only read and is never deleted or handed on.
					image = NewPdfImage(path,false);
					break;
				case ReadModuleType.Default :
				case ReadModuleType.Eps :
				case ReadModuleType.BasicImage :
					// Formats that XImage loads itself get a plain XImage bound to these options.
					// AddImageObject later sends them to doc.AddImageObj.
					XImage basicImage = new XImage();
					basicImage.SetFile(path,this);
					basicImage.mReadOptions = this;
					image=basicImage;
					break;
				default :
					throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionUnknownReadModule);
			}
			return image;
		}
		/// <summary>
		/// Same module dispatch as NewImageFromFile, except that sources read later get a temp file
		/// or stream that passes to the returned image.
		/// </summary>
		internal XImage NewImageFromData(byte[] data) {
			if (mReadModule!=ReadModuleType.Default && data == null) {
				throw new ArgumentNullException(XException.ArgName(true),XException.cNullData);
			}
			switch (mReadModule) {
				case ReadModuleType.SwfVector : {
					if (mOperation!=null && !(mOperation is Operations.SwfImportOperation)) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadSwfOperation);
					}
					// On success the stream stays with the image as mReadStream for
					// AddImageObject; it is disposed here only when header parsing fails.
					MemoryStream dataStream = new MemoryStream(data,false); // data is never modified
					XImage swfImage;
					try {
						swfImage = NewSwfImage(dataStream);
					} catch {
						dataStream.Dispose();
						throw;
					}
					swfImage.mReadStream = dataStream;
					return swfImage;
				}
				case ReadModuleType.Xps : {
					if (mOperation!=null && !(mOperation is Operations.XpsImportOperation)) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadXpsOperation);
					}
					// The temp file outlives this using block because Detach hands its path to the
					// image, which AddImageObject reads later through ReadXps.
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(XUtils.cReadXpsExtension,data)) {
						XImage outw = NewXpsImage(tff.Path); // analyse temp file
						outw.mReadPath = tff.Detach(); // transfer ownership of file to returned XImage
						outw.mOwnPath = true;
						return outw;
					}
				}
				case ReadModuleType.XpsAny : {
					if (mOperation!=null && !(mOperation is Operations.XpsImportOperation)) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadXpsOperation);
					}
					if (mFileExtension==null) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionXpsExtension);
					}
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(mFileExtension,data)) {
						// NewXpsAnyImage makes and owns its own XPS temp file for non-XPS sources.
						// An XPS source is read in place, so its temp file passes to the image.
						XImage outw = NewXpsAnyImage(tff.Path);
						if (outw.mReadPath == tff.Path) {
							outw.mReadPath = tff.Detach(); // transfer ownership of file to returned XImage
							outw.mOwnPath = true;
						}
						// When NewXpsAnyImage converted the source to its own XPS file, the temp
						// file holding the bytes is deleted as the using block ends.
						return outw;
					}
				}
				case ReadModuleType.MSOffice :
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(mFileExtension,"Office");
					// The temp file can be deleted after the call, because NewMSOfficeImage has
					// already read it into a Doc held by the image.
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(mFileExtension,data)) {
						return NewMSOfficeImage(tff.Path);
					}
				case ReadModuleType.OpenOffice :
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(mFileExtension,"OpenOffice");
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(mFileExtension,data)) {
						return NewOpenOfficeImage(tff.Path);
					}
				case ReadModuleType.Svg :
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(mFileExtension ?? XUtils.cReadSvgExtension,data)) {
						return NewSvgImage(tff.Path);
					}
				case ReadModuleType.Pdf :
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromData(XUtils.cReadPdfExtension,data)) {
						// NewPdfImage deletes the detached file if reading fails, and otherwise
						// gives it to the new Doc through SetTempFile.
						return NewPdfImage(tff.Detach(),true); // transfer ownership of file to image read process
					}
				case ReadModuleType.Default :
				case ReadModuleType.Eps :
				case ReadModuleType.BasicImage :
					XImage basicImage = new XImage();
					basicImage.SetData(data,this);
					basicImage.mReadOptions = this;
					return basicImage;
				default :
					throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionUnknownReadModule);
			}
		}
		/// <summary>
		/// Same dispatch for a stream source. Only the SwfVector case keeps the caller's stream;
		/// every other module copies it into a temp file or loads it at once.
		/// </summary>
		internal XImage NewImageFromStream(Stream stream) {
			if (mReadModule!=ReadModuleType.Default && stream == null) {
				throw new ArgumentNullException(XException.ArgName(true),XException.cStreamNull);
			}
			switch (mReadModule) {
				case ReadModuleType.SwfVector :
					if (mOperation!=null && !(mOperation is Operations.SwfImportOperation)) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadSwfOperation);
					}
					// NewSwfImage seeks to 0, so the header is read from the start of the stream
					// whatever its position. The stream is stored and imported again by
					// AddImageObject, so it must stay open until then.
					XImage swfImage = NewSwfImage(stream);
					swfImage.mReadStream = stream;
					return swfImage;
				case ReadModuleType.Xps : {
					if (mOperation!=null && !(mOperation is Operations.XpsImportOperation)) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadXpsOperation);
					}
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(XUtils.cReadXpsExtension,stream)) {
						XImage outw = NewXpsImage(tff.Path); // analyse temp file
						outw.mReadPath = tff.Detach(); // transfer ownership of file to returned XImage
						outw.mOwnPath = true;
						return outw;
					}
				}
				case ReadModuleType.XpsAny : {
					if (mOperation!=null && !(mOperation is Operations.XpsImportOperation)) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadXpsOperation);
					}
					if (mFileExtension==null) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionXpsExtension);
					}
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(mFileExtension,stream)) {
						return NewXpsAnyImage(tff.Path);
					}
				}
				case ReadModuleType.MSOffice :
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(mFileExtension,"Office");
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(mFileExtension,stream)) {
						return NewMSOfficeImage(tff.Path);
					}
				case ReadModuleType.OpenOffice :
					WebAlvetor.ABCpdf14.Internal.FileUtils.EnsureGoodFileExtension(mFileExtension,"OpenOffice");
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(mFileExtension,stream)) {
						return NewOpenOfficeImage(tff.Path);
					}
				case ReadModuleType.Svg :
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(mFileExtension ?? XUtils.cReadSvgExtension,stream)) {
						return NewSvgImage(tff.Path);
					}
				case ReadModuleType.Pdf :
					using (WebAlvetor.ABCpdf14.Internal.TempFile tff = WebAlvetor.ABCpdf14.Internal.TempFile.FromStream(XUtils.cReadPdfExtension,stream)) {
						return NewPdfImage(tff.Detach(),true); // transfer ownership of file to image read process
					}
				case ReadModuleType.Default :
				case ReadModuleType.Eps :
				case ReadModuleType.BasicImage :
					XImage basicImage = new XImage();
					basicImage.SetStream(stream,this,false);
					basicImage.mReadOptions = this;
					return basicImage;
				default :
					throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionUnknownReadModule);
			}
		}
		/// <summary>
		/// True for the modules loaded by XImage itself and placed with doc.AddImageObj, as opposed
		/// to those that go through an import operation or an already read Doc.
		/// </summary>
		internal bool IsUnmanaged {
			get { return mReadModule==ReadModuleType.Eps || mReadModule==ReadModuleType.Default || mReadModule==ReadModuleType.BasicImage; }
		}
		/// <summary>
		/// Adds an image made by one of the NewImageFrom methods, choosing the path by the current
		/// mReadModule. Returns the new object id, or 0 where the module reports none. It also
		/// fills Log from that id's warning log.
		/// </summary>
		internal int AddImageObject(Doc doc,XImage image,bool transparent) {
			int id = 0;
			switch (mReadModule) {
				case ReadModuleType.Default :
				case ReadModuleType.Eps :
				case ReadModuleType.BasicImage :
					id = doc.AddImageObj(image,transparent);
					break;
				case ReadModuleType.SwfVector : {
					// One-slot array given to the SWF event handlers through GetSwfOperation.
					// ids[0] stays 0 unless a handler stores an id in it. manageByConsumer is
					// false here, unlike a full document read.
					int[] ids = new int[1];
					{
						bool auto;
						Operations.SwfImportOperation swfOperation = GetSwfOperation(ids,false,out auto);
						Doc origDoc = swfOperation.Doc;
						try {
							swfOperation.Doc = doc;
							// Images from NewImageFromFile carry a path; those from data or a
							// stream carry mReadStream instead.
							if (image.mReadPath!=null) {
								swfOperation.Import(image.mReadPath);
							} else {
								swfOperation.Import(image.mReadStream,String.IsNullOrEmpty(mFileExtension) ? null : new Uri(WebAlvetor.ABCpdf14.Internal.XPath.GetFullPath((mFileExtension[0]=='.' ? XUtils.cReadSwfExtension0 : XUtils.cReadSwfExtension1)+mFileExtension)).AbsoluteUri);
							}
						} finally {
							swfOperation.Doc = origDoc;
							if (auto)
								swfOperation.Dispose();
						}
					}
					id = ids[0];
				} break;
				case ReadModuleType.Xps :
					// clear is false so the XPS content is added to the existing document, and the
					// image's current Frame selects what is imported.
					ReadXps(doc,image.mReadPath,false,image.Frame);
					break;
				case ReadModuleType.XpsAny :
					ReadXpsAny(doc,image.mReadPath,false,image.Frame);
					break;
				case ReadModuleType.OpenOffice :
				case ReadModuleType.Pdf :
				case ReadModuleType.Svg :
				case ReadModuleType.MSOffice :
					// These modules need the Doc that NewDocImage attached to the image. Its
					// selected Frame is added as a page through AddImageDoc.
					if (image.mReadDoc == null) {
						throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionUnknownTypeWhenAddingObject);
					}
					id=doc.AddImageDoc(image.mReadDoc,image.Frame,null);
					break;
				default :
					throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionUnknownReadModule);
			}
			// In the XPS cases id is still 0 here, so the log is read for id 0.
			mLog = doc.GetInfo(id,XObjectKey.cWarnLog);
			if (mLog==string.Empty) {
				mLog = null;
			}
			return id;
		}
		/// <summary>
		/// Reads only the SWF header to fill frame count, frame rate and size. The whole file is
		/// imported later by AddImageObject.
		/// </summary>
		private XImage NewSwfImage(Stream stream) {
			if (stream.Position != 0) {
				stream.Seek(0,SeekOrigin.Begin);
			}
			WebAlvetor.FlashEngine.SwfHeader header = new WebAlvetor.FlashEngine.SwfHeader();
			using (WebAlvetor.FlashEngine.SwfReader reader = new WebAlvetor.FlashEngine.SwfReader(stream,true)) {
				string error = reader.ReadFullHeader(ref header,out int dummy);
				if (error!=null) {
					throw WebAlvetor.ABCpdf14.PDFException.Create(error);
				}
			}
			XImage image = new XImage();
			image.mReadOptions = this;
			image.mFrameCount = header.FrameCount;
			image.mFrameRate = header.FrameRate.Float;
			image.mWidth = header.FrameBounds.Width;
			image.mHeight = header.FrameBounds.Height;
			image.mHRes = 1920;
			image.mVRes = 1920;
			return image;
		}
		/// <summary>
		/// Imports the whole XPS file into a throwaway Doc only so that the ProcessingObject
		/// handler can fill in the new image. The operation and Doc are always disposed, and the
		/// image is disposed if the import throws.
		/// </summary>
		private XImage NewXpsImage(string path) {
			XImage image = null;
			Doc document = null;
			Operations.XpsImportOperation xpsOperation = null;
			try {
				xpsOperation = new Operations.XpsImportOperation();
				// The lambda captures the variable, not its value. image is assigned two lines
				// below, before Import runs, so the handler sees the new XImage.
				xpsOperation.ProcessingObject += (sender,e)=>OnXpsImageProcessingObject(image,e);
				document = new Doc();
				image = new XImage();
				xpsOperation.Import(document,path);
			} catch {
				if (image!=null) {
					image.Dispose();
				}
				throw;
			} finally {
				if (xpsOperation!=null) {
					xpsOperation.Dispose();
				}
				if (document!=null) {
					document.Dispose();
				}
			}
			image.mReadOptions = this;
			image.mReadPath = path;
			return image;
		}
		/// <summary>
		/// Returns an image backed by an XPS file. A source already ending in the XPS extension is
		/// read in place; anything else is printed to a new XPS temp file, which the image then
		/// owns.
		/// </summary>
		private XImage NewXpsAnyImage(string path) {
			if (path.EndsWith(XUtils.cReadXpsExtension,StringComparison.OrdinalIgnoreCase)) {
				return NewXpsImage(path);
			}
			if (mTimeout<=0) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionConversionTimeoutTooSmall);
			}
			Doc document=null;
			// If printing or analysis throws, the using block deletes the temp XPS file. Detach
			// runs only on success.
			using (WebAlvetor.ABCpdf14.Internal.TempFile tff = new WebAlvetor.ABCpdf14.Internal.TempFile(XUtils.cReadXpsExtension)) {
				try {
					document = new Doc();
					// Converts the source with the configured timeout, password and macro setting.
					// The new Doc only supplies its inner mDoc to the printer, and KeepAlive holds
					// it until the call returns.
					WebAlvetor.ABCpdf14.Internal.XUtils.PrintToXps(document.mDoc,mTimeout,path,tff.Path,"Read Xps",mPassword,mEnableMSOfficeMacros);
					GC.KeepAlive(document);
					XImage outw=NewXpsImage(tff.Path);
					outw.mReadPath = tff.Detach(); // transfer ownership of file to returned XImage
					outw.mOwnPath = true;
					return outw;
				} finally {
					if (document!=null) {
						document.Dispose();
					}
				}
			}
		}
		/// <summary>
		/// The timeout is checked here before any reading. NewSvgImage and NewMSOfficeImage have no
		/// such check.
		/// </summary>
		private XImage NewOpenOfficeImage(string path) {
			if (mTimeout<=0) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionConversionTimeoutTooSmall);
			}
			Doc document = new Doc();
			ReadOpenOffice(document,path);
			return NewDocImage(document);
		}
		private XImage NewSvgImage(string path) {
			Doc document = new Doc();
			ReadSvg(document,path);
			return NewDocImage(document);
		}
		private XImage NewMSOfficeImage(string path) {
			Doc document = new Doc();
			ReadMSOffice(document,path);
			return NewDocImage(document);
		}
		/// <summary>
		/// Reads the PDF with a fresh options object that carries only the Pdf module and the
		/// password. Other settings on this instance are not applied.
		/// </summary>
		private XImage NewPdfImage(string path,bool transferOwnership) {
			Doc doc=null;
			try {
				doc = new Doc();
				using (XReadOptions pdfOptions = new XReadOptions()) {
					pdfOptions.ReadModule = ReadModuleType.Pdf;
					pdfOptions.Password = mPassword;
					doc.Read(path,pdfOptions);
				}
			} catch {
				// On failure an owned file is deleted and the half-built Doc disposed, so neither
				// is left behind.
				if (transferOwnership && File.Exists(path)) {
					File.Delete(path);
				}
				if (doc!=null) {
					doc.Dispose();
				}
				throw;
			}
			if (transferOwnership) {
				// On success the Doc takes over the owned file through SetTempFile.
				doc.SetTempFile(path);
			}
			return NewDocImage(doc);
		}
		/// <summary>
		/// Wraps an already read Doc as an image. FrameCount is the page count and the size comes
		/// from the current media box at a resolution of 72, which is one PDF unit per pixel.
		/// </summary>
		private XImage NewDocImage(Doc doc) {
			XImage image = new XImage();
			image.mFrameCount = doc.PageCount;
			WebAlvetor.ABCpdf14.Internal.DirectRect mb = doc.MediaBox.DirectRect;
			image.mWidth = mb.Width;
			image.mHeight = mb.Height;
			image.mHRes = 72;
			image.mVRes = 72;
			image.mReadDoc = doc;
			image.mReadOptions = this;
			return image;
		}
		/// <summary>
		/// Page 0 means no current page, so there is no media box to copy into Rect.
		/// </summary>
		private static void ResetRect(Doc doc) {
			if (doc.Page==0)
				return;
			doc.Rect.SetRect(doc.MediaBox);
		}
		/// <summary>
		/// Returns the caller's Operation when one is set and it is an SwfImportOperation, with
		/// auto false so the caller keeps ownership. Otherwise it returns a new operation with auto
		/// true, which the caller must dispose.
		/// </summary>
		private Operations.SwfImportOperation GetSwfOperation(int[] callBackReference,bool manageByConsumer,out bool auto) {
			if (mOperation!=null) {
				Operations.SwfImportOperation existingOperation = mOperation as Operations.SwfImportOperation;
				if (existingOperation==null) {
					throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadSwfOperation);
				}
				auto = false;
				return existingOperation;
			}
			// Frame 0 or a negative Frame becomes 1; Frame 3 stays 3.
			long effectiveFrame = Math.Max(1L,mFrame);
			// 10000 ticks per millisecond, so the default timeout of 60000 becomes 60 seconds.
			Operations.SwfImportOperation swfOperation = new Operations.SwfImportOperation() { Timeout = TimeSpan.FromTicks(mTimeout*10000L) };
			swfOperation.ProcessingObject += (sender,e)=>OnSwfProcessingObject(e,effectiveFrame,manageByConsumer,callBackReference);
			swfOperation.ProcessedObject += (sender,e)=>OnSwfProcessedObject(e,effectiveFrame,manageByConsumer,callBackReference);
			auto = true;
			return swfOperation;
		}
		/// <summary>
		/// Same borrow-or-create rule as GetSwfOperation. A new operation's ProcessingObject
		/// handler receives the requested frame, which is -1 when the whole document is wanted.
		/// </summary>
		private Operations.XpsImportOperation GetXpsOperation(int frame,out bool auto) {
			if (mOperation!=null) {
				if (mOperation is Operations.XpsImportOperation xpsOperation) {
					auto = false;
					return xpsOperation;
				} else {
					throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionBadXpsOperation);
				}
			}
			Operations.XpsImportOperation importOperation = new Operations.XpsImportOperation();
			importOperation.ProcessingObject += (sender,e)=>OnXpsProcessingObject(e,frame);
			importOperation.ProcessedObject += (sender,e)=>OnXpsProcessedObject(e);
			auto = true;
			return importOperation;
		}
		private void ReadXps(Doc document,string path,bool clear) {
			ReadXps(document,path,clear,-1);
		}
		/// <summary>
		/// frame is -1 for whole-document reads and the image's Frame when called from
		/// AddImageObject.
		/// </summary>
		private void ReadXps(Doc document,string path,bool clear,int frame) {
			if (path == null) {
				throw new ArgumentNullException(XException.ArgName(false),XException.cFileNull);
			}
			Operations.XpsImportOperation xpsOperation = GetXpsOperation(frame,out bool auto);
			try {
				if (clear) {
					document.Clear();
				}
				xpsOperation.Import(document,path);
			} finally {
				if (auto) {
					xpsOperation.Dispose();
				}
			}
			// After a whole-document import the first page is made current. A single-frame add
			// leaves the current page as the import left it.
			if (frame<1) {
				document.PageNumber = 1;
			}
			ResetRect(document);
		}
		private void ReadXpsAny(Doc document,string path,bool clear) {
			ReadXpsAny(document,path,clear,-1);
		}
		/// <summary>
		/// Like ReadXps, but the source is converted first through ImportAny, which receives the
		/// timeout.
		/// </summary>
		private void ReadXpsAny(Doc document,string path,bool clear,int frame) {
			if (path == null) {
				throw new ArgumentNullException(XException.ArgName(false),XException.cFileNull);
			}
			Operations.XpsImportOperation xpsOperation = GetXpsOperation(frame,out bool auto);
			// The operation's own password is saved and put back in the finally block.
			// Options.Password is used only when the operation has none, and a borrowed operation
			// is left as it was.
			string password = xpsOperation.Password;
			try {
				if (clear) {
					document.Clear();
				}
				if (string.IsNullOrEmpty(xpsOperation.Password)) {
					xpsOperation.Password = mPassword;
				}
				xpsOperation.ImportAny(document,path,mTimeout);
			} finally {
				xpsOperation.Password = password;
				if (auto) {
					xpsOperation.Dispose();
				}
			}
			if (frame<1) {
				document.PageNumber = 1;
			}
			ResetRect(document);
		}
		private void ReadOpenOffice(Doc document,string path) {
			if (path == null) {
				throw new ArgumentNullException(XException.ArgName(false),XException.cFileNull);
			}
			document.ReadOfficeDoc(path,false,this);
		}
		/// <summary>
		/// Wraps the Doc and these options in adapters that match the importer's interfaces. This
		/// method has no null check on the path.
		/// </summary>
		private void ReadMSOffice(Doc document,string path) {
			WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.Importer.Import(new DocAdapter(document),path,new XReadOptionsAdapter(this));
		}
		private void ReadSvg(Doc document,string path) {
			if (path == null) {
				throw new ArgumentNullException(XException.ArgName(false),XException.cFileNull);
			}
			document.ReadSVGDoc(path,false,mDefaultRect,mDefaultFont);
		}
		/// <summary>
		/// Has two roles. With a null document it probes: it tries to load the source and keeps the
		/// image only if it has at least one frame. With a document it clears it and adds one page
		/// per frame. An image already held in ownedImage from a probe is reused and not loaded
		/// again. Returns whether an image is held.
		/// </summary>
		private bool ReadBasicImage(Doc document,string path,byte[] data,Stream stream,ref OwnedImage ownedImage) {
			if (ownedImage.Image==null) {
				bool keep = false;
				long startPos = -1;
				try {
					ownedImage.Image = new XImage();
					if (path != null) {
						ownedImage.Image.SetFile(path);
					} else if (data != null) {
						ownedImage.Image.SetData(data);
					} else if (stream != null) {
						if (stream.CanSeek) {
							startPos = stream.Position;
						}
						ownedImage.Image.SetStream(stream,null,true);
					}
					if (ownedImage.Image.FrameCount>0) {
						keep = true;
					}
				} catch {
					if (document != null) {
						throw;
					}
				} finally {
					if (!keep && ownedImage.Image != null) {
						ownedImage.Image.Dispose();
						ownedImage.Image = null;
					}
				}
				// A failed probe puts a seekable stream back at its starting position for the
				// checks that follow.
				if (!keep && document == null && startPos >= 0) {
					stream.Position = startPos;
				}
			}
			if (document!=null && ownedImage.Image != null) {
				XImage image = ownedImage.Image;
				document.Clear();
				WebAlvetor.ABCpdf14.Internal.DirectRect mb = document.MediaBox.DirectRect;
				// Page size in points is pixels times 72 divided by the normalized resolution. If
				// that resolution comes out as 300, a 600-pixel-wide image gives 144 points.
				mb.Width = image.Width*72/WebAlvetor.ABCpdf14.Internal.ImageUtils.NormalizeReadResolution(image.HRes);
				mb.Height = image.Height*72/WebAlvetor.ABCpdf14.Internal.ImageUtils.NormalizeReadResolution(image.VRes);
				document.Rect.String = document.MediaBox.String;
				// Frames are numbered from 1. Frame is set before each AddImageObject call so each
				// new page receives its own frame.
				for (int i=1, n=image.FrameCount;i<=n;i++) {
					image.Frame = i;
					document.Page = document.AddPage();
					document.AddImageObject(image,mPreserveTransparency);
				}
				document.PageNumber = 1;
			}
			return ownedImage.Image!=null;
		}
		/// <summary>
		/// Picks a module in a fixed order: signatures at the start of the data, then the
		/// extension, then a trial image load, then errors for recognised but unusable extensions,
		/// and last a search through up to 100000 bytes. Throws when nothing matches.
		/// </summary>
		private ReadModuleType DetectModule(string path,byte[] data,Stream stream,bool skipPath,bool skipData,ref OwnedImage ownedImage) {
			// Data of 4 bytes or fewer skips the signature tests.
			if (data!=null && data.Length>4) {
				if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithPdf(data)) {
					return ReadModuleType.Pdf;
				}
				if (WebAlvetor.ABCpdf14.Internal.XUtils.StartsWithEps(data)) {
					return ReadModuleType.Eps;
				}
			}
			WebAlvetor.ABCpdf14.Internal.MSOfficeAppType app=WebAlvetor.ABCpdf14.Internal.MSOfficeAppType.None;
			bool appInstalled=false;
			bool handleOpenOffice = false;
			// The extension comes from the path when there is one, and otherwise from
			// FileExtension with one leading dot removed. Null or empty values pass through
			// unchanged and skip every extension test.
			string thisExt=path!=null ? WebAlvetor.ABCpdf14.Internal.Utilities.FindFileExtension(path).ToLowerInvariant() : String.IsNullOrEmpty(mFileExtension) ? mFileExtension : (mFileExtension[0]=='.' ? mFileExtension.Substring(1) : mFileExtension).ToLowerInvariant();
			if (!string.IsNullOrEmpty(thisExt)) {
				if (thisExt == XUtils.cReadPdfExtension || thisExt == XUtils.cReadPdfExtension0 || thisExt == XUtils.cReadPdfExtension1) {
					return ReadModuleType.Pdf;
				}
				if (thisExt == XUtils.cReadSvgExtension || thisExt == XUtils.cReadSvgExtension0) {
					return ReadModuleType.Svg;
				}
				if (thisExt == XUtils.cReadXpsExtension) {
					return ReadModuleType.Xps;
				}
				if (thisExt == XUtils.cReadSwfExtension0) {
					return ReadModuleType.SwfVector;
				}
				if (thisExt == XUtils.cReadEpsExtension || thisExt == XUtils.cReadEpsExtension0 || thisExt == XUtils.cReadEpsExtension1) {
					return ReadModuleType.Eps;
				}
				// An Office extension goes to MSOffice only when the matching application is
				// installed and has the fixed-format add-in.
				app = WebAlvetor.ABCpdf14.Internal.MSOfficeUtils.ExtensionToApp(thisExt);
				if (app!=WebAlvetor.ABCpdf14.Internal.MSOfficeAppType.None) {
					appInstalled = WebAlvetor.ABCpdf14.Internal.MSOfficeUtils.MSOfficeInstalled(app);
					if (appInstalled && WebAlvetor.ABCpdf14.Internal.MSOfficeUtils.HasFixedFormatAddIn(app)) {
						return ReadModuleType.MSOffice;
					}
				}
				// Remembered so that, if nothing else works, the error can name the missing
				// converter.
				if (WebAlvetor.ABCpdf14.Internal.OpenOfficeUtils.IsOpenOfficeExtension(thisExt)) {
					handleOpenOffice = true;
					if (WebAlvetor.ABCpdf14.Internal.OpenOfficeUtils.OpenOfficeInstalled) {
						return ReadModuleType.OpenOffice;
					}
				}
				// The Office application is installed but has no add-in, so the file is converted
				// through XPS printing instead.
				if (app!=WebAlvetor.ABCpdf14.Internal.MSOfficeAppType.None && appInstalled) {
					return ReadModuleType.XpsAny;
				}
			}
			// fallback - try to guess type
			if (!skipPath || !skipData || stream!=null) {
				if (ReadBasicImage(null,skipPath ? null : path,skipData ? null : data,stream,ref ownedImage)) {
					return ReadModuleType.BasicImage;
				}
			}
			// An extension known to both converter families reports the combined error first. This
			// is why the three checks appear in this order.
			if (app!=WebAlvetor.ABCpdf14.Internal.MSOfficeAppType.None && handleOpenOffice) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionNotOpenOffice2010);
			}
			if (app!=WebAlvetor.ABCpdf14.Internal.MSOfficeAppType.None) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionNotOffice2010);
			}
			if (handleOpenOffice) {
				throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionNotOpenOffice);
			}
			// For a file, up to 100000 bytes are searched. Read errors are ignored and the
			// original header is used. Byte sources use their whole array, while stream sources
			// use only the header of at most 16 bytes.
			try {
				if (path!=null) {
					data = WebAlvetor.ABCpdf14.Internal.FileUtils.ReadPartialDataFromFile(path,100000);
				}
			} catch {
			}
			if (data!=null && data.Length>4) {
				if (WebAlvetor.ABCpdf14.Internal.XUtils.ContainsPdf(data)) {
					return ReadModuleType.Pdf;
				}
				if (WebAlvetor.ABCpdf14.Internal.XUtils.ContainsEps(data)) {
					return ReadModuleType.Eps;
				}
			}
			throw WebAlvetor.ABCpdf14.PDFException.Create(XException.ExceptionWontRead);
		}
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
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mTimeout;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mEnableMSOfficeMacros;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mMakeFieldNamesUnique;
		/// <summary>
		/// Caller-supplied import operation. Reads borrow it, and only Dispose releases it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Operations.Operation mOperation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long mFrame;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary mOpenOfficeParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mAddForms;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ListDictionary mExtraParameters;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mDefaultRect;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mDefaultFont;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mLog;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mExtraChecks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ErrorHandlingType mErrorHandling;
		/// <summary>
		/// Holds an image loaded during detection so the reading method's finally block can dispose
		/// it. Being a struct, it is passed by ref through DetectModule and ReadBasicImage so that
		/// assignments reach the caller's copy.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct OwnedImage : IDisposable {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XImage mImage;
			public XImage Image {
				get { return mImage; }
				set { mImage = value; }
			}
			public void Dispose() {
				if (Image != null) {
					Image.Dispose();
					Image = null;
				}
			}
		}
		/// <summary>
		/// Exposes a Doc through the interface the MSOffice importer works against, forwarding each
		/// member directly.
		/// </summary>
		private sealed class DocAdapter : WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IDoc {
			private Doc mDoc;
			public DocAdapter(Doc doc) {
				mDoc = doc;
			}
			public int Page {
				get { return mDoc.Page; }set { mDoc.Page = value; }
			}

			public int Root {
				get { return mDoc.Root; }
			}
			public int PageNumber {
				get { return mDoc.PageNumber; }set { mDoc.PageNumber = value; }
			}
			public int PageCount {
				get { return mDoc.PageCount; }
			}
			public WebAlvetor.ABCpdf14.Internal.NRect.D MediaBox {
				// Wraps the media box rect in a new NRect.D on each get.
				get { return new WebAlvetor.ABCpdf14.Internal.NRect.D(mDoc.MediaBox.mRect); }
			}
			public void Delete(int type) {
				mDoc.Delete(type);
			}
			public string ReadPDFDoc(string path,string pwd,bool clear,WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IReadOptions readOptions) {
				// Casts BaseOptions back to XReadOptions, so the readOptions passed in must wrap
				// an XReadOptions, as XReadOptionsAdapter does.
				return mDoc.ReadPDFDoc(path,pwd,clear,(XReadOptions)readOptions.BaseOptions);
			}
			public void ReadXPSDoc(string path,WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IReadOptions readOptions) {
				// readOptions is not used, and the document is not cleared before the XPS content
				// is read.
				mDoc.ReadXPSDoc(path,false);
			}
			public string GetInfo(int id,string tag) {
				return mDoc.GetInfo(id,tag);
			}
			public int GetInfoInt(int id,string tag) {
				return mDoc.GetInfoInt(id,tag);
			}
			public double GetInfoDouble(int id,string tag) {
				return mDoc.GetInfoDouble(id,tag);
			}
			public void SetInfo(int id,string tag,string text) {
				mDoc.SetInfo(id,tag,text);
			}
			public void SetInfo(int id,string tag,int val) {
				mDoc.SetInfo(id,tag,val);
			}
			public void SetInfo(int id,string tag,double val) {
				mDoc.SetInfo(id,tag,val);
			}
			public void SetInfo(int id,string tag,DateTime val) {
				mDoc.SetInfo(id,tag,val);
			}
			public int AddFont(string pref) {
				return mDoc.AddFont(pref);
			}
			public int EmbedFont(string pref,WebAlvetor.ABCpdf14.LanguageType lang,bool forceEmbed,bool includeBaseName) {
				return mDoc.EmbedFont(pref,(LanguageType)lang,forceEmbed,includeBaseName);
			}
			public int AddObject(string data) {
				return mDoc.AddObject(data);
			}
			public int AddNewBookmark() {
				// Creates a bookmark, appends it to the document's bookmark collection and returns
				// its object id.
				WebAlvetor.ABCpdf8.Objects.Bookmark newBookmark = WebAlvetor.ABCpdf8.Objects.Bookmark.Create();
				mDoc.Bookmark.Add(newBookmark);
				return newBookmark.ID;
			}
		}
		/// <summary>
		/// Read-only view of an XReadOptions for the MSOffice importer. Parameters is always null
		/// and UseCommandUris always true, whatever the options hold.
		/// </summary>
		private sealed class XReadOptionsAdapter : WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.IReadOptions {
			private XReadOptions mReadOptions;
			public XReadOptionsAdapter(XReadOptions options) {
				mReadOptions = options;
			}
			/// <summary>
			/// Returns the wrapped options so DocAdapter.ReadPDFDoc can pass them back to
			/// Doc.ReadPDFDoc.
			/// </summary>
			public IDisposable BaseOptions {
				get { return mReadOptions; }
			}
			public WebAlvetor.ABCpdf14.BookmarkType Bookmarks {
				get { return (WebAlvetor.ABCpdf14.BookmarkType)mReadOptions.Bookmarks; }
			}
			public WebAlvetor.ABCpdf14.ContentItemType ContentItem {
				get { return (WebAlvetor.ABCpdf14.ContentItemType)mReadOptions.ContentItem; }
			}
			public string Password {
				get { return mReadOptions.Password; }
			}
			public int Timeout {
				get { return mReadOptions.Timeout; }
			}
			public bool EnableMSOfficeMacros {
				get { return mReadOptions.EnableMSOfficeMacros; }
			}
			public bool MakeFieldNamesUnique {
				get { return mReadOptions.MakeFieldNamesUnique; }
			}
			public long Frame {
				get { return mReadOptions.Frame; }
			}
			public bool AddForms {
				get { return mReadOptions.AddForms; }
			}
			public Dictionary<string,string> Parameters {
				get { return null; }
			}
			public bool UseCommandUris {
				get { return true; }
			}
		}
	}
}
