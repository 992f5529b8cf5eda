using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using WebAlvetor.ABCpdf14.Internal.WebKit;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		/// <summary>
		/// How long an HTML engine may take over a page, in milliseconds (the WebKit task's own
		/// default).
		/// </summary>
		private const int HtmlTimeout = 20000;

		/// <summary>
		/// Add a web page, given by its URL, through the engine HtmlOptions names (Chrome or
		/// WebKit). With HtmlOptions.AllPages each page of it becomes a page of the document, the
		/// first on the current page and each other on a page added after it; otherwise its
		/// first page is drawn into Rect. Returns the ID of the layer the first page is drawn in.
		/// </summary>
		[Category("Settings"), Description("Add a web page.")]
		public int AddImageUrl(string url)
		{
			XHtmlOptions html = HtmlOptions;
			NHtmlOptions options = new NHtmlOptions(mDoc);
			options.BrowserWidth = html.BrowserWidth;
			options.DisableFireShield = html.DisableFireShield;
			options.Timeout = HtmlTimeout;
			HtmlManagedOptions managed = new HtmlManagedOptions();
			managed.Margins = html.Margins;
			managed.Header = html.Header;
			managed.Footer = html.Footer;
			managed.Outline = html.Outline;
			managed.Tagged = html.Tagged;
			managed.FireShield = html.DisableFireShield ? new HtmlFireShieldOptions() { Policy = HtmlFireShieldPolicy.None } : html.FShield;
			XRect rect = Rect;
			const double pointToMicron = 25400.0 / 72;
			byte[] data;
			if (html.Engine == EngineType.Chrome)
			{
				options.Engine = HtmlEngine.Chrome;
				using (ABCChromeWorker worker = new ABCChromeWorker(options, managed))
				{
					ABCChromeWorker.WebPageResult result = worker.AddImageURL(url, options, html.BrowserWidth, managed, rect.Width * pointToMicron, rect.Height * pointToMicron, html.AllPages, pointToMicron);
					if (!string.IsNullOrEmpty(result.Error))
						throw new Exception(result.Error);
					data = TakePdf(result.Response.PDFPath);
				}
				// With all pages the worker lays the HTML out on Rect and prints the margins
				// around it.
				Margins margins = managed.Margins;
				if (html.AllPages && margins != null && !margins.AreZero)
					rect = XRect.FromSides(rect.Left - margins.Left, rect.Bottom - margins.Bottom, rect.Right + margins.Right, rect.Top + margins.Top);
			}
			else if (html.Engine == EngineType.WebKit)
			{
				using (WebKitWorker worker = new WebKitWorker(options, html.BrowserWidth, managed))
				{
					WebPageResponse response = worker.AddImageURL(url, rect.Width * 1000 / 72, rect.Height * 1000 / 72);
					if (response.PDFPath == null)
						throw PDFException.Create("wkHTMLtoPDF made no PDF of " + url + " (exit code " + response.Results.ExitCode + ").");
					data = TakePdf(response.PDFPath);
				}
			}
			else
				throw PDFException.Create("The " + html.Engine + " HTML engine is only available on Windows.");
			using (Doc doc = new Doc())
			{
				doc.Read(data);
				int id = 0;
				int count = html.AllPages ? doc.PageCount : 1;
				List<int> pages = new List<int>();
				for (int i = 1; i <= count; i++)
				{
					if (i > 1)
						AddPage();
					int form = mDoc.AddPageForm(doc.mDoc, doc.mDoc.GetPageIDByNumber(i), null);
					int layer = mDoc.DrawXObject(DrawingPage(), form, rect.mRect);
					if (i == 1)
						id = layer;
					pages.Add(DrawingPage());
				}
				// The engine's outline (HtmlOptions.Outline) becomes bookmarks to the pages drawn.
				if (html.Outline)
					AddBookmarks(doc.Bookmark, Bookmark, pages);
				return id;
			}
		}

		private static void AddBookmarks(Bookmark from, Bookmark to, List<int> pages)
		{
			foreach (Bookmark kid in from)
			{
				Bookmark mark = to[to.Add(kid.Title)];
				Page page = kid.Page;
				if (page != null && page.PageNumber <= pages.Count)
					mark.PageID = pages[page.PageNumber - 1];
				AddBookmarks(kid, mark, pages);
			}
		}

		/// <summary>
		/// The PDF an engine made, read before the engine's folder goes; the file is deleted.
		/// </summary>
		private static byte[] TakePdf(string path)
		{
			try
			{
				return File.ReadAllBytes(path);
			}
			finally
			{
				TempFile.DeleteFile(path);
			}
		}

		/// <summary>
		/// Add HTML, given as text, as AddImageUrl adds a web page: it is written to a temporary
		/// .html file, given to the engine as a file URL. Returns the ID of the layer the first
		/// page is drawn in.
		/// </summary>
		[Category("Settings"), Description("Add HTML.")]
		public int AddImageHtml(string html)
		{
			string path = WebKitWorker.SaveHtmlToTempFile(html);
			try
			{
				return AddImageUrl(new Uri(path).AbsoluteUri);
			}
			finally
			{
				TempFile.DeleteFile(path);
			}
		}
	}
}
