using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;

namespace WebAlvetor.ABCpdf14
{
	public sealed partial class XRendering
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Doc mDoc;

		internal XRendering(Doc doc)
		{
			mDoc = doc;
		}

		/// <summary>
		/// Render the current page to a JPEG file at DotsPerInch and return the page's ID.
		/// </summary>
		public int SaveJpeg(string path)
		{
			using (Bitmap bitmap = Render(mDoc.MediaBox))
				bitmap.Save(path, ImageFormat.Jpeg);
			return mDoc.Page;
		}
	}
}
