namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>What became of progress data a running call sent to its caller.</summary>
	internal enum RpcProgressResult
	{
		/// <summary>The data was sent.</summary>
		Sent = 0,
		/// <summary>The call is past its time-out; nothing was sent.</summary>
		TimedOut = 1
	}
}
