using System;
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
		/// Render the current page to a JPEG file at 72 dots per inch and return the page's ID.
		/// The engine stand-in renders no content: the image is the page's size, all white.
		/// </summary>
		public int SaveJpeg(string path)
		{
			XRect box = mDoc.MediaBox;
			int width = Math.Max(1, (int)Math.Round(Math.Abs(box.Width)));
			int height = Math.Max(1, (int)Math.Round(Math.Abs(box.Height)));
			using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
					g.Clear(Color.White);
				bitmap.SetResolution(72, 72);
				bitmap.Save(path, ImageFormat.Jpeg);
			}
			return mDoc.Page;
		}
	}
}
