using System;
using System.IO;
using WebAlvetor.ABCpdf14;

namespace Example
{
	/// <summary>
	/// The library's start: make a document with two pages, save it, read it back; then draw
	/// text, shapes and an image on a page and save that.
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			Console.WriteLine("Version: " + XSettings.Version);
			Console.WriteLine("License valid: " + XSettings.LicenseValid + " (" + XSettings.LicenseType + ")");

			string path = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "example.pdf");
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				doc.AddPage();
				doc.SetInfo(doc.Root, "Lang:Text", "en-US");
				doc.Save(path);
				Console.WriteLine("Saved " + doc.PageCount + " pages to " + path);
			}

			using (Doc doc = new Doc())
			{
				doc.Read(path);
				Console.WriteLine("Read back: PageCount " + doc.PageCount + ", MediaBox " + doc.MediaBox.String + ", Lang " + doc.GetInfo(doc.Root, "Lang"));
			}

			// Draw text, a filled rectangle, an oval and an image, each where Rect puts it.
			string drawing = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetFileNameWithoutExtension(path) + "-drawing.pdf");
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				doc.Rect.String = "72 560 540 720";
				doc.FontSize = 24;
				doc.Color.String = "0 0 128";
				doc.AddText("Hello from WebAlvetor.ABCpdf14. This text is laid out in the rectangle and wraps at its right edge.");

				doc.Rect.String = "72 380 272 500";
				doc.Color.String = "200 30 30";
				doc.FillRect();

				doc.Rect.String = "340 380 540 500";
				doc.Color.String = "0 128 0";
				doc.Width = 4;
				doc.AddOval(false);

				using (XImage image = new XImage())
				{
					image.SetFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "photo.jpg"));
					doc.Rect.String = "72 100 312 250";
					doc.AddImageObject(image, true);
				}

				int font = doc.EmbedFont("DejaVu Sans");
				if (font != 0)
				{
					doc.Font = font;
					doc.FontSize = 14;
					doc.Color.String = "0 0 0";
					doc.Rect.String = "340 100 540 250";
					doc.AddText("This text is in DejaVu Sans, a TrueType font embedded in the file.");
				}
				doc.Save(drawing);
				Console.WriteLine("Saved a drawing to " + drawing);
			}
			return 0;
		}
	}
}
