/*
 * Writes one XPS Path element from a set of geometry, brush and stroke settings. Add first writes
 * attributes, mostly only when a value differs from its field default. It then tries each brush as
 * an attribute through AddAsAttribute, and last writes any brush that declined, plus Clip and
 * Data, as property child elements. Geometry comes from exactly one of AbbreviatedData, a
 * path-data string, or Data, a PathGeometry object, because each setter clears the other. Enum
 * values are written by their member names, such as "Round".
 */
using System.Xml;
using System.Windows;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal sealed class Path : Element {
		/// <summary>
		/// Path markup text written as given to the Data attribute; nothing here parses or checks
		/// it.
		/// </summary>
		string abbreviatedData;
		PathGeometry mppgData;

		Brush mpbrFill;
		Matrix mpmxRenderTransform;
		PathGeometry mpgClip;
		Brush mpbrStroke;
		double[] mpnaStrokeDashArray;
		/// <summary>
		/// These stroke defaults match the values Add leaves out, except dash cap and offset, which
		/// are written whenever a dash array is set; a default changed here must change together
		/// with its comparison in Add.
		/// </summary>
		ELineCap meStrokeDashCap = ELineCap.Flat;
		double mnStrokeDashOffset = 0;
		ELineCap meStrokeEndLineCap = ELineCap.Flat;
		ELineCap meStrokeStartLineCap = ELineCap.Flat;
		ELineJoin meStrokeLineJoin = ELineJoin.Miter;
		double mnStrokeMiterLimit = 10;
		double mnStrokeThickness = 1;

		string mstrNavigateUri;

		public enum ELineCap {
			Flat,
			Round,
			Square,
			Triangle
		};
		public enum ELineJoin {
			Miter,
			Bevel,
			Round
		}

		public Path() {
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
			xmlWriter.WriteStartElement("Path");
			AddKey(resources, xmlWriter);

			if(RenderTransform != null) {
				// ToString gives "m11,m12,m21,m22,tx,ty", with up to five decimals each.
				xmlWriter.WriteAttributeString("RenderTransform", RenderTransform.ToString());
			}

			if(AbbreviatedData != null) {
				xmlWriter.WriteAttributeString("Data", AbbreviatedData);
			}

			if(Opacity != 1) {
				xmlWriter.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
			}

			// Dash cap and offset only matter with dashes, so they are written together with the
			// array, and always whenever it is set.
			if(StrokeDashArray != null) {
				xmlWriter.WriteAttributeString("StrokeDashArray", StringHelper.MakeString(StrokeDashArray));
				xmlWriter.WriteAttributeString("StrokeDashCap", StrokeDashCap.ToString());
				xmlWriter.WriteAttributeString("StrokeDashOffset", StringHelper.MakeString(StrokeDashOffset));
			}

			if(StrokeEndLineCap != ELineCap.Flat) {
				xmlWriter.WriteAttributeString("StrokeEndLineCap", StrokeEndLineCap.ToString());
			}

			if(StrokeStartLineCap != ELineCap.Flat) {
				xmlWriter.WriteAttributeString("StrokeStartLineCap", StrokeStartLineCap.ToString());
			}

			if(StrokeLineJoin != ELineJoin.Miter) {
				xmlWriter.WriteAttributeString("StrokeLineJoin", StrokeLineJoin.ToString());
			}

			// The miter limit only affects mitered joins, so it is left out for Bevel or Round
			// joins even when it is not 10.
			if(StrokeLineJoin == ELineJoin.Miter && StrokeMiterLimit != 10) {
				xmlWriter.WriteAttributeString("StrokeMiterLimit", StringHelper.MakeString(StrokeMiterLimit));
			}

			if(StrokeThickness != 1) {
				xmlWriter.WriteAttributeString("StrokeThickness", StringHelper.MakeString(StrokeThickness));
			}

			if(NavigateUri != null) {
				xmlWriter.WriteAttributeString("FixedPage.NavigateUri", NavigateUri);
			}

			// These flags record which brushes were already written as attributes, so the
			// child-element pass below writes each brush only once.
			bool bAddedAttributeOpacityMask = false;
			bool bAddedAttributeFill = false;
			bool bAddedAttributeStroke = false;

			// AddAsAttribute returns false when a brush cannot be written as attribute text, for
			// example a SolidColorBrush with neither key nor colour.
			if(OpacityMask != null && OpacityMask.AddAsAttribute("OpacityMask", resources, xmlWriter)) {
				bAddedAttributeOpacityMask = true;
			}

			if(Fill != null && Fill.AddAsAttribute("Fill", resources, xmlWriter)) {
				bAddedAttributeFill = true;
			}

			if(Stroke != null && Stroke.AddAsAttribute("Stroke", resources, xmlWriter)) {
				bAddedAttributeStroke = true;
			}

			// Child elements are written in the schema's order: Clip, OpacityMask, Fill, Stroke,
			// Data. Attribute brushes were all written before any child, since the writer forbids
			// attributes after content.
			if(Clip != null) {
				xmlWriter.WriteStartElement("Path.Clip");
				Clip.Add(resources, xmlWriter);
				xmlWriter.WriteEndElement();
			}

			if(OpacityMask != null && !bAddedAttributeOpacityMask) {
				xmlWriter.WriteStartElement("Path.OpacityMask");
				OpacityMask.Add(resources, xmlWriter);
				xmlWriter.WriteEndElement();
			}

			if(Fill != null && !bAddedAttributeFill) {
				xmlWriter.WriteStartElement("Path.Fill");
				Fill.Add(resources, xmlWriter);
				xmlWriter.WriteEndElement();
			}

			if(Stroke != null && !bAddedAttributeStroke) {
				xmlWriter.WriteStartElement("Path.Stroke");
				Stroke.Add(resources, xmlWriter);
				xmlWriter.WriteEndElement();
			}

			if(Data != null) {
				xmlWriter.WriteStartElement("Path.Data");
				Data.Add(resources, xmlWriter);
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();
			WriteNewLine(xmlWriter);
		}

		/// <summary>
		/// Setting this drops any PathGeometry, so Add writes the Data attribute and no Path.Data
		/// child.
		/// </summary>
		public string AbbreviatedData {
			get { return abbreviatedData; }
			set {
				abbreviatedData = value;
				mppgData = null;
			}
		}

		/// <summary>
		/// Setting this drops the abbreviated string, so at most one form of geometry is written.
		/// </summary>
		public PathGeometry Data {
			get { return mppgData; }
			set {
				mppgData = value;
				abbreviatedData = null;
			}
		}

		public Brush Fill {
			get { return mpbrFill; }
			set { mpbrFill = value; }
		}

		public Matrix RenderTransform {
			get { return mpmxRenderTransform; }
			set { mpmxRenderTransform = value; }
		}

		public PathGeometry Clip {
			get { return mpgClip; }
			set { mpgClip = value; }
		}

		public Brush Stroke {
			get { return mpbrStroke; }
			set { mpbrStroke = value; }
		}

		/// <summary>
		/// Null means a solid stroke; when set, the numbers are written space-separated, so {2,
		/// 1.5} gives "2 1.5".
		/// </summary>
		public double[] StrokeDashArray {
			get { return mpnaStrokeDashArray; }
			set { mpnaStrokeDashArray = value; }
		}

		public ELineCap StrokeDashCap {
			get { return meStrokeDashCap; }
			set { meStrokeDashCap = value; }
		}

		public double StrokeDashOffset {
			get { return mnStrokeDashOffset; }
			set { mnStrokeDashOffset = value; }
		}

		public ELineCap StrokeEndLineCap {
			get { return meStrokeEndLineCap; }
			set { meStrokeEndLineCap = value; }
		}

		public ELineCap StrokeStartLineCap {
			get { return meStrokeStartLineCap; }
			set { meStrokeStartLineCap = value; }
		}

		public ELineJoin StrokeLineJoin {
			get { return meStrokeLineJoin; }
			set { meStrokeLineJoin = value; }
		}

		public double StrokeMiterLimit {
			get { return mnStrokeMiterLimit; }
			set { mnStrokeMiterLimit = value; }
		}

		public double StrokeThickness {
			get { return mnStrokeThickness; }
			set { mnStrokeThickness = value; }
		}

		public string NavigateUri {
			get { return mstrNavigateUri; }
			set { mstrNavigateUri = value; }
		}
	}
}
