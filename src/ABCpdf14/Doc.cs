using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// A PDF document: its objects, its pages and the current page, read from and saved to PDF
	/// files and streams.
	/// </summary>
	[Category("Component"), Description("A PDF document.")]
	public partial class Doc : IDisposable
	{
		//Handles
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NDoc mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mTempFile;

		/// <summary>
		/// Doc constructor: a new, empty document with a catalog and no pages.
		/// </summary>
		[Category("Settings"), Description("Doc constructor.")]
		public Doc()
		{
			mDoc = new NDoc();
		}

		/// <summary>
		/// Doc destructor.
		/// </summary>
		~Doc() { Dispose(false); }

		/// <summary>
		/// The ID of the document catalog.
		/// </summary>
		[Category("Settings"), Description("The ID of the document catalog.")]
		public int Root { get { return mDoc.Root; } }

		/// <summary>
		/// The ID of the current page; zero when the document has no pages. Setting it to the ID
		/// of an object that is not a page throws.
		/// </summary>
		[Category("Settings"), Description("The ID of the current page.")]
		public int Page
		{
			get { return mDoc.Page; }
			set { mDoc.Page = value; mMediaBoxPage = 0; }
		}

		/// <summary>
		/// The number of the current page, from one to PageCount; zero when there are no pages.
		/// </summary>
		[Category("Settings"), Description("The number of the current page.")]
		public int PageNumber
		{
			get { return mDoc.GetPageNumberByID(mDoc.Page); }
			set
			{
				int id = mDoc.GetPageIDByNumber(value);
				if (id == 0)
				{
					throw new ArgumentOutOfRangeException("value", "Page number " + value.ToString(CultureInfo.InvariantCulture) + " is out of range.");
				}
				mDoc.Page = id;
				mMediaBoxPage = 0;
			}
		}

		/// <summary>
		/// The number of pages in the document.
		/// </summary>
		[Category("Settings"), Description("The number of pages in the document.")]
		public int PageCount { get { return mDoc.PageCount; } }

		/// <summary>
		/// The media box: read from the current page (through the page tree when the page
		/// inherits it) when the current page or its box changes, and the size new pages get
		/// (initially US Letter, 612 by 792 points). A change made through it is kept until then.
		/// </summary>
		[Category("Settings"), Description("The media box.")]
		public XRect MediaBox
		{
			get
			{
				string box = mDoc.GetPageBox(mDoc.Page, "MediaBox");
				if (mMediaBoxPage != mDoc.Page || box != mMediaBoxRead)
				{
					mMediaBoxPage = mDoc.Page;
					mMediaBoxRead = box;
					if (box.Length > 0)
					{
						mMediaBox.String = box;
					}
				}
				return mMediaBox;
			}
		}

		/// <summary>
		/// The crop box of the current page (its media box when it has none); the media box when
		/// there is no current page.
		/// </summary>
		[Category("Settings"), Description("The crop box of the current page.")]
		public XRect CropBox
		{
			get
			{
				XRect rect = new XRect();
				string box = mDoc.GetPageBox(mDoc.Page, "CropBox");
				rect.String = box.Length > 0 ? box : MediaBox.String;
				return rect;
			}
		}

		/// <summary>
		/// Flatten the current page: its content streams are joined into one Flate-compressed
		/// stream.
		/// </summary>
		[Category("Settings"), Description("Flatten the current page.")]
		public void Flatten()
		{
			mDoc.FlattenPage(mDoc.Page);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRect mMediaBox = NewLetterRect();

		/// <summary>The page the media box was last read from, and the box it had.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mMediaBoxPage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mMediaBoxRead;

		private static XRect NewLetterRect()
		{
			XRect rect = new XRect();
			rect.String = "0 0 612 792";
			return rect;
		}

		/// <summary>
		/// Add an object to the document, given in PDF syntax. Returns its ID.
		/// </summary>
		[Category("Settings"), Description("Add an object to the document, given in PDF syntax.")]
		public int AddObject(string value)
		{
			return mDoc.AddObject(value);
		}

		/// <summary>
		/// Add a page after the current page, with the size of the current MediaBox, and make it
		/// the current page. Returns its ID.
		/// </summary>
		[Category("Settings"), Description("Add a page after the current page.")]
		public int AddPage()
		{
			return mDoc.AddPage(MediaBox.String);
		}

		/// <summary>
		/// Delete an object. A page is removed from the page tree too.
		/// </summary>
		[Category("Settings"), Description("Delete an object.")]
		public void Delete(int id)
		{
			mDoc.Delete(id);
		}

		/// <summary>
		/// Get a value of an object, by a path of entry names. ID zero holds document-level
		/// settings. Returns an empty string when there is no such value.
		/// </summary>
		[Category("Settings"), Description("Get a value of an object.")]
		public string GetInfo(int id, string type)
		{
			return mDoc.GetInfo(id, type);
		}

		/// <summary>
		/// Get a value of an object as an integer; zero when there is none.
		/// </summary>
		[Category("Settings"), Description("Get a value of an object as an integer.")]
		public int GetInfoInt(int id, string type)
		{
			return mDoc.GetInfoInt(id, type);
		}

		/// <summary>
		/// Get a value of an object as a bool: true for "true" or a non-zero number.
		/// </summary>
		[Category("Settings"), Description("Get a value of an object as a bool.")]
		public bool GetInfoBool(int id, string type)
		{
			string value = mDoc.GetInfo(id, type);
			double number;
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return number != 0;
			}
			return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Get a value of an object as a double; zero when there is none.
		/// </summary>
		[Category("Settings"), Description("Get a value of an object as a double.")]
		public double GetInfoDouble(int id, string type)
		{
			double value;
			return double.TryParse(mDoc.GetInfo(id, type), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		/// <summary>
		/// Set a value of an object, by a path of entry names. ID zero holds document-level
		/// settings.
		/// </summary>
		[Category("Settings"), Description("Set a value of an object.")]
		public void SetInfo(int id, string type, string info)
		{
			mDoc.SetInfo(id, type, info);
		}

		/// <summary>
		/// Set a value of an object to an integer.
		/// </summary>
		[Category("Settings"), Description("Set a value of an object to an integer.")]
		public void SetInfo(int id, string type, int info)
		{
			mDoc.SetInfo(id, type, info.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Set a value of an object to a bool.
		/// </summary>
		[Category("Settings"), Description("Set a value of an object to a bool.")]
		public void SetInfo(int id, string type, bool info)
		{
			mDoc.SetInfo(id, type, info ? "true" : "false");
		}

		/// <summary>
		/// Set a value of an object to a double.
		/// </summary>
		[Category("Settings"), Description("Set a value of an object to a double.")]
		public void SetInfo(int id, string type, double info)
		{
			mDoc.SetInfo(id, type, info.ToString("R", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Set a value of an object to a date, as a PDF date string.
		/// </summary>
		[Category("Settings"), Description("Set a value of an object to a date.")]
		public void SetInfo(int id, string type, DateTime info)
		{
			mDoc.SetInfo(id, type + ":Text", Utilities.FormatPdfDate(info));
		}

		/// <summary>
		/// Clear the document: it becomes a new document with no pages.
		/// </summary>
		[Category("Settings"), Description("Clear the document.")]
		public void Clear()
		{
			mDoc.Clear();
			mMediaBox = NewLetterRect();
			mMediaBoxPage = 0;
			DeleteTempFile();
		}

		/// <summary>
		/// Hand a temporary file to the document; it is deleted when the document is cleared or
		/// disposed.
		/// </summary>
		internal void SetTempFile(string path)
		{
			DeleteTempFile();
			mTempFile = path;
		}

		private void DeleteTempFile()
		{
			if (mTempFile != null)
			{
				try { File.Delete(mTempFile); } catch (IOException) { } catch (UnauthorizedAccessException) { }
				mTempFile = null;
			}
		}

		/// <summary>
		/// Dispose of the document.
		/// </summary>
		[Category("Settings"), Description("Dispose of the document.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the document.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			DeleteTempFile();
		}

		/// <summary>
		/// Read a PDF document from a file, replacing the content of this one.
		/// </summary>
		[Category("Settings"), Description("Read a PDF document from a file.")]
		public void Read(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}
			byte[] data;
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e, true);
			}
			Read(data);
		}

		/// <summary>
		/// Read a PDF document from data, replacing the content of this one.
		/// </summary>
		[Category("Settings"), Description("Read a PDF document from data.")]
		public void Read(byte[] data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			string message = ReadPDFDoc(data, null);
			if (message != null)
			{
				throw PDFException.Create(message);
			}
		}

		/// <summary>
		/// Read a PDF document from a stream, replacing the content of this one.
		/// </summary>
		[Category("Settings"), Description("Read a PDF document from a stream.")]
		public void Read(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
			using (MemoryStream ms = new MemoryStream())
			{
				stream.CopyTo(ms);
				Read(ms.ToArray());
			}
		}

		/// <summary>
		/// Reads PDF data into the document. Returns null, or the reason the data cannot be read.
		/// </summary>
		internal string ReadPDFDoc(byte[] data, string password)
		{
			if (data.LongLength > mDoc.PdfMaxLen)
			{
				return "Data longer than PdfMaxLen.";
			}
			mMediaBox = NewLetterRect();
			mMediaBoxPage = 0;
			return mDoc.ReadPdf(data, password);
		}

		/// <summary>
		/// Save the document to a file.
		/// </summary>
		[Category("Settings"), Description("Save the document to a file.")]
		public void Save(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}
			using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				Save(fs);
			}
		}

		/// <summary>
		/// Save the document to a stream.
		/// </summary>
		[Category("Settings"), Description("Save the document to a stream.")]
		public void Save(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
			// Tagging finishes before the document is written: open tags are an error, and the
			// roles and classes it was given go into the structure tree.
			if (mTag != null)
				mTag.Finish();
			// Signatures that wait to be signed are signed first, each as a revision of its own.
			Objects.Signature.CommitPending(this);
			mDoc.Save(stream, SaveIncremental);
		}

		/// <summary>
		/// The document saved as PDF data.
		/// </summary>
		[Category("Settings"), Description("The document saved as PDF data.")]
		public byte[] GetData()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				Save(ms);
				return ms.ToArray();
			}
		}

		internal bool SaveIncremental;
	}
}
