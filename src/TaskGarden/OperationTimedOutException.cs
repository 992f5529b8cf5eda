using System;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden
{
	/// <summary>Raised when a call runs past its time-out.</summary>
	[Serializable]
	internal class OperationTimedOutException : Exception
	{
		public OperationTimedOutException() : base("The operation timed out.") { }

		protected OperationTimedOutException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
