/*
 * Image brush that resolves its image key through the document resources and writes an element
 * carrying the image source plus the shared Brush attributes.
 */
using System;
using System.Windows;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
internal sealed class ImageBrush : Brush
{
	private string imageSourceValue;
	private string colorProfileValue;

    public ImageBrush(string imageSource, Rect viewBox, Rect viewPort)
    {
        imageSourceValue = imageSource;
        ViewBox = viewBox;
        ViewPort = viewPort;
    }

	/// <summary>
	/// The strings are parsed into rectangles by StringHelper.MakeRect.
	/// </summary>
	public ImageBrush(string imageSource, string viewBox, string viewPort)
	{
		imageSourceValue = imageSource;
		ViewBox = StringHelper.MakeRect(viewBox);
		ViewPort = StringHelper.MakeRect(viewPort);
	}

	/// <summary>
	/// A missing image throws InvalidOperationException. When a colour profile is set, its key must
	/// also resolve, or InvalidCastException is thrown; both names are then wrapped between the
	/// conversion prefix and the key end marker, with the separator between them.
	/// </summary>
	private string GetImageSource(XpsDocumentResources resources)
	{
		string fileName = resources[imageSourceValue];
		if (fileName == null) throw new InvalidOperationException(MarkupStrings.MissingImageResources);
		if (colorProfileValue == null) return fileName;

		string profileName = resources[colorProfileValue];
		if (profileName == null) throw new InvalidCastException(MarkupStrings.MissingColorProfileResource);
		return MarkupStrings.OriginalColorConversion + fileName + MarkupStrings.ColorSeparator + profileName + MarkupStrings.ResourceKeyEnd;
	}

	public override void Add(XpsDocumentResources resources, XmlWriter xw)
	{
		xw.WriteStartElement(MarkupStrings.ImageBrush);
		xw.WriteAttributeString(MarkupStrings.ImageSource, GetImageSource(resources));
		// base.Add adds only attributes, so the element can be closed right after it.
		base.Add(resources, xw);
		xw.WriteEndElement();
		WriteNewLine(xw);
	}

	public string ImageSource
	{
		get { return imageSourceValue; }
	}

	public string ColorProfile
	{
		get { return colorProfileValue; }
		set { colorProfileValue = value; }
	}
}
}
