namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Names and values of the WordprocessingML and VML markup written by the Word export (the
	/// text boxes of WordElementBuilder). These are plain markup names, not hidden strings.
	/// </summary>
	internal static partial class am
	{
		/// <summary>The WordprocessingML main namespace (prefix w).</summary>
		public const string WordNS = Office.WordExporterBase.WordprocessingNS;
		/// <summary>The VML namespace (prefix v) of the shape and text box that hold a paragraph.</summary>
		public const string WordDrawingNS = Office.WordExporterBase.VmlNS;

		public const string TagPict = "w:pict";
		public const string TagShape = "v:shape";
		public const string TagOfficeTextBox = "v:textbox";
		public const string TagTxbxContent = "w:txbxContent";
		public const string TagBodyP = "w:p";
		public const string TagR = "w:r";
		public const string TagRPr = "w:rPr";
		public const string TagNoProof = "w:noProof";
		public const string TagRFonts = "w:rFonts";
		public const string TagSize = "w:sz";
		public const string TagText = "w:t";

		public const string AttStyle = "style";
		public const string AttInset = "inset";
		public const string AttSpace = "xml:space";

		/// <summary>VML false, as in o:allowincell="f".</summary>
		public const string FalseValue = "f";
		/// <summary>A text box inset of zero on all four sides.</summary>
		public const string ZeroInsetValue = "0,0,0,0";
		public const string XmlSpacePreserve = "preserve";
		public const string minorHAnsi = "minorHAnsi";

		/// <summary>
		/// The CSS style of an absolutely placed shape: left, top, width and height in points and
		/// the z-index.
		/// </summary>
		public const string ShapeStyle = "position:absolute;margin-left:{0}pt;margin-top:{1}pt;width:{2}pt;height:{3}pt;z-index:{4}";

		/// <summary>
		/// The preserved-space text of the first run that makes Word align the text box content
		/// to its top.
		/// </summary>
		public const string ParagraphTopAlignHack = " ";
	}
}
