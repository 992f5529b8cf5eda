using System;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using Xunit;
using Xunit.Abstractions;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class ScratchEngine
	{
		private readonly ITestOutputHelper o;
		public ScratchEngine(ITestOutputHelper o) { this.o = o; }

		[Fact]
		public void Scratch()
		{
			foreach (string f in new[] { "/tmp/gs3.pdf", "/tmp/gs3-objstm.pdf", "/tmp/gs3-enc.pdf" })
			{
				NDoc g = new NDoc();
				string e = g.ReadPdf(File.ReadAllBytes(f), null);
				o.WriteLine(f + ": err=" + e + " pages=" + g.PageCount + " producer=" + g.GetInfo(0, "x"));
				if (e != null) continue;
				g.SetInfo(g.Root, "Lang:Text", "en-GB");
				using (var fs = File.Create(f + ".out.pdf")) g.Save(fs, false);
				using (var fs = File.Create(f + ".inc.pdf")) g.Save(fs, true);
			}
			NDoc d = new NDoc();
			d.AddPage("0 0 612 792");
			int p2 = d.AddPage("0 0 612 792");
			int s = d.AddObject("<< >>");
			new NStreamObject(d.Soup.GetObject(s)).SetText("BT /F1 24 Tf 72 700 Td (Hello) Tj ET");
			new NStreamObject(d.Soup.GetObject(s)).CompressFlate(false, -1);
			d.SetInfo(p2, "Contents:Ref", s.ToString());
			d.SetInfo(p2, "Resources/Font/F1", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>");
			string path = Path.Combine(Path.GetTempPath(), "scratch1.pdf");
			using (var fs = File.Create(path)) d.Save(fs, false);
			o.WriteLine(File.ReadAllText(path).Substring(0, 400));
			NDoc r = new NDoc();
			string err = r.ReadPdf(File.ReadAllBytes(path), null);
			o.WriteLine("err=" + err + " pages=" + r.PageCount + " title=" + r.GetInfo(p2, "Resources/Font/F1/BaseFont"));
			r.SetInfo(r.Root, "Lang:Text", "en-GB");
			using (var fs = File.Create(path + ".inc.pdf")) r.Save(fs, true);
			o.WriteLine(File.ReadAllText(path + ".inc.pdf").Substring(File.ReadAllText(path).Length));
		}
	}
}
