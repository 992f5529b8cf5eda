using System;
using System.IO;
using WebAlvetor.ABCpdf14;

namespace Example
{
	/// <summary>
	/// The library's start: make a document with two pages, save it, read it back.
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
			return 0;
		}
	}
}
