namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	/// <summary>
	/// Names of the fields of the exported scene JSON that the page script reads mesh data from.
	/// </summary>
	internal static class JSONUtils
	{
		public enum JSONDataField
		{
			DiffuseTexture,
			NormalMap,
		}

		/// <summary>
		/// The field name as written to the JSON: the enum member name with its first letter in
		/// lower case, for example NormalMap gives "normalMap".
		/// </summary>
		public static string GetJSONFieldName(JSONDataField field)
		{
			string name = field.ToString();
			return char.ToLowerInvariant(name[0]) + name.Substring(1);
		}
	}
}
