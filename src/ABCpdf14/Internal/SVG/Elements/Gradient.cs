using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	/// <summary>
	/// A gradient paint server (linearGradient, radialGradient) that a fill or stroke can refer to
	/// with url(#id).
	/// </summary>
	internal class Gradient : SVGElement
	{
		public Gradient(SVGDoc doc, SVGElement parent, IDictionary<string, string> attributes) : base(doc, parent, attributes)
		{
		}
	}
}
