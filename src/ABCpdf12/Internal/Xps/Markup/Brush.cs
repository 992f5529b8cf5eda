/*
 * Base for brushes that writes their shared attributes into an element a subclass has already
 * opened: resource key, transform, opacity, view box and view port with their units, and tile
 * mode. AddAsAttribute lets a keyed brush be referenced from a parent's attribute instead of being
 * written inline, and callers fall back to a nested element when it returns false.
 */
using System.Xml;
using System.Windows;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
internal abstract class Brush : Element
{
	/// <summary>
	/// With a single member, both units attributes always carry this same name.
	/// </summary>
	public enum EMappingMode
	{
		Absolute
	}

	public enum ETileMode
	{
		None,
		Tile,
		FlipX,
		FlipY,
		FlipXY
	}

	private Rect viewBoxValue;
	private EMappingMode viewBoxUnitsValue;
	private Rect viewPortValue;
	private EMappingMode viewPortUnitsValue;
	private ETileMode tileModeValue;
	private Matrix transformValue;

	protected Brush() { }

	public override void Add(XpsDocumentResources resources, XmlWriter xw)
	{
		AddKey(resources, xw);
		if (Transform != null) xw.WriteAttributeString(MarkupStrings.Transform, Transform.ToString());
		// Opacity 1 is the default and is left out; only other values produce the attribute.
		if (Opacity != 1) xw.WriteAttributeString(MarkupStrings.Opacity, StringHelper.MakeString(Opacity));
		xw.WriteAttributeString(MarkupStrings.ViewBox, StringHelper.MakeString(ViewBox));
		xw.WriteAttributeString(MarkupStrings.ViewBoxUnits, ViewBoxUnits.ToString());
		xw.WriteAttributeString(MarkupStrings.ViewPort, StringHelper.MakeString(ViewPort));
		xw.WriteAttributeString(MarkupStrings.ViewPortUnits, ViewPortUnits.ToString());
		// A tile mode of None is the default and is omitted.
		if (TileMode != ETileMode.None) xw.WriteAttributeString(MarkupStrings.TileMode, TileMode.ToString());
	}

	/// <summary>
	/// Writes a resource reference built from the key between the start and end markers and returns
	/// true. An unkeyed brush writes nothing and returns false, so the caller nests it instead, as
	/// Glyphs does for Fill.
	/// </summary>
	public virtual bool AddAsAttribute(string attributeName, XpsDocumentResources resources, XmlWriter xw)
	{
		if (Key != null)
		{
			xw.WriteAttributeString(attributeName, MarkupStrings.ResourceKeyStart + Key + MarkupStrings.ResourceKeyEnd);
			return true;
		}
		return false;
	}

	public Rect ViewBox
	{
		get { return viewBoxValue; }
		set { viewBoxValue = value; }
	}

	public EMappingMode ViewBoxUnits
	{
		get { return viewBoxUnitsValue; }
		set { viewBoxUnitsValue = value; }
	}

	public Rect ViewPort
	{
		get { return viewPortValue; }
		set { viewPortValue = value; }
	}

	public EMappingMode ViewPortUnits
	{
		get { return viewPortUnitsValue; }
		set { viewPortUnitsValue = value; }
	}

	public ETileMode TileMode
	{
		get { return tileModeValue; }
		set { tileModeValue = value; }
	}

	public Matrix Transform
	{
		get { return transformValue; }
		set { transformValue = value; }
	}
}
}
