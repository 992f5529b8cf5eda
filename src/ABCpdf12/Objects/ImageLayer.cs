using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects {
	/// <summary>
	/// Represents a rendition of a image on a Page.
	/// </summary>
	[Category("Component")]
	[Description("A rendition of a image on a page.")]
	public class ImageLayer : Layer, IEquatable<ImageLayer> {

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>Tests whether the two ImageLayers are the same.
		/// </para>
		/// </summary>
		///
		/// <param name="other">A ImageLayer to compare to.</param>
		///
		/// <returns>True if objects represent equivalent values.</returns>
		[Category("Settings")]
		[Description("Test whether the two ImageLayers are the same.")]
		public bool Equals(ImageLayer other) {
			// Equality comes from the base layer comparison and does not look at the image data.
			return base.Equals(other);
		}
		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>The PixMap containing the image data.
		/// </para>
		/// </summary>
		///
		/// <value>The PixMap.</value>
		[Category("Settings")]
		[Description("The PixMap containing the image data.")]
		public virtual PixMap PixMap {

			get {
				// A layer that belongs to no soup cannot resolve the image ID, so it reports no
				// PixMap.
				if (mObjects != null)
				{
					 // The native side returns the ID of the image object, which is looked up in
					 // the soup. The result is null when that object is not a PixMap.
					 return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0))] as PixMap;
				}
				else
					return null;
			}
		}
		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>The name used to identify the PixMap in the Page resources.
		/// </para>
		/// </summary>
		///
		/// <value>The name of the PixMap in the Page resources.</value>
		[Category("Settings")]
		[Description("The name used to identify the PixMap in the Page resources.")]
		public string ImageName {

			// The name is read directly from the native object on each access and is not cached
			// here.
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ImageName, 0)); }
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>The clipping path to be applied to the image.
		/// </para>
		/// </summary>
		///
		/// <value>A clipping path encoded in a string.</value>
		[Category("Settings")]
		[Description("The clipping path to be applied to the image.")]
		internal string ClippingPath {

			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ClippingPath, 0));
			}
			set {
				// The string passes to the native object unchanged; its encoding is whatever the
				// native clipping path format expects.
				mIndirectObject.set_PropString(ObjectMethod.ClippingPath, 0, value);

				// Keeps this wrapper reachable until the native setter has returned, so the native
				// object is not finalized mid-call.
				GC.KeepAlive(this);
			}
		}

		///////////////////////////////////////////////////////////////////////

		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject,
			objects)
		{
		}
		/// <summary>
		/// Wraps each ID in the soup as an ImageLayer, keeping the order of the IDs.
		/// </summary>
		internal static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			
			return IndirectObject.MakeArray<ImageLayer>(inIDs, inObjects);
		}
    }
}
