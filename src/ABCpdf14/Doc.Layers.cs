using System.ComponentModel;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		/// <summary>
		/// The layer of the current page that new drawing goes into. Layer 1 is the top, drawn
		/// over everything else; LayerCount + 1 lies beneath all existing content.
		/// </summary>
		[Category("Settings"), Description("The layer that new drawing goes into.")]
		public int Layer
		{
			get { return mDoc.Layer; }
			set { mDoc.Layer = value; }
		}

		/// <summary>
		/// The number of layers (content streams) of the current page.
		/// </summary>
		[Category("Settings"), Description("The number of layers on the current page.")]
		public int LayerCount
		{
			get { return mDoc.Page == 0 ? 0 : mDoc.LayerCount(mDoc.Page); }
		}
	}
}
