namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// A string slot that the exporter fills in and reads back when it writes its output.
	/// </summary>
	internal sealed class SerializableString
	{
		private string mValue;

		/// <summary>Sets the value.</summary>
		public void Set(string value)
		{
			mValue = value;
		}
	}
}
