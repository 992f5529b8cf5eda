/*
 * Base for XPS gradient brushes, writing the attributes they share and holding their list of
 * stops. Add opens no element and does not call Brush.Add, so viewbox, viewport and tile mode are
 * never written for gradients. A subclass must start its own element first. The stops are not
 * written here, so the subclass must write them after all attributes, while the element is still
 * open.
 */
using System.Xml;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    internal abstract class GradientBrush : Brush
    {
        public enum ESpreadMethod { Pad, Reflect, Repeat }
        public enum EColorInterpretationMode { SRgbLinearInterpolation, ScRgbLinearInterpolation }

        protected GradientBrush()
        {
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            AddKey(resources, xmlWriter);

            if (Opacity != 1.0)
            {
                xmlWriter.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
            }

            // MappingMode is always written, and Absolute is the only value defined.
            xmlWriter.WriteAttributeString("MappingMode", MappingMode.ToString());

            // Pad is left out and only Reflect or Repeat is written.
            if (SpreadMethod != ESpreadMethod.Pad)
            {
                xmlWriter.WriteAttributeString("SpreadMethod", SpreadMethod.ToString());
            }

            // Written under the XPS attribute name ColorInterpolationMode with the enum value
            // name; the sRGB interpolation value is left out.
            if (ColorInterpretationMode != EColorInterpretationMode.SRgbLinearInterpolation)
            {
                xmlWriter.WriteAttributeString("ColorInterpolationMode", ColorInterpretationMode.ToString());
            }

            if (Transform != null)
            {
                xmlWriter.WriteAttributeString("Transform", Transform.ToString());
            }
        }

        public Brush.EMappingMode MappingMode
        {
            get
            {
                return mappingMode;
            }
            set
            {
                mappingMode = value;
            }
        }

        public ESpreadMethod SpreadMethod
        {
            get
            {
                return spreadMethod;
            }
            set
            {
                spreadMethod = value;
            }
        }

        public EColorInterpretationMode ColorInterpretationMode
        {
            get
            {
                return colorInterpretationMode;
            }
            set
            {
                colorInterpretationMode = value;
            }
        }

        /// <summary>
        /// Only the list itself is exposed, so callers add stops to it directly.
        /// </summary>
        public List<GradientStop> GradientStops
        {
            get
            {
                return gradientStops;
            }
        }

        List<GradientStop> gradientStops = new List<GradientStop>();
        EMappingMode mappingMode;
        ESpreadMethod spreadMethod;
        EColorInterpretationMode colorInterpretationMode;
    }

}
