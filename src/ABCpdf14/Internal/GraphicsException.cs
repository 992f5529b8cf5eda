using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Thrown when the 3D/WebGL export is asked for something it cannot produce, for example a
	/// shader type it does not know or a shader index out of range.
	/// </summary>
	internal sealed class GraphicsException : Exception
	{
		public GraphicsException(string message) : base(message)
		{
		}
	}
}
