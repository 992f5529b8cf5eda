using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Internal
	/// </summary>
	internal sealed class DrawImageOperator : TaggedTextItem
	{
		int mPageID;
		int mStreamID;
		int mXObjectID;
		/// <summary>
		/// Internal
		/// </summary>
		public PixMap PixMap;
		/// <summary>
		/// Internal
		/// </summary>
		public string Alt;
		/// <summary>
		/// Internal
		/// </summary>
		public XRect Rect;
		/// <summary>
		/// Internal
		/// </summary>
		private DrawImageOperator()
		{
		}
		/// <summary>
		/// Internal
		/// </summary>
		public DrawImageOperator(Doc doc, int pageID, int streamID, int mcid, PixMap pixmap, String alt, XRect rect)
		{
			mPageID = pageID;
			mStreamID = streamID;
			// XObjectID is nonzero only when the stream is a Form XObject; otherwise the item
			// belongs to the page content itself.
			mXObjectID = TagUtils.IsFormXObject(doc, mStreamID) ? mStreamID : 0;
			Mcid = mcid;
			PixMap = pixmap;
			Alt = alt;
			Rect = rect;
		}
		/// <summary>
		/// Internal
		/// </summary>
		public override int PageID
		{
			get
			{
				return mPageID;
			}
		}
		/// <summary>
		/// Internal
		/// </summary>
		public override int StreamID
		{
			get
			{
				return mStreamID;
			}
		}
		/// <summary>
		/// Internal
		/// </summary>
		public override int XObjectID
		{
			get
			{
				return mXObjectID;
			}
		}
	}
}
