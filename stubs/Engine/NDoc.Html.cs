// Stand-in for the native engine (see README, "Stand-ins"): the typed settings access of NDoc
// that the HTML options (NHtmlOptions) use. Values are kept as text through GetInfo/SetInfo, so
// on object ID 0 they are document-level settings: booleans as "1"/"0", an unset optional
// boolean as the empty string.
using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class NDoc
	{
		/// <summary>A document object always holds its engine document.</summary>
		public bool IsNull { get { return false; } }

		public bool GetInfoBool(int id, string path)
		{
			string value = GetInfo(id, path);
			return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
		}

		public void SetInfoBool(int id, string path, bool value)
		{
			SetInfo(id, path, value ? "1" : "0");
		}

		public void SetInfoInt(int id, string path, int value)
		{
			SetInfo(id, path, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>Null when the setting was never given (or was given as null).</summary>
		public bool? GetInfoOptBool(int id, string path)
		{
			string value = GetInfo(id, path);
			if (string.IsNullOrEmpty(value))
				return null;
			return GetInfoBool(id, path);
		}

		public void SetInfoOptBool(int id, string path, bool? value)
		{
			SetInfo(id, path, value == null ? string.Empty : (value.Value ? "1" : "0"));
		}
	}
}
