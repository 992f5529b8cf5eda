namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The units in which a document's coordinates are given.
	/// </summary>
	public enum UnitType
	{
		Points = 0
	}
}
