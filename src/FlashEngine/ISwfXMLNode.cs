namespace WebAlvetor.FlashEngine {
	/// <summary>A script object that stands for an XML node (XML and XMLNode objects).</summary>
	internal interface ISwfXMLNode {
		/// <summary>The XML node behind the object.</summary>
		System.Xml.XmlNode GetXmlNode();
	}
}
