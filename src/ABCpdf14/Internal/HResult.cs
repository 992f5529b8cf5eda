namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// HRESULT helpers: the severity bit, the code part and Win32 error codes as HRESULTs.
	/// </summary>
	internal static class HResult
	{
		/// <summary>Whether the HRESULT reports a failure (the severity bit is set).</summary>
		public static bool Failed(int hr)
		{
			return hr < 0;
		}

		/// <summary>The code part of an HRESULT (the low 16 bits).</summary>
		public static int GetCode(int hr)
		{
			return hr & 0xFFFF;
		}

		/// <summary>A Win32 error code as an HRESULT of the Win32 facility; zero and negative values pass through.</summary>
		public static int FromWin32(int error)
		{
			return error <= 0 ? error : (int)(((uint)error & 0x0000FFFF) | (7u << 16) | 0x80000000u);
		}
	}
}
