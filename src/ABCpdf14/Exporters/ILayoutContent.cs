namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// Content that the exporter can place into a layout.
	/// </summary>
	internal interface ILayoutContent
	{
		/// <summary>Adds the content to the layout with the given ID; false if it cannot be.</summary>
		bool AddToLayout(string layoutID);
	}
}
