/*
 * Writes a canvas element and its nested elements in a fixed order: attributes first, then
 * optional page resources, clip, opacity mask and finally the children. The two-argument Add
 * covers the plain nested case. Passing a page resource dictionary marks the canvas as the page
 * root, adding the namespace declaration and a resources block. Child canvases with no elements
 * are skipped, so building code can add canvases freely.
 */
using System.Collections.Generic;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
internal sealed class Canvas : Element
{
	public enum EEdgeMode
	{
		Default,
		Aliased
	}

	private List<Element> elementsValue = new List<Element>();
	private Matrix renderTransformValue;
	private EEdgeMode edgeModeValue;
	private PathGeometry clipValue;
	private string abbreviatedClipValue;

    public Canvas() { }

	public override void Add(XpsDocumentResources resources, XmlWriter xw)
	{
		Add(resources, xw, null);
	}

	/// <summary>
	/// All attributes are written before the first child element starts, because XmlWriter cannot
	/// add attributes once content has begun; this is why resources, clip and mask come after them.
	/// </summary>
	public void Add(XpsDocumentResources resources, XmlWriter xw, XpsPageResourceDictionary pageResources)
	{
		xw.WriteStartElement(MarkupStrings.Canvas);
		//write any required name spaces
		if (pageResources != null)
		{ xw.WriteAttributeString("xmlns", MarkupStrings.MsPrefix, null,
            MarkupStrings.PageNameSpace); }
		AddKey(resources, xw);
        if (Opacity != 1) xw.WriteAttributeString(MarkupStrings.Opacity, StringHelper.MakeString(Opacity));
        if (EdgeMode != EEdgeMode.Default) xw.WriteAttributeString(MarkupStrings.EdgeMode, EdgeMode.ToString());
		if (RenderTransform != null) xw.WriteAttributeString(MarkupStrings.RenderTransform, renderTransformValue.ToString());
		// An abbreviated clip string takes priority over Clip: when it is set it becomes the
		// attribute, and the nested clip block below is suppressed.
		if (AbbreviatedClip != null) xw.WriteAttributeString(MarkupStrings.Clip, AbbreviatedClip);
		//page resources
		if (pageResources != null)
		{
			xw.WriteStartElement(MarkupStrings.ResourcesStart);
			pageResources.Write(resources, xw);
			xw.WriteEndElement();
		}
		//clip
		if (Clip != null && AbbreviatedClip == null)
		{
			xw.WriteStartElement(MarkupStrings.CanvasClipStart);
			Clip.Add(resources, xw);
			xw.WriteEndElement();
		}
		//opacity mask
		if (OpacityMask != null)
		{
			xw.WriteStartElement(MarkupStrings.CanvasOpacityMaskStart);
			OpacityMask.Add(resources, xw);
			xw.WriteEndElement();
		}
		//elements
		foreach (Element element in Elements)
		{
			// A child canvas with no elements is dropped. A nonempty one goes through the
			// two-argument Add, so nested canvases never receive page resources.
			if (!(element is Canvas) || (((Canvas)element).Elements.Count != 0)) element.Add(resources, xw);
		}
		xw.WriteEndElement();
		WriteNewLine(xw);
	}

	public List<Element> Elements
	{
		get { return elementsValue; }
	}

	public Matrix RenderTransform
	{
		get { return renderTransformValue; }
		set { renderTransformValue = value; }
	}

	public EEdgeMode EdgeMode
	{
		get { return edgeModeValue; }
		set { edgeModeValue = value; }
	}

	public PathGeometry Clip
	{
		get { return clipValue; }
		set { clipValue = value; }
	}

	public string AbbreviatedClip
	{
		get { return abbreviatedClipValue; }
		set { abbreviatedClipValue = value; }
	}
}
}
