// Stand-in for the native engine (see README, "Stand-ins"): the document information entries of an
// XMP metadata stream (an object of /Type /Metadata). GetInfo and SetInfo of "Title", "Author",
// "Subject", "Keywords", "Creator", "Producer", "CreationDate" and "ModDate" on such a stream read
// and write dc:title, dc:creator, dc:description, pdf:Keywords, xmp:CreatorTool, pdf:Producer,
// xmp:CreateDate and xmp:ModifyDate in its packet, as given (dates are not converted). A stream
// without data gets a new packet; an empty value removes the entry; a packet that is not XML reads
// as empty and is left as it is.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Info entries of an XMP metadata stream (managed stand-in).</summary>
	internal static class PdfXmp
	{
		private const string Rdf = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
		private const string Dc = "http://purl.org/dc/elements/1.1/";
		private const string Pdf = "http://ns.adobe.com/pdf/1.3/";
		private const string Xmp = "http://ns.adobe.com/xap/1.0/";
		private const string NewPacket = "<?xpacket begin=\"\uFEFF\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\n"
			+ "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"><rdf:RDF xmlns:rdf=\"" + Rdf + "\"><rdf:Description rdf:about=\"\"/></rdf:RDF></x:xmpmeta>\n"
			+ "<?xpacket end=\"w\"?>";

		/// <summary>Prefix, namespace, name and container (rdf:Alt, rdf:Seq or none) of each entry.</summary>
		private static readonly Dictionary<string, string[]> sEntries = new Dictionary<string, string[]>
		{
			{ "Title", new[] { "dc", Dc, "title", "Alt" } },
			{ "Author", new[] { "dc", Dc, "creator", "Seq" } },
			{ "Subject", new[] { "dc", Dc, "description", "Alt" } },
			{ "Keywords", new[] { "pdf", Pdf, "Keywords", null } },
			{ "Creator", new[] { "xmp", Xmp, "CreatorTool", null } },
			{ "Producer", new[] { "pdf", Pdf, "Producer", null } },
			{ "CreationDate", new[] { "xmp", Xmp, "CreateDate", null } },
			{ "ModDate", new[] { "xmp", Xmp, "ModifyDate", null } },
		};

		/// <summary>The XMP entry a path names on a metadata stream, or null.</summary>
		public static string[] Entry(PdfObject obj, string path)
		{
			string[] entry;
			string type;
			if (path == null || !sEntries.TryGetValue(path, out entry)) return null;
			return AtomOps.TryGetName(AtomOps.DictGet(obj.Atom, "Type"), out type) && type == "Metadata" ? entry : null;
		}

		/// <summary>The value of an entry (for a container, its x-default or first item), or null.</summary>
		public static string Get(PdfObject obj, string[] entry)
		{
			XmlDocument xml = Load(obj);
			if (xml == null) return null;
			foreach (XmlElement description in xml.GetElementsByTagName("Description", Rdf))
			{
				XmlAttribute attribute = description.GetAttributeNode(entry[2], entry[1]);
				if (attribute != null) return attribute.Value;
				XmlElement property = description[entry[2], entry[1]];
				if (property == null) continue;
				XmlNodeList items = property.GetElementsByTagName("li", Rdf);
				if (items.Count == 0) return property.InnerText;
				foreach (XmlElement item in items)
					if (item.GetAttribute("xml:lang") == "x-default") return item.InnerText;
				return items[0].InnerText;
			}
			return null;
		}

		/// <summary>Replaces an entry in the packet (an empty value removes it) and stores the packet.</summary>
		public static void Set(PdfObject obj, string[] entry, string value)
		{
			XmlDocument xml = Load(obj);
			if (xml == null) return;
			XmlElement first = null;
			List<XmlElement> descriptions = new List<XmlElement>();
			foreach (XmlElement description in xml.GetElementsByTagName("Description", Rdf)) descriptions.Add(description);
			foreach (XmlElement description in descriptions)
			{
				if (first == null) first = description;
				description.RemoveAttribute(entry[2], entry[1]);
				XmlElement old;
				while ((old = description[entry[2], entry[1]]) != null) description.RemoveChild(old);
			}
			if (first == null)
			{
				XmlNodeList rdf = xml.GetElementsByTagName("RDF", Rdf);
				if (rdf.Count == 0) return;
				first = (XmlElement)rdf[0].AppendChild(xml.CreateElement("rdf", "Description", Rdf));
				first.SetAttribute("about", Rdf, string.Empty);
			}
			if (!string.IsNullOrEmpty(value))
			{
				XmlElement property = xml.CreateElement(entry[0], entry[2], entry[1]);
				if (entry[3] == null) property.InnerText = value;
				else
				{
					XmlElement item = xml.CreateElement("rdf", "li", Rdf);
					if (entry[3] == "Alt") item.SetAttribute("xml:lang", "x-default");
					item.InnerText = value;
					property.AppendChild(xml.CreateElement("rdf", entry[3], Rdf)).AppendChild(item);
				}
				first.AppendChild(property);
			}
			MemoryStream stream = new MemoryStream();
			using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), OmitXmlDeclaration = true }))
				xml.Save(writer);
			AtomOps.DictRemove(obj.Atom, "Filter");
			AtomOps.DictRemove(obj.Atom, "DecodeParms");
			new NStreamObject(new NIndirectObject(obj)).SetData(stream.ToArray());
		}

		/// <summary>The packet of the stream (a new one when it has no data), or null when it is not XML.</summary>
		private static XmlDocument Load(PdfObject obj)
		{
			byte[] data = obj.Data == null ? null : NStreamObject.DecodeAll(obj, false);
			XmlDocument xml = new XmlDocument();
			xml.PreserveWhitespace = true;
			try
			{
				if (obj.Data == null || obj.Data.Length == 0) xml.LoadXml(NewPacket);
				else if (data == null) return null;
				else xml.Load(new MemoryStream(data));
			}
			catch (XmlException)
			{
				return null;
			}
			return xml;
		}
	}
}
