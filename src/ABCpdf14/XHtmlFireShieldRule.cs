#if DOTNETCORE
using System.Diagnostics;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Encryption;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Atoms.Stream;

namespace WebAlvetor.ABCpdf14 {
	///<description>
	///A fireshield rule for path access control.
	///</description>
	[Category("Settings")]
	[Description("A fireshield rule for path access control.")]
	public sealed class XHtmlFireShieldRule : XHtmlFireShield.PathRule {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string Path_;
		
		///<description>
		///The path to the resource which should be controlled.
		///</description>
		[Category("Settings")]
		[Description("The path to the resource which should be controlled.")]
		public string Path { get { return Path_; } set { Path_ = value; } }
		
		///<description>
		///Access rule constructor.
		///</description>
		[Category("Settings")]
		[Description("Access rule constructor.")]
		public XHtmlFireShieldRule(string path, string pattern, XHtmlFireShield.PathRule.AccessType access) {
			Path = path;
			Pattern = pattern;
			Access = access;
		}


		private protected override string Serialize() {
			return string.Format("access<rule path=\"{0}{1}{2}\" access=\"{3}\">", new object[] { Path, "/", Pattern, Access });
		}
	}
}
#endif
