using System.ComponentModel;

using WebAlvetor.ABCpdf14.Internal;

using ObjectMethod=WebAlvetor.ABCpdf14.Internal.ObjectMethod;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// Category and Description attributes feed property grids and designers.
	/// </summary>
	[Category("Component")]
	[Description("A view onto a larger underlying graphic.")]
	public class ViewLayer : Layer, System.IEquatable<ViewLayer> {
		/// <summary>
		/// Created only by wrapping an existing indirect object; there is no public constructor.
		/// </summary>
		internal ViewLayer(NIndirectObject inIndirectObject,ObjectSoup objects) : base(inIndirectObject,objects) {}

		// "Settings"

		/// <summary>Test whether the two ViewLayers are the same.</summary>
		[Category("Settings")]
		[Description("Test whether the two ViewLayers are the same.")]
		public bool Equals(ViewLayer other) { return base.Equals(other); }

		/// <summary>The content width of the image.</summary>
		[Category("Settings")]
		[Description("The content width of the image.")]
		public virtual int ContentWidth { get { return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth,0)); } }
		/// <summary>The content height of the image.</summary>
		[Category("Settings")]
		[Description("The content height of the image.")]
		public virtual int ContentHeight { get { return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight,0)); } }

		/// <summary>The scroll width of the image.</summary>
		[Category("Settings")]
		[Description("The scroll width of the image.")]
		public virtual int ScrollWidth { get { return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth,0)); } }
		/// <summary>The scroll height of the image.</summary>
		[Category("Settings")]
		[Description("The scroll height of the image.")]
		public virtual int ScrollHeight { get { return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight,0)); } }

		/// <summary>The offset to the top of the current page.</summary>
		[Category("Settings")]
		[Description("The offset to the top of the current page.")]
		public virtual int PageOffset { get { return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.PageOffset,0)); } }
		/// <summary>The width of the content on the current page.</summary>
		[Category("Settings")]
		[Description("The width of the content on the current page.")]
		public virtual int PageWidth { get { return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.PageWidth,0)); } }
		/// <summary>The height of the content on the current page.</summary>
		[Category("Settings")]
		[Description("The height of the content on the current page.")]
		public virtual int PageHeight { get { return XUtils.KeepAlive(this,mIndirectObject.get_PropInt32(ObjectMethod.PageHeight,0)); } }
		/// <summary>Whether the image is truncated.</summary>
		[Category("Settings")]
		[Description("Whether the image is truncated.")]
		public virtual bool Truncated { get { return XUtils.KeepAlive(this,mIndirectObject.get_PropBool(ObjectMethod.Truncated,false)); } }

		//- Members - 

		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			// Wraps each ID in inIDs as a ViewLayer over the shared object soup.
			return IndirectObject.MakeArray<ViewLayer>(inIDs,inObjects);
		}
	}
}
