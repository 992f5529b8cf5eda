/*
 * Fixed exception message strings kept as compile-time constants, so each caller gets a copy built
 * into it.
 */
using System;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Messages, read through <c>Texts.Exceptions</c>.
	/// </summary>
	internal static class Texts
	{
		/// <summary>Exception messages.</summary>
		internal static class Exceptions
		{
			/// <summary>
			/// Changing a message only reaches other assemblies once they are rebuilt.
			/// </summary>
			public const string AtomCantBeAssigned = "The atom cannot be assigned to this element.";
			public const string IndirectObjectCantBeAssigned = "The indirect object cannot be assigned to this element.";
		}
	}
}
