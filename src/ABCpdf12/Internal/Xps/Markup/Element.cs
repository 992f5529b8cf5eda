/*
 * Common base for markup elements: holds the opacity (default 1), an optional resource key and an
 * opacity mask, and declares Add, which each subclass implements to write itself through an
 * XmlWriter.
 */
using System.Xml;


namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
internal abstract class Element
{
    private double opacityValue = 1;
	private string keyValue;
	private Brush opacityMaskValue;

	protected Element() { }

	protected void AddKey(XpsDocumentResources resources, XmlWriter xw)
	{
		// Written under the MsPrefix prefix, which the root Canvas declares when it is given page
		// resources.
		if (Key != null) xw.WriteAttributeString(MarkupStrings.MsPrefix, MarkupStrings.Key, null, Key);
	}

	public abstract void Add(XpsDocumentResources resources, XmlWriter xw);

	protected static void WriteNewLine(XmlWriter xw)
	{
	}

	public string Key
	{
		get { return keyValue; }
		set { keyValue = value; }
	}

	public double Opacity
	{
		get { return opacityValue; }
		set { opacityValue = value; }
	}

	public Brush OpacityMask
	{
		get { return opacityMaskValue; }
		set { opacityMaskValue = value; }
	}
}
}
