using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The COM interface of a document's interactive form.
	/// </summary>
	[ComVisible(true)]
	public interface IXForm
	{
		/// <summary>The factory COM clients create further objects with.</summary>
		IComFactory ComFactory { get; }
	}
}
