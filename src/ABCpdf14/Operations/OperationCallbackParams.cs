using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// The parameter block the engine passes with an operation callback: what kind of object is
	/// about to be processed, its object ID, and whether the callback handled (cancelled) it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct OperationCallbackParams
	{
		public int EventType;
		public int Id;
		[MarshalAs(UnmanagedType.I4)]
		public bool Handled;

		/// <summary>Copies what the block says about the object into the event info.</summary>
		public void CopyToInfo(ProcessingInfo info)
		{
			info.SourceType = (ProcessingSourceType)EventType;
		}
	}
}
