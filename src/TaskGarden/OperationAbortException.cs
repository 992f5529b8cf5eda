using System;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden
{
	/// <summary>Raised when a call cannot go on, for example a retry of a call whose progress was already delivered.</summary>
	[Serializable]
	internal class OperationAbortException : Exception
	{
		public OperationAbortException() : base("The operation was aborted.") { }

		public OperationAbortException(string message) : base(message) { }

		protected OperationAbortException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
