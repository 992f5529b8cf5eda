using System;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// A Docling value that is one of two wrapper types: TypeNum says which (1 or 2), and the
	/// matching AsType gives it while the other gives null.
	/// </summary>
	internal interface IRefUnion<T1, T2> : IDisposable
		where T1 : class
		where T2 : class
	{
		DocumentCache Cache { get; }
		int TypeNum { get; }
		T1 AsType1 { get; }
		T2 AsType2 { get; }
	}
}
