namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Handles the event raised after an Operation has worked on an IndirectObject.
	/// </summary>
	public delegate void ProcessedObjectEventHandler(object sender, ProcessedObjectEventArgs e);
}
