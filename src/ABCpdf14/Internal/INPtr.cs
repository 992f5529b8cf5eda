namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A managed wrapper of an engine object handle; IsNull tells whether it holds one.
	/// </summary>
	internal interface INPtr
	{
		bool IsNull { get; }
	}
}
