namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A managed object that holds a native handle.
	/// </summary>
	internal interface INPtrCapsule<T>
	{
		/// <summary>The native handle.</summary>
		T NPtr { get; }
	}
}
