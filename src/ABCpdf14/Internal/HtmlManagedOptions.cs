using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The HTML conversion settings kept on the managed side (the engine keeps the rest in
	/// NHtmlOptions): page layout, header and footer, FireShield rules and extra worker options.
	/// </summary>
	internal sealed class HtmlManagedOptions
	{
		/// <summary>Page margins in points; null or all zero for none.</summary>
		public Margins Margins;
		public HtmlFireShieldOptions FireShield = new HtmlFireShieldOptions();
		/// <summary>Extra worker command line options, name to value (null for a bare flag).</summary>
		public Dictionary<string, string> Options;
		/// <summary>Text added as it is at the end of the worker command line.</summary>
		public string CmdOptions;
		/// <summary>HTML templates of the page header and footer.</summary>
		public string Header;
		public string Footer;
		/// <summary>URL schemes the page may load, separated by commas; null for the default set.</summary>
		public string AllowedSchemes;
		public bool Landscape;
		public bool PreferCssPageSize;
		/// <summary>Whether the worker adds a document outline and structure tags.</summary>
		public bool Outline;
		public bool Tagged;
	}
}
