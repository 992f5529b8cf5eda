#if DOTNETCORE
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Net;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Encryption;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Atoms.Stream;

namespace WebAlvetor.ABCpdf14 { 
	///<description>
	///The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.
	///</description>
	[Category("Settings")]
	[Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
	public sealed class XHtmlFireShield {

		///<description>
		///A FireShield rule for access control.
		///</description>
		[Category("Settings")]
		[Description("A FireShield rule for access control.")]
		[DebuggerDisplay("{Serialize()}")]
		public abstract class Rule : IHtmlFireShieldRule {

			///<description>
			///Default rule constructor.
			///</description>
			[Category("Settings")]
			[Description("Default rule constructor.")]
			public Rule() { ; }
			private protected abstract string Serialize();
			string IHtmlFireShieldRule.Serialize() { return Serialize(); }
		}

		///<description>
		///A fireshield rule for network access control.
		///</description>
		[Category("Settings")]
		[Description("A fireshield rule for network access control.")]
		public sealed class NetRule : Rule {

			///<description>
			///The type of access to allow to the resource.
			///</description>
			[Category("Settings")]
			[Description("The type of access to allow to the resource.")]
			public enum AccessType {
				
				///<description>
				///Allow full access to the resource.
				///</description>
				[Category("Settings")]
				[Description("Allow full access to the resource.")]
				Allow,
				
				///<description>
				///Do not allow any access to the resource.
				///</description>
				[Category("Settings")]
				[Description("Do not allow any access to the resource.")]
				Deny,
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IPAddress Lo_;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IPAddress Hi_;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private NetRule.AccessType Access_;
			
			///<description>
			///The low address in a range specifying IP addresses to control.
			///</description>
			[Category("Settings")]
			[Description("The low address in a range specifying IP addresses to control.")]
			public IPAddress Lo { get { return Lo_; } set { Lo_ = value; } }
			
			///<description>
			///The low address in a range specifying IP addresses to control.
			///</description>
			[Category("Settings")]
			[Description("The low address in a range specifying IP addresses to control.")]
			public IPAddress Hi { get { return Hi_; } set { Hi_ = value; } }
			
			///<description>
			///The type of control to exercise over the resource.
			///</description>
			[Category("Settings")]
			[Description("The type of control to exercise over the resource.")]
			public NetRule.AccessType Access { get { return Access_; } set { Access_ = value; } }
			
			///<description>
			///Network access rule constructor.
			///</description>
			[Category("Settings")]
			[Description("Network access rule constructor.")]
			public NetRule() { ; }
			
			///<description>
			///Network access rule constructor.
			///</description>
			[Category("Settings")]
			[Description("Network access rule constructor.")]
			public NetRule(IPAddress lo, IPAddress hi, NetRule.AccessType access)  {
				Lo	 = lo;
				Hi	 = hi;
				Access = access;
				Validate();
			}

			private void Validate() {
					int res = 0;
				try {
					res = Utilities.Compare(Lo,Hi);
				}
				catch(Exception) {}
				if (res == 1) throw new Exception(":decign:Issue:Lo address must be less than high address.");
			}

			private protected override string Serialize() {
				Validate();
				return string.Format("access<net-rule range=\"{0}/{1}\" access=\"{2}\">", Utilities.Format(Lo), Utilities.Format(Hi), Access);
			}
		}

		///<description>
		///A fireshield rule for path access control.
		///</description>
		[Category("Settings")]
		[Description("A fireshield rule for path access control.")]
		public class PathRule : Rule {

			///<description>
			///The type of access to allow to the resource.
			///</description>
			[Category("Settings")]
			[Description("The type of access to allow to the resource.")]
			public enum AccessType {
				
				///<description>
				///Allow full access to the resource.
				///</description>
				[Category("Settings")]
				[Description("Allow full access to the resource.")]
				Allow,
				
				///<description>
				///Do not allow any access to the resource.
				///</description>
				[Category("Settings")]
				[Description("Do not allow any access to the resource.")]
				Deny,
				
				///<description>
				///Allow read only access to the resource.
				///</description>
				[Category("Settings")]
				[Description("Allow read only access to the resource.")]
				Read,
				
				///<description>
				///Prohibit access by behaving as if the resource did not exist.
				///Masked files will never be logged.
				///</description>
				[Category("Settings")]
				[Description("Prohibit access by behaving as if the resource did not exist. Masked files will never be logged.")]
				Mask,
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string Pattern_;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private PathRule.AccessType Access_;
			
			///<description>
			///A pattern specifying a path that that should be the target of control.
			///</description>
			[Category("Settings")]
			[Description("A pattern specifying a path that that should be the target of control.")]
			public string Pattern { get { return Pattern_; } set { Pattern_ = value; } }
			
			///<description>
			///The type of control to exercise over the resource.
			///</description>
			[Category("Settings")]
			[Description("The type of control to exercise over the resource.")]
			public PathRule.AccessType Access { get { return Access_; } set { Access_ = value; } }
			
			///<description>
			///Path access rule constructor.
			///</description>
			[Category("Settings")]
			[Description("Path access rule constructor.")]
			public PathRule() { ; }
			
			///<description>
			///Path access rule constructor.
			///</description>
			[Category("Settings")]
			[Description("Path access rule constructor.")]
			public PathRule(string pattern, PathRule.AccessType access) {
				Pattern = pattern;
				Access = access;
			}

			private protected override string Serialize() { 
				return string.Format("access<path-rule path=\"{0}\" access=\"{1}\">", Pattern, Access);
			}
		}

		///<description>
		///A fireshield rule for on-the-fly path rewriting.
		///</description>
		[Category("Settings")]
		[Description("A fireshield rule for on-the-fly path rewriting.")]
		public sealed class RewriteRule : Rule {
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string RegEx_;
			
			///<description>
			///A case insensitive ECMAScript type RegEx used to process each file path.
			///</description>
			[Category("Settings")]
			[Description("A case insensitive ECMAScript type RegEx used to process each file path.")]
			public string RegEx { get { return RegEx_; } set { RegEx_ = value; } }
			
			///<description>
			///Path rewrite rule constructor.
			///</description>
			[Category("Settings")]
			[Description("Path rewrite rule constructor.")]
			public RewriteRule() { ; }
			
			///<description>
			///Path rewrite rule constructor.
			///</description>
			[Category("Settings")]
			[Description("Path rewrite rule constructor.")]
			public RewriteRule(string regex) {
				RegEx = regex;
			}

			private protected override string Serialize() {
				return "filesystemrule<rewrite regex=\"" + RegEx + "\">";
			}
		}

		///<description>
		///The enforcement policy for the file access rules.
		///</description>
		[Category("Settings")]
		[Description("The enforcement policy for the file access rules.")]
		public enum Enforcement {
			
			///<description>
			///No enforcement of the access rules.
			///</description>
			[Category("Settings")]
			[Description("No enforcement of the access rules.")]
			None,
			
			///<description>
			///Prohibit access if the rules do not specify that access should be allowed.
			///Always report an error if this happens.
			///</description>
			[Category("Settings")]
			[Description("Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.")]
			Deny,
			
			///<description>
			///Prohibit access if the rules do not specify that access should be allowed.
			///Attempt to continue the operation without error.
			///</description>
			[Category("Settings")]
			[Description("Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.")]
			Mask,
			
			///<description>
			///If the rules do not specify that access should be allowed, allow it but also log the file path
			///</description>
			[Category("Settings")]
			[Description("If the rules do not specify that access should be allowed, allow it but also log the file path")]
			Log,
		}


		///<description>
		///Metrics associated with the process at the end of the last conversion.
		///</description>
		[Category("Settings")]
		[Description("Metrics associated with the process at the end of the last conversion.")]
		[DebuggerDisplay("{ToString()}")]
		public sealed class Metrics {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal object _base;
			public Int64 ReadTransferCount;
			public Int64 WriteTransferCount;
			public Int64 OtherTransferCount;
			public Int64 PeakMemoryUsed;
			public int NetTransferCount;
			public TimeSpan TotalUserTime;
			public TimeSpan TotalKernelTime;
			public int TotalPageFaultCount;
			public int TotalProcesses;
			public Metrics() { ; }
		}


		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XHtmlOptions	Base_;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<XHtmlFireShield.Rule> Rules_ = new List<XHtmlFireShield.Rule>();

		///<description>
		///Whether FireShield is enabled. Default is true.
		///</description>
		[Category("Settings")]
		[Description("Whether FireShield is enabled. Default is true.")]
		public bool Enabled { get { return !Base_.DisableFireShield; } set { Base_.DisableFireShield = !value; } }
		
		///<description>
		///File access enforcement for the worker process.
		///</description>
		[Category("Settings")]
		[Description("File access enforcement for the worker process.")]
		public XHtmlFireShield.Enforcement Policy { get { return (XHtmlFireShield.Enforcement)Base_.FShield.Policy; } set { Base_.FShield.Policy = (HtmlFireShieldOptions.Enforcement) value; } }
		
		///<description>
		///File access rules for the worker process.
		///</description>
		[Category("Settings")]
		[Description("File access rules for the worker process.")]
		public List<XHtmlFireShield.Rule> Rules { get { return Rules_; } set { Rules_ = value; } }
		
		///<description>
		///File access log for the worker process.
		///</description>
		[Category("Settings")]
		[Description("File access log for the worker process.")]
		public string Log { get { return Base_.FShield.Log; } set { Base_.FShield.Log = value; } }

		private XHtmlFireShield() { ; }

		internal XHtmlFireShield(XHtmlOptions options) {

			this.Base_ = options;

			// these are the deault values
			Rules.Add(new PathRule("{AppData}", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{AppData}/ABCpdf14/HTML/Trial", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{System}", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{System}/drivers/etc", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{System}/{SystemDefaultLocale}", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{System32}", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{System32}/drivers/etc", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{System32}/{SystemDefaultLocale}", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{LocalAppData}", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{LocalAppData}/Microsoft/Windows/Temporary Internet Files/Content.IE5*", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{ProfileDir}", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{ProfileDir}/Local Settings/Temporary Internet Files/Content.IE5*", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{ProgramX32}", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{ProgramX32}/Common Files/Microsoft Shared/web server extensions*", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{ProgramX32}/Microsoft SQL Server*", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{ProgramX32}/Microsoft.NET/Framework*", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{ProgramX64}", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{ProgramX64}/Common Files/Microsoft Shared/web server extensions*", PathRule.AccessType.Deny));
			Rules.Add(new PathRule("{ProgramX64}/Microsoft SQL Server*", PathRule.AccessType.Deny));
			Rules.Add(new PathRule("{ProgramX64}/Microsoft.NET/Framework64*", PathRule.AccessType.Deny));
			Rules.Add(new PathRule("{WinDir}/{SystemDefaultLocale}", PathRule.AccessType.Deny));
			Rules.Add(new PathRule("{WinDir}/Microsoft.NET/Framework*", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{WinDir}/Temp", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{WinDir}/SysWow64", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{AppDataBaseDir}", PathRule.AccessType.Allow));
			Rules.Add(new PathRule("{AppDataBaseDir}/*", PathRule.AccessType.Allow));
			Rules.Add(new NetRule(IPAddress.Parse("203.0.113.10"), IPAddress.Parse("203.0.113.10"), NetRule.AccessType.Allow));
			Rules.Add(new NetRule(IPAddress.Parse("203.0.113.20"), IPAddress.Parse("203.0.113.20"), NetRule.AccessType.Allow));
		}
	}
}
#endif
