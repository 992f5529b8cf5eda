using System;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	/// <summary>
	/// Writes enum values the way the generated page script refers to them.
	/// </summary>
	internal static class EnumAnalyzer<T> where T : struct
	{
		/// <summary>
		/// The enum type name and the member name joined by a dot, for example
		/// "MeshAttributes.Position" (the script defines an object of that name holding the
		/// values). A value that is no single member is written as its number.
		/// </summary>
		public static string WriteTypeAndValueString(T value)
		{
			string name = Enum.GetName(typeof(T), value);
			if (name == null)
				name = Convert.ToInt64(value).ToString(System.Globalization.CultureInfo.InvariantCulture);
			return typeof(T).Name + "." + name;
		}
	}
}
