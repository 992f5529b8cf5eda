/*
 * Turns an NHtmlOptions into the command line for one wkhtmltopdf run and, when file shielding
 * applies, into that run's rule text. The constructor fills two ordered lists, one of global
 * switches and one of page switches, and callers can add more through AddGlobalOption, AddOption
 * or SetAspectRation. UrlOrFilepath must be set before GetCommandlineArgs or GetFireshieldRules is
 * called, and GetFireshieldRules also uses OutputFilepath. The output keeps insertion order, with
 * the quoted source placed between the global list and the page list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf12.Handlers;

namespace WebAlvetor.ABCpdf12.Internal.WebKit
{
    class WebKitTask
    {
        /// <summary>
        /// Field default of 20000; the constructor always replaces it with options.Timeout.
        /// </summary>
        private int _Timeout = 20000;
        /// <summary>
        /// Page switches, emitted after the source argument in the order added; a null value means
        /// the switch is written without a value.
        /// </summary>
        private List<Tuple<string, string>> _Options = new List<Tuple<string, string>>();
        /// <summary>
        /// Global switches, emitted before the source argument in the order added; a null value
        /// means the switch is written without a value.
        /// </summary>
        private List<Tuple<string, string>> _Globals = new List<Tuple<string, string>>();

        public readonly HtmlFireShieldOptions FireShieldOptions;
        public readonly string FShieldLogPath;
        public string Log;

        public WebKitTask(NHtmlOptions options, HtmlFireShieldOptions fsOptions, string FShieldLogPath)
        {   
            this.FireShieldOptions = fsOptions;
            this.FShieldLogPath = FShieldLogPath;

            AddGlobalOption(Constants.Global_Options_LowQuality, Constants.Global_Constants_EnabledValue);
            AddGlobalOption(Constants.Global_Options_Quiet, Constants.Global_Constants_EnabledValue);
            AddGlobalOption(Constants.Global_Options_NoCollate, Constants.Global_Constants_EnabledValue);
            AddGlobalOption(Constants.Global_Options_NoCollate2, Constants.Global_Constants_EnabledValue);

            // A zero or negative width adds no viewport switch.
            if (options.BrowserWidth > 0)
            {
                AddGlobalOption(Constants.Global_Options_ViewportWidth, options.BrowserWidth.ToString());
            }

            if (options.UseScript)
            {
                AddGlobalOption(Constants.Global_Options_RunScript);
                AddGlobalOption(Constants.Global_Options_SlowLoad);

                // Both values must be positive for this switch, but only RepaintTimeout is
                // formatted into its value.
                if (options.RepaintDelay > 0 && options.RepaintTimeout > 0)
                {
                    AddOption(Constants.Special_Options_JSErrorExitCodes, String.Format(Constants.Special_Options_DefaultErrorCodeFromJS, options.RepaintTimeout));
                }

                if (!string.IsNullOrWhiteSpace(options.OnLoadScript))
                {
                    // Newlines and tabs are replaced with spaces before quoting, so tokens stay
                    // separated.
                    var onLoadScript = GetWrappedScript(options.OnLoadScript);
                    AddOption(Constants.Options_RunScript, onLoadScript);
                }
                
                // The debug switch is added to every run that has scripting enabled.
                AddOption(Constants.Options_Debug);
            }
            else
            {
                // With scripting off, none of the script, slow-load or error-code switches above
                // are added.
                AddGlobalOption(Constants.Global_Options_NoJavascript);
            }

            AddOption(Constants.Options_Common);

            if (options.Media == HtmlMedia.Print)
            {
                AddOption(Constants.Options_PrintMediaType);
            }
            else
                AddOption(Constants.Options_ScreenMediaType);
            
            
            if (!options.AddLinks)
            {
                AddOption(Constants.Options_NoExternalLinks);
                AddOption(Constants.Options_NoInternalLinks);
            }

            AddGlobalOption(Constants.Options_ImagesDPI);

            if (options.HideBackground)
            {
                AddOption(Constants.Options_HideBackground);
            }

            // Top and bottom margins are set to zero on every run, whatever the options say.
            AddGlobalOption(Constants.Global_Options_MarginBottom, Constants.Global_Constants_ZeroString);
            AddGlobalOption(Constants.Global_Options_MarginTop, Constants.Global_Constants_ZeroString);
            AddGlobalOption(Constants.Global_Options_BreakAvoid, Constants.Global_Constants_BreakAvoidValue);

            this.Timeout = options.Timeout;
        }

        /// <summary>
        /// Returns the script as one quoted argument, ready to follow the run-script switch.
        /// </summary>
        private string GetWrappedScript(string onloadScript)
        {
            var stripped = onloadScript.Replace(Constants.Global_Constants_NewLine, Constants.Global_Constants_Space).Replace(Constants.Global_Constants_Tab, Constants.Global_Constants_Space);
            return (QuoteArgument(stripped));
        }

        /// <summary>
        /// Quotes a value so a Windows-style command-line parser reads it back unchanged.
        /// Backslashes are held back until the next character is known: before a quote they are
        /// doubled and one more is added to escape the quote, before other characters they stay as
        /// they are, and at the end they are doubled so the closing quote is not escaped. For
        /// example, a\"b becomes "a\\\"b", C:\dir\ becomes "C:\dir\\", and null becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var sb = new StringBuilder();
            sb.Append('"');
            int backslashes = 0;
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                sb.Append(c);
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Integer division by 1000 truncates toward zero. For example, width 8500 and height 11000
        /// are formatted as 8 and 11, and any value below 1000 becomes 0.
        /// </summary>
        public void SetAspectRation(int width, int height)
        {
            AddGlobalOption(Constants.Global_Options_PageWidthForAspectRatio, string.Format(Constants.Global_Constants_DefaultAspectRatio, width / 1000));
            AddGlobalOption(Constants.Global_Options_PageHeightForAspectRatio, string.Format(Constants.Global_Constants_DefaultAspectRatio, height / 1000));
        }

        /// <summary>
        /// True for every policy except NoAccessDisableNetwork.
        /// </summary>
        public bool FireShieldEnabled { get { return (this.FireShieldOptions.Policy != FireShieldPolicy.NoAccessDisableNetwork); } }

        private string _UrlOrFilepath;
        public string UrlOrFilepath
        {
            get
            {                
                return _UrlOrFilepath;
            }
            set
            {
                _UrlOrFilepath = value;
            }
        }

        private string _OutputFilepath;
        public string OutputFilepath
        {
            get
            {

                return _OutputFilepath;
            }
            set
            {
                _OutputFilepath = value;
            }
        }

        public int Timeout
        {
            get { return (this._Timeout); }
            set { this._Timeout = value; }
        }

        public void AddGlobalOption(string option, string value = null)
        {
            _Globals.Add(new Tuple<string, string>(option, value));
        }

        public void AddOption(string option, string value = null)
        {
            _Options.Add(new Tuple<string, string>(option, value));
        }        

        /// <summary>
        /// Returns an empty string when shielding is off. Otherwise it builds allow rules for the
        /// source file's folder and for OutputFilepath, then has the options serialize those rules
        /// together with the log path.
        /// </summary>
        public string GetFireshieldRules()
        {
            if (!this.FireShieldEnabled)
            {
                return (string.Empty);
            }

            StringBuilder builder = new StringBuilder();

            AddLocalFolderRule(builder);
            // OutputFilepath is added exactly as given and is not reduced to its directory.
            AddLocalFolderRule(builder, OutputFilepath);
   
            var fsBuilder = new StringBuilder();
            this.FireShieldOptions.Serialize(this.FShieldLogPath, builder.ToString(), fsBuilder);

            //The WkhtmlToPdf will not support environment variables, so we expand and replace them here.
            string binFolder = Path.GetDirectoryName(WebKitPool.GetWkHtmlToPdfPath());
            return (fsBuilder.ToString().Replace("$ENV{WORKER_OP}", WebKitWorker.TempDir.Path).Replace("$ENV{APP_BIN}", binFolder));
        }

        /// <summary>
        /// Only file URLs produce a rule; any other source returns with nothing added.
        /// UrlOrFilepath must not be null here, or StartsWith throws.
        /// </summary>
        private void AddLocalFolderRule(StringBuilder builder)
        {
            string fileLocation = UrlOrFilepath;
            if (fileLocation.StartsWith(Constants.Global_Constants_FileJSUrl))
            {
                fileLocation = UrlOrFilepath.Substring(8);
            }
            else if (fileLocation.StartsWith(Constants.Global_Constants_FileUrl))
            {
                fileLocation = UrlOrFilepath.Substring(7);
            }
            else
            {
                return;
            }


            // Forward slashes become backslashes before GetDirectoryName, so a remainder such as
            // C:/docs/a.html yields the folder C:\docs.
            string path = Path.GetDirectoryName(fileLocation.Replace('/', '\\'));
            AddLocalFolderRule(builder, path);

            // If URL-decoding changes the folder, both forms get a rule; for example, C:\My%20Docs
            // and C:\My Docs.
            var expandedPath = HttpUtils.UrlDecode(path);
            if (path != expandedPath)
            {
                AddLocalFolderRule(builder, expandedPath);
            }
        }

        private void AddLocalFolderRule(StringBuilder builder, string path)
        {
            builder.AppendLine(Constants.Global_Constants_RuleStart + path + Constants.Global_Constants_RuleEnd);
        }

        /// <summary>
        /// Each switch is preceded by a space, and its value, if any, is attached with
        /// Global_Constants_Value. Only the source is passed through QuoteArgument; option values
        /// are appended exactly as stored.
        /// </summary>
        public string GetCommandlineArgs()
        {
            string combined = String.Empty;
            foreach (var pair in _Globals)
            {
                combined += Constants.Global_Constants_Space + pair.Item1;
                if (pair.Item2 != null)
                {
                    combined += Constants.Global_Constants_Value + pair.Item2;
                }
            }
            // The quoted source is attached to the last global switch with the value separator,
            // not preceded by a space.
            combined += Constants.Global_Constants_Value + QuoteArgument(UrlOrFilepath);
            foreach (var pair in _Options)
            {
                combined += Constants.Global_Constants_Space + pair.Item1;
                if (pair.Item2 != null)
                {
                    combined += Constants.Global_Constants_Value + pair.Item2;
                }
            }

            return (combined);
        }
    }
}
