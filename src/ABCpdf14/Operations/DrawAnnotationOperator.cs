using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Internal
	/// </summary>
	internal sealed class DrawAnnotationOperator : TaggedTextItem
	{
		int mPageID;
		/// <summary>
		/// Internal
		/// </summary>
		public Annotation Annotation;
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
		private DrawAnnotationOperator()
		{
		}
		/// <summary>
		/// Internal
		/// </summary>
		public DrawAnnotationOperator(Doc doc, int pageID, Annotation annot, String alt, XRect rect)
		{
			mPageID = pageID;
			Annotation = annot;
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
				// Annotations are not drawn from a content stream, so there is no stream or
				// XObject ID.
				return 0;
			}
		}
		/// <summary>
		/// Internal
		/// </summary>
		public override int XObjectID
		{
			get
			{
				return 0;
			}
		}
	}
}
