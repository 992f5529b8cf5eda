using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Internal.Chrome;

namespace WebAlvetor.ABCpdf14.Internal.WebKit
{
    /// <summary>
    /// Defines all the options for one run of Chrome.
    /// </summary>
    internal sealed class WebKitTask
    {
        #region Creation

        /// <summary>
        /// Options added here come before any set later by SetAspectRatio, because both lists keep
        /// their insertion order on the command line.
        /// </summary>
        public WebKitTask(NHtmlOptions options, int browserWidth, HtmlFireShieldOptions fShieldOptions, string accessLogPath)
        {
            FireShieldOptions = fShieldOptions;
            FShieldLogPath = accessLogPath;
            AddGlobalOption("quiet", "1"); // Chrome must be run in quiet mode, otherwise Chrome will generate junk that has to be /dev/null-ed
            AddGlobalOption("disable-pdf-compression", "1");
            AddGlobalOption("disable-web-security", "1"); // required to allow cross-site requests (e.g. Google fonts)
            AddGlobalOption("disable-translate", "1"); // disable Google Translate
            if (browserWidth > 0) AddGlobalOption("browser-width", browserWidth.ToString());

            if (options.UseScript)
            {
                AddGlobalOption("javascript-delay", null);
                AddGlobalOption("enable-javascript", null); // otherwise javascript is disabled

                // The check only runs when both values are positive, so a zero in either one turns
                // it off.
                if (options.RepaintDelay > 0 && options.RepaintTimeout > 0) // Repaint-check can be disabled with a 0 by the user. Faster, but risk of premature rendering.
                    AddOption("repaint-check", string.Format("setTimeout('%1',{0});", options.RepaintTimeout));

                // Null, empty or whitespace-only scripts are skipped, so nothing is queued for
                // them.
                if (!(string.IsNullOrWhiteSpace(options.OnLoadScript)))
                {
                    string customScript = WrapCustomJavascript(options.OnLoadScript);
                    AddOption("enqueue-javascript-string", customScript);
                }

                // Local option, so it is placed after the URL or file path on the command line.
                AddOption("permit-render-scripts", null);
            }
            else
            {
                AddGlobalOption("disable-javascript", null);
            }

            AddOption("disable-external-links", null); // do not turn HREFs into outlinks. Just display them normally.
            if (options.Media == HtmlMedia.Print)
            {
                AddOption("a4", null); // use A4 print styles (e.g. headers and footers)
            }
            else
            {
                AddOption("a4-for-print-css", null); // do not use A4 print styles (e.g. headers and footers)
            }
            if (!options.AddLinks)
            {
                AddOption("no-ignore-host-css-print-media-type", null);
                AddOption("ignore-css-print-media", null);
            }
            AddGlobalOption("header-line", null);
            if (options.HideBackground)
            {
                AddOption("no-background-graphics", null); // disable CSS backgrounds
            }

            // External resource security settings
            AddGlobalOption("disable-local-file-access", "1");
            AddGlobalOption("disable-local-file-access-from-files", "1");
            AddGlobalOption("allow-file-scheme-access", "0");

            // Replaces the 20000 ms default, so each task uses the caller's timeout in
            // milliseconds.
            Timeout = options.Timeout;
        }

        /// <summary>
        /// Takes raw customized script and wraps it for Chrome.
        /// </summary>
        /// <param name="script">Script string.</param>
        /// <returns>Param ready for script options.</returns>
        private string WrapCustomJavascript(string script)
        {
            // SET LONG CONSTANTS
            const string exitCommand = "phantom.exit";
            const string returnValueCommand = "customJSScriptReturnValue";

            // Strips these tokens wherever they appear in the script, including inside longer
            // identifiers.
            string scriptString = script.Replace(exitCommand, null).Replace(returnValueCommand, null).Replace("IGNOREPARSE;", null);

            // The script is wrapped in single quotes, so the renderer receives it as one string
            // value.
            return "\'" + scriptString + "\'"; // The quotes are warranted.
        }

        #endregion

        #region Public members
        public void SetAspectRatio(double width, double height)
        {
            int w = (int)Math.Round(width);
            int h = (int)Math.Round(height);
            AddGlobalOption("page-width", string.Format("{0:F}in", w / 1000.0));
            AddGlobalOption("page-height", string.Format("{0:F}in", h / 1000.0));
        }

        /// <summary>
        /// Adds an option which precedes the URL or filepath given to it. See also AddOption.
        /// </summary>
        /// <param name="name">Option name.</param>
        /// <param name="value">Value for the option.</param>
        public void AddGlobalOption(string name, string value = null)
        {
            // Duplicates are kept, and options are written out in the order they were added.
            globalOptions.Add(new Tuple<string, string>(name, value));
        }

        /// <summary>
        /// Adds an option which follows the URL or filepath given to it. See also AddGlobalOption.
        /// </summary>
        /// <param name="name">Option name.</param>
        /// <param name="value">Value for the option.</param>
        public void AddOption(string name, string value = null)
        {
            localOptions.Add(new Tuple<string, string>(name, value));
        }

