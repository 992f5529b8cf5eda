/*
 * Small helpers that create namespaced XML elements and attributes in a given document from name,
 * value and namespace triples. The shorter NewParam overloads fill in the default namespace.
 * NewElementWithAttributes and NewElementWithValue build on NewElement and NewAttribute, and
 * append the new element to its parent when one is given.
 */
using System.Xml;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.Office
{
	[StructLayout(LayoutKind.Auto)]
	internal struct OpenXmlFactory
	{
		#region XmlParam
		/// <summary>
		/// An immutable triple of name, value and namespace. A null Value means no value is set
		/// when the node is built.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct XmlParam
		{
			public readonly string Name;
			public readonly string Value;
			public readonly string Namespace;
			public XmlParam(string inName, string inValue, string inNamespace)
			{
				Name = inName;
				Value = inValue;
				Namespace = inNamespace;
			}
		}
		#endregion
		public OpenXmlFactory(string ns)
		{
			DefaultNamespace = ns;
		}
		public readonly string DefaultNamespace;
		public XmlParam NewParam(string inName)
		{
			return new XmlParam(inName, null, DefaultNamespace);
		}
		public XmlParam NewParam(string inName, string inValue)
		{
			return new XmlParam(inName, inValue, DefaultNamespace);
		}
		public XmlParam NewParam(string inName, string inValue, string inNamespace)
		{
			return new XmlParam(inName, inValue, inNamespace);
		}
		public XmlElement NewElement(XmlDocument inDoc, XmlElement inParent, XmlParam inParam)
		{
			XmlElement rv = inDoc.CreateElement(inParam.Name, inParam.Namespace);
			if (inParam.Value != null)
				rv.Value = inParam.Value;
			// A null parent leaves the element detached, for the caller to place.
			if (inParent != null)
				inParent.AppendChild(rv);
			return rv;
		}
		public XmlAttribute NewAttribute(XmlDocument inDoc, string inName, string inNamespace, string inValue)
		{
			XmlAttribute rv = inDoc.CreateAttribute(inName, inNamespace);
			// A null value leaves the attribute with its empty default value.
			if (inValue != null) rv.Value = inValue;
			return rv;
		}
		public XmlAttribute NewAttribute(XmlDocument inDoc, string inName, string inValue)
		{
			return NewAttribute(inDoc, inName, DefaultNamespace, inValue);
		}
		public XmlElement NewElementWithAttributes(XmlDocument inDoc, XmlElement inParent, XmlParam inParam, params XmlParam[] inAttrParams)
		{
			XmlElement rv = NewElement(inDoc, inParent, inParam);
			// SetAttributeNode replaces an attribute with the same name and namespace, so when
			// params repeat, the last one wins.
			foreach (XmlParam param in inAttrParams)
			{
				rv.SetAttributeNode(NewAttribute(inDoc, param.Name, param.Namespace, param.Value));
			}
			return rv;
		}
		public XmlElement NewElementWithValue(XmlDocument inDoc, XmlElement inParent, XmlParam inParam, XmlParam inValueParam)
		{
			XmlElement rv = NewElement(inDoc, inParent, inParam);
			if (rv != null)
			{
				XmlNode textNode = inDoc.CreateNode(XmlNodeType.Text, inValueParam.Name, inParam.Namespace);
				// The text node's content comes from inValueParam.Value and stays empty when that
				// is null.
				if (inValueParam.Value != null) textNode.Value = inValueParam.Value;
				rv.AppendChild(textNode);
			}

			return rv;
		}
	}
}
