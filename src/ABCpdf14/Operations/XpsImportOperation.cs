using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// An Operation to import pages in an XML Paper Specification (XPS) document.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("Operation to import pages in an XPS document.")]
	public sealed partial class XpsImportOperation : Operation
	{
		/// <summary>
		/// Add annotations to elements that link.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The types of annotations.")]
		[Flags()]
		public enum AnnotationFlags
		{
			/// <summary>
			/// No annotation.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("No annotation.")]
			None = 0x000,

			/// <summary>
			/// Link annotation that points to a page in the same document.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Link annotation that points to a page in the same document.")]
			InternalLink = 0x001,

			/// <summary>
			/// Link annotation that links to an external resource (e.g. URL).
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Link annotation that links to an external resource (e.g. URL).")]
			ExternalLink = 0x002,

			/// <summary>
			/// Links, internal and external.
			/// </summary>
			Links = InternalLink | ExternalLink,

			/// <summary>
			/// Form fields.
			/// </summary>
			Forms = 0x004,
		}

		/// <summary>
		/// Specifies how annotations are to be added. By default annotations are not added.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The types of annotations to be added.")]
		public AnnotationFlags AddAnnotations
		{
			get { return mAddAnnotations; }
			set { mAddAnnotations = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AnnotationFlags mAddAnnotations;

		/// <summary>
		/// The percentage of boldness to use for synthetic bold.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The percentage of boldness to apply when creating a synthetic bold style.")]
		public double BoldWidth
		{
			get { return mBoldWidth; }
			set { mBoldWidth = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mBoldWidth = 1;

		/// <summary>
		/// Password needed to read an XPS source.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The password needed to read the source.")]
		public string Password
		{
			get { return mPassword; }
			set { mPassword = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mPassword;

		/// <summary>
		/// Takes an app from <see cref="ImportApplicationType"/>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The application that prints the document to XPS when ImportAny is called.")]
		public ImportApplicationType Application
		{
			get { return mApp; }
			set { mApp = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ImportApplicationType mApp;

		/// <summary>
		/// Default application installation folder for printing documents to XPS when using <see cref="ImportAny"/>.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The folder of the application for printing documents to XPS when using ImportAny.")]
		public string ApplicationFolder
		{
			get { return mAppFolder; }
			set { mAppFolder = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mAppFolder;

		/// <summary>
		/// Specifies whether to enable macros when opening MS Office documents. Currently this property is supported only for Word, Excel and Powerpoint.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint.")]
		public bool EnableMSOfficeMacros
		{
			get { return mEnableMSOfficeMacros; }
			set { mEnableMSOfficeMacros = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mEnableMSOfficeMacros;

		/// <summary>
		/// Specifies the document number for <see cref="ImportAny"/>, e.g. the Excel Worksheet number.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The document number for ImportAny, e.g. the Excel Worksheet number.")]
		public int DocNumber
		{
			get { return mDocNumber; }
			set { mDocNumber = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mDocNumber;

		/// <summary>
		/// Bit mask of applications marked for reuse, one bit per application, with the bit index
		/// taken from the enum value by ReusableApp.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mAppReusable;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private MSOfficeRunningApps mApps;

		/// <summary>
		/// Construct the XPS Import Operation.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XpsImportOperation constructor.")]
		public XpsImportOperation()
		{
			mApp = ImportApplicationType.ShellAssociation;
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XpsImportOperation destructor.")]
		~XpsImportOperation()
		{
			Dispose(false);
		}

		/// <summary>
		/// Clean up.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the Operation.")]
		protected override void Dispose(bool disposing)
		{
			// Running applications are closed on both the Dispose and the finalizer paths.
			mApps.Close();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Set whether to enable or disable an application to be reused. When enabled, the application will only get terminated manually or automatically when this operation is disposed of.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Enable an application process to be reused so that it is terminated only manually or when this operation is disposed of.")]
		public bool EnableApplicationReuse(ImportApplicationType app, bool reuse)
		{
			if (reuse)
			{
				// Only Word, Excel and PowerPoint can be marked reusable. Any other application
				// returns false and leaves the mask unchanged.
				if (app == ImportApplicationType.MicrosoftWord || app == ImportApplicationType.MicrosoftExcel || app == ImportApplicationType.MicrosoftPowerPoint)
				{
					mAppReusable |= ReusableApp(app);
					return true;
				}
			}
			else
			{
				// Turning reuse off always terminates the application first, even when it was
				// never marked reusable.
				KillApplication(app);
				int test = ReusableApp(app);
				// Returns true only when the application's bit was set and has now been cleared.
				if ((mAppReusable & test) == test)
				{
					mAppReusable &= ~test;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether an application is to be kept running and reused.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether an application is to be kept running and reused.")]
		public bool ReusesApplication(ImportApplicationType app)
		{
			int test = ReusableApp(app);
			if ((mAppReusable & test) == test)
				return true;

			return false;
		}

		/// <summary>
		/// Whether an application is running.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether an application is running.")]
		public bool ApplicationIsRunning(ImportApplicationType app)
		{
			return mApps.AppIsRunning((int)app);
		}

		/// <summary>
		/// Terminate a running application.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Terminate a running application.")]
		public bool KillApplication(ImportApplicationType app)
		{
			return mApps.CloseApp((int)app);
		}

		private static int ReusableApp(ImportApplicationType a)
		{
			// An application whose enum value is 3 maps to 1 << 3 = 8. The C# shift count is
			// masked to 5 bits, so values of 32 or more wrap around onto lower bits.
			return 1 << ((int)a);
		}

		/// <summary>
		/// Import an XPS document.
		/// </summary>
		/// <param name="doc">Document to import XPS into.</param>
		/// <param name="path">Path to source XPS document.</param>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import an XPS document.")]
		public void Import(Doc doc, string path)
		{
			XPath.DemandRead(ref path);
			Doc = doc;
			// The callback data lets the native import ask for the annotation flags and bold
			// width. Image sources are marked non-cancellable.
			CallbackData cd = new CallbackData(this, doc.ObjectSoup);
			cd.SetNonCancellable(ProcessingSourceType.Image);
			cd.SetNonCancellable(ProcessingSourceType.ImageMask);
			OperationSentry callback = new OperationSentry(cd.Callback);
			string s = callback.GetParameterString(path);
			string couldBeNull;
			doc.mDoc.InvokeMethod(XMethod.ImportXps, 0, 0, s, out couldBeNull);
			// These calls keep the delegate, callback data and document reachable until the native
			// call returns, so none of them is collected while native code may still call back.
			callback.KeepAlive();
			cd.KeepAlive(); GC.KeepAlive(doc);
			// Native error text is turned into an exception only after everything has been kept
			// alive.
			if (couldBeNull != null)
				throw PDFException.Create(couldBeNull);
		}

		/// <summary>
		/// Import a document by converting it to an XPS format with a default timeout of 15.5 seconds before giving up on the process.
		/// </summary>
		/// <param name="doc">Document to import XPS into.</param>
		/// <param name="path">Path to a source document.</param>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path)
		{
			ImportAny(doc, path, 15500);	// default 15.5 second timeout
		}

		/// <summary>
		/// Import a document by converting it to an XPS format.
		/// </summary>
		/// <param name="doc">Document to import XPS into.</param>
		/// <param name="path">Path to a source document.</param>
		/// <param name="timeout">Time in ms to wait before giving up on printing the document to XPS.</param>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Import a document by converting it to XPS.")]
		public void ImportAny(Doc doc, string path, int timeout)
		{
			// Zero or negative timeouts are rejected before any file or process work starts.
			if (timeout <= 0)
				throw PDFException.Create("Timeout must be positive");
			// XPS and OXPS files need no printing step and are imported directly.
			if (Utilities.HasFileExtension(path, ".xps", ".oxps"))
			{
				Import(doc, path);
				return;
			}

			string exe;
			string xpsPath;
			string errCodes;
			// A non-null result means an application is still running from an earlier reusable
			// call. It is driven in mode 2 and writes to the XPS path it was given before.
			if ((exe = mApps.GetApp((int)mApp, out xpsPath)) != null)
			{
				errCodes = XUtils.PrintToXps(doc.mDoc, 2, timeout, path, xpsPath, ".xps", String.Empty, mPassword, exe, mDocNumber, mEnableMSOfficeMacros, out exe);
				// The last out argument carries the error text. On failure the kept application is
				// closed, so the next call starts a fresh one.
				if (exe != null)
				{
					mApps.CloseApp((int)mApp);
					throw PDFException.Create(exe);
				}
			}
			else
			{
				// A null file name means there is no specific executable, for example with the
				// shell association, so an empty name is passed on.
				string appFileName = MSOfficeUtils.GetAppFileName((MSOfficeAppType)mApp);
				if (appFileName == null)
					appFileName = String.Empty;
				else
				{
					if (mAppFolder != null)
					{
						appFileName = System.IO.Path.Combine(mAppFolder, appFileName);
						if (!FileUtils.FileExists(appFileName))
							throw PDFException.Create("Application folder does not contain the application.");
					}
					else
					{
						// Looks in the application's own folder first, then the Office folder. An
						// exception is thrown only when both lookups return null.
						if (MSOfficeUtils.GetAppFolder(appFileName, ref appFileName) == null &&
							MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)mApp, ref appFileName) == null)
							throw PDFException.Create("Application is not installed. Pass the application folder when caling ImportAny to use application from alternate location.");
					}
				}

				// The temp file is used only to get a unique path. It is disposed at once so the
				// printer can create the file itself.
				TempFile tempPrint = new TempFile(".xps");
				xpsPath = tempPrint.Path;
				tempPrint.Dispose();

				// Mode 1 asks for the process to be kept running when reuse is enabled; mode 0
				// does not.
				errCodes = XUtils.PrintToXps(doc.mDoc, ReusesApplication(mApp) ? 1 : 0, timeout, path, xpsPath, ".xps", appFileName, mPassword, string.Empty, mDocNumber, mEnableMSOfficeMacros, out exe);
				// A non-empty result identifies the launched process. On error that process is
				// closed; otherwise it is registered together with its XPS path for later reuse.
				if (!String.IsNullOrEmpty(errCodes))
				{
					if (exe != null)
					{
						MSOfficeRunningApps.CloseApp(errCodes);
						throw PDFException.Create(exe);
					}

					mApps.AddApp((int)mApp, errCodes, xpsPath);
				}
				else if (exe != null)
					throw PDFException.Create(exe);
			}

			// The intermediate XPS file is deleted even when the import throws.
			try
			{
				Import(doc, xpsPath);
			}
			finally
			{
				TempFile.DeleteFile(xpsPath);
			}
		}

		/// <summary>
		/// Get the application installation folder.
		/// </summary>
		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("The application installation folder.")]
		public static string GetApplicationFolder(ImportApplicationType app)
		{
			// Returns null when the application has no known executable file name.
			string appFile = MSOfficeUtils.GetAppFileName((MSOfficeAppType)app); if (appFile == null) return null;
			string appFolder = null;
			return MSOfficeUtils.GetAppFolder(appFile, ref appFolder) ?? MSOfficeUtils.GetMSOfficeFolder((MSOfficeAppType)app, ref appFolder);
		}

		private sealed class CallbackData : Operation.CallbackData
		{
			public CallbackData(XpsImportOperation xpsop, Objects.ObjectSoup soup) : base(xpsop, soup) { }

			public override void Callback(GFunc fn, IntPtr data)
			{
				if (!fn.IsNull)
				{
					base.Callback(fn, data);
					return;
				}

				// The first int in the data is the request code. The answer is written just after
				// it, at an offset of one int, and unknown codes leave the data unchanged.
				switch (SafeUtils.Marshal_ReadInt32(data))
				{
					case 0: // get add annotations
						SafeUtils.Marshal_WriteInt32(data, Marshal.SizeOf(typeof(int)), (int)((XpsImportOperation)_processor).mAddAnnotations);
						break;
					case 1: // get bold width
						SafeUtils.Marshal_WriteDouble(data, Marshal.SizeOf(typeof(int)), ((XpsImportOperation)_processor).mBoldWidth);
						break;
				}
			}
		}
	}
}
