using System.Reflection;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// What the checks found about a method to be run in a worker; a call's validity also decides
	/// whether the call may be tried again.
	/// </summary>
	internal interface IMethodValidity
	{
		MethodBase Method { get; }

		/// <summary>Index of the progress-stream parameter, or -1.</summary>
		int ProgressIndex { get; }

		/// <summary>Called before each retry; throws OperationAbortException when the call may not be tried again.</summary>
		void OnRetry(MethodBase method, object[] args);
	}
}
