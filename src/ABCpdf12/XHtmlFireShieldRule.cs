using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12
{
	#region XHtmlFireShield

	/// <summary>
	/// The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.
	/// </summary>
	[Category("Settings"), Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
	public sealed class XHtmlFireShield
	{
		#region Suppressed
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XHtmlOptions _owner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Collections.Generic.List<XHtmlFireShieldRule> _rules = new System.Collections.Generic.List<XHtmlFireShieldRule>();

		/// <summary>
		/// Without an owner, the Enabled, Policy and Log properties would have no options object to
		/// forward to, so only the internal constructor supplies a usable instance.
		/// </summary>
		private XHtmlFireShield() { }

		internal XHtmlFireShield(XHtmlOptions options)
		{
			// Enabled, Policy and Log read and write straight through to this owner; only Rules is
			// held here.
			_owner = options;
			// The default rules are stored in list order, and Serialize emits each rule in that
			// order, so an allow rule placed before a broader deny rule on the same folder keeps
			// its position (AppData allowed here, the rest of the user folder denied further
			// down).
			Rules.Add(new XHtmlFireShieldRule(@"C:\Windows\Fonts", "*", XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(@"$HOME/Library/Fonts", "*", XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(@"C:\Documents and Settings\%%USER.USERNAME%%\", "Local Settings", XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(@"C:\Users\%%USER.USERNAME%%\", "AppData", XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(@"$HOME/Library/Application Support/Adobe/AcroCef/", "*", XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(@"%%USER.HOME%%/.config/AdobeAcroCef/", "*", XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(@"%%APURE_PATH%%", "*", XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(@"C:\Documents and Settings\%%USER.USERNAME%%\", "*", XHtmlFireShieldRule.AccessType.Deny));
			Rules.Add(new XHtmlFireShieldRule(@"C:\Users\%%USER.USERNAME%%\", "*", XHtmlFireShieldRule.AccessType.Deny));
			Rules.Add(new XHtmlFireShieldRule(@"$HOME/Library/Application Support/Adobe/", "*", XHtmlFireShieldRule.AccessType.Deny));
			Rules.Add(new XHtmlFireShieldRule(@"%%USER.HOME%%/.config/", "*", XHtmlFireShieldRule.AccessType.Deny));
			Rules.Add(new XHtmlFireShieldRule(@"*", "*Application Data*", XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(@"*/Library/Preferences/com.alvetor.*", "*", XHtmlFireShieldRule.AccessType.Allow));
		}

		#endregion

		#region Public
		/// <summary>
		/// The enforcement policy for the file access rules.
		/// </summary>
		[Category("Settings"), Description("The enforcement policy for the file access rules.")]
		public enum Enforcement
		{
			/// <summary>
			/// No enforcement of the rules.
			/// </summary>
			[Category("Settings"), Description("No enforcement of the access rules.")]
			None = 0,
			/// <summary>
			/// Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.
			/// </summary>
			[Category("Settings"), Description("Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.")]
			Deny = 1,
			/// <summary>
			/// Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.
			/// </summary>
			[Category("Settings"), Description("Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.")]
			Mask = 2,
			/// <summary>
			/// If the rules do not specify that access should be allowed, allow it but also log the file path
			/// </summary>
			[Category("Settings"), Description("If the rules do not specify that access should be allowed, allow it but also log the file path")]
			Log = 3
		}

		/// <summary>
		/// Whether FireShield is enabled. Default is <see langword="true" />.
		/// </summary>
		[Category("Settings"), Description("Whether FireShield is enabled. Default is true.")]
		public bool Enabled
		{
			// The state is stored inverted as DisableFireShield on the owning options, so Enabled
			// is true whenever that flag is false.
			get { return !_owner.DisableFireShield; }
			set { _owner.DisableFireShield = !value; }
		}

		/// <summary>
		/// File access enforcement for the worker process.
		/// </summary>
		[Category("Settings"), Description("File access enforcement for the worker process.")]
		public Enforcement Policy
		{
			// This is a plain numeric cast between two enums, so the values of Enforcement (None
			// 0, Deny 1, Mask 2, Log 3) must stay in step with HtmlFireShieldOptions.Enforcement.
			get { return (Enforcement)_owner.FShield.Policy; }
			set { _owner.FShield.Policy = (HtmlFireShieldOptions.Enforcement)value; }
		}

		/// <summary>
		/// File access rules for the worker process.
		/// </summary>
		[Category("Settings"), Description("File access rules for the worker process.")]
		public System.Collections.Generic.List<XHtmlFireShieldRule> Rules
		{
			// The caller's list instance is kept as is rather than copied, so later changes to
			// that list affect these settings. Setting it to null removes the default rules.
			get { return _rules; }
			set { _rules = value; }
		}

		/// <summary>
		/// File access log for the worker process.
		/// </summary>
		[Category("Settings"), Description("File access log for the worker process.")]
		public string Log
		{
			get { return _owner.FShield.Log; }
			set { _owner.FShield.Log = value; }
		}
		#endregion
	}

	#endregion

	#region XHtmlFireShieldRule

	/// <summary>
	/// The options for new worker processes.
	/// </summary>
	[Category("Settings"), Description("The options for new worker processes.")]
	[DebuggerDisplay("{ToString()}")]
	public sealed class XHtmlFireShieldRule : IHtmlFireShieldRule
	{
		#region Suppressed
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _path;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _pattern;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AccessType _access;

		/// <summary>
		/// The serialized form of a rule is exactly ToString(), so changing the ToString format
		/// also changes what is sent as the rule.
		/// </summary>
		string IHtmlFireShieldRule.Serialize()
		{
			return ToString();
		}

		#endregion

		#region Public
		/// <summary>
		/// The type of access to allow to the resource.
		/// </summary>
		[Category("Settings"), Description("The type of access to allow to the resource.")]
		public enum AccessType
		{
			/// <summary>
			/// Allow full access to the resource.
			/// </summary>
			[Category("Settings"), Description("Allow full access to the resource.")]
			Allow = 0,
			/// <summary>
			/// Do not allow any access to the resource.
			/// </summary>
			[Category("Settings"), Description("Do not allow any access to the resource.")]
			Deny = 1
		}

		/// <summary>
		/// Access rule constructor.
		/// </summary>
		[Category("Settings"), Description("Access rule constructor.")]
		public XHtmlFireShieldRule() { }

		/// <summary>
		/// Access rule constructor.
		/// </summary>
		[Category("Settings"), Description("Access rule constructor.")]
		public XHtmlFireShieldRule(string path, string pattern, AccessType access)
		{
			// No checks are made, so null or empty path and pattern values are accepted and appear
			// as empty text in ToString.
			Path = path;
			Pattern = pattern;
			Access = access;
		}

		/// <summary>
		/// The path to the resource which should be controlled.
		/// </summary>
		[Category("Settings"), Description("The path to the resource which should be controlled.")]
		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}

		/// <summary>
		/// A selected file type within the path, that that should be the target of control.
		/// </summary>
		[Category("Settings"), Description("A selected file type within the path, that that should be the target of control.")]
		public string Pattern
		{
			get { return _pattern; }
			set { _pattern = value; }
		}

		/// <summary>
		/// The type of control to exercise over the resource.
		/// </summary>
		[Category("Settings"), Description("The type of control to exercise over the resource.")]
		public AccessType Access
		{
			get { return _access; }
			set { _access = value; }
		}

		/// <summary>
		/// The string representation of the rule.
		/// </summary>
		[Category("Settings"), Description("The string representation of the rule.")]
		public override string ToString()
		{
			// The output has the form path\pattern==Access, for example C:\Windows\Fonts\*==Allow.
			// It always uses a backslash separator, even for paths written with forward slashes,
			// so "$HOME/Library/Fonts" with "*" becomes $HOME/Library/Fonts\*==Allow.
			return (string.Format(@"{0}{1}{2}=={3}", Path, @"\", Pattern, Access));
		}
		#endregion
	}

	#endregion
}
