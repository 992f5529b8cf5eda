/*
 * Writes an XPS ImageBrush whose image, and optional colour profile, are given as resource keys
 * and resolved to URIs through the document resources at write time. Add opens the element and
 * writes ImageSource. It then lets Brush.Add write the key, transform, opacity, viewbox, viewport
 * and tile attributes before closing the element.
 */
using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    internal sealed class ImageBrush : Brush
    {
        public ImageBrush(string imageSource, Rect viewBox, Rect viewPort)
        {
            this.imageSource = imageSource;
            ViewBox = viewBox;
            ViewPort = viewPort;
        }

        /// <summary>
        /// The string form parses both rectangles with StringHelper.MakeRect.
        /// </summary>
        public ImageBrush(string imageSource, string viewBox, string viewPort)
        {
            this.imageSource = imageSource;
            ViewBox = StringHelper.MakeRect(viewBox);
            ViewPort = StringHelper.MakeRect(viewPort);
        }

        /// <summary>
        /// Throws when either key is missing from the resources. Without a profile, the image URI
        /// is returned unchanged.
        /// </summary>
        string BuildImageSource(XpsDocumentResources resources)
        {
            string baseUri = resources[imageSource];
            if (baseUri == null)
            {
                throw new System.InvalidOperationException("Fuck: Uri not found");
            }

            if (colorProfile == null) return baseUri;

            string profileUri = resources[colorProfile];
            if(profileUri==null)
            {
                throw new System.InvalidCastException("unable to convert string to url");
            }
            // With a profile, the image and profile URIs are written as a colour-converted bitmap.
            return "{ColorConvertedBitmap " + baseUri + " " + profileUri + "}";
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("ImageBrush");

            xmlWriter.WriteAttributeString("ImageSource", BuildImageSource(resources));
            base.Add(resources, xmlWriter);

            xmlWriter.WriteEndElement();

            Element.WriteNewLine(xmlWriter);
        }

        public string ImageSource
        {
            get
            {
                return imageSource;
            }
        }

        public string ColorProfile
        {
            get
            {
                return colorProfile;
            }
            set
            {
                colorProfile = value;
            }
        }

        string imageSource;
        string colorProfile;
    }
}
