/*
 * Base for gradient brushes that keeps the mapping mode, spread method, colour interpolation mode
 * and a stop list on top of the Brush properties.
 */
using System.Collections.Generic;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
/// <summary>
/// Writes the shared gradient attributes into the element a subclass has already opened. Pad and
/// sRGB interpolation are the defaults and are omitted; the stops are not written here.
/// </summary>
internal abstract class GradientBrush : Brush
{
	public enum ESpreadMethod
	{
		Pad,
		Reflect,
		Repeat
	}

	public enum EColorInterpretationMode
	{
		SRgbLinearInterpolation,
		ScRgbLinearInterpolation
	}

	private EMappingMode mappingModeValue;
	private ESpreadMethod spreadMethodValue;
	private EColorInterpretationMode colorInterpretationModeValue;
	/// <summary>
	/// The list is created once and exposed without a setter, so callers fill it in place through
	/// GradientStops.
	/// </summary>
	private List<GradientStop> gradientStopsValue = new List<GradientStop>();

	protected GradientBrush() { }

    /// <summary>
    /// Writes the key, opacity and transform itself instead of calling Brush.Add, so the view box,
    /// view port and tile mode of the base class never appear for gradients.
    /// </summary>
    public override void Add(XpsDocumentResources resources, XmlWriter xw)
	{
		AddKey(resources, xw);
		if (Opacity != 1) xw.WriteAttributeString(MarkupStrings.Opacity, StringHelper.MakeString(Opacity));
		// The mapping mode is always written, since Absolute is its only possible value.
		xw.WriteAttributeString(MarkupStrings.MappingMode, MappingMode.ToString());
		if (SpreadMethod != ESpreadMethod.Pad) xw.WriteAttributeString(MarkupStrings.SpreadMethod, SpreadMethod.ToString());
		if (ColorInterpretationMode != EColorInterpretationMode.SRgbLinearInterpolation)
			xw.WriteAttributeString(MarkupStrings.ColorInterpretationMode, ColorInterpretationMode.ToString());
		if (Transform != null)
			xw.WriteAttributeString(MarkupStrings.Transform, Transform.ToString());
	}

	public EMappingMode MappingMode
	{
		get { return mappingModeValue; }
		set { mappingModeValue = value; }
	}

	public ESpreadMethod SpreadMethod
	{
		get { return spreadMethodValue; }
		set { spreadMethodValue = value; }
	}

	public EColorInterpretationMode ColorInterpretationMode
	{
		get { return colorInterpretationModeValue; }
		set { colorInterpretationModeValue = value; }
	}

	public List<GradientStop> GradientStops
	{
		get { return gradientStopsValue; }
	}
}
}
