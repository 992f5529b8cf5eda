/*
 * A plain holder for the results of one page load, as public fields; its strings start empty
 * rather than null.
 */
namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
    using System;
    using WebAlvetor.ABCpdf14.Internal.FireShield;

    internal sealed class WebPageResponse
    {
        public String PDFPath = String.Empty;
        /// <summary>
        /// Stays 0 until a caller sets it.
        /// </summary>
        public int HTTPStatusCode;
        public string ScriptReturnValue = String.Empty;
        public string ActualURL = String.Empty;
        public string CEFLogFilePath = String.Empty;
        public String CEFLogSeverity = String.Empty;
        public FireShieldProcess.Results Results;
    }

}
