// Stand-in for the native engine (see README, "Stand-ins"): MessageReader, which reads the answers
// the engine writes into a ManagedCallback memory pool. An array is written as an int count
// followed by that many doubles.
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Reads engine answers from memory.
	/// </summary>
	internal static class MessageReader
	{
		/// <summary>Reads an int count and then that many doubles.</summary>
		public static double[] ReadDoubleArray(IntPtr ptr)
		{
			int count = Marshal.ReadInt32(ptr);
			double[] values = new double[Math.Max(0, count)];
			for (int i = 0; i < values.Length; i++)
				values[i] = BitConverter.Int64BitsToDouble(Marshal.ReadInt64(ptr, 4 + i * 8));
			return values;
		}
	}
}
