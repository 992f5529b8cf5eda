namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Handles the event raised before an Operation works on an IndirectObject.
	/// </summary>
	public delegate void ProcessingObjectEventHandler(object sender, ProcessingObjectEventArgs e);
}
