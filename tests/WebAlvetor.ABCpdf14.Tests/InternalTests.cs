/*
 * Exercises internal exporters and HTML engine workers: WebGL scripts and shaders, Word text
 * boxes, XPS markup, Chrome and WebKit command lines and messages, FireShield rules, SVG
 * attributes, 3D materials, char views over rune maps and the HTML canvas writer. In a collection
 * of its own, it also covers the Docling wrappers over Python objects. WriteXps, and the same
 * writer settings reused elsewhere, produce fragments with no declaration, so the output can be
 * matched from its first element. Tests that touch the disk use a GUID-named path under the temp
 * folder and remove it in finally. The engine tests expect the errors that come when a worker
 * program or library cannot be found.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using WebAlvetor.ABCpdf14.Internal.HTML;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf14.Internal.Office;
using WebAlvetor.ABCpdf14.Internal.SVG;
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.ABCpdf14.Internal.SVG.Elements;
using WebAlvetor.ABCpdf14.Internal.WebKit;
using WebAlvetor.ABCpdf14.Internal.WebGL;
using WebAlvetor.ABCpdf14.Internal.Xps;
using WebAlvetor.ABCpdf14.Internal.Xps.Markup;
using Path = System.IO.Path;
using XpsPath = WebAlvetor.ABCpdf14.Internal.Xps.Markup.Path;
using XpsColor = WebAlvetor.ABCpdf14.Internal.Xps.Markup.Color;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class InternalTests
	{
		/// <summary>
		/// Runs write against an XmlWriter over a StringBuilder. Fragment conformance allows bare
		/// elements, and the writer is disposed before ToString so that all buffered output reaches
		/// sb.
		/// </summary>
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
			// The GUID in "N" form gives each run its own folder name.
			string dir = Path.Combine(Path.GetTempPath(), "abc-webgl-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				// Returns true once the script is written into the folder under
				// CreateViewControllerJS.Filename.
				Assert.True(CreateViewControllerJS.WriteViewControllerScript(dir));
				string js = File.ReadAllText(Path.Combine(dir, CreateViewControllerJS.Filename));
				Assert.Contains("class JSViewControllerInputs", js);
				Assert.Contains("class JSViewController", js);
				// Each statement starts a line of its own, one tab in per open block.
				Assert.Contains("\n\tmouseDown = 0;", js);
				// Matching brace counts are a quick check that every generated block is closed.
				Assert.Equal(CountOf(js, '{'), CountOf(js, '}'));
			}
			finally
			{
				// The recursive delete removes the script along with the folder.
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void WebGLViewControllerScriptNeedsAFolder()
		{
			// A null or empty folder is refused with false rather than an exception.
			Assert.False(CreateViewControllerJS.WriteViewControllerScript(null));
			Assert.False(CreateViewControllerJS.WriteViewControllerScript(""));
		}

		/// <summary>
		/// Counts occurrences of c with a plain scan, used for the brace checks.
		/// </summary>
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
			// The body uses the w prefix in the WordprocessingML namespace, the same namespace the
			// factory is built with.
			XmlElement body = doc.CreateElement("w:body", WordExporterBase.WordprocessingNS);
			doc.AppendChild(body);
			OpenXmlFactory factory = new OpenXmlFactory(WordExporterBase.WordprocessingNS);
			// Left 10.5, top 20, width 100 and height 50, with StandardZIndex(1) as the stacking
			// value.
			string style = WordElementBuilder.StandardShapeStyle(10.5, 20, 100, 50, WordElementBuilder.StandardZIndex(1));
			// Returns the innermost paragraph, which already holds a run, so text can be added
			// straight into it.
			XmlElement para = WordElementBuilder.CreateTextBoxWithTopAlignHack(factory, doc, body, style);

			Assert.Equal("w:p", para.Name);
			Assert.Equal("w:txbxContent", para.ParentNode.Name);
			Assert.Equal("v:textbox", para.ParentNode.ParentNode.Name);
			// Walking up from the paragraph: w:p sits inside w:txbxContent, inside v:textbox,
			// inside v:shape, inside w:pict.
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
			// Keyed resources go into the page dictionary, not among the canvas's elements.
			XpsPageResourceDictionary dict = new XpsPageResourceDictionary();
			XpsPath keyed = new XpsPath();
			keyed.Key = "p1";
			keyed.AbbreviatedData = "M 0,0 L 10,10";
			dict.Add(keyed);
			Canvas canvas = new Canvas();
			XpsPath child = new XpsPath();
			child.AbbreviatedData = "M 1,1 L 2,2";
			canvas.Elements.Add(child);

			// Canvas.Add gets both the document resources and the page dictionary, and writes the
			// dictionary at its top.
			string xml = WriteXps(w => canvas.Add(new XpsDocumentResources(), w, dict));

			// The x prefix is declared on the canvas, so the x:Key of each resource resolves.
			Assert.StartsWith("<Canvas xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"><Canvas.Resources><ResourceDictionary><Path x:Key=\"p1\" Data=\"M 0,0 L 10,10\"", xml);
			// The resources are closed before the first child path is written.
			Assert.True(xml.IndexOf("</Canvas.Resources>", StringComparison.Ordinal) < xml.IndexOf("Data=\"M 1,1 L 2,2\"", StringComparison.Ordinal));
		}

		[Fact]
		public void XpsGlyphsNeedTheirFontInThePackage()
		{
			XpsDocumentResources resources = new XpsDocumentResources();
			Glyphs glyphs = new Glyphs("font1", 12);
			glyphs.UnicodeString = "Hi";
			// With no package entry for "font1", the glyphs cannot write a FontUri and throw.
			Assert.Throws<InvalidOperationException>(() => WriteXps(w => glyphs.Add(resources, w)));

			// Mapping the font key to its part name lets FontUri point at that part.
			resources["font1"] = "/Resources/font1.odttf";
			string xml = WriteXps(w => glyphs.Add(resources, w));
			Assert.Contains("FontUri=\"/Resources/font1.odttf\"", xml);
			Assert.Contains("FontRenderingEmSize=\"12\"", xml);
		}
		// Job: a conversion request goes to the Chrome worker through its message file and the
		// worker's result comes back.
		[Fact]
		public void ChromeWorkerMessageRoundTrip()
		{
			// Message file path, made unique by a GUID. The messenger reads and writes only this
			// file.
			string file = Path.Combine(Path.GetTempPath(), "abc-chrome-" + Guid.NewGuid().ToString("N") + ".json");
			try
			{
				ABCChromeMessenger messenger = new ABCChromeMessenger(file);
				ABCChromeMessage request = new ABCChromeMessage();
				// The URL holds a space and quotes, so the JSON escaping is tested in both
				// directions.
				request.Set(true, ABCChromeMessage.Field.URL, "file:///tmp/a \"b\".html");
				// With false and an empty value, the field is left out of the file.
				request.Set(false, ABCChromeMessage.Field.HEADER_TEMPLATE, "");
				// With true, a null value is still written, as an empty string.
				request.Set(true, ABCChromeMessage.Field.ERROR, null);
				// Send writes the request to the file and gives it a GUID, which is read back
				// next.
				messenger.Send(request);
				string guid = request.Get(ABCChromeMessage.Field.GUID);
				// The file still holds the request: no answer yet.
				Assert.Null(messenger.Receive(guid));

				// The worker reads the request and answers with its result.
				ABCChromeMessage seen = ABCChromeMessage.Parse(File.ReadAllText(file));
				Assert.Equal(ABCChromeMessage.MsgType.REQUEST, seen.Type);
				Assert.Equal("file:///tmp/a \"b\".html", seen.Get(ABCChromeMessage.Field.URL));
				Assert.DoesNotContain("HEADER_TEMPLATE", File.ReadAllText(file));
				Assert.Contains("\"ERROR\":\"\"", File.ReadAllText(file));
				// Acting as the worker: the file is overwritten with a result for the same GUID.
				// The \n inside the JSON string is an escaped newline.
				File.WriteAllText(file, "{\"TYPE\":\"RESULT\",\"GUID\":\"" + guid + "\",\"HTTP_STATUS\":\"200\",\"SCRIPT_RETVAL\":\"line1\\nline2\"}");

				// Receive takes a message only when its GUID matches the one asked for.
				ABCChromeMessage reply = messenger.Receive(guid);
				Assert.NotNull(reply);
				Assert.True(reply.IsValid);
				Assert.Equal(ABCChromeMessage.MsgType.RESULT, reply.Type);
				Assert.Equal("200", reply.Get(ABCChromeMessage.Field.HTTP_STATUS));
				Assert.Equal("line1\nline2", reply.Get(ABCChromeMessage.Field.SCRIPT_RETVAL));
				// A field missing from the reply reads as an empty string.
				Assert.Equal("", reply.Get(ABCChromeMessage.Field.PDF_PATH));
				// A result is taken out of the file.
				Assert.False(File.Exists(file));
			}
			finally
			{
				// Removes the file if a failed assert left it behind.
				if (File.Exists(file)) File.Delete(file);
			}
		}

		[Fact]
		public void ChromeWorkerRepliesForOtherJobsOrGarbledAreNotTaken()
		{
			string file = Path.Combine(Path.GetTempPath(), "abc-chrome-" + Guid.NewGuid().ToString("N") + ".json");
			try
			{
				ABCChromeMessenger messenger = new ABCChromeMessenger(file);
				// A progress message for another job: Receive returns null and leaves the file in
				// place.
				File.WriteAllText(file, "{\"TYPE\":\"PROGRESS\",\"GUID\":\"other\",\"PDF_PATH\":\"/tmp/ABC_1\"}");
				Assert.Null(messenger.Receive("mine"));
				Assert.True(File.Exists(file));

				// Truncated JSON.
				File.WriteAllText(file, "{\"TYPE\":\"RESULT\",\"GUID\":");
				// A message that cannot be parsed is still returned, marked invalid, rather than
				// null.
				ABCChromeMessage garbled = messenger.Receive("mine");
				Assert.NotNull(garbled);
				Assert.False(garbled.IsValid);

				// An unknown TYPE makes a message invalid even though it parses.
				Assert.False(ABCChromeMessage.Parse("{\"TYPE\":\"SOMETHING\",\"GUID\":\"x\"}").IsValid);
			}
			finally
			{
				if (File.Exists(file)) File.Delete(file);
			}
		}

		// Job: the 3D export keeps one material per distinct colour and settings.
		[Fact]
		public void MaterialManagerMergesEqualMaterials()
		{
			MaterialManager manager = new MaterialManager();
			// One settings object is shared by every material below, so only the colour or texture
			// differs.
			MaterialInfo info = manager.GetMaterialInfo();
			int red = manager.AddColorMaterial(new VertexColor(1, 0, 0, 1), -1, info, false);
			int blue = manager.AddColorMaterial(new VertexColor(0, 0, 1, 1), -1, info, false);
			// Same colour and settings as red, so the manager returns index 0 instead of adding a
			// material.
			int red2 = manager.AddColorMaterial(new VertexColor(1, 0, 0, 1), -1, info, false);
			// The texture material takes the next free index, 2.
			int tex = manager.AddTextureMaterial(3, -1, info, true);

			Assert.Equal(0, red);
			Assert.Equal(1, blue);
			Assert.Equal(red, red2);
			Assert.Equal(2, tex);
			Assert.Equal(3, manager.NumMaterials);
			// An index past the end gives null rather than an exception.
			Assert.Null(manager.GetMaterialByIndex(3));
			// A material can be found again by its generated name.
			Assert.True(manager.HasMaterial(manager.GetMaterialByIndex(1).Name));
		}

		[Fact]
		public void MarginsBelowPdfPrecisionAreZero()
		{
			// ±0.000004 counts as zero, while 0.00001 does not.
			Assert.True(new Margins(0.000004, -0.000004, 0, 0).AreZero);
			Assert.False(new Margins(0, 0, 0.00001, 0).AreZero);
		}
		private sealed class CodePoints : IRuneConvert<int>
		{
			/// <summary>
			/// Only code points up to 0xFFFF fit in one char. For the rest, RuneToChar returns
			/// false with '\0'.
			/// </summary>
			public bool RuneIsChar(int rune) { return rune <= 0xFFFF; }
			public bool RuneToChar(int rune, out char value) { value = rune <= 0xFFFF ? (char)rune : '\0'; return rune <= 0xFFFF; }
			public int ToRune(char value) { return value; }
		}

		[Fact]
		public void CharViewsOfRuneMapsHideRunesBeyondOneCharAndAreReadOnly()
		{
			var byRune = new System.Collections.Generic.Dictionary<int, string> { { 'A', "a" }, { 0x1F600, "smile" }, { 'B', "b" } };
			// The char view hides the entry for 0x1F600, which does not fit a char, so only A and
			// B are seen.
			var byChar = new MapFromCharRune<System.Collections.Generic.Dictionary<int, string>, int, string>(byRune, new CodePoints());
			Assert.Equal(2, byChar.Count);
			Assert.Equal("b", byChar['B']);
			Assert.Equal(new[] { 'A', 'B' }, System.Linq.Enumerable.ToArray(byChar.Keys));
			// The view is read-only.
			Assert.Throws<NotSupportedException>(() => byChar.Add('C', "c"));
			// Two visible pairs do not fit in a two-slot array starting at index 1.
			Assert.Throws<ArgumentOutOfRangeException>(() => byChar.CopyTo(new System.Collections.Generic.KeyValuePair<char, string>[2], 1));

			var toRune = new System.Collections.Generic.Dictionary<string, int> { { "a", 'A' }, { "smile", 0x1F600 } };
			// The reverse view hides entries whose value does not fit a char, here "smile".
			var toChar = new MapToCharRune<System.Collections.Generic.Dictionary<string, int>, string, int>(toRune, new CodePoints());
			Assert.Equal(1, toChar.Count);
			Assert.Equal('A', toChar["a"]);
			Assert.False(toChar.TryGetValue("smile", out char c));
		}
		/// <summary>
		/// Each test gets options over a fresh NDoc, so settings changed in one test never reach
		/// another.
		/// </summary>
		private static NHtmlOptions NewHtmlOptions()
		{
			return new NHtmlOptions(new NDoc());
		}

		// Job: an HTML page conversion with the Chrome145 engine, whose worker program is not
		// installed here (the stand-in is the Chrome engine's): it fails with the library's own
		// start-up error.
		[Fact]
		public void ChromeConversionReportsAMissingWorkerProgram()
		{
			NHtmlOptions options = NewHtmlOptions();
			options.Engine = HtmlEngine.Chrome145;
			HtmlManagedOptions managed = new HtmlManagedOptions();
			using (ABCChromeWorker worker = new ABCChromeWorker(options, managed))
			{
				// Start-up fails inside AddImageURL. The error comes wrapped in a plain Exception
				// whose inner FileNotFoundException names the program path for the engine.
				Exception ex = Assert.Throws<Exception>(() => worker.AddImageURL("file:///tmp/page.html", options, 800, managed, 210000, 297000, true, 352.78));
				Assert.Equal("Could not startup ABCChrome worker process.", ex.Message);
				FileNotFoundException missing = Assert.IsType<FileNotFoundException>(ex.InnerException);
				Assert.Equal(ABCChromePool.GetABCChromePath(HtmlEngine.Chrome145), missing.FileName);
				// A worker that never started still counts as usable.
				Assert.True(worker.IsOK);
			}
		}

		[Fact]
		public void ChromeWorkerCommandLineFollowsTheOptions()
		{
			NHtmlOptions options = NewHtmlOptions();
			options.Engine = HtmlEngine.Chrome;
			options.UseProxyServer = false;
			HtmlManagedOptions managed = new HtmlManagedOptions();
			managed.Options = new System.Collections.Generic.Dictionary<string, string> { { "lang", "en GB" } };
			managed.CmdOptions = "--raw";
			ChromeWorkerCmd cmd = new ChromeWorkerCmd(options, managed);

			// Arguments: two processes, the message file, no user folder, an empty log path, error
			// level None and no FireShield rules.
			string line = cmd.MakeCommandLine("/tmp/c.json", null, "", HtmlErrorLevel.None, 2, null);
			// UseProxyServer false gives --no-proxy-server, followed by the mutex name and the
			// manager.
			Assert.StartsWith("--mcw-processes=2 --mcw-file=/tmp/c.json --no-proxy-server --mcw-mutex-name --mcw-manager=", line);
			// Engines up to Chrome run single process; the extra options are quoted when needed
			// and the raw text goes last.
			Assert.Contains(" --single-process ", line);
			Assert.DoesNotContain("--log-severity", line);
			// The option value holds a space, so it is quoted.
			Assert.EndsWith(" --lang=\"en GB\" --raw", line);

			options.Engine = HtmlEngine.Chrome145;
			// With Chrome145 the flag is left out, even when a log file and FireShield rules are
			// given.
			Assert.DoesNotContain("--single-process", new ChromeWorkerCmd(options, managed).MakeCommandLine("/tmp/c.json", "/tmp/u", "/tmp/l.log", HtmlErrorLevel.Default, 1, "READ-FILE (x)"));

			// A running worker is reused when only the raw text differs, not when the options do.
			options.Engine = HtmlEngine.Chrome;
			managed.CmdOptions = "--other";
			// Only the raw text has changed, so the running worker can still be used.
			Assert.True(cmd.IsCompatible(options, managed));
			managed.Options["lang"] = "fr";
			// A changed option value makes the worker incompatible, so a new one is needed.
			Assert.False(cmd.IsCompatible(options, managed));
		}

		[Fact]
		public void ChromeWorkerAcceptsOnlyWellFormedResponses()
		{
			NHtmlOptions options = NewHtmlOptions();
			HtmlManagedOptions managed = new HtmlManagedOptions();
			using (ABCChromeWorker worker = new ABCChromeWorker(options, managed))
			{
				// The worker's own temporary folder. PDF paths named by the worker must lie inside
				// it.
				string dir = worker.TempDir.Path;
				// A direct child of the folder whose name starts with ABC_ passes.
				string ours = Path.Combine(dir, "ABC_1f2e-9");
				Assert.True(worker.IsOurPdfPath(ours));
				// A name holding .. is refused, and so are paths in another folder and relative
				// paths.
				Assert.False(worker.IsOurPdfPath(Path.Combine(dir, "ABC_../x")));
				Assert.False(worker.IsOurPdfPath(Path.Combine(Path.GetTempPath(), "ABC_1f2e")));
				Assert.False(worker.IsOurPdfPath("ABC_relative"));

				string progress = null;
				// Backslashes are doubled so that Windows paths stay valid inside JSON.
				ABCChromeMessage msg = ABCChromeMessage.Parse("{\"TYPE\":\"PROGRESS\",\"GUID\":\"g\",\"PDF_PATH\":\"" + ours.Replace("\\", "\\\\") + "\"}");
				// A first progress message with an accepted path returns no error and records the
				// path in progress.
				Assert.Null(worker.CheckResponse(msg, ref progress));
				Assert.Equal(ours, progress);
				// Later messages must name the same file; a status must be a plain number.
				ABCChromeMessage other = ABCChromeMessage.Parse("{\"TYPE\":\"RESULT\",\"GUID\":\"g\",\"PDF_PATH\":\"" + Path.Combine(dir, "ABC_2").Replace("\\", "\\\\") + "\"}");
				Assert.Equal("Invalid or missing response message.", worker.CheckResponse(other, ref progress));
				ABCChromeMessage status = ABCChromeMessage.Parse("{\"TYPE\":\"RESULT\",\"GUID\":\"g\",\"HTTP_STATUS\":\"+200\"}");
				// A status written with a sign is not a plain number, so it is refused.
				Assert.Equal("Invalid or missing response message.", worker.CheckResponse(status, ref progress));
				ABCChromeMessage noPath = ABCChromeMessage.Parse("{\"TYPE\":\"PROGRESS\",\"GUID\":\"g\"}");
				string none = null;
				// A progress message with no path, sent before any path is known, is rejected.
				Assert.Equal("Invalid or missing response message.", worker.CheckResponse(noPath, ref none));
			}
			// Line breaks, U+2028 included, become spaces.
			Assert.Equal("a b c", ABCChromeWorker.SanitizeError("a\nb\u2028c"));
			// A 5000-character message is cut to 4096 characters plus three more.
			Assert.Equal(4096 + 3, ABCChromeWorker.SanitizeError(new string('x', 5000)).Length);
		}
		// Job: the WebGL export creates the shaders its meshes need and writes them into the page.
		[Fact]
		public void WebGLShaderManagerWritesEachShaderOnce()
		{
			WebGLShaderManager manager = new WebGLShaderManager();
			// Shader indexes follow the order of creation.
			int points = manager.GetCreateShaderForType(ShaderBase.ShaderType.Pointset_Color);
			int lines = manager.GetCreateShaderForType(ShaderBase.ShaderType.Lineset_Color);
			Assert.Equal(0, points);
			Assert.Equal(1, lines);
			// Asking again for Pointset_Color, even with UseNormalMaps, returns the shader already
			// made, so each shader is written once.
			Assert.Equal(points, manager.GetCreateShaderForType(ShaderBase.ShaderType.Pointset_Color, ShaderBase.ShaderCreationFlags.UseNormalMaps));

			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
			using (XmlWriter w = XmlWriter.Create(sb, settings))
				manager.WriteEmbeddedShaders(w);
			string html = sb.ToString();
			// Each shader type is embedded as a vertex script and a fragment script, with ids made
			// from the type and the stage.
			Assert.Contains("<script id=\"Pointset_Color_VertexShader\" type=\"x-shader/x-vertex\">", html);
			Assert.Contains("<script id=\"Lineset_Color_FragmentShader\" type=\"x-shader/x-fragment\">", html);
			Assert.Contains("gl_FragColor = vertexColor_Viewport;", html);

			StringBuilder json = new StringBuilder();
			// The same shaders as a JSON object keyed by type name.
			manager.GetShadersAsJSON(json);
			string js = json.ToString();
			Assert.Contains("\"shaders\": ", js);
			Assert.Contains("\"Lineset_Color\": ", js);
			// The sources sit inside JSON strings, so they hold no line breaks.
			Assert.DoesNotContain("\n", js);
			Assert.Equal(CountOf(js, '{'), CountOf(js, '}'));
		}

		[Fact]
		public void WebGLShaderManagerRejectsUnknownTypesAndIndexes()
		{
			WebGLShaderManager manager = new WebGLShaderManager();
			// Invalid is refused, and so is any index into an empty manager.
			Assert.Throws<GraphicsException>(() => manager.GetCreateShaderForType(ShaderBase.ShaderType.Invalid));
			Assert.Throws<GraphicsException>(() => manager.GetShader(0));
			int texture = manager.GetCreateShaderForType(ShaderBase.ShaderType.TriangleSet_Texture_Light, ShaderBase.ShaderCreationFlags.UseNormalMaps);
			// The first shader made takes index 0.
			Assert.Same(manager.GetShader(texture), manager.GetShader(0));
			Assert.Equal("TriangleSet_Texture_Light_VertexShader", manager.GetShader(0).VertexShaderName);
		}
		// Job: an HTML page conversion with the WebKit engine under FireShield rules, whose
		// library is not installed here: it fails with the library's own error.
		[Fact]
		public void WebKitConversionAsksForTheMissingFireShieldLibrary()
		{
			NHtmlOptions options = NewHtmlOptions();
			HtmlManagedOptions managed = new HtmlManagedOptions();
			using (WebKitWorker worker = new WebKitWorker(options, 800, managed))
			{
				// Any exception type is accepted; only the message is checked.
				Exception ex = Assert.ThrowsAny<Exception>(() => worker.AddImageURL("file:///tmp/page.html", 210000, 297000));
				Assert.Contains("FireShield.dll", ex.Message);
			}
		}

		[Fact]
		public void WebKitCommandLinePutsGlobalOptionsBeforeTheUrl()
		{
			NHtmlOptions options = NewHtmlOptions();
			options.UseScript = true;
			options.RepaintDelay = 10;
			options.RepaintTimeout = 500;
			options.OnLoadScript = "phantom.exit(); go()";
			options.Media = HtmlMedia.Print;
			HtmlManagedOptions managed = new HtmlManagedOptions();
			// Browser width 0, so no --browser-width is written.
			WebKitTask task = new WebKitTask(options, 0, managed.FireShield, "/tmp/fs.log");
			task.UrlOrFilepath = "file:///tmp/my page.html";
			string args = task.GetCommandlineArgs();

			// The fixed switches come first.
			Assert.StartsWith(" --quiet 1 --disable-pdf-compression 1", args);
			Assert.DoesNotContain("--browser-width", args);
			// The URL holds a space, so it is passed in quotes.
			int url = args.IndexOf("\"file:///tmp/my page.html\"", StringComparison.Ordinal);
			Assert.True(url > args.IndexOf("--enable-javascript", StringComparison.Ordinal));
			Assert.True(url < args.IndexOf("--repaint-check", StringComparison.Ordinal));
			// The exit call is stripped from the user's script, which is passed quoted.
			Assert.Contains("--enqueue-javascript-string \"'(); go()'\"", args);
			Assert.Contains(" --a4", args);
			// Each quote gets a backslash, the trailing backslash is doubled, and the whole is
			// wrapped in quotes. "plain" needs none of this and stays bare.
			Assert.Equal("\"a \\\"b\\\" c\\\\\"", WebKitTask.QuoteArgument("a \"b\" c\\"));
			Assert.Equal("plain", WebKitTask.QuoteArgument("plain"));

			// FireShield rules are only made while FireShield is on.
			managed.FireShield.Policy = HtmlFireShieldPolicy.None;
			Assert.False(task.FireShieldEnabled);
			// No rules text is produced at all.
			Assert.Equal(string.Empty, task.GetFireShieldRules());
		}

		// Job: SVG lengths turned into pixels. Unit and colour names are hidden strings here, so
		// only plain numbers and whole names (given as their tokens) can be parsed.
		[Fact]
		public void SvgLengthsConvertToPixels()
		{
			SVGOptions opts = new SVGOptions();
			// A bare number is read as pixels, so a reference length such as 200 does not change
			// it.
			LengthAttribute length = new LengthAttribute("12.5", opts);
			Assert.Equal(SvgUnitType.Pixel, length.Type);
			Assert.Equal(12.5, length.ToPixels());
			Assert.Equal(12.5, length.ToPixels(200));
			// Equal to a length built from the same number.
			Assert.Equal(new LengthAttribute(12.5), length);
			// An empty string gives an empty length rather than an error.
			Assert.True(new LengthAttribute("", opts).IsEmpty);
			// A word that is not a number is refused with ArgumentException, while a comma decimal
			// fails as a format error.
			Assert.Throws<ArgumentException>(() => new LengthAttribute("wide", opts));
			Assert.Throws<FormatException>(() => new LengthAttribute("1,5", opts));
		}

		[Fact]
		public void SvgColorsResolveNamesAndInheritFromTheParent()
		{
			string red = global::am.bkh(0xe6fe678), inherit = global::am.bkh(0xe6fe504);
			Assert.Equal(new[] { 1.0, 0.0, 0.0 }, new ColorAttribute(null, null, red, "fill").Components);
			// An unknown name leaves the colour black.
			Assert.Equal(new[] { 0.0, 0.0, 0.0 }, new ColorAttribute(null, null, "nocolor", "fill").Components);

			SVGDoc doc = new SVGDoc();
			// The root sets fill. The group sets only an id, which registers it in the document's
			// ReferencedObjects.
			SVGElement root = new SVGElement(doc, null, new System.Collections.Generic.Dictionary<string, string> { { "fill", red } });
			SVGElement group = new SVGElement(doc, root, new System.Collections.Generic.Dictionary<string, string> { { "id", "g1" } });
			SVGElement shape = new SVGElement(doc, group, new System.Collections.Generic.Dictionary<string, string> { { "fill", inherit } });
			Assert.Same(group, doc.ReferencedObjects["g1"]);
			// The shape's fill resolves through the group, which sets none, to the root's fill.
			Assert.Equal(new[] { 1.0, 0.0, 0.0 }, new ColorAttribute(shape, null, inherit, "fill").Components);
		}
		// Job: reading a Word document through the WordGlue component, which is not installed
		// here: the library's own "not found" error.
		[Fact]
		public void WordDocumentReadReportsTheMissingWordGlue()
		{
			// Recognition goes by extension: .docx counts, .pdf does not.
			Assert.True(WordGlueUtils.IsWordGlueExtension(".docx"));
			Assert.False(WordGlueUtils.IsWordGlueExtension(".pdf"));
			Assert.False(WordGlueUtils.WordGlueInstalled);
			using (Doc doc = new Doc())
			{
				// Read fails with a PDFException naming WordGlue, since it is not installed.
				PDFException ex = Assert.Throws<PDFException>(() => WordGlueUtils.Read(doc, "/tmp/missing.docx"));
				Assert.Contains("WordGlue not found", ex.Message);
			}
		}
		[Fact]
		public void SByteCyclicComparerWrapsAround()
		{
			SByteCyclicComparer comparer = new SByteCyclicComparer();
			// 127 + 1 wraps to -128.
			Assert.Equal((sbyte)-128, comparer.Add(127, 1));
			// Compare returns the plain difference as an int: -128 - 127 = -255.
			Assert.Equal(-255, comparer.Compare(-128, 127));
			// 1 - (-1) = 2.
			Assert.Equal(2, comparer.Subtract(1, -1));
		}
		// A back end whose geometry is a list of figures of straight lines and curves.
		private sealed class TestPath { public System.Collections.Generic.List<TestFigure> Figures = new System.Collections.Generic.List<TestFigure>(); }
		/// <summary>
		/// Segments holds TestLine or TestCurve objects, and the media factory tells them apart by
		/// type.
		/// </summary>
		private sealed class TestFigure { public PointD Start; public bool Closed; public System.Collections.Generic.List<object> Segments = new System.Collections.Generic.List<object>(); }
		private sealed class TestLine { public PointD To; }
		private sealed class TestCurve { public PointD P1, P2, P3; }
		private sealed class TestNone { }

		/// <summary>
		/// TransformedGeometry returns the geometry unchanged, and FillContainsWithDetail always
		/// reports Intersects.
		/// </summary>
		private sealed class TestProxy : ProxyObjects.IProxyFactory<TestProxy, TestPath>
		{
			public bool HasValue(TestPath geometry) { return geometry != null; }
			public TestPath TransformedGeometry(TestPath geometry, MatrixD matrix) { return geometry; }
			public void SetFillRule(TestPath geometry, MediaFillRule rule) { }
			public MediaIntersectionDetail FillContainsWithDetail(TestPath geometry, RectD rect) { return MediaIntersectionDetail.Intersects; }
			/// <summary>
			/// Gives the canvas the TestMedia type arguments, so its region writer can walk
			/// TestPath figures.
			/// </summary>
			public void HTMLCanvasWriteRegion(Canvas<TestProxy, TestPath> canvas, TextWriter writer, PathObject<TestProxy, TestPath> path, bool fill, bool stroke)
			{
				canvas.WriteRegion<TestMedia, TestFigure, object, TestLine, TestNone, TestCurve, TestNone, TestNone, TestNone, TestNone,
					System.Collections.Generic.List<TestFigure>, System.Collections.Generic.List<object>, System.Collections.Generic.List<PointD>>(this, writer, path, fill, stroke);
			}
		}

		/// <summary>
		/// Maps the generic media accessors onto the test classes. IsPolyLineSegment and
		/// IsPolyBezierSegment always answer false.
		/// </summary>
		private sealed class TestMedia : IMediaFactory<TestPath, TestFigure, object, TestLine, TestNone, TestCurve, TestNone, TestNone, TestNone, TestNone,
			System.Collections.Generic.List<TestFigure>, System.Collections.Generic.List<object>, System.Collections.Generic.List<PointD>>
		{
			public System.Collections.Generic.List<TestFigure> GetFigures(TestPath geometry) { return geometry.Figures; }
			public PointD GetStartPoint(TestFigure figure) { return figure.Start; }
			public bool GetIsClosed(TestFigure figure) { return figure.Closed; }
			public System.Collections.Generic.List<object> GetSegments(System.Collections.Generic.List<TestFigure> figures, TestFigure figure) { return figure.Segments; }
			public bool IsLineSegment(object segment, out TestLine line) { line = segment as TestLine; return line != null; }
			public PointD GetPoint(TestLine line) { return line.To; }
			public bool IsBezierSegment(object segment, out TestCurve curve) { curve = segment as TestCurve; return curve != null; }
			public PointD GetPoint1(TestCurve curve) { return curve.P1; }
			public PointD GetPoint2(TestCurve curve) { return curve.P2; }
			public PointD GetPoint3(TestCurve curve) { return curve.P3; }
			public bool IsPolyLineSegment(object segment, out TestNone none) { none = null; return false; }
			public bool IsPolyBezierSegment(object segment, out TestNone none) { none = null; return false; }
			public System.Collections.Generic.List<PointD> GetPoints(System.Collections.Generic.List<object> segments, TestNone none) { return null; }
		}

		// Job: the HTML export draws a run of paths as one script function on a canvas block.
		[Fact]
		public void HtmlCanvasWritesPathsAsCanvasScript()
		{
			// A closed figure: a line, then a curve back toward the start.
			TestFigure figure = new TestFigure { Start = new PointD(10, 20), Closed = true };
			figure.Segments.Add(new TestLine { To = new PointD(40, 20) });
			figure.Segments.Add(new TestCurve { P1 = new PointD(40, 50), P2 = new PointD(25, 60), P3 = new PointD(10, 50) });
			TestPath geometry = new TestPath();
			geometry.Figures.Add(figure);
			// Opacity 0.5 appears as the alpha of both the fill colour and the stroke colour
			// written.
			var path = new PathObject<TestProxy, TestPath>
			{
				Id = 7, Geometry = new GeometryHolder<TestPath>(geometry), Rect = new RectD(10, 20, 30, 40),
				Filled = true, FillColor = Argb.FromArgb(255, 255, 0, 0), Opacity = 0.5,
				Stroked = true, StrokeColor = Argb.FromArgb(255, 0, 0, 255), LineWidth = 3,
				StrokeInfo = new StrokeInfo { LineCap = PathObject.LineCapType.Round, LineJoin = PathObject.LineJoinType.Bevel },
			};
			var paths = new System.Collections.Generic.List<PathObject<TestProxy, TestPath>> { path };

			StringBuilder html = new StringBuilder();
			StringWriter js = new StringWriter();
			Javascript script = new Javascript(js);
			using (XmlWriter w = XmlWriter.Create(html, new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment }))
			{
				// PageNumber 2 files the canvas function under page 2 in the script.
				var exporter = new HTMLExporter<TestProxy, TestPath>(w, script) { PageNumber = 2 };
				new Canvas<TestProxy, TestPath>(paths, 0, 1, "res").Write(exporter, new TestProxy());
			}

			// The function name joins the prefix aCanvas with the canvas id oCanvas1.
			Assert.Equal(new[] { "aCanvasoCanvas1" }, script.GetFunctions(2).ToArray());
			string code = js.ToString();
			Assert.Contains("function aCanvasoCanvas1() {", code);
			Assert.Contains("fill = \"rgba(255,0,0,0.5)\";", code);
			// Points are turned from points into pixels (4/3); the figure is closed, then filled
			// and stroked.
			Assert.Contains("canvasContext.moveTo(13.3333, 26.6667);", code);
			// 40 × 4/3 = 53.3333 and 20 × 4/3 = 26.6667, written to four decimals.
			Assert.Contains("canvasContext.lineTo(53.3333, 26.6667);", code);
			Assert.Contains("canvasContext.bezierCurveTo(53.3333, 66.6667, 33.3333, 80, 13.3333, 66.6667);\n\t\t\tcanvasContext.closePath();\n\t\t\tcanvasContext.fill();", code);
			Assert.Contains("stroke = \"rgba(0,0,255,0.5)\";", code);
			Assert.Contains("canvasContext.lineCap = \"round\";", code);
			Assert.Contains("canvasContext.lineJoin = \"bevel\";", code);
			// A line width of 3 pt × 4/3 is 4 px.
			Assert.Contains("canvasContext.lineWidth = 4;", code);
			// The style places the block in points using the rect's left and top. The width and
			// height attributes are the point sizes × 4/3: 30 becomes 40 and 40.5 becomes 54.
			Assert.Contains("<canvas id=\"oCanvas1\" style=\"position:absolute; overflow-y: hidden; overflow-x: hidden; left:10pt; top:20pt; width:30pt; height:40.5pt; z-index:7; \" width=\"40\" height=\"54\"> </canvas>", html.ToString());
		}
		[Fact]
		public void ChromeFireShieldRulesComeInTheirOrder()
		{
			HtmlFireShieldOptions shield = new HtmlFireShieldOptions();
			shield.Rules.Add("SHIELD (content=head)");
			// Arguments: enabled, engine, page URL, access log, shield options, engine folder,
			// engine log and working folder.
			string rules = ABCChromeWorker.GetFireShieldRules(true, HtmlEngine.Chrome145, "file:///C:/web/my%20page.html", "/tmp/access.log", shield, "/opt/chrome", "/tmp/cef.log", "/tmp/work");
			// Splitting on CR and LF and dropping empty entries makes the check independent of the
			// line ending.
			string[] lines = rules.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			// Order: the access log, the engine log, the page file both as written and decoded,
			// the engine resource rule, the user's rules, then the working folder.
			Assert.Equal(new[]
			{
				"LOG (/tmp/access.log)",
				"READ-FILE (/tmp/cef.log)",
				"READ-FILE (C:\\web\\my%20page.html)",
				"READ-FILE (C:\\web\\my page.html)",
				"READ-FILE (file_p_resource[(/tmp/work|/opt/chrome{SEP}...))",
				"SHIELD (content=head)",
				"READ-FILE (/tmp/work\\)",
			}, lines);
			// Older engines get no resource rule, and a disabled shield gives no rules.
			Assert.DoesNotContain("file_p_resource", ABCChromeWorker.GetFireShieldRules(true, HtmlEngine.Chrome, "http://example.test/", null, shield, "/opt/chrome", null, "/tmp/work"));
			Assert.Equal(string.Empty, ABCChromeWorker.GetFireShieldRules(false, HtmlEngine.Chrome145, "file:///a.html", "/tmp/access.log", shield, "/opt/chrome", null, "/tmp/work"));
		}
		[Fact]
		public void ChromeWorkerKeepsTheFireShieldUnlessItIsDisabled()
		{
			NHtmlOptions options = NewHtmlOptions();
			options.DisableFireShield = false;
			HtmlManagedOptions managed = new HtmlManagedOptions();
			// With FireShield left on and rules given, no disable switch is written.
			Assert.DoesNotContain("--disable-fire-shield", new ChromeWorkerCmd(options, managed).MakeCommandLine("/tmp/c.json", null, "", HtmlErrorLevel.None, 1, "READ-FILE (x)"));
			options.DisableFireShield = true;
			// When disabled, the switch is written even without rules.
			Assert.Contains("--disable-fire-shield", new ChromeWorkerCmd(options, managed).MakeCommandLine("/tmp/c.json", null, "", HtmlErrorLevel.None, 1, null));
		}

		// Job: a keyed XPS brush is written once in the page resources and referred to by its key.
		[Fact]
		public void XpsKeyedBrushIsReferredToByTheKeyItIsStoredUnder()
		{
			// A gradient with no stops is enough here; only its key matters.
			LinearGradientBrush brush = new LinearGradientBrush("0,0", "10,0", Brush.EMappingMode.Absolute, new System.Collections.Generic.List<GradientStop>());
			brush.Key = "b1";
			XpsPageResourceDictionary dict = new XpsPageResourceDictionary();
			dict.Add(brush);
			Canvas canvas = new Canvas();
			XpsPath path = new XpsPath();
			path.AbbreviatedData = "M 0,0 L 10,10";
			path.Fill = brush;
			canvas.Elements.Add(path);

			// The brush is written once in the resources, and the path writes a reference to it
			// instead of the brush.
			string xml = WriteXps(w => canvas.Add(new XpsDocumentResources(), w, dict));

			Assert.Contains("x:Key=\"b1\"", xml);
			Assert.Contains(" Fill=\"{StaticResource b1}\"", xml);
		}

		// Job: XPS markup for a path with a clip, an opacity mask and a link.
		[Fact]
		public void XpsPathWritesItsPartsUnderTheSchemasNamesAndInItsOrder()
		{
			XpsPath path = new XpsPath();
			path.AbbreviatedData = "M 0,0 L 10,10";
			// The link is written as the FixedPage.NavigateUri attribute on the path.
			path.NavigateUri = "http://example.com/";
			// An empty clip geometry and a mask with no stops are enough to make both property
			// elements appear.
			path.Clip = new PathGeometry(new PathFigure[0]);
			path.OpacityMask = new LinearGradientBrush("0,0", "10,0", Brush.EMappingMode.Absolute, new System.Collections.Generic.List<GradientStop>());

			string xml = WriteXps(w => path.Add(new XpsDocumentResources(), w));

			// The XPS schema orders a path's children RenderTransform, Clip, OpacityMask, Fill,
			// Stroke, Data.
			int clip = xml.IndexOf("<Path.Clip>", StringComparison.Ordinal);
			Assert.True(clip >= 0);
			Assert.True(clip < xml.IndexOf("<Path.OpacityMask>", StringComparison.Ordinal));
			Assert.Contains(" FixedPage.NavigateUri=\"http://example.com/\"", xml);
		}

		// Job: XPS markup for solid fills and gradient stops.
		[Fact]
		public void XpsColorsWriteHexAsSRgbAndFloatsAsScRgb()
		{
			XpsPath path = new XpsPath();
			path.AbbreviatedData = "M 0,0 L 10,10";
			path.Fill = new SolidColorBrush(Argb.FromArgb(255, 255, 0, 0));
			path.Stroke = new SolidColorBrush(Argb.FromArgb(128, 0, 0, 255));
			// XPS scRGB takes alpha first: 0.5, then red 1, green 0.25 and blue 0.
			GradientStop stop = new GradientStop(XpsColor.New(new double[] { 0.5, 1, 0.25, 0 }, null, XpsColor.TColorType.scRGB), 0);

			string xml = WriteXps(w => path.Add(new XpsDocumentResources(), w)) + WriteXps(w => stop.Add(new XpsDocumentResources(), w));

			// An opaque colour leaves out the alpha and is written as #RRGGBB.
			Assert.Contains(" Fill=\"#FF0000\"", xml);
			// Alpha 128 is 0x80 and comes first, as #AARRGGBB.
			Assert.Contains(" Stroke=\"#800000FF\"", xml);
			Assert.Contains(" Color=\"sc#0.5,1,0.25,0\"", xml);
		}

		[Fact]
		public void XpsProfileColorsWriteAsContextColor()
		{
			XpsDocumentResources resources = new XpsDocumentResources();
			resources["cmyk"] = "/Resources/cmyk.icc";
			// Five numbers, alpha first and then the four inks, written as given after the
			// profile's part name.
			XpsColor color = XpsColor.New(new double[] { 1, 0, 0.5, 1, 0 }, "cmyk", XpsColor.TColorType.CMYK);

			// The profile key is resolved through the document resources to its part path.
			Assert.Equal("ContextColor /Resources/cmyk.icc 1,0,0.5,1,0", color.GetAttribute(resources));
		}

		// Job: XPS markup for a gradient fill.
		[Fact]
		public void XpsGradientBrushWritesItsSettingsOnItsOwnElement()
		{
			LinearGradientBrush brush = new LinearGradientBrush("0,0", "10,0", Brush.EMappingMode.Absolute, new System.Collections.Generic.List<GradientStop>());
			brush.SpreadMethod = GradientBrush.ESpreadMethod.Reflect;

			string xml = WriteXps(w => brush.Add(new XpsDocumentResources(), w));

			// The settings are attributes on the brush element, and the stops follow as a property
			// element.
			Assert.StartsWith("<LinearGradientBrush StartPoint=\"0,0\" EndPoint=\"10,0\" MappingMode=\"Absolute\" SpreadMethod=\"Reflect\"><LinearGradientBrush.GradientStops", xml);
		}

		[Fact]
		public void WebGLScriptForgetsTheActiveShaderWhenItUnbindsTheProgram()
		{
			WebGLShaderManager manager = new WebGLShaderManager();
			manager.GetCreateShaderForType(ShaderBase.ShaderType.Pointset_Color);
			StringBuilder sb = new StringBuilder();
			manager.AddAllShaderHelperFunctions(sb, new Indent(0, ""), true);
			// every block that unbinds the program also clears activeShader, so the next
			// switchShader to the same shader binds its program again
			string[] unbinding = Array.FindAll(sb.ToString().Split('}'), b => b.Contains("gl.useProgram(null);"));
			// Two blocks unbind the program.
			Assert.Equal(2, unbinding.Length);
			Assert.All(unbinding, b => Assert.Contains("shaderControl.activeShader = -1;", b));
		}
	}
}

namespace WebAlvetor.ABCpdf14.Tests
{
	using WebAlvetor.ABCpdf14.Internal.Docling;
	using WebAlvetor.ABCpdf14.Python;
	using WebAlvetor.PythonNet.Runtime;

	/// <summary>
	/// Runs on its own, after the parallel tests, so that it never holds the one interpreter
	/// while the Python tests do.
	/// </summary>
	[CollectionDefinition("Docling", DisableParallelization = true)]
	public class DoclingCollection
	{
	}

	/// <summary>
	/// The Docling wrappers over Python objects, on the machine's Python 3 (libpython3.11). The
	/// Docling package itself is not installed here.
	/// </summary>
	[Collection("Docling")]
	public class DoclingTests
	{
		// Job: a Docling bounding box read from its Python object.
		[Fact]
		public void BoundingBoxReadsItsSidesFromThePythonObject()
		{
			// Runtime, scope and cache are disposed in reverse order when the using chain ends.
			using (PythonRuntime runtime = PythonTests.Start())
			using (PythonScope scope = runtime.CreateScope())
			using (DocumentCache cache = new DocumentCache())
			{
				// SimpleNamespace gives plain attributes: t is a Python int and b is None.
				scope.Exec("import types\nbox = types.SimpleNamespace(l=1.5, t=20, r=3.25, b=None)");
				// The key is a new reference, released by the using. The dictionary lookup returns
				// a borrowed reference, which must not be released.
				using (NewReference key = Runtime.PyString_FromString("box"))
				{
					// Fetches box from the scope module's globals. A null result would mean the
					// name is missing or the lookup failed.
					BorrowedReference obj = Runtime.PyDict_GetItemWithError(scope.Module.VarsRef, key.BorrowOrThrow());
					Assert.False(obj.IsNull);
					using (BoundingBox box = new BoundingBox(cache, obj))
					{
						Assert.Equal(1.5, box.L);
						// The Python int 20 is read as the double 20.0.
						Assert.Equal(20.0, box.T);
						Assert.Equal(3.25, box.R);
						// None, like a missing attribute, gives the default.
						Assert.True(double.IsNaN(box.B));
					}
				}
			}
		}

		[Fact]
		public void DocumentCacheReportsTheMissingDoclingModule()
		{
			using (PythonRuntime runtime = PythonTests.Start())
			using (DocumentCache cache = new DocumentCache())
			{
				// Without the Docling package the class cannot be loaded, so the property throws.
				Assert.ThrowsAny<Exception>(() => cache.BoundingBoxClass);
				// A placeholder page wraps no object and reads nothing.
				Assert.True(cache.PlaceHolder_PageItem.Reference.IsNull);
			}
		}
	}
}
