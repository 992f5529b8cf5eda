using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	/// <summary>
	/// An element of an SVG document with its attributes and its parent.
	/// </summary>
	internal class SVGElement
	{
		private readonly SVGDoc mDoc;
		private readonly SVGElement mParent;
		private readonly Dictionary<string, string> mAttributes = new Dictionary<string, string>();

		/// <summary>
		/// An element with an id attribute is registered in the document so url(#id) references
		/// find it.
		/// </summary>
		public SVGElement(SVGDoc doc, SVGElement parent, IDictionary<string, string> attributes)
		{
			mDoc = doc;
			mParent = parent;
			if (attributes != null)
			{
				foreach (KeyValuePair<string, string> pair in attributes)
					mAttributes[pair.Key] = pair.Value;
			}
			string id;
			if (mDoc != null && mAttributes.TryGetValue("id", out id) && !string.IsNullOrEmpty(id))
				mDoc.ReferencedObjects[id] = this;
		}

		public SVGDoc SVGDoc { get { return mDoc; } }

		public SVGElement Parent { get { return mParent; } }

		/// <summary>
		/// The element's own value of the attribute; when it has none and the attribute is one of
		/// flags, the value of the nearest ancestor that sets it. Null when none does.
		/// </summary>
		public string GetAttribute(string name, InheritableAttributes flags)
		{
			for (SVGElement el = this; el != null; el = el.mParent)
			{
				string value;
				if (el.mAttributes.TryGetValue(name, out value))
					return value;
				if (flags == InheritableAttributes.None)
					break;
			}
			return null;
		}

		/// <summary>
		/// Looks for the attribute on the ancestors, counted from the root (0) down to this
		/// element. The search starts at index from and goes up towards the root; a negative from
		/// starts at this element's parent. pos gets the index where the value was found, so a
		/// further call with pos - 1 goes on above it. Null when no element on the way sets it.
		/// </summary>
		public string GetAttribute(string name, int from, ref int pos)
		{
			List<SVGElement> chain = new List<SVGElement>();
			for (SVGElement el = this; el != null; el = el.mParent)
				chain.Insert(0, el);
			int start = from < 0 ? chain.Count - 2 : System.Math.Min(from, chain.Count - 1);
			for (int i = start; i >= 0; i--)
			{
				string value;
				if (chain[i].mAttributes.TryGetValue(name, out value))
				{
					pos = i;
					return value;
				}
			}
			return null;
		}
	}
}
