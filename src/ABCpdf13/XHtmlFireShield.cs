/*
 * Exposes the access-control settings for HTML conversion as a wrapper over a shared XHtmlOptions
 * instance. Enabled, Policy and Log read and write straight through to that options object, while
 * the rule list is held here. A new instance is seeded with a fixed list of path and network
 * rules, which callers may extend, edit or replace. Each rule type turns itself into text through
 * the interface's Serialize, which forwards to a private protected override. Network rules check
 * that their low address does not order after the high one, both when constructed and when
 * serialized.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13
{
	//Public
	[Category("Settings"), Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
	public sealed class XHtmlFireShield
	{
		/// <summary>
		/// Leaves _options null, so instances come only from the internal constructor below. On an
		/// object built this way, every property but Rules would fail on the null options.
		/// </summary>
		private XHtmlFireShield() {}
		/// <summary>
		/// Fills the default list with 26 path rules (17 allow, 4 deny, then 5 allow) and finally 2
		/// network rules, in that order. The field initializer has already created the empty list,
		/// so these add to it rather than replace it.
		/// </summary>
		internal XHtmlFireShield(XHtmlOptions options)
		{
			this._options=options;
			this.Rules.Add(new PathRule(am.bkh(-420826635),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826657),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826685),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826827),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826853),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826865),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826766),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826789),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826816),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826455),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826476),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826384),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826412),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826580),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826502),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826550),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826216),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826133),PathRule.AccessType.Deny));
			this.Rules.Add(new PathRule(am.bkh(-420826160),PathRule.AccessType.Deny));
			this.Rules.Add(new PathRule(am.bkh(-420826311),PathRule.AccessType.Deny));
			this.Rules.Add(new PathRule(am.bkh(-420826330),PathRule.AccessType.Deny));
			this.Rules.Add(new PathRule(am.bkh(-420826353),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826251),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826279),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420826299),PathRule.AccessType.Allow));
			this.Rules.Add(new PathRule(am.bkh(-420825945),PathRule.AccessType.Allow));
			// Each NetRule constructor runs its range check, so a parsed pair whose low address
			// compares above the high one would throw here and abort construction of the whole
			// settings object.
			this.Rules.Add(new NetRule(IPAddress.Parse(am.bkh(-420825964)),IPAddress.Parse(am.bkh(-420825978)),NetRule.AccessType.Allow));
			this.Rules.Add(new NetRule(IPAddress.Parse(am.bkh(-420825880)),IPAddress.Parse(am.bkh(-420826054)),NetRule.AccessType.Allow));
		}
		[Category("Settings"), Description("Whether FireShield is enabled. Default is true.")]
		public bool Enabled
		{
			get
			{
				// Stored inverted in the shared options, so true here means DisableFireShield is
				// false; writing through keeps this view and the options object in step.
				return !this._options.DisableFireShield;
			}
			set
			{
				this._options.DisableFireShield=!value;
			}
		}

		[Category("Settings"), Description("File access enforcement for the worker process.")]
		public XHtmlFireShield.Enforcement Policy
		{
			get
			{
				// Casts by underlying integer value between this public enum and the options' own
				// enum, so the declared order of the Enforcement members decides the mapping. An
				// out-of-range integer passes through unchanged.
				return (XHtmlFireShield.Enforcement)this._options.FShield.Policy;
			}
			set
			{
				this._options.FShield.Policy=(WebAlvetor.ABCpdf14.Internal.HtmlFireShieldOptions.Enforcement)value;
			}
		}

		[Category("Settings"), Description("File access rules for the worker process.")]
		public List<XHtmlFireShield.Rule> Rules
		{
			get
			{
				return this._rules;
			}
			set
			{
				// Replaces the whole list, default rules included; a null value is stored as is.
				this._rules=value;
			}
		}
		[Category("Settings"), Description("File access log for the worker process.")]
		public string Log
		{
			get
			{
				// Kept on the shared options object rather than in this class.
				return this._options.FShield.Log;
			}
			set
			{
				this._options.FShield.Log=value;
			}
		}

		[Category("Settings"), Description("Metrics associated with the process at the end of the last conversion.")]
		[DebuggerDisplay("{ToString()}")]
		public sealed class Metrics
		{
			/// <summary>
			/// Plain public fields with no validation or logic of their own.
			/// </summary>
			public int NetTransferCount;
			public TimeSpan TotalUserTime;
			public TimeSpan TotalKernelTime;
			public int TotalPageFaultCount;
			public int TotalProcesses;
			public long ReadTransferCount;
			public long WriteTransferCount;
			public long OtherTransferCount;
			public long PeakMemoryUsed;
			internal object _base;
		}

		[Category("Settings"), Description("A FireShield rule for access control.")]
		[DebuggerDisplay("{Serialize()}")]
		public abstract class Rule: WebAlvetor.ABCpdf14.Internal.IHtmlFireShieldRule
		{
			[Category("Settings"), Description("Default rule constructor.")]
			public Rule() {}
			private protected abstract string Serialize();
			/// <summary>
			/// Explicit implementation that forwards to the private protected abstract method. A
			/// class outside this assembly cannot override that member, so only rule types declared
			/// in this assembly can be concrete.
			/// </summary>
			string WebAlvetor.ABCpdf14.Internal.IHtmlFireShieldRule.Serialize()
			{
				return Serialize();
			}
		}

		[Category("Settings"), Description("A fireshield rule for network access control.")]
		public sealed class NetRule: Rule
		{
			[Category("Settings"), Description("Network access rule constructor.")]
			public NetRule() {}
			[Category("Settings"), Description("Network access rule constructor.")]
			public NetRule(IPAddress lo, IPAddress hi, NetRule.AccessType access)
			{
				// All three properties are set before Check so that it compares the values just
				// passed in.
				this.Lo=lo;
				this.Hi=hi;
				this.Access=access;
				Check();
			}
			[Category("Settings"), Description("The low address in a range specifying IP addresses to control.")]
			public IPAddress Lo
			{
				get
				{
					return this._lo;
				}
				// The Lo and Hi setters do not run Check, so an inverted pair set through them is
				// caught only when Serialize runs.
				set
				{
					this._lo=value;
				}
			}
			[Category("Settings"), Description("The low address in a range specifying IP addresses to control.")]
			public IPAddress Hi
			{
				get
				{
					return this._hi;
				}
				set
				{
					this._hi=value;
				}
			}
			[Category("Settings"), Description("The type of control to exercise over the resource.")]
			public NetRule.AccessType Access
			{
				get
				{
					return this._access;
				}
				set
				{
					this._access=value;
				}
			}
			/// <summary>
			/// Rejects the range only when Utilities.Compare returns exactly 1 for Lo against Hi.
			/// Any exception from Compare is swallowed and leaves cmp at 0, so the range is
			/// accepted.
			/// </summary>
			private void Check()
			{
				var cmp = 0;
				try { cmp=WebAlvetor.ABCpdf14.Internal.Utilities.Compare(Lo,Hi);	} catch (Exception) {}
				if (cmp == 1) throw new Exception(am.bkh(-420827024));
			}

			private protected override string Serialize()
			{
				// Repeats the check because Lo and Hi may have changed through their setters since
				// construction, or may never have been set when the parameterless constructor was
				// used.
				Check();
				// Both addresses go through Utilities.Format, and string.Format writes Access as
				// its member name, such as Allow or Deny.
				return string.Format(am.bkh(-420826706),WebAlvetor.ABCpdf14.Internal.Utilities.Format(Lo),WebAlvetor.ABCpdf14.Internal.Utilities.Format(Hi),Access);
			}

			[Category("Settings"), Description("The type of access to allow to the resource.")]
			public enum AccessType
			{
			   [Category("Settings"), Description("Allow full access to the resource.")]
			   Allow,
			   [Category("Settings"), Description("Do not allow any access to the resource.")]
			   Deny
			}

			private IPAddress              _lo;
			private IPAddress              _hi;
			private NetRule.AccessType     _access;
		}

		[Category("Settings"), Description("A fireshield rule for path access control.")]
		public class PathRule: Rule
		{
			[Category("Settings"), Description("Path access rule constructor.")]
			public PathRule() {}
			[Category("Settings"), Description("Path access rule constructor.")]
			public PathRule(string pattern, PathRule.AccessType access)
			{
				this.Pattern=pattern;
				this.Access=access;
			}
			[Category("Settings"), Description("A pattern specifying a path that that should be the target of control.")]
			public string Pattern
			{
				get
				{
					return this._pattern;
				}
				set
				{
					this._pattern=value;
				}
			}
			[Category("Settings"), Description("The type of control to exercise over the resource.")]
			public PathRule.AccessType Access
			{
				get
				{
					return this._access;
				}
				set
				{
					this._access=value;
				}
			}
			private protected override string Serialize()
			{
				// string.Format writes a null Pattern as empty text and Access as its member name,
				// so a rule made with the parameterless constructor still serializes.
				return string.Format(am.bkh(-420826735),Pattern,Access);
			}

			[Category("Settings"), Description("The type of access to allow to the resource.")]
			public enum AccessType
			{
			   [Category("Settings"), Description("Allow full access to the resource.")]
			   Allow,
			   [Category("Settings"), Description("Do not allow any access to the resource.")]
			   Deny,
			   [Category("Settings"), Description("Allow read only access to the resource.")]
			   Read,
			   [Category("Settings"), Description("Prohibit access by behaving as if the resource did not exist. Masked files will never be logged.")]
			   Mask
			}

			private string                 _pattern;
			private PathRule.AccessType    _access;
		}

		[Category("Settings"), Description("A fireshield rule for on-the-fly path rewriting.")]
		public sealed class RewriteRule: Rule
		{
			[Category("Settings"), Description("Path rewrite rule constructor.")]
			public RewriteRule() {}
			[Category("Settings"), Description("Path rewrite rule constructor.")]
			public RewriteRule(string regex)
			{
				this.RegEx=regex;
			}
			[Category("Settings"), Description("A case insensitive ECMAScript type RegEx used to process each file path.")]
			public string RegEx
			{
				get
				{
					return this._regex;
				}
				set
				{
					this._regex=value;
				}
			}
			private protected override string Serialize()
			{
				// The pattern sits between two fixed strings; a null RegEx concatenates as empty
				// text.
				return am.bkh(-420826630)+RegEx+am.bkh(-420754651);
			}

			private string                 _regex;
		}
		/// <summary>
		/// The integer values of these members, 0 to 3 in declared order, are what the Policy
		/// property passes to and from the options.
		/// </summary>
		[Category("Settings"), Description("The enforcement policy for the file access rules.")]
		public enum Enforcement
		{
		   [Category("Settings"), Description("No enforcement of the access rules.")]
		   None,
		   [Category("Settings"), Description("Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.")]
		   Deny,
		   [Category("Settings"), Description("Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.")]
		   Mask,
		   [Category("Settings"), Description("If the rules do not specify that access should be allowed, allow it but also log the file path")]
		   Log
		}
		//Private
		private XHtmlOptions                   _options;
		/// <summary>
		/// Created eagerly so that Rules is not null unless a caller assigns null, and so that the
		/// constructor can add defaults at once.
		/// </summary>
		private List<XHtmlFireShield.Rule>     _rules = new List<XHtmlFireShield.Rule>();
	}

	//Public
	[Category("Settings"), Description("A fireshield rule for path access control.")]
	public sealed class XHtmlFireShieldRule: XHtmlFireShield.PathRule
	{
		//Public
		[Category("Settings"), Description("Access rule constructor.")]
		public XHtmlFireShieldRule(string path, string pattern, XHtmlFireShield.PathRule.AccessType access)
		{
			// The parameterless PathRule constructor runs first and leaves Pattern null and Access
			// at Allow, which these assignments then overwrite.
			this.Path=path;
			this.Pattern=pattern;
			this.Access=access;
		}
		[Category("Settings"), Description("The path to the resource which should be controlled.")]
		public string Path
		{
			get
			{
				return this._path;
			}
			set
			{
				this._path=value;
			}
		}
		//Protected
		private protected override string Serialize()
		{
			// Replaces the PathRule form with one that places Path first, then a fixed separator
			// string, then Pattern and Access.
			return string.Format(am.bkh(-420777432),new Object[] {this.Path,am.bkh(-420747011),this.Pattern,this.Access});
		}

		//Private
		private string            _path;
	}
}
