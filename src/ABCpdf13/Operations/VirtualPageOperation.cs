using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// Operation to for drawing onto a virtual page.
	/// </summary>
	[Category("Component")]
	[Description("Operation to for drawing onto a virtual page.")]
	public class VirtualPageOperation
	{
		#region Data
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Doc _doc;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _page;
		#endregion
		#region Construction

		private VirtualPageOperation()
		{
		}

		/// <summary>
		/// Create an anonymous page at the position and size of the current Mediabox and make it the current object.
		/// Location and size are measured in points from the bottom left corner of the cropped page.
		/// </summary>
		public VirtualPageOperation(Doc doc)
			: this(doc, doc.MediaBox)
		{  
		}
		
		/// <summary>
		/// Create an anonymous page at the passed dimensions and make it the current object.
		/// Location and size are measured in points from the bottom left corner of the cropped page.
		/// </summary>
		public VirtualPageOperation(Doc doc, double width, double height)
			: this(doc, XRect.FromSides(0.0, 0.0, width, height))
		{
		}
		
		/// <summary>
		/// Create an anonymous page at the passed dimensions and make it the current object.
		/// </summary>
		public VirtualPageOperation(Doc doc, XRect rect)
		{
			_doc = doc;
			// The anonymous page dictionary is finished here with the rectangle's direct form and
			// the closing ">>".
			SetPage(_doc.AddObject(XSettings.AnonymousPageString + rect.DirectRect.String + ">>"));
			// Making the new page current and setting Rect to its bounds sends later drawing onto
			// it.
			_doc.Page = Page;
			_doc.Rect.SetRect(rect);
		}

		#endregion
		public int Page
		{
			get {return _page;}
		}
		private void SetPage(int i)
		{
			_page = i;
		}

		/// <summary>
		/// Gets the current object as a FormXObject.
		/// </summary>
		/// <returns></returns>
		public FormXObject GetFormXObject()
		{
			// The form takes the page's content bytes, its MediaBox as BBox, and a clone of its
			// Resources. The clone keeps the form from sharing that atom with the page.
			Page sourcePage = _doc.ObjectSoup[Page] as Page;
			byte[] pageData = sourcePage.GetContentData();
			FormXObject fxo = new FormXObject(_doc.ObjectSoup);
			fxo.SetData(pageData);
			fxo.BBox = sourcePage.MediaBox;
			Atom res = Atom.GetItem(sourcePage.Atom, XConstants.Resources);
			Atom.SetItem(fxo.Atom, XConstants.Resources, res.Clone());
			// Compression is applied after SetData so it covers the copied content.
			fxo.CompressFlate();
			return fxo;
		}
	}
}
