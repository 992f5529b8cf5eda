/*
 * Builds recurring WordprocessingML fragments with a shared factory: nested text-box shapes, runs
 * that can turn off proofing, a run with fixed text placed at the start of a box, and the style
 * and z-index values for positioned shapes. Each builder appends to the parent it is given.
 */
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.Office
{
	// used only in word export
	// v:textbox contains subdocument with own namespaces
	internal static class WordElementBuilder
	{
		/// <summary>
		/// Nests a pict element, then a shape with in-cell placement and overlap set to false plus
		/// the given style, then a text box with the zero inset value, then a text-box content
		/// element. It returns that innermost element.
		/// </summary>
		public static XmlElement CreateTextBox(OpenXmlFactory factory, XmlDocument doc, XmlElement parent, string styleAttr)
		{
			// create v:shape, v:textbox, w:txbxContent
			XmlElement outer = factory.NewElement(doc, parent, factory.NewParam(am.TagPict, null, am.WordNS));
			XmlElement inner = factory.NewElementWithAttributes(doc, outer, factory.NewParam(am.TagShape, null, am.WordDrawingNS),
				factory.NewParam("o:allowincell", 
				am.FalseValue), factory.NewParam("o:allowoverlap", am.FalseValue),
				factory.NewParam(am.AttStyle, styleAttr));
			XmlElement textBox =  factory.NewElementWithAttributes(doc, inner, factory.NewParam(am.TagOfficeTextBox, null, am.WordDrawingNS),
				factory.NewParam(am.AttInset, am.ZeroInsetValue));
			return factory.NewElement(doc, textBox, factory.NewParam(am.TagTxbxContent, null, am.WordNS));
		}
		public static XmlElement CreateTextBoxWithTopAlignHack(OpenXmlFactory factory, XmlDocument doc, XmlElement parent, string styleAttr)
		{
			// Unlike CreateTextBox, this returns a paragraph inside the text box that already
			// holds the top-align run, so the caller's runs follow it.
			XmlElement txbxcontent = CreateTextBox(factory, doc, parent, styleAttr);
			XmlElement paraElem = factory.NewElement(doc, txbxcontent, factory.NewParam(am.TagBodyP, null, am.WordNS));
			CreateParagraphTopAlignHack(factory, doc, paraElem);
			return paraElem;
		}
		public static XmlElement CreateTextRun(OpenXmlFactory factory, XmlDocument doc, XmlElement parent, bool proof)
		{
			XmlElement run = factory.NewElement(doc, parent, factory.NewParam(am.TagR, null, am.WordNS));
			// When proof is false, the run gets run properties holding a noProof element.
			if (!proof)
			{
				XmlElement rpr = factory.NewElement(doc, run, factory.NewParam(am.TagRPr, null, am.WordNS));
				factory.NewElement(doc, rpr, factory.NewParam(am.TagNoProof, null, am.WordNS));
			}
			return run;
		}
		public static string StandardShapeStyle(double left, double top, double width, double height, int zindex)
		{
			// The invariant format keeps a dot as the decimal separator, whatever the current
			// culture.
			return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, am.ShapeStyle,
				left, top, width, height, zindex);
		}
		public static int StandardZIndex(uint objectId)
		{
			// Each object id moves the value 1024 higher; for example, id 3 gives -25156928. Ids
			// up to 24570 still give negative values.
			return -25160000 + (int)objectId*1024;
		}

		public static XmlElement CreateParagraphTopAlignHack(OpenXmlFactory factory, XmlDocument doc, XmlElement parent)
		{
			XmlElement run = factory.NewElement(doc, parent, factory.NewParam(am.TagR, null, am.WordNS));
			XmlElement rpr = factory.NewElement(doc, run, factory.NewParam(am.TagRPr, null, am.WordNS));
			// The font and size elements get the same theme attribute.
			factory.NewElementWithAttributes(doc, rpr, factory.NewParam(am.TagRFonts, null, am.WordNS), factory.NewParam("w:asciiTheme", am.minorHAnsi, am.WordNS));
			factory.NewElementWithAttributes(doc, rpr, factory.NewParam(am.TagSize, null, am.WordNS), factory.NewParam("w:asciiTheme", am.minorHAnsi, am.WordNS));

			XmlElement text = factory.NewElementWithAttributes(doc, run, factory.NewParam(am.TagText, null, am.WordNS), factory.NewParam(am.AttSpace, am.XmlSpacePreserve));
			// The text element keeps its spaces, and the method returns this run rather than the
			// parent paragraph.
			text.InnerText = am.ParagraphTopAlignHack;
			return run;
		}
	}
}
