using System;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// A reply over a pipe: the outcome of a remote call or launcher request, its return value or
	/// its exception, and the values of the call's ref and out parameters. A reply with status
	/// InProgress carries progress data (a byte array, or null for a flush) of a call still running.
	/// </summary>
	[Serializable]
	internal class RpcResponse
	{
		public RpcResponse(RpcStatus status)
		{
			Status = status;
		}

		public RpcStatus Status { get; set; }

		public object ReturnValue { get; set; }

		public Exception Exception { get; set; }

		/// <summary>The final values of the call's arguments, for its ref and out parameters; null when it has none.</summary>
		public object[] OutArgs { get; set; }
	}
}
