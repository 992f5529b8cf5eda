/*
 * Writes a glyph run element: the font resource, size, origin, text, and optional style, sideways
 * flag, fill, clip and opacity mask. The per-glyph arrays (indexes, clusters, widths, advances and
 * extra offsets) are checked against each other and against the text, then folded into one indices
 * attribute by GetIndicesString. When they disagree, that attribute is simply left out. The font
 * key must resolve through the document resources, or Add throws before any output.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
internal sealed class Glyphs : Element
{
	public enum EStyleSimulations
	{
		None,
		ItalicSimulation,
		BoldSimulation,
		BoldItalicSimulation
	}

	private string fontUriValue;
	private double fontSizeValue = 12;
	private Point originValue = new Point(0, 0);
	private string unicodeStringValue;
	private Brush fillValue;
	private PathGeometry clipValue;
	private Matrix renderTransformValue;
	private double[] widthsValue;
    private double[] advancesValue;
	private double[] addOffsetsValue;
	private int[] indexesValue;
    private int[] clustersValue;
	private EStyleSimulations styleSimulationsValue;
    private bool isSidewaysValue;

    public Glyphs(string fontUri, double fontSize)
    {
        fontUriValue = fontUri;
        fontSizeValue = fontSize;
    }

	public override void Add(XpsDocumentResources resources, XmlWriter xw)
	{
		// The font key is resolved first, so a missing font throws InvalidOperationException
		// before the element is opened.
		string fontFileName = resources[fontUriValue];
		if (fontFileName == null) throw new InvalidOperationException(MarkupStrings.MissingFontResource);

		xw.WriteStartElement(MarkupStrings.Glyphs);
		AddKey(resources, xw);
		if (RenderTransform != null) xw.WriteAttributeString(MarkupStrings.RenderTransform, RenderTransform.ToString());
		xw.WriteAttributeString(MarkupStrings.FontUri, fontFileName);
		xw.WriteAttributeString(MarkupStrings.FontSize, StringHelper.MakeString(FontSize));
		xw.WriteAttributeString(MarkupStrings.OriginX, StringHelper.MakeString(Origin.X));
		xw.WriteAttributeString(MarkupStrings.OriginY, StringHelper.MakeString(Origin.Y));
		// Characters that are invalid in XML are replaced first; a null or empty result leaves the
		// attribute out.
		string unicodeString = StringHelper.ReplaceInvalidXmlChars(UnicodeString);
		if (unicodeString != null && unicodeString.Length > 0)
		{
			// A unicode string that starts with '{' is escaped with an empty brace pair so it is not read
			// as a markup extension.
			if (unicodeString[0] == '{')
				xw.WriteAttributeString(MarkupStrings.UnicodeString, "{}" + unicodeString);
			else
				xw.WriteAttributeString(MarkupStrings.UnicodeString, unicodeString);
		}
		if (Opacity != 1) xw.WriteAttributeString(MarkupStrings.Opacity, StringHelper.MakeString(Opacity));
				if (StyleSimulations != EStyleSimulations.None)
			xw.WriteAttributeString(MarkupStrings.StyleSimulations, StyleSimulations.ToString());
		string indicesString = GetIndicesString();
		if (indicesString != null) xw.WriteAttributeString(MarkupStrings.Indices, indicesString);
		if (IsSideways) xw.WriteAttributeString("IsSideways", "true");

		// A keyed fill becomes a resource reference attribute. Otherwise it is nested as a child
		// element, which must come after all attributes.
		if (Fill != null && !Fill.AddAsAttribute(MarkupStrings.Fill, resources, xw))
		{
			xw.WriteStartElement(MarkupStrings.GlyphsFillStart);
			Fill.Add(resources, xw);
			xw.WriteEndElement();
		}
		if (Clip != null)
		{
			xw.WriteStartElement(MarkupStrings.GlyphsClipStart);
			Clip.Add(resources, xw);
			xw.WriteEndElement();
		}
		if (OpacityMask != null)
		{
			xw.WriteStartElement(MarkupStrings.GlyphsOpacityMaskStart);
			OpacityMask.Add(resources, xw);
			xw.WriteEndElement();
		}
		xw.WriteEndElement();
		WriteNewLine(xw);
	}

	/// <summary>
	/// Returns null, leaving the attribute out, when neither widths nor indexes are given, when
	/// array lengths disagree, or when the text length matches neither the width count nor the
	/// cluster sum.
	/// </summary>
	private string GetIndicesString()
	{
		double[] widths = Widths;
		//have to provide widths and/or indices
		if (widths == null && Indexes == null) return null;
		//must have matching ones
		if (widths != null && Indexes != null && widths.Length != Indexes.Length) return null;
		if (Indexes != null && Clusters != null && Indexes.Length != Clusters.Length) return null;
		//check unicode string
		int unicodeCount = 0;
		if (Clusters != null) foreach (int cluster in Clusters) unicodeCount += cluster;
		if (unicodeStringValue != null && unicodeStringValue.Length > 0)
		{
			//without clusters number of widths must match unicode chars
			if (widths != null && Clusters == null && unicodeStringValue.Length != widths.Length) return null;
			//with clusters, number of unicode chars must match sum of clusters
			if (widths != null && Clusters != null && unicodeStringValue.Length != unicodeCount) return null;
		}
		StringBuilder sb;
		int i;
		// When widths are present their count drives the loop; otherwise the Indexes count does.
		int count = widths != null ? widths.Length : Indexes != null ? Indexes.Length : 0;
		if (count == 0) return null;
		SortedDictionary<int, double> widthInc = null;
		if (widths != null)
		{
		    int advanceCount = Advances != null ? Advances.Length : 0;
			// Each width loses the advance of the next glyph, which edits the Widths array itself.
			// For example, widths {10,8} with advances {0,3} leave widths[0] at 7.
			for (int j = 1; j < advanceCount; j++) widths[j - 1] -= Advances[j];
			for (i = 0; i < widths.Length; i++)
			{
                if (widths[i] < 0)
                { // Negative width: spread across adjacent widths
                    // A negative width is moved onto the next glyph and recorded as that glyph's
                    // increment. For example, widths {5,-2,6} become {5,0,4} with widthInc[2] =
                    // -2; a negative last width is only set to zero.
                    if (widthInc == null) widthInc = new SortedDictionary<int, double>();
                    if (i + 1 < widths.Length)
                    {
                        widthInc[i + 1] = widths[i];
                        widths[i + 1] += widths[i];
                    }
                    widths[i] = 0;
                }
			}
		}

		sb = new StringBuilder();
		//add in the unicode string to enable correct tracking of unicodes
		bool appendIndex = unicodeStringValue == null || count != unicodeStringValue.Length;
		//add all entries
		for (i = 0; i < count; i++)
		{
			if (Indexes != null)
			{
				// A cluster count other than 1 is written in brackets before the index.
				if (Clusters != null && Clusters[i] != 1)
				{
					sb.Append('(');
					sb.Append(StringHelper.MakeString(Clusters[i]));
					sb.Append(MarkupStrings.RoundBracketClose);
				}
				// When appendIndex is false, a zero index is left empty; otherwise every index is
				// written.
				if (appendIndex || Indexes[i] != 0) sb.Append(StringHelper.MakeString(Indexes[i]));
			}
            sb.Append(',');
			if (widths != null)
			{
				sb.Append(StringHelper.MakeString(widths[i]));
				double increment;
				// A glyph that received a moved negative width writes it as a third value. When
				// AddOffsets holds an x,y pair per entry, the x offset is added to it and the y
				// offset, scaled by 100, follows.
				if (widthInc != null && widthInc.TryGetValue(i, out increment))
				{
					if (AddOffsets != null && AddOffsets.Length >= count * 2)
					{
						increment += AddOffsets[i * 2];
					}
					// add increment as a third width parameter
					sb.Append(',');
					sb.Append(StringHelper.MakeString(increment));
					if (AddOffsets != null && AddOffsets.Length >= count * 2)
					{
						// add y offset in percentage of em size
						var yOffset = AddOffsets[i * 2 + 1] * 100;
                        sb.Append(',');
						sb.Append(StringHelper.MakeString(yOffset));
					}
				}
				else if (AddOffsets != null && AddOffsets.Length >= count * 2)
				{
					// add third width parameter
                    sb.Append(',');
					var xOffset = AddOffsets[i * 2] * 100;
					sb.Append(StringHelper.MakeString(xOffset));
					sb.Append(',');
                    // add y offset in percentage of em size
					var yOffset = AddOffsets[i * 2 + 1] * 100;
					sb.Append(StringHelper.MakeString(yOffset));
				}
			}
            // Entries are separated by semicolons, with none after the last.
            if (i != count - 1) sb.Append(';');
		}
		return sb.ToString();
	}

	public string FontUri
	{
		get { return fontUriValue; }
		set { fontUriValue = value; }
	}

	public double FontSize
	{
		get { return fontSizeValue; }
		set { fontSizeValue = value; }
	}

	public Point Origin
	{
		get { return originValue; }
		set { originValue = value; }
	}

	public string UnicodeString
	{
		get { return unicodeStringValue; }
		set { unicodeStringValue = value; }
	}

	public Brush Fill
	{
		get { return fillValue; }
		set { fillValue = value; }
	}

	public PathGeometry Clip
	{
		get { return clipValue; }
		set { clipValue = value; }
	}

	public Matrix RenderTransform
	{
		get { return renderTransformValue; }
		set { renderTransformValue = value; }
	}

	public double[] Widths
	{
		get { return widthsValue; }
		set { widthsValue = value; }
	}

    public double[] Advances
    {
        get { return advancesValue; }
        set { advancesValue = value; }
    }

    public double[] AddOffsets
    {
        get { return addOffsetsValue; }
        set { addOffsetsValue = value; }
    }

	public int[] Indexes
	{
		get { return indexesValue; }
		set { indexesValue = value; }
	}

	public int[] Clusters
	{
		get { return clustersValue; }
		set { clustersValue = value; }
	}

	public EStyleSimulations StyleSimulations
	{
		get { return styleSimulationsValue; }
		set { styleSimulationsValue = value; }
	}

	public bool IsSideways
	{
		get { return isSidewaysValue; }
		set { isSidewaysValue = value; }
	}
}
}
