/*
 * Writes one run of text as an XPS Glyphs element. The element carries the font reference, size,
 * origin, Unicode text, style flags, the Indices string and an optional fill, clip and opacity
 * mask. The font URI must already be registered in the resources, or Add throws before writing
 * anything. BuildIndices turns the parallel Indexes, Clusters, Widths, Advances and AddOffsets
 * arrays into the semicolon-separated Indices syntax; when their lengths disagree it returns null
 * and no attribute is written. Every attribute comes before the Fill, Clip and OpacityMask
 * property elements, because XmlWriter cannot add attributes once a child element has started.
 */
using System;
using System.Windows;
using System.Xml;
using System.Collections.Generic;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    internal sealed class Glyphs : Element
    {
        public enum EStyleSimulations
        {
            None,
            ItalicSimulation,
            BoldSimulation,
            BoldItalicSimulation
        }

        public Glyphs(string fontUri, double fontSize)
        {
            this.fontUri = fontUri;
            this.fontSize = fontSize;
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            string fontId = resources[fontUri];
            if (fontId == null)
            {
                throw new System.InvalidOperationException("Font not found");
            }


            xmlWriter.WriteStartElement("Glyphs");

            AddKey(resources, xmlWriter);
            if (RenderTransform != null)
            {
                xmlWriter.WriteAttributeString("RenderTransform", RenderTransform.ToString());
            }
            xmlWriter.WriteAttributeString("FontUri", fontId);
            xmlWriter.WriteAttributeString("FontRenderingEmSize", StringHelper.MakeString(FontSize));
            xmlWriter.WriteAttributeString("OriginX", StringHelper.MakeString(Origin.X));
            xmlWriter.WriteAttributeString("OriginY", StringHelper.MakeString(Origin.Y));
            // The text passes through ReplaceInvalidXmlChars first, and an empty or null result
            // leaves UnicodeString out.
            string validUnicodeString = StringHelper.ReplaceInvalidXmlChars(UnicodeString);
            if (validUnicodeString != null && validUnicodeString.Length > 0)
            {
                // In XAML markup, a value that starts with '{' is read as a markup extension. The
                // '{}' prefix is the escape that readers strip, so "{abc" is written as "{}{abc".
                if (validUnicodeString[0] == '{')
                {
                    // curly brace as first char causes an error in MS XpsViewer
                    xmlWriter.WriteAttributeString("UnicodeString", "{}" + validUnicodeString);
                }
                else
                {
                    xmlWriter.WriteAttributeString("UnicodeString", validUnicodeString);
                }
            }
            if (Opacity != 1.0)
            {
                // NOTE: Not sure Opacity is officially supported on Glyphs...
                xmlWriter.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
            }
            if (StyleSimulations != EStyleSimulations.None)
            {
                xmlWriter.WriteAttributeString("StyleSimulations", StyleSimulations.ToString());
            }

            string indices = BuildIndices();
            if (indices != null)
            {
                xmlWriter.WriteAttributeString("Indices", indices);
            }
            if (IsSideways)
            {
                // Sideways text is marked by the IsSideways attribute.
                xmlWriter.WriteAttributeString("IsSideways", "true");
            }


            // AddAsAttribute writes a StaticResource reference for a keyed brush; only an unkeyed
            // brush is written inline as Glyphs.Fill.
            if (Fill != null && !Fill.AddAsAttribute("Fill", resources, xmlWriter))
            {
                xmlWriter.WriteStartElement("Glyphs.Fill");
                Fill.Add(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }
            if (Clip != null)
            {
                xmlWriter.WriteStartElement("Glyphs.Clip");
                Clip.Add(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }
            if (OpacityMask != null)
            {
                xmlWriter.WriteStartElement("Glyphs.OpacityMask");
                OpacityMask.Add(resources, xmlWriter);
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();

            Element.WriteNewLine(xmlWriter);
        }

        /// <summary>
        /// Each glyph becomes "(cluster)index,advance,uOffset,vOffset", with glyphs joined by ';'
        /// and unneeded parts left out. Validation returns null in three cases: Widths and Indexes
        /// differ in length, Indexes and Clusters differ in length, or Widths is set and the
        /// Unicode text length matches neither the glyph count nor the cluster total.
        /// </summary>
        string BuildIndices()
        {

            // This is the property's own array, so the advance and negative-width adjustments
            // below change the stored Widths in place.
            double[] widths = Widths;

            if (widths == null && Indexes == null)
                return null;

            if (widths != null && Indexes != null && widths.Length != Indexes.Length) return null;

            if (Indexes != null && Clusters != null && Indexes.Length != Clusters.Length) return null;

            //check for full unicode string
            {
                int totalClusterChars = 0;
                if (Clusters != null) foreach (int i in Clusters) totalClusterChars += i;

                if (UnicodeString != null && UnicodeString.Length > 0)
                {
                    //no clusters
                    if (widths != null && Clusters == null && UnicodeString.Length != widths.Length) return null;

                    //clusters
                    if (widths != null && Clusters != null && UnicodeString.Length != totalClusterChars) return null;
                }
            }

            // The glyph count comes from Widths when it is set and from Indexes otherwise; empty
            // arrays give zero and no attribute.
            int count = widths != null ? widths.Length : (Indexes != null ? Indexes.Length : 0);

            if (count == 0) return null;

            SortedDictionary<int, double> negativeGlyphs = null;

            //advances
            if (widths != null)
            {
                int advanceCount = Advances != null ? Advances.Length : 0;
                // Advances[i] is subtracted from the previous glyph's width, so Advances[0] is
                // never used. For example, widths {10, 10, 10} with advances {0, 3, 12} become {7,
                // -2, 10}.
                for (int i = 1; i < advanceCount; i++) widths[i - 1] -= Advances[i];

                //remove negative advances
                for (int i = 0; i < widths.Length; i++)
                {
                    // A negative width is moved onto the next glyph. Continuing the example, glyph
                    // 1 is set to 0, glyph 2 becomes 8, and -2 is kept as glyph 2's x offset,
                    // giving {7, 0, 8}. A negative last glyph is only zeroed.
                    if (widths[i] < 0)
                    {
                        if (negativeGlyphs == null) negativeGlyphs = new SortedDictionary<int, double>();
                        if (i + 1 < widths.Length)
                        {
                            negativeGlyphs[i + 1] = widths[i];
                            widths[i + 1] += widths[i];
                        }
                        widths[i] = 0.0;
                    }
                }
            }

            StringBuilder sb = new StringBuilder();
            // Zero indices may be omitted only when glyphs and characters pair up one to one;
            // otherwise every index is written.
            bool hasExtraChars = UnicodeString == null || count != UnicodeString.Length;

            for (int i = 0; i < count; i++)
            {
                //cluster
                if (Indexes != null)
                {
                    // A cluster prefix is written only when the glyph's cluster count is not 1, so
                    // Clusters[i] = 2 gives "(2)".
                    if (Clusters != null && Clusters[i] != 1)
                    {
                        sb.Append('(');
                        sb.Append(StringHelper.MakeString(Clusters[i]));
                        sb.Append(')');
                    }

                    //greedy
                    if (hasExtraChars || Indexes[i] != 0) sb.Append(StringHelper.MakeString(Indexes[i]));
                }
                // The comma is always written, so a glyph whose index is omitted and whose width
                // is 500 appears as ",500", and one with neither appears as ",".
                sb.Append(',');

                if (widths != null)
                {
                    //advance
                    sb.Append(StringHelper.MakeString(widths[i]));

                    double negativeGlyphWidth;
                    // A glyph that absorbed a negative width writes that amount as its x offset,
                    // adding the AddOffsets x value when offsets exist for every glyph. It then
                    // writes the AddOffsets y value scaled by 100.
                    if (negativeGlyphs != null && negativeGlyphs.TryGetValue(i, out negativeGlyphWidth))
                    {
                        //offset
                        if (AddOffsets != null && AddOffsets.Length >= count * 2) negativeGlyphWidth += AddOffsets[i * 2];

                        sb.Append(',');
                        sb.Append(StringHelper.MakeString(negativeGlyphWidth));

                        //offset
                        if (AddOffsets != null && AddOffsets.Length >= count * 2)
                        {
                            double offsetY = AddOffsets[i * 2 + 1] * 100;
                            sb.Append(',');
                            sb.Append(StringHelper.MakeString(offsetY));
                        }
                    }
                    else if (AddOffsets != null && AddOffsets.Length >= count * 2)
                    {
                        // Offsets are used only when AddOffsets holds an x,y pair for every glyph,
                        // and each value is multiplied by 100. For example, (0.5, -0.25) adds 50
                        // and -25 after the advance.
                        sb.Append(',');

                        //offset
                        double offsetX = AddOffsets[i * 2] * 100;
                        sb.Append(StringHelper.MakeString(offsetX));
                        sb.Append(',');
                        double offsetY = AddOffsets[i * 2 + 1] * 100;
                        sb.Append(StringHelper.MakeString(offsetY));
                    }
                }



                // No ';' follows the last glyph.
                if (i != count - 1) sb.Append(';');
            }

            return sb.ToString();
        }

        public string FontUri
        {
            get
            {
                return fontUri;
            }
            set
            {
                fontUri = value;
            }
        }

        public double FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
            }
        }

        public Point Origin
        {
            get
            {
                return origin;
            }
            set
            {
                origin = value;
            }
        }

        public string UnicodeString
        {
            get
            {
                return unicodeString;
            }
            set
            {
                unicodeString = value;
            }
        }

        public Brush Fill
        {
            get
            {
                return fill;
            }
            set
            {
                fill = value;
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

        public double[] Widths
        {
            get
            {
                return widths;
            }
            set
            {
                widths = value;
            }
        }

        public double[] Advances
        {
            get
            {
                return advances;
            }
            set
            {
                advances = value;
            }
        }

        public double[] AddOffsets
        {
            get
            {
                return addOffsets;
            }
            set
            {
                addOffsets = value;
            }
        }

        public int[] Indexes
        {
            get
            {
                return indexes;
            }
            set
            {
                indexes = value;
            }
        }

        public int[] Clusters
        {
            get
            {
                return clusters;
            }
            set
            {
                clusters = value;
            }
        }

        public EStyleSimulations StyleSimulations
        {
            get
            {
                return styleSimulations;
            }
            set
            {
                styleSimulations = value;
            }
        }

        public bool IsSideways
        {
            get
            {
                return isSideways;
            }
            set
            {
                isSideways = value;
            }
        }

        string fontUri;
        double fontSize = 12.0;
        Point origin = new Point(0, 0);
        string unicodeString;
        Brush fill;
        PathGeometry clip;
        Matrix renderTransform;
        double[] widths;
        double[] advances;
        double[] addOffsets;
        int[] indexes;
        int[] clusters;
        EStyleSimulations styleSimulations;
        bool isSideways;
    }

}
