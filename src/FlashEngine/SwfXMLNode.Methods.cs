/*
 * Script accessors and methods of XMLNode, built on System.Xml. Each handler gets the XmlNode
 * behind this through ThisNode, reads or changes it, and pushes the result. Nodes given back to
 * script pass through Wrap, which makes a new wrapper on every call, so two reads of the same
 * child give two script objects over one XmlNode. Nodes passed in come through NodeArg, and before
 * insertion through Import, which brings them into this node's document. Conversion errors return
 * through PushUndefinedIfSilent, and a missing node mostly gives null or undefined.
 */
using System.Xml;

namespace WebAlvetor.FlashEngine
{
	using Execution;

	internal abstract partial class SwfData
	{
		public partial class SwfXMLNode
		{
			/// <summary>The XML node behind the this object, or null.</summary>
			internal static XmlNode ThisNode(ref CallArgs args)
			{
				var obj = args.Object;
				// The object itself is tried first, then its NativeSuperObject, so an object whose
				// native super is a node wrapper also works.
				return (obj as ISwfXMLNode ?? obj?.NativeSuperObject as ISwfXMLNode)?.GetXmlNode();
			}

			/// <summary>The script object for a node (a new wrapper), or null for no node.</summary>
			internal static SwfData Wrap(SwfContext context, XmlNode node)
			{
				// No node becomes script null, so firstChild of a node without children reads
				// null.
				if (node == null)
					return Null.Instance;
				// A document is wrapped as XML so that its XML methods can be reached.
				if (node is XmlDocument document)
					return new SwfXML(context.GlobalObject, document);
				return new SwfXMLNode(context.GlobalObject, node);
			}

			static SwfData PushNode(SwfContext context, XmlNode node)
			{
				return context.Push(Wrap(context, node));
			}

			static SwfData NodeArg(SwfContext context, ref CallArgs args, int index, out XmlNode node)
			{
				node = null;
				if (index >= args.Length)
					return null;
				var error = args.Get(context, index, out var data);
				// An argument that is not a node wrapper gives a null node with no error, and
				// callers then do nothing.
				node = (data as ISwfXMLNode)?.GetXmlNode();
				return error;
			}

			/// <summary>nodeValue: the text of a text node; null for an element.</summary>
			static SwfData NodeValueGet(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				// In System.Xml an element's Value is null, so elements read null here.
				if (node == null || node.Value == null)
					return context.Push(Null.Instance);
				return context.Push(node.Value);
			}

			/// <summary>childNodes: an array of the children.</summary>
			static SwfData ChildNodesGet(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				// A new array is built on every read, so changing it does not change the node's
				// children.
				var array = new Array(context.GlobalObject);
				if (node != null)
					foreach (XmlNode child in node.ChildNodes)
						array.Elements.Add(Wrap(context, child));
				return context.Push(array);
			}

			static SwfData FirstChildGet(SwfContext context, ref CallArgs args)
			{
				return PushNode(context, ThisNode(ref args)?.FirstChild);
			}

			static SwfData LastChildGet(SwfContext context, ref CallArgs args)
			{
				return PushNode(context, ThisNode(ref args)?.LastChild);
			}

			static SwfData NextSiblingGet(SwfContext context, ref CallArgs args)
			{
				return PushNode(context, ThisNode(ref args)?.NextSibling);
			}

			static SwfData PreviousSiblingGet(SwfContext context, ref CallArgs args)
			{
				return PushNode(context, ThisNode(ref args)?.PreviousSibling);
			}

			static SwfData ParentNodeGet(SwfContext context, ref CallArgs args)
			{
				return PushNode(context, ThisNode(ref args)?.ParentNode);
			}

			/// <summary>nodeName: the element's name; null for other nodes.</summary>
			static SwfData NodeNameGet(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				// Text and document nodes both read null here.
				if (node == null || node.NodeType != XmlNodeType.Element)
					return context.Push(Null.Instance);
				return context.Push(node.Name);
			}

			/// <summary>nodeType: 1 for an element, 3 for text.</summary>
			static SwfData NodeTypeGet(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				if (node == null)
					return context.PushUndefined();
				// A document counts as an element (1), and every other node type, including
				// comments and CDATA, reports 3.
				return context.Push(node.NodeType == XmlNodeType.Element || node.NodeType == XmlNodeType.Document ? 1 : 3);
			}

			/// <summary>localName: the name without its prefix.</summary>
			static SwfData LocalNameGet(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				return node == null ? context.Push(Null.Instance) : context.Push(node.LocalName);
			}

			/// <summary>The node's whole text, which can also be set.</summary>
			static SwfData InnerTextGet(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				return node == null ? context.Push(Null.Instance) : context.Push(node.InnerText);
			}

