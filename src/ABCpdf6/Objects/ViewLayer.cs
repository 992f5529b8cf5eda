using System;
using System.ComponentModel;
using System.Diagnostics;
using Debugger = System.Diagnostics.Debugger;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Text;
using WebAlvetor.ABCpdf14.Tags;
namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// A view onto a layout image.
	/// </summary>
	[Category("Component")]
	[Description("A view onto a larger underlying graphic.")]
	public class ViewLayer : Layer
	{
		#region (construction)

		internal ViewLayer(
			NIndirectObject inIndirectObject,
			ObjectSoup objects)
			: base(inIndirectObject, objects) { }

		#endregion

        /// <summary>
        /// Get the width of the remainder of the underlying graphic.
        /// </summary>
        [Category("Settings"), Description("The entire visible width of the image.")]
		public virtual int ScrollWidth
		{
            get
            {
				// Each value is read live from the native object on every access; nothing is
				// cached in the wrapper.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollWidth, 0));
            }
		}


        /// <summary>
        /// Get the height of the remainder of the underlying graphic.
        /// </summary>
        [Category("Settings"), Description("The entire visible height of the image.")]
        public virtual int ScrollHeight
		{
            get
            {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.ScrollHeight, 0));
            }
		}


        /// <summary>
        /// Get the offset to the top of the current page.
        /// </summary>
        [Category("Settings"), Description("The offset to the top of the current page.")]
        public virtual int PageOffset
		{
            get
            {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageOffset, 0));
            }
		}


        /// <summary>
        /// Get the height of content on the current page.
        /// </summary>
        [Category("Settings"), Description("The height of content on the current page.")]
        public virtual int PageHeight
		{
            get
            {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.PageHeight, 0));
            }
		}


        /// <summary>
        /// True if the image is truncated.
        /// </summary>
        [Category("Settings"), Description("Whether the image is truncated.")]
        public virtual Boolean Truncated
		{
            get
            {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0));
            }
		}
		#region Internals

		/// <summary>
		/// Casts the generic helper's result to ViewLayer[] for typed callers.
		/// </summary>
		internal static ViewLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return (ViewLayer[])MakeArray<ViewLayer>(inIDs, inObjects);
		}

		#endregion
	}
}
