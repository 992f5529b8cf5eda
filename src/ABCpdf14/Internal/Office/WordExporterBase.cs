/*
 * Shared constants for the namespace URIs used in Word export: the XML namespace, markup
 * compatibility, relationships, math, VML, the two Office urn namespaces, WordprocessingML drawing
 * and main, and the wordml namespace.
 */
namespace WebAlvetor.ABCpdf14.Internal.Office
{
	abstract class WordExporterBase
	{
		public const string MainXmlNS = "http://www.w3.org/XML/1998/namespace";
		public const string CompatibilityNS = "http://schemas.openxmlformats.org/markup-compatibility/2006";
		public const string OfficeNS = "urn:schemas-microsoft-com:office:office";
		public const string RelationshipsNS = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
		public const string MathNS = "http://schemas.openxmlformats.org/officeDocument/2006/math";
		public const string VmlNS = "urn:schemas-microsoft-com:vml";
		public const string WordDrawingNS = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
		/// <summary>
		/// WordNS holds the Office word urn, while the WordprocessingML main namespace is
		/// WordprocessingNS.
		/// </summary>
		public const string WordNS = "urn:schemas-microsoft-com:office:word";
		public const string WordprocessingNS = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
		public const string WordmlNamespace = "http://schemas.microsoft.com/office/word/2006/wordml";
	}
}
