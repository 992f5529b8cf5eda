using System.ComponentModel;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		/// <summary>
		/// Draw an image or form XObject of this document on the current page, stretched over
		/// Rect. Returns the ID of the drawing.
		/// </summary>
		[Category("Settings"), Description("Draw an XObject on the current page.")]
		public int AddXObject(IndirectObject xobject)
		{
			return mDoc.DrawXObject(DrawingPage(), xobject.ID, Rect.mRect);
		}
	}
}
