using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations {
	[Category("Component"), Description("Operation to for drawing onto a virtual page.")]
	public class VirtualPageOperation {

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] Doc mDoc = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] int mPage = 0;

		private VirtualPageOperation() {
		}

		/// <summary>
		/// Initializes a VirtualPage operation on this Doc object with dimensions from its MediaBox.Width and MediaBox.Height properties.
		/// </summary>
		public VirtualPageOperation(Doc doc) : this(doc, doc.MediaBox) {
		}

		/// <summary>
		/// Initializes a VirtualPage operation on this Doc object with specified dimensions.
		/// </summary>
		public VirtualPageOperation(Doc doc, double width, double height) : this(doc, XRect.FromSides(0, 0, width, height)) {
		}

		/// <summary>
		/// Initializes a VirtualPage operation on this Doc object with specified dimensions.
		/// </summary>
		public VirtualPageOperation(Doc doc, XRect rect) {
			this.mDoc = doc;
			// The new page has an empty content array and only a PDF ProcSet, so whatever is drawn
			// afterwards starts from a blank page of the requested size.
			this.SetPage(mDoc.AddObject("<</Type/Page/MediaBox[" + rect.DirectRect.String + "]/Resources<</ProcSet[/PDF]>>/Contents[]>>"));
			// The document is pointed at the new page and its drawing rect set to the full box, so
			// later drawing calls on mDoc land on this page.
			mDoc.Page = this.Page;
			mDoc.Rect.SetRect(rect);
		}

		#region Private

		/// <summary>
		/// Returns the page number of the virtual Page object.
		/// </summary>
		public int Page {
			get {
				return mPage;
			}
		}

		void SetPage(int pageNumber) {
			this.mPage = pageNumber;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a FormXObject for the virtual Page.
		/// </summary>
		public FormXObject GetFormXObject() {
			// The page is looked up by the object id stored at construction.
			Page page = mDoc.ObjectSoup[Page] as Page;
			byte[] content = page.GetContentData();
			FormXObject fx = new FormXObject(mDoc.ObjectSoup);
			fx.SetData(content);
			// The form bounding box is the page MediaBox, so page coordinates carry over to the
			// form unchanged.
			fx.BBox = page.MediaBox;
			Atom resources = Atom.GetItem(page.Atom, "Resources");
			// Resources are cloned so the form does not share a resource atom with the page.
			Atom.SetItem(fx.Atom, "Resources", resources.Clone());
			fx.CompressFlate();
			return fx;
		}
		#endregion
	}
}
