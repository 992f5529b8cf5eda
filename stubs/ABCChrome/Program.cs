// Stand-in for the ABCChrome worker program (see README, "Stand-ins"). The library starts it with
// the command line ChromeWorkerCmd writes and exchanges messages with it through the message file
// (--mcw-file). That program cannot be had, so this one hands each request on to Debian's
// headless chromium, found on the PATH: it opens the URL over chromium's DevTools protocol on
// 127.0.0.1 and prints it with Page.printToPDF, with the page size, margins, landscape, header and
// footer templates, background, tagging and outline the request gives. The PDF goes into the
// message file's folder; the reply names it, with the page's HTTP status and final URL. FireShield
// rules and the request's other fields are not applied. It exits when its manager process is gone
// or when the message file is deleted before the request in it is answered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace WebAlvetor.ABCChrome
{
	internal static class Program
	{
		private static readonly JavaScriptSerializer sJson = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
		private static string sMessageFile;
		private static int sManager;
		private static string sLogFile;
		private static string sCachePath;
		private static bool sNoProxy;

		private static int Main(string[] args)
		{
			foreach (string arg in args)
			{
				int eq = arg.IndexOf('=');
				string name = eq > 0 ? arg.Substring(0, eq) : arg;
				string value = eq > 0 ? arg.Substring(eq + 1) : null;
				switch (name)
				{
					case "--mcw-file": sMessageFile = value; break;
					case "--mcw-manager": int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out sManager); break;
					case "--log-file": sLogFile = value; break;
					case "--root-cache-path": sCachePath = value; break;
					case "--no-proxy-server": sNoProxy = true; break;
				}
			}
			if (string.IsNullOrEmpty(sMessageFile))
			{
				Console.Error.WriteLine("ABCChrome: no --mcw-file given.");
				return 2;
			}
			string answered = null;
			try
			{
				while (ManagerAlive())
				{
					Dictionary<string, object> request = ReadRequest();
					if (request != null && Field(request, "GUID") != answered)
					{
						answered = Field(request, "GUID");
						Write(Answer(request));
					}
					Thread.Sleep(50);
				}
			}
			catch (AbandonedException)
			{
			}
			return 0;
		}

		/// <summary>
		/// Makes the PDF a request asks for. Returns the result message: the PDF's path, or the
		/// error.
		/// </summary>
		private static Dictionary<string, string> Answer(Dictionary<string, object> request)
		{
			Dictionary<string, string> reply = new Dictionary<string, string>();
			reply["TYPE"] = "RESULT";
			reply["GUID"] = Field(request, "GUID");
			string dir = Path.GetDirectoryName(Path.GetFullPath(sMessageFile));
			string pdfPath = Path.Combine(dir, "ABC_" + Guid.NewGuid().ToString("D"));
			string profile = Path.Combine(sCachePath ?? dir, "chromium-" + Guid.NewGuid().ToString("N"));
			double timeout = Number(request, "TIMEOUT");
			DateTime deadline = timeout > 0 ? DateTime.UtcNow.AddMilliseconds(timeout) : DateTime.MaxValue;
			try
			{
				using (Chromium chromium = new Chromium(profile, sNoProxy, sLogFile, deadline, Check))
				{
					string url = Field(request, "URL");
					string target = (string)chromium.Call(null, "Target.createTarget", Params("url", "about:blank"))["targetId"];
					string session = (string)chromium.Call(null, "Target.attachToTarget", Params("targetId", target, "flatten", true))["sessionId"];
					chromium.Call(session, "Page.enable", null);
					chromium.Call(session, "Network.enable", null);
					Dictionary<string, object> navigation = chromium.Call(session, "Page.navigate", Params("url", url));
					if (navigation.ContainsKey("errorText"))
						throw new Exception(navigation["errorText"] + " (" + url + ")");
					chromium.WaitEvent("Page.loadEventFired");
					// The response that brought the page in gives its HTTP status and final URL.
					object loader;
					navigation.TryGetValue("loaderId", out loader);
					foreach (Dictionary<string, object> e in chromium.Events)
					{
						Dictionary<string, object> p = e["params"] as Dictionary<string, object>;
						if ((string)e["method"] == "Network.responseReceived" && p != null && Equals(p["loaderId"], loader) && Equals(p["type"], "Document"))
						{
							Dictionary<string, object> response = (Dictionary<string, object>)p["response"];
							reply["HTTP_STATUS"] = Convert.ToInt32(response["status"], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
							reply["ACTUAL_URL"] = (string)response["url"];
						}
					}
					// Page sizes come in microns, margins in points; DevTools takes inches.
					Dictionary<string, object> print = Params(
						"landscape", Field(request, "LANDSCAPE") == "1",
						"printBackground", Field(request, "HIDE_BACKGROUND") != "1",
						"paperWidth", Number(request, "PAGE_WIDTH") / 25400,
						"paperHeight", Number(request, "PAGE_HEIGHT") / 25400,
						"marginTop", Number(request, "MARGIN_TOP") / 72,
						"marginRight", Number(request, "MARGIN_RIGHT") / 72,
						"marginBottom", Number(request, "MARGIN_BOTTOM") / 72,
						"marginLeft", Number(request, "MARGIN_LEFT") / 72,
						"preferCSSPageSize", Field(request, "PREFER_CSS_PAGE_SIZE") == "1",
						"generateTaggedPDF", Field(request, "GENERATE_TAGGED") == "Y",
						"generateDocumentOutline", Field(request, "GENERATE_OUTLINE") == "Y");
					string header = FromHex(Field(request, "HEADER_TEMPLATE"));
					string footer = FromHex(Field(request, "FOOTER_TEMPLATE"));
					if (header.Length > 0 || footer.Length > 0)
					{
						// Only the templates given are printed: an empty one replaces the
						// browser's own.
						print["displayHeaderFooter"] = true;
						print["headerTemplate"] = header.Length > 0 ? header : "<span></span>";
						print["footerTemplate"] = footer.Length > 0 ? footer : "<span></span>";
					}
					string data = (string)chromium.Call(session, "Page.printToPDF", print)["data"];
					File.WriteAllBytes(pdfPath, Convert.FromBase64String(data));
					reply["PDF_PATH"] = pdfPath;
				}
			}
			catch (AbandonedException)
			{
				throw;
			}
			catch (Exception e)
			{
				reply["ERROR"] = e.Message;
				try { File.Delete(pdfPath); } catch (IOException) { }
			}
			return reply;
		}

		/// <summary>
		/// Ends the work at hand when the manager is gone or the message file (which holds the
		/// request until it is answered) was deleted.
		/// </summary>
		private static void Check()
		{
			if (!ManagerAlive() || !File.Exists(sMessageFile))
				throw new AbandonedException();
		}

		private static bool ManagerAlive()
		{
			return sManager <= 0 || Directory.Exists("/proc/" + sManager.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The request in the message file; null while it holds none (or another message).
		/// </summary>
		private static Dictionary<string, object> ReadRequest()
		{
			string text;
			try
			{
				if (!File.Exists(sMessageFile))
					return null;
				text = File.ReadAllText(sMessageFile, Encoding.UTF8);
			}
			catch (IOException)
			{
				return null;
			}
			catch (UnauthorizedAccessException)
			{
				return null;
			}
			Dictionary<string, object> msg;
			try
			{
				msg = sJson.DeserializeObject(text) as Dictionary<string, object>;
			}
			catch (ArgumentException)
			{
				return null;
			}
			return msg != null && Field(msg, "TYPE") == "REQUEST" ? msg : null;
		}

		/// <summary>
		/// Replaces the request in the message file with the reply, through a side file moved
		/// into place.
		/// </summary>
		private static void Write(Dictionary<string, string> reply)
		{
			string side = sMessageFile + "." + Guid.NewGuid().ToString("N") + ".tmp";
			File.WriteAllText(side, sJson.Serialize(reply), new UTF8Encoding(false));
			if (!File.Exists(sMessageFile))
			{
				File.Delete(side);
				throw new AbandonedException();
			}
			File.Delete(sMessageFile);
			File.Move(side, sMessageFile);
		}

		private static string Field(Dictionary<string, object> msg, string name)
		{
			object value;
			return msg.TryGetValue(name, out value) && value != null ? value.ToString() : string.Empty;
		}

		private static double Number(Dictionary<string, object> msg, string name)
		{
			double value;
			return double.TryParse(Field(msg, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		/// <summary>
		/// The text whose UTF-8 bytes are given as hex digits, two a byte.
		/// </summary>
		private static string FromHex(string hex)
		{
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
				bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
			return Encoding.UTF8.GetString(bytes);
		}

		/// <summary>
		/// DevTools parameters from names and values given in turn.
		/// </summary>
		private static Dictionary<string, object> Params(params object[] pairs)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			for (int i = 0; i + 1 < pairs.Length; i += 2)
				result[(string)pairs[i]] = pairs[i + 1];
			return result;
		}
	}

	/// <summary>
	/// The work was called off: the manager or the message file is gone.
	/// </summary>
	internal sealed class AbandonedException : Exception
	{
	}
}
