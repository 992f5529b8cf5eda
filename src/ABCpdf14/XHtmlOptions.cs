using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Settings for adding HTML to a document.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf14.XHtmlOptions")]
	[Category("Component")]
	[Description("XHtmlOptions Class.")]
	public sealed partial class XHtmlOptions
	{
		/// <summary>The engine that renders the HTML.</summary>
		[Category("Settings"), Description("The HTML engine.")]
		public EngineType Engine { get; set; }

		/// <summary>Whether all pages of the HTML are added rather than the first only.</summary>
		[Category("Settings"), Description("Whether all pages are added.")]
		public bool AllPages { get; set; }

		/// <summary>The width of the browser window in pixels.</summary>
		[Category("Settings"), Description("The browser width in pixels.")]
		public int BrowserWidth { get; set; }

		/// <summary>HTML drawn at the top of each page.</summary>
		[Category("Settings"), Description("The header HTML.")]
		public string Header { get; set; }

		/// <summary>HTML drawn at the bottom of each page.</summary>
		[Category("Settings"), Description("The footer HTML.")]
		public string Footer { get; set; }

		/// <summary>Whether an outline (bookmarks) is made from the headings.</summary>
		[Category("Settings"), Description("Whether to add an outline.")]
		public bool Outline { get; set; }

		/// <summary>Whether the content is tagged for accessibility.</summary>
		[Category("Settings"), Description("Whether to tag the content.")]
		public bool Tagged { get; set; }

		/// <summary>Whether the FireShield rules on file and network access are switched off.</summary>
		[Category("Settings"), Description("Whether to disable FireShield.")]
		public bool DisableFireShield { get; set; }
	}
}
