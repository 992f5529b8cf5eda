// Stand-in for the native engine (see README, "Stand-ins"): the NAtom calls that read values
// through an object store (used by Objects.Converter). References are followed in the store; a
// selector says what to read: 1 a boolean, 2 a number, 4 a text string, 8 a name, 256 the object
// number of a reference. With the high bit set, the selector applies to an item of an array.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal partial struct NAtom
	{
		private const int ArrayItem = unchecked((int)0x80000000);

		private static NAtom Direct(NSoup soup, NAtom atom)
		{
			return soup.S == null ? atom : soup.S.Resolve(atom);
		}

		/// <summary>This atom (resolved) as a container; an array item or a dictionary entry of it.</summary>
		private NAtom Item(NSoup soup, int index)
		{
			return AtomOps.ArrayGet(Direct(soup, this), index);
		}

		private NAtom Item(NSoup soup, string key)
		{
			return AtomOps.DictGet(Direct(soup, this), key);
		}

		private static bool ReadInt32(NSoup soup, NAtom item, int selector, ref int value)
		{
			selector &= ~ArrayItem;
			if (selector == 256)
			{
				int id;
				if (!AtomOps.TryGetRef(item, out id)) return false;
				value = id;
				return true;
			}
			item = Direct(soup, item);
			if (selector == 1)
			{
				bool b;
				if (!AtomOps.TryGetBool(item, out b)) return false;
				value = b ? 1 : 0;
				return true;
			}
			double d;
			if (!AtomOps.TryGetNumber(item, out d)) return false;
			value = (int)d;
			return true;
		}

		private static bool ReadDouble(NSoup soup, NAtom item, int selector, ref double value)
		{
			double d;
			if (!AtomOps.TryGetNumber(Direct(soup, item), out d)) return false;
			value = d;
			return true;
		}

		private static string ReadString(NSoup soup, NAtom item, int selector)
		{
			selector &= ~ArrayItem;
			item = Direct(soup, item);
			string text;
			if (selector == 8) return AtomOps.TryGetName(item, out text) ? text : null;
			return AtomOps.TryGetString(item, out text) ? text : null;
		}

		public bool GetItemInt32(NSoup soup, int selector, int index, ref int value) { return ReadInt32(soup, Item(soup, index), selector, ref value); }
		public bool GetItemInt32(NSoup soup, int selector, string key, ref int value) { return ReadInt32(soup, Item(soup, key), selector, ref value); }
		public bool GetItemDouble(NSoup soup, int selector, int index, ref double value) { return ReadDouble(soup, Item(soup, index), selector, ref value); }
		public bool GetItemDouble(NSoup soup, int selector, string key, ref double value) { return ReadDouble(soup, Item(soup, key), selector, ref value); }
		public string GetItemString(NSoup soup, int selector, int index) { return ReadString(soup, Item(soup, index), selector); }
		public string GetItemString(NSoup soup, int selector, string key) { return ReadString(soup, Item(soup, key), selector); }
		public bool GetInt32(NSoup soup, int selector, ref int value) { return ReadInt32(soup, this, selector, ref value); }
		public bool GetDouble(NSoup soup, int selector, ref double value) { return ReadDouble(soup, this, selector, ref value); }
		public string GetString(NSoup soup, int selector) { return ReadString(soup, this, selector); }

		/// <summary>The items of this array (resolved) as ints; def for items that are not numbers. Null when this is no array.</summary>
		public int[] ToInt32Arr(NSoup soup, int selector, int def)
		{
			NAtom array = Direct(soup, this);
			if (!AtomOps.IsArray(array)) return null;
			int[] result = new int[AtomOps.ArrayCount(array)];
			for (int i = 0; i < result.Length; i++)
			{
				int v = def;
				result[i] = ReadInt32(soup, AtomOps.ArrayGet(array, i), selector, ref v) ? v : def;
			}
			return result;
		}

		public double[] ToDoubleArr(NSoup soup, int selector, double def)
		{
			NAtom array = Direct(soup, this);
			if (!AtomOps.IsArray(array)) return null;
			double[] result = new double[AtomOps.ArrayCount(array)];
			for (int i = 0; i < result.Length; i++)
			{
				double v = def;
				result[i] = ReadDouble(soup, AtomOps.ArrayGet(array, i), selector, ref v) ? v : def;
			}
			return result;
		}

		/// <summary>The items of this array as strings; null for items of another kind.</summary>
		public string[] ToStringArr(NSoup soup, int selector)
		{
			NAtom array = Direct(soup, this);
			if (!AtomOps.IsArray(array)) return null;
			string[] result = new string[AtomOps.ArrayCount(array)];
			for (int i = 0; i < result.Length; i++) result[i] = ReadString(soup, AtomOps.ArrayGet(array, i), selector);
			return result;
		}

		public Dictionary<string, int> ToInt32Dict(NSoup soup, int selector, int def)
		{
			NAtom dict = Direct(soup, this);
			if (!AtomOps.IsDict(dict)) return null;
			Dictionary<string, int> result = new Dictionary<string, int>(StringComparer.Ordinal);
			foreach (string key in dict.GetKeys())
			{
				int v = def;
				result[key] = ReadInt32(soup, dict.GetValue(key), selector, ref v) ? v : def;
			}
			return result;
		}

		public Dictionary<string, double> ToDoubleDict(NSoup soup, int selector, double def)
		{
			NAtom dict = Direct(soup, this);
			if (!AtomOps.IsDict(dict)) return null;
			Dictionary<string, double> result = new Dictionary<string, double>(StringComparer.Ordinal);
			foreach (string key in dict.GetKeys())
			{
				double v = def;
				result[key] = ReadDouble(soup, dict.GetValue(key), selector, ref v) ? v : def;
			}
			return result;
		}

		public Dictionary<string, string> ToStringDict(NSoup soup, int selector)
		{
			NAtom dict = Direct(soup, this);
			if (!AtomOps.IsDict(dict)) return null;
			Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.Ordinal);
			foreach (string key in dict.GetKeys()) result[key] = ReadString(soup, dict.GetValue(key), selector);
			return result;
		}
	}
}