			static SwfData InnerTextSet(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				if (node == null || args.Length <= 0)
					return context.PushUndefined();
				var error = args.Get(context, 0, out var data);
				string text = null;
				if (error == null)
					error = data._ToString(context, out text);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// Setting InnerText on an element replaces all of its children with a single text
				// node.
				node.InnerText = text;
				return context.PushUndefined();
			}

			/// <summary>attributes: an object whose properties are the element's attributes.</summary>
			static SwfData AttributesGet(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				if (node == null)
					return context.PushUndefined();
				// A new attributes object over the node is made on each read.
				return context.Push(new AttributesObject(context.GlobalObject, node));
			}

			/// <summary>The XML text of the node.</summary>
			static SwfData XmlSourceGet(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				return node == null ? context.PushUndefined() : context.Push(node.OuterXml);
			}

			/// <summary>Replaces the node's content with parsed XML text.</summary>
			static SwfData XmlSourceSet(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				if (node == null || args.Length <= 0)
					return context.PushUndefined();
				var error = args.Get(context, 0, out var data);
				string text = null;
				if (error == null)
					error = data._ToString(context, out text);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// InnerXml throws XmlException on text that is not well formed. The exception is
				// caught here, and undefined is pushed either way.
				try {
					node.InnerXml = text;
				}
				catch (XmlException) {
				}
				return context.PushUndefined();
			}

			static SwfData HasChildNodes(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				return context.Push(node != null && node.HasChildNodes);
			}

			/// <summary>appendChild(node): moves the node to the end of this node's children.</summary>
			static SwfData AppendChild(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				var error = NodeArg(context, ref args, 0, out var child);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// Without a this node or a node argument the call does nothing.
				if (node != null && child != null)
					node.AppendChild(Import(node, child));
				return context.PushUndefined();
			}

			/// <summary>insertBefore(node, before): inserts the node before a child.</summary>
			static SwfData InsertBefore(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				var error = NodeArg(context, ref args, 0, out var child);
				XmlNode before = null;
				if (error == null)
					error = NodeArg(context, ref args, 1, out before);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// before must be a direct child of this node; otherwise nothing is inserted.
				if (node != null && child != null && before != null && before.ParentNode == node)
					node.InsertBefore(Import(node, child), before);
				return context.PushUndefined();
			}

			/// <summary>
			/// A node from another document is deep-copied into this one by ImportNode, and the
			/// copy is inserted. A whole document contributes a deep copy of its root element. A
			/// node already in this document is returned as it is. For example, appending an
			/// element made by another XML object's createElement inserts a copy, and the original
			/// stays in its own document.
			/// </summary>
			static XmlNode Import(XmlNode parent, XmlNode child)
			{
				// A document's OwnerDocument is null, so when the parent is itself a document, it
				// is the target.
				var document = parent as XmlDocument ?? parent.OwnerDocument;
				if (child.OwnerDocument != document && !(child is XmlDocument))
					return document.ImportNode(child, true);
				if (child is XmlDocument childDocument)
					return document.ImportNode(childDocument.DocumentElement, true);
				return child;
			}

			/// <summary>cloneNode(deep): a copy of the node, with its children when deep is true.</summary>
			static SwfData CloneNode(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				if (node == null)
					return context.PushUndefined();
				// With no argument the copy is shallow.
				bool deep = false;
				if (args.Length > 0) {
					var error = args.Get(context, 0, out var data);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					deep = data.ToBoolean();
				}
				return PushNode(context, node.CloneNode(deep));
			}

			/// <summary>removeNode(): takes the node out of its parent.</summary>
			static SwfData RemoveNode(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				// A node that has no parent, or a call with no this node, leaves everything as it
				// was.
				node?.ParentNode?.RemoveChild(node);
				return context.PushUndefined();
			}

			static SwfData NodeToString(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				// On a non-node this, toString gives an empty string rather than undefined.
				return node == null ? context.Push(string.Empty) : context.Push(node.OuterXml);
			}

			static SwfData GetNamespaceForPrefix(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				if (node == null || args.Length <= 0)
					return context.Push(Null.Instance);
				var error = args.Get(context, 0, out var data);
				string prefix = null;
				if (error == null)
					error = data._ToString(context, out prefix);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				var ns = node.GetNamespaceOfPrefix(prefix);
				// A null result and an empty result both read as null.
				return string.IsNullOrEmpty(ns) ? context.Push(Null.Instance) : context.Push(ns);
			}

			static SwfData GetPrefixForNamespace(SwfContext context, ref CallArgs args)
			{
				var node = ThisNode(ref args);
				if (node == null || args.Length <= 0)
					return context.Push(Null.Instance);
				var error = args.Get(context, 0, out var data);
				string ns = null;
				if (error == null)
					error = data._ToString(context, out ns);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				var prefix = node.GetPrefixOfNamespace(ns);
				return prefix == null ? context.Push(Null.Instance) : context.Push(prefix);
			}
		}
	}
}
