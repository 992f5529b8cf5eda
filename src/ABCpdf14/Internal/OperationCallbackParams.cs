using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The block the engine hands an operation callback: the kind of event (a
	/// ProcessingSourceType), the ID of the object concerned, and whether the callback handled
	/// (cancelled) it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct OperationCallbackParams
	{
		public int EventType;
		public int Id;
		[MarshalAs(UnmanagedType.Bool)]
		public bool Handled;

		/// <summary>Copies what the block says about the object into info.</summary>
		public void CopyToInfo(ProcessingInfo info)
		{
			info.ObjectID = Id;
		}
	}
}
