using System;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Messages looked up by name. The name is the message.
	/// </summary>
	internal static class Localize
	{
		public static string GetString(string name) { return name; }
	}
}
