using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	public sealed partial class XHtmlOptions
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly HtmlFireShieldOptions mFShield = new HtmlFireShieldOptions();

		/// <summary>The page margins HTML is laid out within; null for none.</summary>
		internal Margins Margins { get; set; }

		/// <summary>The FireShield rules and policy.</summary>
		internal HtmlFireShieldOptions FShield { get { return mFShield; } }
	}
}
