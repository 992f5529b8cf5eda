using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The factory COM clients reach from the library's COM interfaces.
	/// </summary>
	[ComVisible(true)]
	public interface IComFactory
	{
	}
}
