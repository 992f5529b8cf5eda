/*
 * Exposes a Layer subclass's read-only content, scroll and page dimensions and a truncation flag.
 * Each value is read from the underlying indirect object by an ObjectMethod key, with 0 as the
 * second argument. Each getter passes the value through XUtils.KeepAlive together with this before
 * returning it. MakeArray builds instances from a list of object IDs.
 */
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Objects
{
	[Category("Component")]
	[Description("A view onto a larger underlying graphic.")]
	public class ViewLayer : Layer
	{
		/// <summary>
		/// The constructor is internal, so code outside the assembly gets instances through members
		/// such as MakeArray.
		/// </summary>
		internal ViewLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		[Category("Settings")]
		[Description("The content width of the image.")]
		public virtual int ContentWidth
		{
			// The pattern of reading the property and passing it through KeepAlive with this
			// repeats in every getter of this class.
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentWidth, 0)); }
		}

		[Category("Settings")]
		[Description("The content height of the image.")]
		public virtual int ContentHeight
		{
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.ContentHeight, 0)); }
		}

		[Category("Settings")]
		[Description("The scroll width of the image.")]
		public virtual int ScrollWidth
		{
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0)); }
		}

		[Category("Settings")]
		[Description("The scroll height of the image.")]
		public virtual int ScrollHeight
		{
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0)); }
		}

		[Category("Settings")]
		[Description("The offset to the top of the current page.")]
		public virtual int PageOffset
		{
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0)); }
		}

		[Category("Settings")]
		[Description("The width of the content on the current page.")]
		public virtual int PageWidth
		{
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.PageWidth, 0)); }
		}

		[Category("Settings")]
		[Description("The height of the content on the current page.")]
		public virtual int PageHeight
		{
			get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0)); }
		}

		[Category("Settings")]
		[Description("Whether the image is truncated.")]
		public virtual bool Truncated
		{
			get { return XUtils.KeepAlive<bool>(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); }
		}

		/// <summary>
		/// Builds ViewLayer instances for the given IDs through the generic
		/// IndirectObject.MakeArray.
		/// </summary>
		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<ViewLayer>(inIDs, inObjects);
		}
	}
}
