using System;
using System.IO;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf14.Internal.Office;
using WebAlvetor.ABCpdf14.Internal.WebGL;
using WebAlvetor.ABCpdf14.Internal.Xps;
using WebAlvetor.ABCpdf14.Internal.Xps.Markup;
using Path = System.IO.Path;
using XpsPath = WebAlvetor.ABCpdf14.Internal.Xps.Markup.Path;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class InternalTests
	{
		private static string WriteXps(Action<XmlWriter> write)
		{
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
			using (XmlWriter w = XmlWriter.Create(sb, settings))
				write(w);
			return sb.ToString();
		}

		// Job: the WebGL export writes its view controller script to a folder.
		[Fact]
		public void WebGLViewControllerScriptIsWrittenToTheFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "abc-webgl-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				Assert.True(CreateViewControllerJS.WriteViewControllerScript(dir));
				string js = File.ReadAllText(Path.Combine(dir, CreateViewControllerJS.Filename));
				Assert.Contains("class JSViewControllerInputs", js);
				Assert.Contains("class JSViewController", js);
				// Each statement starts a line of its own, one tab in per open block.
				Assert.Contains("\n\tmouseDown = 0;", js);
				Assert.Equal(CountOf(js, '{'), CountOf(js, '}'));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void WebGLViewControllerScriptNeedsAFolder()
		{
			Assert.False(CreateViewControllerJS.WriteViewControllerScript(null));
			Assert.False(CreateViewControllerJS.WriteViewControllerScript(""));
		}

		private static int CountOf(string s, char c)
		{
			int n = 0;
			foreach (char ch in s)
				if (ch == c) n++;
			return n;
		}

		// Job: the Word export places a paragraph in an absolutely placed text box.
		[Fact]
		public void WordTextBoxHoldsAParagraphInsideShapeAndTextBox()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement body = doc.CreateElement("w:body", WordExporterBase.WordprocessingNS);
			doc.AppendChild(body);
			OpenXmlFactory factory = new OpenXmlFactory(WordExporterBase.WordprocessingNS);
			string style = WordElementBuilder.StandardShapeStyle(10.5, 20, 100, 50, WordElementBuilder.StandardZIndex(1));
			XmlElement para = WordElementBuilder.CreateTextBoxWithTopAlignHack(factory, doc, body, style);

			Assert.Equal("w:p", para.Name);
			Assert.Equal("w:txbxContent", para.ParentNode.Name);
			Assert.Equal("v:textbox", para.ParentNode.ParentNode.Name);
			XmlElement shape = (XmlElement)para.ParentNode.ParentNode.ParentNode;
			Assert.Equal("v:shape", shape.Name);
			Assert.Equal("w:pict", shape.ParentNode.Name);
			// The invariant culture and the z-index base: id 1 gives -25158976.
			Assert.Contains("10.5", shape.GetAttribute("style"));
			Assert.Contains("z-index:-25158976", shape.GetAttribute("style"));
			Assert.Equal("w:r", para.FirstChild.Name);
		}

		// Job: XPS page markup with keyed resources at the top of the page canvas.
		[Fact]
		public void XpsCanvasWritesItsResourceDictionaryBeforeItsChildren()
		{
			XpsPageResourceDictionary dict = new XpsPageResourceDictionary();
			XpsPath keyed = new XpsPath();
			keyed.Key = "p1";
			keyed.AbbreviatedData = "M 0,0 L 10,10";
			dict.Add(keyed);
			Canvas canvas = new Canvas();
			XpsPath child = new XpsPath();
			child.AbbreviatedData = "M 1,1 L 2,2";
			canvas.Elements.Add(child);

			string xml = WriteXps(w => canvas.Add(new XpsDocumentResources(), w, dict));

			Assert.StartsWith("<Canvas xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"><Canvas.Resources><ResourceDictionary><Path x:Key=\"p1\" Data=\"M 0,0 L 10,10\"", xml);
			Assert.True(xml.IndexOf("</Canvas.Resources>", StringComparison.Ordinal) < xml.IndexOf("Data=\"M 1,1 L 2,2\"", StringComparison.Ordinal));
		}

		[Fact]
		public void XpsGlyphsNeedTheirFontInThePackage()
		{
			XpsDocumentResources resources = new XpsDocumentResources();
			Glyphs glyphs = new Glyphs("font1", 12);
			glyphs.UnicodeString = "Hi";
			Assert.Throws<InvalidOperationException>(() => WriteXps(w => glyphs.Add(resources, w)));

			resources["font1"] = "/Resources/font1.odttf";
			string xml = WriteXps(w => glyphs.Add(resources, w));
			Assert.Contains("Fonturi=\"/Resources/font1.odttf\"", xml);
			Assert.Contains("FontRenderingEmSize=\"12\"", xml);
		}
	}
}
