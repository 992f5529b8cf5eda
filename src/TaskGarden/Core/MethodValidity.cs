using System.Reflection;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// The checked facts of one method, and for one call of it whether progress data has already
	/// reached the caller: such a call is not tried again, since the caller has seen part of its work.
	/// </summary>
	internal sealed class MethodValidity : IMethodValidity
	{
		public MethodValidity(MethodBase method, int progressIndex)
		{
			Method = method;
			ProgressIndex = progressIndex;
		}

		public MethodBase Method { get; private set; }

		public int ProgressIndex { get; private set; }

		/// <summary>Set once the caller's progress stream has received data of this call.</summary>
		public bool ProgressDelivered;

		public void OnRetry(MethodBase method, object[] args)
		{
			if (ProgressDelivered)
			{
				throw new OperationAbortException("The call is not retried: its progress data was already delivered.");
			}
		}
	}
}
