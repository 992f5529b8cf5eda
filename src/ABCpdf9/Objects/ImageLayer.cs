/*
 * Typed layer for an image on a page. It resolves its PixMap from the XObject ID held by the
 * native object.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects.Internal;

namespace WebAlvetor.ABCpdf9.Objects {
	// PUBLIC

	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A rendition of a image on a page.")]
	public class ImageLayer : Layer {

		internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		internal static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<ImageLayer>(inIDs, inObjects); }

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The PixMap containing the image data.")]
		public virtual PixMap PixMap {
			// Returns null when there is no object soup, or when the ID does not refer to a
			// PixMap.
			get { return (mObjects != null) ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0))] as PixMap : null; }
		}

	} // ImageLayer
} // WebAlvetor.ABCpdf9.Objects
