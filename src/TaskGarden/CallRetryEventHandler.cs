namespace WebAlvetor.TaskGarden
{
	/// <summary>Handles a failed pool call before the pool decides whether to retry it.</summary>
	internal delegate void CallRetryEventHandler(object sender, CallRetryEventArgs e);
}
