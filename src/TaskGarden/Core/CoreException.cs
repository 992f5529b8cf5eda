using System;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>Raised by the pool, the instances and the launcher when their own work fails.</summary>
	[Serializable]
	internal class CoreException : Exception
	{
		public CoreException(string message) : base(message) { }

		public CoreException(string message, Exception inner) : base(message, inner) { }

		protected CoreException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
