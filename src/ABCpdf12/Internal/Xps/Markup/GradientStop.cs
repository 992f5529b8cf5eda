/*
 * A single gradient stop: an offset plus a Color, written as an element whose colour attribute
 * comes from Color.Add. The Argb constructor wraps its value as an sRGB colour.
 */
using System.Xml;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
internal sealed class GradientStop : Element
{
	private double offsetValue;
	private Color colorValue;

	public GradientStop(Color color, double offset)
	{
		colorValue = color;
		offsetValue = offset;
	}

	public GradientStop(Argb color, double offset)
	{
		colorValue = Color.New(color);
		offsetValue = offset;
	}

	public override void Add(XpsDocumentResources resources, XmlWriter xw)
	{
		xw.WriteStartElement(MarkupStrings.GradientStop);
		xw.WriteAttributeString(MarkupStrings.Offset, StringHelper.MakeString(Offset));
		// Color.Add writes an attribute, so it must run before the element is closed.
		colorValue.Add(resources, xw);
		xw.WriteEndElement();
		WriteNewLine(xw);
	}

	public double Offset
	{
		get { return offsetValue; }
		set { offsetValue = value; }
	}

	public Color TheColor
	{
		get { return colorValue; }
	}
}
}
