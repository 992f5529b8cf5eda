using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	/// <summary>
	/// A solidColor paint server that a fill or stroke can refer to with url(#id).
	/// </summary>
	internal sealed class SolidColor : SVGElement
	{
		public SolidColor(SVGDoc doc, SVGElement parent, IDictionary<string, string> attributes) : base(doc, parent, attributes)
		{
		}
	}
}
