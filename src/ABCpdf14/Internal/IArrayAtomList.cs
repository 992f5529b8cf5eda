namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A list view over a native array atom, which gives access to the array it reads from.
	/// </summary>
	internal interface IArrayAtomList<AtomT, ArrayAtomT>
	{
		/// <summary>The array atom the list reads from.</summary>
		ArrayAtomT ArrayAtomForRead { get; }
	}
}
