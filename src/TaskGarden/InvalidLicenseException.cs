using System;

namespace WebAlvetor.TaskGarden
{
	/// <summary>Thrown when a licence string or its payload is not a valid licence.</summary>
	[Serializable]
	internal sealed class InvalidLicenseException : Exception
	{
		public InvalidLicenseException() : base("The licence is not valid.") { }
	}
}
