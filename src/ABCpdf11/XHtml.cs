using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11 
{	
	/// <summary>
	/// The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.
	/// </summary>
	[Category("Settings")]
	[Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]	
	public sealed class XHtmlFireShield
	{
		/// <summary>
		/// Prevents creating an instance without the options whose FShield settings back Policy and
		/// Log.
		/// </summary>
		private XHtmlFireShield() { }

		internal XHtmlFireShield(XHtmlOptions options)
		{
			this.options = options;

			// Every new instance starts with these default rules; callers can add to the list or
			// replace it through Rules.
			this.Rules.Add(new XHtmlFireShieldRule(@"backup.php", @"*.*", XHtmlFireShieldRule.AccessType.Allow));
			this.Rules.Add(new XHtmlFireShieldRule(@"chkctrl.dll", @"*.*", XHtmlFireShieldRule.AccessType.Allow));
			this.Rules.Add(new XHtmlFireShieldRule(@"C:\tmp", @"cookies.txt", XHtmlFireShieldRule.AccessType.Allow));
			this.Rules.Add(new XHtmlFireShieldRule(@"C:\tmp", @"sqlcache.txt", XHtmlFireShieldRule.AccessType.Allow));
			this.Rules.Add(new XHtmlFireShieldRule(@"cache.dll", @"*.*", XHtmlFireShieldRule.AccessType.Allow));
			this.Rules.Add(new XHtmlFireShieldRule(@"proxy.php", @"*.*", XHtmlFireShieldRule.AccessType.Allow));
			this.Rules.Add(new XHtmlFireShieldRule(@"*.url", @"*.url", XHtmlFireShieldRule.AccessType.Allow));
			// These rules deny the listed file types under C:\tmp, while the earlier rules allow
			// cookies.txt and sqlcache.txt in the same folder.
			this.Rules.Add(new XHtmlFireShieldRule(@"C:\tmp", @"*.vwp", XHtmlFireShieldRule.AccessType.Deny));
			this.Rules.Add(new XHtmlFireShieldRule(@"C:\tmp", @"*.ocx", XHtmlFireShieldRule.AccessType.Deny));
			this.Rules.Add(new XHtmlFireShieldRule(@"C:\tmp", @"*.exe", XHtmlFireShieldRule.AccessType.Deny));
			this.Rules.Add(new XHtmlFireShieldRule(@"C:\tmp", @"*.url", XHtmlFireShieldRule.AccessType.Deny));
			this.Rules.Add(new XHtmlFireShieldRule(@"hostsetting.cfg", @"*.*", XHtmlFireShieldRule.AccessType.Allow));
			this.Rules.Add(new XHtmlFireShieldRule(@"http_*.*", @"*.*", XHtmlFireShieldRule.AccessType.Allow));
		}

		/// <summary>
		/// The enforcement policy for the file access rules.
		/// </summary>
		[Category("Settings")]
		[Description("The enforcement policy for the file access rules.")]
		public enum Enforcement
		{
			/// <summary>
			/// No enforcement of the access rules.
			/// </summary>
			[Category("Settings")]
			[Description("No enforcement of the access rules.")]
			None			= 0,
			/// <summary>
			/// Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.
			/// </summary>
			[Category("Settings")]
			[Description("Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.")]
			Deny			= 1,
			/// <summary>
			/// Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.
			/// </summary>
			[Category("Settings")]
			[Description("Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.")]
			Mask			= 2,
			/// <summary>
			/// If the rules do not specify that access should be allowed, allow it but also log the file path
			/// </summary>
			[Category("Settings")]
			[Description("If the rules do not specify that access should be allowed, allow it but also log the file path")]
			Log				= 3,
		}

		/// <summary>
		/// File access enforcement for the worker process.
		/// </summary>
		[Category("Settings")]
		[Description("File access enforcement for the worker process.")]
		public Enforcement Policy 
		{
			// The cast relies on both enums using the same numeric values, 0 to 3.
			get { return (Enforcement)this.options.FShield.Policy; }
			set { this.options.FShield.Policy = (HtmlFireShieldOptions.Enforcement)value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private XHtmlOptions options;

		/// <summary>
		/// Held here rather than in the options, so changes to this list are not copied to FShield
		/// by this class.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<XHtmlFireShieldRule> rules = new List<XHtmlFireShieldRule>();

		/// <summary>
		/// File access rules for the worker process.
		/// </summary>
		[Category("Settings")]
		[Description("File access rules for the worker process.")]
		public List<XHtmlFireShieldRule> Rules
		{
			get { return this.rules; }
			// The setter replaces the whole list, including the defaults added by the constructor,
			// and accepts any value given.
			set { this.rules = value; }
		}

		/// <summary>
		/// File access log for the worker process.
		/// </summary>
		[Category("Settings")]
		[Description("File access log for the worker process.")]
		public string Log
		{
			// Reads and writes go straight to the worker options, so this class keeps no copy of
			// the log.
			get { return this.options.FShield.Log; }
			set { this.options.FShield.Log = value; }
		}
	}
	
	/// <summary>
	/// The options for new worker processes.
	/// </summary>
	[Category("Settings")]
	[Description("The options for new worker processes.")]
	public sealed class XHtmlFireShieldRule : IHtmlFireShieldRule
	{
		/// <summary>
		/// The type of access to allow to the resource.
		/// </summary>
		[Category("Settings")]
		[Description("The type of access to allow to the resource.")]
		public enum AccessType
		{
			/// <summary>
			/// Allow full access to the resource.
			/// </summary>
			[Category("Settings")]
			[Description("Allow full access to the resource.")]
			Allow = 0,
			/// <summary>
			/// Do not allow any access to the resource.
			/// </summary>
			[Category("Settings")]
			[Description("Do not allow any access to the resource.")]
			Deny = 1,
		}

		/// <summary>
		/// Access rule constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Access rule constructor.")]
		public XHtmlFireShieldRule() {}

		/// <summary>
		/// Access rule constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Access rule constructor.")]
		public XHtmlFireShieldRule(string path, string pattern, AccessType access) 
		{
			// The values are stored as given, with no checks.
			this.Path = path;
			this.Pattern = pattern;
			this.Access = access;
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string path;
		
		/// <summary>
		/// The path to the resource which should be controlled.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the resource which should be controlled.")]
		public string Path
		{
			get { return this.path; }
			set { this.path = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string pattern;

		/// <summary>
		/// A selected file type within the path, that that should be the target of control.
		/// </summary>
		[Category("Settings")]
		[Description("A selected file type within the path, that that should be the target of control.")]
		public string Pattern
		{
			get { return this.pattern; }
			set { this.pattern = value; }
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private AccessType access;

		/// <summary>
		/// The type of control to exercise over the resource.
		/// </summary>
		[Category("Settings")]
		[Description("The type of control to exercise over the resource.")]
		public AccessType Access
		{ 
			get { return this.access; }
			set { this.access = value; }
		}
		
		/// <summary>
		/// The string representation of the rule.
		/// </summary>
		[Category("Settings")]
		[Description("The string representation of the rule.")]
		public override string ToString()
		{
			// Fields are tab-separated and the line ends in a newline; Serialize returns this same
			// text.
			return String.Format("{0}\t{1}\t{2}\n", this.Path, this.Pattern, this.Access);
		}

		string IHtmlFireShieldRule.Serialize() { return this.ToString(); }
	}
}
