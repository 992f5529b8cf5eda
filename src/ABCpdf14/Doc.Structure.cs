using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XTagging mTag;

		/// <summary>
		/// The tagging (logical structure) of the document.
		/// </summary>
		[Category("Settings"), Description("The tagging of the document.")]
		public XTagging Tag
		{
			get
			{
				if (mTag == null)
					mTag = new XTagging(this);
				return mTag;
			}
		}

		/// <summary>
		/// The root of the document outline: its items are the top-level bookmarks. The outline
		/// is made when the document has none.
		/// </summary>
		[Category("Settings"), Description("The root of the document outline.")]
		public Bookmark Bookmark
		{
			get { return new Bookmark(new NIndirectObject(mDoc.Store.Get(mDoc.GetOutlines())), ObjectSoup); }
		}
	}
}
