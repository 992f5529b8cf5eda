using System;

namespace WebAlvetor.TaskGarden
{
	/// <summary>A progress stream that also takes buffers it may own and unmanaged memory.</summary>
	internal interface IProgressStreamEx : IProgressStream
	{
		void Write(byte[] buffer, int offset, int count, ref bool owned);
		void Write(IntPtr data, int len);
	}
}
