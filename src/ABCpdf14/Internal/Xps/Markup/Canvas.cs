/*
 * Writes a grouping Canvas element with its attributes, optional page resources, clip, opacity
 * mask and child elements, calling each child's Add in turn. A page-level caller passes a resource
 * dictionary, which adds the x namespace declaration and a Canvas.Resources block. Nested canvases
 * go through the two-argument overload, which passes no dictionary. All attributes are written
 * before any child element, because XmlWriter accepts attributes only while the start tag is still
 * open.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    internal sealed class Canvas : Element
    {
        public enum EEdgeMode { Default, Aliased }

        public Canvas()
        {
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            Add(resources, xmlWriter, null);
        }

        public void Add(XpsDocumentResources resources, XmlWriter xmlWriter, XpsPageResourceDictionary resourceDictionary)
        {
            xmlWriter.WriteStartElement("Canvas");

            // The x prefix is declared only when resources are written, so that the x:Key
            // attributes under this element have a declared prefix.
            if (resourceDictionary!=null) xmlWriter.WriteAttributeString("xmlns", "x", null, "http://schemas.microsoft.com/winfx/2006/xaml");

            AddKey(resources, xmlWriter);
            if (Opacity != 1.0)
            {
                xmlWriter.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
            }
            if (EdgeMode != EEdgeMode.Default)
            {
                xmlWriter.WriteAttributeString("RenderOptions.EdgeMode", EdgeMode.ToString());
            }
            // The transform is written through its ToString text.
            if (RenderTransform != null)
            {
                xmlWriter.WriteAttributeString("RenderTransform", renderTransform.ToString());
            }
            // A clip given as abbreviated path text takes precedence: it is written as an
            // attribute, and the PathGeometry in Clip is then skipped below.
            if (AbbreviatedClip != null) xmlWriter.WriteAttributeString("Clip", AbbreviatedClip);

            // The resources block must come before the clip, the mask and the children, so that
            // keyed resources are declared ahead of the elements that refer to them.
            if (resourceDictionary!=null)
            {
                xmlWriter.WriteStartElement("Canvas.Resources");
                resourceDictionary.Write(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }

            if (Clip != null && AbbreviatedClip == null)
            {
                xmlWriter.WriteStartElement("Canvas.Clip");
                Clip.Add(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }
            if (OpacityMask != null)
            {
                xmlWriter.WriteStartElement("Canvas.OpacityMask");
                OpacityMask.Add(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }

            foreach (Element e in Elements)
            {
                // Only a direct child Canvas with no elements is skipped. A Canvas whose children
                // are all empty canvases still has a nonzero count and is written, leaving an
                // empty Canvas nested inside it.
                if (!(e is Canvas) || (e as Canvas).Elements.Count > 0)
                {
                    // error in MS XpsViewer when reading empty Canvas
                    e.Add(resources, xmlWriter);
                }
            }

            xmlWriter.WriteEndElement();
            Element.WriteNewLine(xmlWriter);
        }

        public List<Element> Elements
        {
            get
            {
                return elements;
            }
        }

        public Matrix RenderTransform
        {
            get
            {
                return renderTransform;
            }
            set
            {
                renderTransform = value;
            }
        }

        public EEdgeMode EdgeMode
        {
            get
            {
                return edgeMode;
            }
            set
            {
                edgeMode = value;
            }
        }

        public PathGeometry Clip
        {
            get
            {
                return clip;
            }
            set
            {
                clip = value;
            }
        }
        public string AbbreviatedClip
        {
            get
            {
                return abbreviatedClip;
            }
            set
            {
                abbreviatedClip = value;
            }
        }

        List<Element> elements = new List<Element>();
        Matrix renderTransform;
        EEdgeMode edgeMode;
        PathGeometry clip;
        string abbreviatedClip;
    }
}
