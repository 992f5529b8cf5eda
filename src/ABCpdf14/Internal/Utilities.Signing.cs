using System;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		/// <summary>
		/// The text of a value passed through COM: a string as it is, another simple value
		/// (number, boolean, ...) as invariant text; null for null, Type.Missing, DBNull and
		/// anything else.
		/// </summary>
		internal static string ComToString(object value)
		{
			if (value == null || value == Type.Missing || value is DBNull)
				return null;
			string s = value as string;
			if (s != null)
				return s;
			IConvertible c = value as IConvertible;
			return c != null ? c.ToString(CultureInfo.InvariantCulture) : null;
		}

		/// <summary>The first count items as an object array, for COM clients.</summary>
		internal static object[] ToObjectArray(IEnumerable<byte[]> items, int count)
		{
			object[] array = new object[count];
			int i = 0;
			foreach (byte[] item in items)
			{
				if (i >= count)
					break;
				array[i++] = item;
			}
			return array;
		}
	}
}
