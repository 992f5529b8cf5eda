namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>The state of a remote call as its response reports it.</summary>
	internal enum RpcStatus
	{
		/// <summary>The call has not finished; the response carries progress data.</summary>
		InProgress = 0,
		Success = 1,
		/// <summary>The call failed; the response carries the exception.</summary>
		Failed = 2
	}
}
