namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>The handler of Operation.ProcessedObject.</summary>
	public delegate void ProcessedObjectEventHandler(object sender, ProcessedObjectEventArgs e);
}
