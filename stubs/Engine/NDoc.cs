// Stand-in for the native engine (see README, "Stand-ins"): the document part of NDoc.
// It holds the object store with the catalog and the page tree, the current page, the
// document-level settings (object ID 0), GetInfo/SetInfo on object paths (PdfInfoPath), adding
// and deleting objects and pages, and reading and writing PDF files (PdfFileReader, PdfFileWriter):
// whole, or as an incremental update appended to the bytes that were read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The engine's document (managed stand-in): document part.</summary>
	internal sealed partial class NDoc
	{
		internal readonly PdfStore Store;
		private readonly Dictionary<string, string> mSettings = new Dictionary<string, string>(StringComparer.Ordinal);
		private int mPage;

		/// <summary>The bytes the document was read from, for incremental saves; null for a new document.</summary>
		internal byte[] Original;
		/// <summary>The offset of the last cross-reference section of Original.</summary>
		internal long OriginalXRef;
		/// <summary>The number of revisions read.</summary>
		internal int Revisions;
		/// <summary>The trailer's /Info and /ID entries when read.</summary>
		internal NAtom TrailerInfo, TrailerID;
		/// <summary>The PDF version of the header, e.g. "1.7".</summary>
		internal string HeaderVersion = "1.7";
		/// <summary>The object numbers in use when the document was read or last saved.</summary>
		internal readonly HashSet<int> ReadIds = new HashSet<int>();
		/// <summary>The /Size of the last trailer read or written.</summary>
		internal int ReadSize;

		public NDoc()
		{
			Store = new PdfStore(this);
			NewDocument();
		}

		/// <summary>The handle of the object store.</summary>
		public NSoup Soup { get { return new NSoup(Store); } }

		/// <summary>The catalog's object number.</summary>
		public int Root { get; internal set; }

		/// <summary>The largest PDF (in bytes) that may be read from a stream.</summary>
		public long PdfMaxLen { get; set; } = long.MaxValue;

		private void NewDocument()
		{
			Store.Clear();
			mSettings.Clear();
			Original = null;
			OriginalXRef = 0;
			Revisions = 0;
			TrailerInfo = TrailerID = default(NAtom);
			ReadIds.Clear();
			ReadSize = 0;
			HeaderVersion = "1.7";
			PdfObject catalog = new PdfObject(AtomOps.Parse("<< /Type /Catalog >>"));
			Root = Store.Add(catalog);
			PdfObject pages = new PdfObject(AtomOps.Parse("<< /Type /Pages /Kids [] /Count 0 >>"));
			Store.Add(pages);
			AtomOps.DictSet(catalog.Atom, "Pages", AtomOps.NewRef(pages.Id, 0));
			mPage = 0;
		}

		/// <summary>Empties the document: one catalog, no pages.</summary>
		public void Clear() { NewDocument(); }

		/// <summary>The object number of the page tree root.</summary>
		internal int PagesRoot
		{
			get
			{
				PdfObject catalog = Store.Get(Root);
				int id;
				return catalog != null && AtomOps.TryGetRef(AtomOps.DictGet(catalog.Atom, "Pages"), out id) ? id : 0;
			}
		}

		/// <summary>The pages in order.</summary>
		internal List<PdfObject> PageList() { return PdfPages.List(Store, PagesRoot); }

		public int PageCount { get { return PageList().Count; } }

		/// <summary>The current page's object number (0 when there is none).</summary>
		public int Page
		{
			get
			{
				if (mPage != 0 && Store.Get(mPage) != null) return mPage;
				List<PdfObject> pages = PageList();
				mPage = pages.Count > 0 ? pages[0].Id : 0;
				return mPage;
			}
			set
			{
				PdfObject page = Store.Get(value);
				if (page == null || PdfTypes.TypeOf(page) != ObjectType.Page) throw new ArgumentException("No page with ID " + value.ToString(CultureInfo.InvariantCulture) + ".");
				mPage = value;
			}
		}

		/// <summary>The one-based number of a page (0 when it is not in the page tree).</summary>
		public int GetPageNumberByID(int id)
		{
			List<PdfObject> pages = PageList();
			for (int i = 0; i < pages.Count; i++) if (pages[i].Id == id) return i + 1;
			return 0;
		}

		/// <summary>The object number of page number n (one-based), or 0.</summary>
		public int GetPageIDByNumber(int n)
		{
			List<PdfObject> pages = PageList();
			return n >= 1 && n <= pages.Count ? pages[n - 1].Id : 0;
		}

		/// <summary>
		/// Adds a page after the current page, with the media box given ("l b r t"), and makes it
		/// the current page. Returns its object number.
		/// </summary>
		public int AddPage(string mediaBox)
		{
			PdfObject page = new PdfObject(AtomOps.Parse("<< /Type /Page /MediaBox [" + mediaBox + "] /Resources << >> >>"));
			Store.Add(page);
			PdfObject after = PageList().Count > 0 ? Store.Get(Page) : null;
			if (after == null && PageList().Count > 0) { List<PdfObject> pages = PageList(); after = pages[pages.Count - 1]; }
			PdfPages.Insert(Store, PagesRoot, page, after);
			mPage = page.Id;
			return page.Id;
		}

		/// <summary>A page box ("l b r t"), inherited through the page tree; empty when there is none.</summary>
		public string GetPageBox(int id, string name)
		{
			PdfObject page = Store.Get(id);
			if (page == null) return string.Empty;
			NAtom box = PdfPages.Inherited(page, name);
			if (AtomOps.ArrayCount(box) != 4) return string.Empty;
			double[] v = new double[4];
			for (int i = 0; i < 4; i++)
				if (!AtomOps.TryGetNumber(Store.Resolve(AtomOps.ArrayGet(box, i)), out v[i])) return string.Empty;
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", Math.Min(v[0], v[2]), Math.Min(v[1], v[3]), Math.Max(v[0], v[2]), Math.Max(v[1], v[3]));
		}

		/// <summary>
		/// Joins the content streams of a page into one Flate-compressed stream (the parts
		/// separated by a new line). A page with one stream or none stays as it is.
		/// </summary>
		public void FlattenPage(int id)
		{
			PdfObject page = Store.Get(id);
			if (page == null) return;
			NAtom contents = Store.Resolve(AtomOps.DictGet(page.Atom, "Contents"));
			if (!AtomOps.IsArray(contents) || AtomOps.ArrayCount(contents) < 2) return;
			List<byte> data = new List<byte>();
			for (int i = 0; i < AtomOps.ArrayCount(contents); i++)
			{
				PdfObject part = Store.Deref(AtomOps.ArrayGet(contents, i));
				if (part == null || part.Data == null) continue;
				byte[] decoded = NStreamObject.DecodeAll(part, false);
				if (decoded == null) return;
				if (data.Count > 0) data.Add((byte)'\n');
				data.AddRange(decoded);
			}
			PdfObject stream = new PdfObject(AtomOps.NewDict());
			stream.Data = new byte[0];
			Store.Add(stream);
			NStreamObject so = new NStreamObject(new NIndirectObject(stream));
			so.SetData(data.ToArray());
			so.CompressFlate(false, -1);
			AtomOps.DictSet(page.Atom, "Contents", AtomOps.NewRef(stream.Id, 0));
		}

		/// <summary>
		/// Hands a callback block on to the engine function fn. The stand-in's own loops make no
		/// such calls, so there is nothing to hand on to.
		/// </summary>
		public static void GenericCallback(GFunc fn, IntPtr data)
		{
		}

		/// <summary>
		/// Engine methods on the document. XPS import (c is the callback's address and the path):
		/// xpstopdf converts the XPS file to PDF, and its pages are added after the current page.
		/// </summary>
		public void InvokeMethod(XMethod method, int a, int b, string c, out string result)
		{
			result = null;
			if (method != XMethod.ImportXps) return;
			NDoc source = new NDoc();
			using (TempFile pdf = new TempFile(".pdf"))
			{
				ConverterPrograms.Run("xpstopdf", ConverterPrograms.Quote(c.Substring(c.IndexOf(' ') + 1)) + " " + ConverterPrograms.Quote(pdf.Path), -1, "XPS import is not available.");
				result = source.ReadPdf(File.ReadAllBytes(pdf.Path), null);
			}
			Dictionary<int, int> map = new Dictionary<int, int>();
			foreach (PdfObject page in source.PageList())
			{
				NAtom copy = CopyFrom(source, page.Atom, map);
				PdfObject added = Store.Get(AddPage(source.GetPageBox(page.Id, "MediaBox")));
				foreach (string key in copy.GetKeys()) AtomOps.DictSet(added.Atom, key, copy.GetValue(key));
			}
		}

		/// <summary>
		/// The objects a bare type name asks for: an empty field, a form XObject (a stream), a
		/// signature widget, and a signature dictionary whose placeholders signing fills in.
		/// </summary>
		private static readonly Dictionary<string, string> sTemplates = new Dictionary<string, string>(StringComparer.Ordinal)
		{
			{ "/Field", "<< >>" },
			{ "/XObject", "<< /Type /XObject /Subtype /Form /BBox [0 0 0 0] /Resources << >> >>" },
			{ "/Annot", "<< /Type /Annot /Subtype /Widget /FT /Sig >>" },
			{ "/Sig", "<< /Type /Sig /Filter /Adobe.PPKLite /SubFilter /adbe.pkcs7.detached /Contents <> /ByteRange [] >>" },
		};

		/// <summary>Adds an object given in PDF syntax, or of a type named in sTemplates; returns its object number.</summary>
		public int AddObject(string text)
		{
			string template;
			NIndirectObject obj = NIndirectObject.NewFromString(text != null && sTemplates.TryGetValue(text, out template) ? template : text);
			if (text == "/XObject") obj.O.Data = new byte[0];
			return Store.Add(obj.O);
		}

		/// <summary>
		/// Deletes an object; a page is taken out of the page tree too, and a stream out of the
		/// contents of the pages that draw it.
		/// </summary>
		public void Delete(int id)
		{
			PdfObject obj = Store.Get(id);
			if (obj == null) return;
			if (obj.IsStream)
				foreach (PdfObject page in PageList())
				{
					NAtom contents = AtomOps.DictGet(page.Atom, "Contents");
					int item;
					if (AtomOps.TryGetRef(contents, out item) && item == id) AtomOps.DictRemove(page.Atom, "Contents");
					contents = Store.Resolve(contents);
					for (int i = AtomOps.ArrayCount(contents) - 1; i >= 0; i--)
						if (AtomOps.TryGetRef(AtomOps.ArrayGet(contents, i), out item) && item == id) AtomOps.ArrayRemoveAt(contents, i);
				}
			if (PdfTypes.TypeOf(obj) == ObjectType.Page)
			{
				List<PdfObject> pages = PageList();
				int index = pages.IndexOf(obj);
				PdfPages.Remove(Store, obj);
				if (mPage == id) mPage = index > 0 ? pages[index - 1].Id : (pages.Count > 1 ? pages[1].Id : 0);
			}
			if (id == Root) return;
			Store.Remove(obj);
		}

		/// <summary>The value of an info path of object id; id 0 holds the document-level settings.</summary>
		public string GetInfo(int id, string path)
		{
			if (id == 0)
			{
				string special;
				if (GetFormSetting(path, out special)) return special;
				string value;
				return mSettings.TryGetValue(path ?? string.Empty, out value) ? value : string.Empty;
			}
			PdfObject obj = Store.Get(id);
			if (obj == null) return string.Empty;
			if (path != null && path.StartsWith("Page.", StringComparison.Ordinal))
			{
				int n;
				if (int.TryParse(path.Substring(5), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
				{
					List<PdfObject> pages = PdfPages.List(Store, id);
					return n >= 1 && n <= pages.Count ? pages[n - 1].Id.ToString(CultureInfo.InvariantCulture) : string.Empty;
				}
			}
			return PdfInfoPath.Get(obj, path) ?? string.Empty;
		}

		public int GetInfoInt(int id, string path)
		{
			double d;
			return double.TryParse(GetInfo(id, path), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
		}

		/// <summary>Sets the value of an info path of object id; id 0 holds the document-level settings.</summary>
		public void SetInfo(int id, string path, string value)
		{
			if (id == 0)
			{
				if (SetFormSetting(path, value)) return;
				mSettings[path ?? string.Empty] = value ?? string.Empty;
				return;
			}
			PdfObject obj = Store.Get(id);
			if (obj == null) throw new ArgumentException("No object with ID " + id.ToString(CultureInfo.InvariantCulture) + ".");
			PdfInfoPath.Set(obj, path, value);
		}

		/// <summary>Reads a PDF file into the document, replacing its content. Returns null, or the reason the file cannot be read.</summary>
		public string ReadPdf(byte[] data, string password)
		{
			NewDocument();
			string error = new PdfFileReader(this, data).Read();
			if (error != null) NewDocument();
			return error;
		}

		/// <summary>Writes the document as a PDF file; incremental appends the changes to the bytes read.</summary>
		public void Save(Stream stream, bool incremental)
		{
			new PdfFileWriter(this).Write(stream, incremental && Original != null);
		}
	}
}
