namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Fixed names and values the form code writes into new fields: the standard fonts it adds
	/// to the form's default resources and the default appearance of new widgets.
	/// </summary>
	internal static class FormDefaults
	{
		/// <summary>The standard Courier font, added to the form resources as /Cour.</summary>
		public const string Font_Courier = "Courier";
		/// <summary>The standard Helvetica font, added to the form resources as /Helv.</summary>
		public const string Font_Helvetica = "Helvetica";
		/// <summary>The standard ZapfDingbats font, added as /ZaDb and used for check marks.</summary>
		public const string Font_ZapfDingbats = "ZapfDingbats";
		/// <summary>The default appearance (DA) of new text and choice fields: Helvetica from
		/// the form resources, 12 points, black.</summary>
		public const string Widget_DAVal = "/Helv 12 Tf 0 g";
	}
}
