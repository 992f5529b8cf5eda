/*
 * Models a filled and/or stroked geometry and writes it as an XPS Path element. Add writes every
 * attribute first, skipping those equal to their defaults, then asks each brush whether it can be
 * written as an attribute. Brushes that decline are written afterwards as property child elements.
 * Geometry comes either as abbreviated path text or as a PathGeometry object, and setting one
 * clears the other.
 */
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
    internal sealed class Path : Element
    {
        public Path()
        {
        }

        public override void Add(XpsDocumentResources resources, XmlWriter xml_writer)
        {
            xml_writer.WriteStartElement("Path");
            AddKey(resources, xml_writer);
            if (RenderTransform != null) xml_writer.WriteAttributeString("RenderTransform", RenderTransform.ToString());
            if (AbbreviatedData != null) xml_writer.WriteAttributeString("Data", AbbreviatedData);
            // Defaults are omitted: opacity 1, Flat caps, Miter join, miter limit 10 and thickness
            // 1, matching the field initializers and first enum members below.
            if (Opacity != 1.0) xml_writer.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
            // Dash cap and offset are written only together with a dash array; without one they
            // are dropped even if set.
            if (StrokeDashArray != null)
            {
                xml_writer.WriteAttributeString("StrokeDashArray", StringHelper.MakeString(StrokeDashArray));
                xml_writer.WriteAttributeString("StrokeDashCap", StrokeDashCap.ToString());
                xml_writer.WriteAttributeString("StrokeDashOffset", StringHelper.MakeString(StrokeDashOffset));
            }
            if (StrokeEndLineCap != ELineCap.Flat) xml_writer.WriteAttributeString("StrokeEndLineCap", StrokeEndLineCap.ToString());
            if (StrokeStartLineCap != ELineCap.Flat) xml_writer.WriteAttributeString("StrokeStartLineCap", StrokeStartLineCap.ToString());
            if (StrokeLineJoin != ELineJoin.Miter) xml_writer.WriteAttributeString("StrokeLineJoin", StrokeLineJoin.ToString());
            // The miter limit is skipped for Bevel and Round joins, where it has no effect.
            if (StrokeLineJoin == ELineJoin.Miter && StrokeMiterLimit != 10.0) xml_writer.WriteAttributeString("StrokeMiterLimit", StringHelper.MakeString(StrokeMiterLimit));
            if (StrokeThickness != 1.0) xml_writer.WriteAttributeString("StrokeThickness", StringHelper.MakeString(StrokeThickness));
            if (NavigateUri != null) xml_writer.WriteAttributeString("FixedPage.NavigateUri", NavigateUri);

            // These flags record which brushes went inline as attributes, so the same brush is not
            // written again as a child element below.
            bool opacity_mask = false;
            bool fill = false;
            bool stroke = false;

            // All attributes have to be written before the first child element starts, since
            // XmlWriter cannot add attributes once content has begun; that is why brushes try the
            // attribute form here, before Clip.
            if (OpacityMask != null && OpacityMask.AddAsAttribute("OpacityMask", resources, xml_writer)) opacity_mask = true;
            if (Fill != null && Fill.AddAsAttribute("Fill", resources, xml_writer)) fill = true;
            if (Stroke != null && Stroke.AddAsAttribute("Stroke", resources, xml_writer)) stroke = true;

            // The child order is the schema's: Clip, OpacityMask, Fill, Stroke, Data. Keep this
            // sequence when adding new children.
            if (Clip != null)
            {
                xml_writer.WriteStartElement("Path.Clip");
                Clip.Add(resources, xml_writer);
                xml_writer.WriteEndElement();
            }

            // Reached only when the brush returned false from AddAsAttribute, for example a
            // SolidColorBrush with neither key nor color.
            if (OpacityMask != null && opacity_mask == false)
            {
                xml_writer.WriteStartElement("Path.OpacityMask");
                OpacityMask.Add(resources, xml_writer);
                xml_writer.WriteEndElement();
            }

            if (Fill != null && fill == false)
            {
                xml_writer.WriteStartElement("Path.Fill");
                Fill.Add(resources, xml_writer);
                xml_writer.WriteEndElement();
            }

            if (Stroke != null && stroke == false)
            {
                xml_writer.WriteStartElement("Path.Stroke");
                Stroke.Add(resources, xml_writer);
                xml_writer.WriteEndElement();
            }

            // Data and AbbreviatedData exclude each other, so at most one of the Data attribute
            // and this child is written.
            if (Data != null)
            {
                xml_writer.WriteStartElement("Path.Data");
                Data.Add(resources, xml_writer);
                xml_writer.WriteEndElement();
            }

            xml_writer.WriteEndElement();
            Element.WriteNewLine(xml_writer);
        }

        /// <summary>
        /// Setting the abbreviated string drops any PathGeometry so that Add never writes both
        /// forms.
        /// </summary>
        public string AbbreviatedData
        {
            get { return abbreviated_data_; }
            set
            {
                abbreviated_data_ = value;
                data_ = null;
            }
        }

        /// <summary>
        /// Setting a PathGeometry drops the abbreviated string; assigning null clears both.
        /// </summary>
        public PathGeometry Data
        {
            get { return data_; }
            set
            {
                data_ = value;
                abbreviated_data_ = null;
            }
        }

        public Brush Fill
        {
            get { return fill_; }
            set { fill_ = value; }
        }

        public Matrix RenderTransform
        {
            get { return render_transform_; }
            set { render_transform_ = value; }
        }

        public PathGeometry Clip
        {
            get { return clip_; }
            set { clip_ = value; }
        }

        public Brush Stroke
        {
            get { return stroke_; }
            set { stroke_ = value; }
        }

        /// <summary>
        /// Dash lengths are written space-separated, so {3, 1} becomes "3 1".
        /// </summary>
        public double[] StrokeDashArray
        {
            get { return stroke_dash_array_; }
            set { stroke_dash_array_ = value; }
        }
        
        public ELineCap StrokeDashCap
        {
            get { return stroke_dash_cap_; }
            set { stroke_dash_cap_ = value; }
        }

        public double StrokeDashOffset
        {
            get { return stroke_dash_offset_; }
            set { stroke_dash_offset_ = value; }
        }

        public ELineCap StrokeEndLineCap
        {
            get { return stroke_end_line_cap_; }
            set { stroke_end_line_cap_ = value; }
        }

        public ELineCap StrokeStartLineCap
        {
            get { return stroke_start_line_cap_; }
            set { stroke_start_line_cap_ = value; }
        }

        public ELineJoin StrokeLineJoin
        {
            get { return stroke_line_join_; }
            set { stroke_line_join_ = value; }
        }

        public double StrokeMiterLimit
        {
            get { return stroke_miter_limit_; }
            set { stroke_miter_limit_ = value; }
        }

        public double StrokeThickness
        {
            get { return stroke_thickness_; }
            set { stroke_thickness_ = value; }
        }

        public string NavigateUri
        {
            get { return navigate_uri_; }
            set { navigate_uri_ = value; }
        }

        /// <summary>
        /// Member names become the attribute text through ToString, so renaming one changes the
        /// markup produced.
        /// </summary>
        public enum ELineCap
        {
            Flat,
            Round,
            Square,
            Triangle
        }

        public enum ELineJoin
        {
            Miter,
            Bevel,
            Round
        }

        string abbreviated_data_;
        PathGeometry data_;
        Brush fill_;
        Matrix render_transform_;
        PathGeometry clip_;
        Brush stroke_;
        double[] stroke_dash_array_;
        ELineCap stroke_dash_cap_;
        double stroke_dash_offset_;
        ELineCap stroke_end_line_cap_;
        ELineCap stroke_start_line_cap_;
        ELineJoin stroke_line_join_;
        /// <summary>
        /// Start at the same values Add treats as defaults, so an untouched Path writes neither
        /// attribute.
        /// </summary>
        double stroke_miter_limit_ = 10.0;
        double stroke_thickness_ = 1.0;
        string navigate_uri_;
    }
}