        /// <summary>
        /// Any policy other than None turns on rule generation and the FireShield.dll file check.
        /// </summary>
        public bool FireShieldEnabled
        {
            get { return FireShieldOptions.Policy != HtmlFireShieldPolicy.None; }
        }

        /// <summary>
        /// Returns an empty string when disabled. Rule order is: pre-core rules, the source folder,
        /// the output file location, post-core rules, and finally macro expansion.
        /// </summary>
        public string GetFireShieldRules()
        {
            if (!FireShieldEnabled) 
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            // The access log path is passed into the pre-core rules.
            FireShieldOptions.GetPreCoreRules(sb, FShieldLogPath);
            AddUrlLocationToFireShield(sb, UrlOrFilepath);
            AddResourceLocationToFireShield(sb, OutputFilepath);
            HtmlFireShieldOptions.OptionalOptions o;
            o = new HtmlFireShieldOptions.OptionalOptions();
            o.TempDir = WebKitWorker.TempDir.Path;
            FireShieldOptions.GetPostCoreRules(sb, in o);

            var binPath = System.IO.Path.GetDirectoryName(WebKitPool.GetWkHtmlToPdfPath());
            // Temp-dir macros are expanded before the literal replacements below, so any macros it
            // leaves are still replaced by the shared temp folder and the renderer's folder.
            HtmlFireShieldOptions.ExpandTempDirsInFireShieldRules(sb);
            return sb.Replace(Phantom.TempDirMacro, WebKitWorker.TempDir.Path)
                .Replace(Phantom.AppDir, binPath).ToString();
        }

        static void AddUrlLocationToFireShield(StringBuilder sb, string urlOrFilepath)
        {
            string path = urlOrFilepath;
            // The three-slash form is tested first, because the two-slash prefix would also match
            // it and leave a leading slash.
            if (path.StartsWith("file:///"))
                path = urlOrFilepath.Substring(8);
            else if (path.StartsWith("file://"))
                path = urlOrFilepath.Substring(7);
            else
                return; // Not a filepath

            // Forward slashes are changed to backslashes so GetDirectoryName and the trailing "\"
            // in the rule agree on separators.
            var dir = System.IO.Path.GetDirectoryName(path.Replace('/','\\'));
            AddResourceLocationToFireShield(sb, dir);

            var urlDecodeddir = HttpUtils.UrlDecode(dir);
            // The decoded folder is added only when it differs, which avoids a duplicate rule.
            if (dir != urlDecodeddir)
                AddResourceLocationToFireShield(sb, urlDecodeddir);
        }
        static void AddResourceLocationToFireShield(StringBuilder sb, string dir)
        {
            // A trailing backslash is appended, so the startsWith rule matches entries inside dir
            // and not a sibling folder that shares the same prefix.
            sb.AppendLine(@"§origin =Inside§path[startsWith]" + dir + @"\§origin-adjust=Relative");
        }

        /// <summary>
        /// Output is global options, then the quoted URL, then local options. Each part starts with
        /// a space. The output path is appended later by the caller.
        /// </summary>
        public string GetCommandlineArgs()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var t in globalOptions)
            {
                sb.Append(" --" + t.Item1);
                // A null value writes a bare flag with no argument.
                if (t.Item2 != null)
                    sb.Append(' ' + QuoteArgument(t.Item2));
            }

            sb.Append(' ' + QuoteArgument(UrlOrFilepath));

            foreach (var t in localOptions)
            {
                sb.Append(" --" + t.Item1);
                if (t.Item2 != null)
                    sb.Append(' ' + QuoteArgument(t.Item2));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Quotes a command line argument when it contains whitespace or quotes, so it stays one argument.
        /// </summary>
        internal static string QuoteArgument(string value)
        {
            // Null, empty, or values with no space, tab or quote are returned unchanged.
            if (string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
                return value;

            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value)
            {
                // Backslashes are only counted here. How many get written depends on what follows
                // them.
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes before a quote are doubled, plus one more to escape the quote
                // itself. Others are written as they are. For example, a\"b becomes a\\\"b.
                sb.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
                sb.Append(ch);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they don't escape the closing quote. For
            // example, "x y\" is written as "x y\\" inside quotes.
            sb.Append('\\', backslashes * 2);
            return sb.Append('"').ToString();
        }

        public string UrlOrFilepath;
        public string OutputFilepath;
        public int Timeout = 20000;
        public readonly HtmlFireShieldOptions FireShieldOptions;
        public readonly string FShieldLogPath;
        #endregion

        #region Private Members

        /// <summary>
        /// Written after the URL.
        /// </summary>
        readonly List<Tuple<string, string>> localOptions  = new List<Tuple<string, string>>(); // options that follow 
        /// <summary>
        /// Written before the URL.
        /// </summary>
        readonly List<Tuple<string, string>> globalOptions = new List<Tuple<string, string>>(); // options that precede 

        #endregion
    }
}
