using System;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// What two IndirectObjects are compared on. Object compares the identity of the underlying
	/// object and overrides the other flags.
	/// </summary>
	[Flags]
	public enum ComparisonType
	{
		/// <summary>No comparison: any other object is equal.</summary>
		None = 0,
		/// <summary>The object ID.</summary>
		ID = 1,
		/// <summary>The object's atom.</summary>
		Atom = 2,
		/// <summary>The object's stream data.</summary>
		Data = 4,
		/// <summary>The identity of the underlying object.</summary>
		Object = 8,
	}
}
