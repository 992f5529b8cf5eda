using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
	/// <summary>
	/// URL scheme lists as the Chrome worker reads them.
	/// </summary>
	internal static class SchemeUtils
	{
		/// <summary>
		/// One comma separated list of lower case scheme names without a colon, each once, in
		/// the order first given: " HTTP:, https;http" gives "http,https". Null or blank gives an
		/// empty string (the worker's default set).
		/// </summary>
		public static string Normalize(string schemes)
		{
			if (string.IsNullOrWhiteSpace(schemes))
				return string.Empty;
			List<string> list = new List<string>();
			foreach (string part in schemes.Split(new[] { ',', ';', ' ', '\t', '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string name = part.Trim().TrimEnd(':', '/').ToLowerInvariant();
				if (name.Length > 0 && !list.Contains(name))
					list.Add(name);
			}
			return string.Join(",", list);
		}
	}
}
