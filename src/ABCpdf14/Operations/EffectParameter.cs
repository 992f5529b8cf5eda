using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// A named parameter of an EffectOperation. Its Value is sent to the effect each time the
	/// effect is applied.
	/// </summary>
	[Category("Settings")]
	[Description("A parameter of an effect.")]
	public sealed class EffectParameter
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string mName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mValue;

		private EffectParameter(string name, object value)
		{
			mName = name;
			mValue = value;
		}

		/// <summary>
		/// Gets the name of the parameter.
		/// </summary>
		[Category("Settings")]
		[Description("The name of the parameter.")]
		public string Name { get { return mName; } }

		/// <summary>
		/// Gets or sets the value of the parameter.
		/// </summary>
		[Category("Settings")]
		[Description("The value of the parameter.")]
		public object Value
		{
			get { return mValue; }
			set { mValue = value; }
		}

		/// <summary>
		/// The value as the effect takes it: invariant culture, booleans as 1 or 0.
		/// </summary>
		internal string GetValueString()
		{
			if (mValue == null) return string.Empty;
			if (mValue is bool) return (bool)mValue ? "1" : "0";
			IFormattable f = mValue as IFormattable;
			return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : mValue.ToString();
		}

		/// <summary>
		/// The parameters an effect describes as tab separated <c>name=value</c> entries, by name.
		/// </summary>
		internal static Dictionary<string, EffectParameter> CreateArray(string parameters)
		{
			Dictionary<string, EffectParameter> result = new Dictionary<string, EffectParameter>();
			if (string.IsNullOrEmpty(parameters)) return result;
			foreach (string entry in parameters.Split('\t'))
			{
				int eq = entry.IndexOf('=');
				string name = eq < 0 ? entry : entry.Substring(0, eq);
				if (name.Length == 0) continue;
				result[name] = new EffectParameter(name, eq < 0 ? string.Empty : entry.Substring(eq + 1));
			}
			return result;
		}
	}
}
