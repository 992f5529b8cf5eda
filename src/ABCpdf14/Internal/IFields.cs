using System.Collections;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The COM interface of a collection of form fields.
	/// </summary>
	[ComVisible(true)]
	public interface IFields
	{
		/// <summary>The factory COM clients create further objects with.</summary>
		IComFactory ComFactory { get; }
		/// <summary>A field by name or index.</summary>
		IField this[object key] { get; }
		/// <summary>Enumerates the fields.</summary>
		IEnumerator GetEnumerator();
	}
}
