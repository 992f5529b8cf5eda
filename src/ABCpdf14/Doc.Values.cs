using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XRendering mRendering;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XSaveOptions mSaveOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XHtmlOptions mHtmlOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XEncryption mEncryption;

		/// <summary>
		/// Whether coordinates are given from the top of the page (kept as a setting).
		/// </summary>
		[Category("Settings"), Description("Whether coordinates are given from the top of the page.")]
		public bool TopDown { get; set; }

		/// <summary>
		/// The units of coordinates (kept as a setting).
		/// </summary>
		[Category("Settings"), Description("The units of coordinates.")]
		public UnitType Units { get; set; }

		/// <summary>
		/// A text setting of the document that is kept across reads.
		/// </summary>
		[Category("Settings"), Description("A text setting of the document.")]
		public string String { get; set; }

		/// <summary>
		/// Settings for encrypting the document when saved.
		/// </summary>
		[Category("Settings"), Description("Settings for encrypting the document.")]
		public XEncryption Encryption
		{
			get
			{
				if (mEncryption == null)
					mEncryption = new XEncryption();
				return mEncryption;
			}
		}

		/// <summary>
		/// Settings for adding HTML.
		/// </summary>
		[Category("Settings"), Description("Settings for adding HTML.")]
		public XHtmlOptions HtmlOptions
		{
			get
			{
				if (mHtmlOptions == null)
					mHtmlOptions = new XHtmlOptions();
				return mHtmlOptions;
			}
		}

		/// <summary>
		/// Rendering of pages to images.
		/// </summary>
		[Category("Settings"), Description("Rendering of pages to images.")]
		public XRendering Rendering
		{
			get
			{
				if (mRendering == null)
					mRendering = new XRendering(this);
				return mRendering;
			}
		}

		/// <summary>
		/// Settings for saving the document.
		/// </summary>
		[Category("Settings"), Description("Settings for saving the document.")]
		public XSaveOptions SaveOptions
		{
			get
			{
				if (mSaveOptions == null)
					mSaveOptions = new XSaveOptions(this);
				return mSaveOptions;
			}
		}
	}
}
