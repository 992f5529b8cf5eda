namespace WebAlvetor.TaskGarden
{
	/// <summary>The kinds of licence that a licence string can carry.</summary>
	internal enum LicenseType
	{
		Trial = 0,
		Standard = 1
	}
}
