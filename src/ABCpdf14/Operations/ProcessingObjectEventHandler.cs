namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>The handler of Operation.ProcessingObject.</summary>
	public delegate void ProcessingObjectEventHandler(object sender, ProcessingObjectEventArgs e);
}
