/*
 * Base for XPS markup elements: each subclass writes itself in Add, and the shared key, opacity
 * and opacity mask are stored here. Opacity starts at 1.0, which subclasses treat as the value
 * they need not write.
 */
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
	internal abstract class Element
	{
		public abstract void Add(XpsDocumentResources resources, XmlWriter xmlWriter);

		protected Element()
		{
		}

		protected void AddKey(XpsDocumentResources resources, XmlWriter xmlWriter)
		{
			if(Key != null)
			{
				xmlWriter.WriteAttributeString("x", "Key", null, Key);
			}
		}

		protected static void WriteNewLine(XmlWriter xmlWriter)
		{
		}

		public string Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		public double Opacity
		{
			get
			{
				return opacity;
			}
			set
			{
				opacity = value;
			}
		}

		public Brush OpacityMask
		{
			get
			{
				return opacityMask;
			}
			set
			{
				opacityMask = value;
			}
		}

		string key;
		double opacity = 1.0;
		Brush opacityMask;
	}

}
