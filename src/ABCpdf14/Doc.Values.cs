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
