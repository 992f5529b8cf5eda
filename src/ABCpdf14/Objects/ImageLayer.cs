using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>A rendition of a image on a page.</summary>
    [Category("Component"),
    Description("A rendition of a image on a page.")]
    public class ImageLayer : Layer, IEquatable<ImageLayer>
    {
        /// <summary>
        /// Built only from an existing native object owned by the soup; there is no public
        /// constructor.
        /// </summary>
        internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
        /// <summary>Test whether the two ImageLayers are the same.</summary>
        [Category("Settings"),
        Description("Test whether the two ImageLayers are the same.")]
        public bool Equals(ImageLayer other) => base.Equals(other);

        /// <summary>The <c>PixMap</c> containing the image data.</summary>
        [Category("Settings"),
        Description("The PixMap containing the image data.")]
        public virtual PixMap PixMap => mObjects?[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0))] as PixMap;
        /// <summary>The name used to identify the PixMap in the Page resources.</summary>
        [Category("Settings"),
        Description("The name used to identify the PixMap in the Page resources.")]
        public string ImageName => XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ImageName, 0));
        /// <summary>The clipping path to be applied to the image.</summary>
        [Category("Settings"),
        Description("The clipping path to be applied to the image.")]
        internal string ClippingPath {
            // Each native call is wrapped in KeepAlive so the object is not collected while the
            // call is in progress.
            get => XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ClippingPath, 0));
            set {
                mIndirectObject.set_PropString(ObjectMethod.ClippingPath, 0, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Wraps each ID in the array as an ImageLayer from the given soup.
        /// </summary>
        internal static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) => MakeArray<ImageLayer>(inIDs, inObjects);
    }
}
