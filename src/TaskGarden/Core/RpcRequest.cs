using System;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// A request to a worker. Start makes the worker's target object with the factory method;
	/// Call runs a method on that object (OnInstance), on the target sent along, or as a static method.
	/// </summary>
	[Serializable]
	internal sealed class RpcRequest
	{
		public const int Start = 0;
		public const int Call = 1;

		public int Kind;
		public RpcMethod Method;
		public object Target;
		public bool OnInstance;
		public object[] Args;
		/// <summary>The parameter that gets the worker's progress stream, or -1.</summary>
		public int ProgressIndex = -1;
		/// <summary>Milliseconds the call may take; -1 for no limit.</summary>
		public int Timeout = -1;
	}
}
