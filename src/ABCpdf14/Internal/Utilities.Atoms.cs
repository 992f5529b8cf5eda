using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		private static readonly Dictionary<string, int> sCodes = new Dictionary<string, int>();

		/// <summary>
		/// The operation code for a method name. The same name always gives the same code and
		/// different names give different codes, so the engine can tell the operations apart.
		/// </summary>
		public static int GetCode(string name)
		{
			lock (sCodes) {
				int code;
				if (!sCodes.TryGetValue(name, out code)) {
					code = sCodes.Count + 1;
					sCodes.Add(name, code);
				}
				return code;
			}
		}
	}
}
