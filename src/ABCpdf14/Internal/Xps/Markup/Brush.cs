/*
 * Base for XPS brushes, holding the viewbox, viewport, tiling and transform that tiled brushes
 * share. Add writes attributes only and opens no element. A subclass must therefore start its own
 * element and write its own attributes before calling it, as ImageBrush does. AddAsAttribute lets
 * a container refer to a keyed brush by name instead of writing the brush inline.
 */
using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
	internal abstract class Brush : Element
	{
		public enum EMappingMode { Absolute }
		public enum ETileMode { None, Tile, FlipX, FlipY, FlipXY }

		protected Brush()
		{
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
		{
			AddKey(resources, xmlWriter);
			if (Transform != null)
			{
				xmlWriter.WriteAttributeString("Transform", Transform.ToString());
			}
			// Opacity starts at 1.0 in Element, so the attribute is written only when it differs
			// from that.
			if (Opacity != 1.0)
			{
				xmlWriter.WriteAttributeString("Opacity", StringHelper.MakeString(Opacity));
			}
			// Viewbox and Viewport are always written, each with its units as the enum name;
			// Absolute is the only unit defined.
			xmlWriter.WriteAttributeString("Viewbox", StringHelper.MakeString(ViewBox));
			xmlWriter.WriteAttributeString("ViewboxUnits", ViewBoxUnits.ToString());
			xmlWriter.WriteAttributeString("Viewport", StringHelper.MakeString(ViewPort));
			xmlWriter.WriteAttributeString("ViewportUnits", ViewPortUnits.ToString());
			// The tile mode is left out when it is None.
			if (TileMode != ETileMode.None)
			{
				xmlWriter.WriteAttributeString("TileMode", TileMode.ToString());
			}
		}

		/// <summary>
		/// Returns false when the brush has no key, which tells the caller to write the brush in
		/// full as a child property element instead.
		/// </summary>
		public virtual bool AddAsAttribute(string attributeName, XpsDocumentResources resources, XmlWriter xmlWriter)
		{
			if (Key != null)
			{
				// The reference names the same key that AddKey writes as x:Key on the resource.
				xmlWriter.WriteAttributeString(attributeName, "{StaticResource " + Key + "}");
				return true;
			}
			return false;
		}

		public Rect ViewBox
		{
			get
			{
				return viewBox;
			}
			set
			{
				viewBox = value;
			}
		}

		public EMappingMode ViewBoxUnits
		{
			get
			{
				return viewBoxUnits;
			}
			set
			{
				viewBoxUnits = value;
			}
		}

		public Rect ViewPort
		{
			get
			{
				return viewPort;
			}
			set
			{
				viewPort = value;
			}
		}

		public EMappingMode ViewPortUnits
		{
			get
			{
				return viewPortUnits;
			}
			set
			{
				viewPortUnits = value;
			}
		}

		public ETileMode TileMode
		{
			get
			{
				return tileMode;
			}
			set
			{
				tileMode = value;
			}
		}

		public Matrix Transform
		{
			get
			{
				return transform;
			}
			set
			{
				transform = value;
			}
		}

		Rect viewBox;
		EMappingMode viewBoxUnits;
		Rect viewPort;
		EMappingMode viewPortUnits;
		ETileMode tileMode;
		Matrix transform;
	}

}
