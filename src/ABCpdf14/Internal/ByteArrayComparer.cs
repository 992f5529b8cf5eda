using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Compares byte arrays by content.
	/// </summary>
	internal sealed class ByteArrayComparer : IEqualityComparer<byte[]>
	{
		/// <summary>Whether two arrays hold the same bytes; two nulls are equal.</summary>
		public static bool StaticEquals(byte[] a, byte[] b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (a == null || b == null || a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i]) return false;
			}
			return true;
		}

		public bool Equals(byte[] a, byte[] b)
		{
			return StaticEquals(a, b);
		}

		public int GetHashCode(byte[] a)
		{
			if (a == null) return 0;
			unchecked
			{
				int h = 17;
				foreach (byte b in a) h = h * 31 + b;
				return h;
			}
		}
	}
}
