using System;

namespace WebAlvetor.TaskGarden
{
	/// <summary>
	/// A failed attempt of a pool call. The handler may cancel further retries and may raise the
	/// recycle level of the instance that failed: 1 recycles it when idle, 2 recycles it now.
	/// </summary>
	internal sealed class CallRetryEventArgs : EventArgs
	{
		public CallRetryEventArgs(bool cancel, Exception exception, int attempt)
		{
			Cancel = cancel;
			Exception = exception;
			Attempt = attempt;
		}

		/// <summary>True when no further attempt is made.</summary>
		public bool Cancel { get; set; }

		/// <summary>0 keeps the instance, 1 recycles it when idle, 2 recycles it now.</summary>
		public int Recycle { get; set; }

		/// <summary>The failure of this attempt.</summary>
		public Exception Exception { get; private set; }

		/// <summary>The number of the attempt that failed, from 1.</summary>
		public int Attempt { get; private set; }
	}
}
