// Stand-in for the native engine (see README, "Stand-ins"): the NAtom reads that resolve
// references through an object store (NSoup), behind Converter. The selector says what is read:
// 1 boolean, 2 number, 4 string, 8 name, 256 object number; its high bit marks an array index.

using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal partial struct NAtom
	{
		private static Func<NAtomNode, NAtomNode> Resolver(NSoup soup)
		{
			if (soup.IsNull) return null;
			PdfStore store = soup.S;
			return n => store.Resolve(new NAtom(n)).Node;
		}

		/// <summary>Reads the array item at the index as an integer; false when it cannot be read so.</summary>
		public bool GetItemInt32(NSoup soup, int selector, int index, ref int value)
		{
			var resolve = Resolver(soup);
			return NAtomConvert.ToInt32(NAtomConvert.Item(N, index, resolve), NAtomConvert.Kind(selector), resolve, ref value);
		}

		/// <summary>Reads the dictionary entry as an integer; false when it cannot be read so.</summary>
		public bool GetItemInt32(NSoup soup, int selector, string key, ref int value)
		{
			var resolve = Resolver(soup);
			return NAtomConvert.ToInt32(NAtomConvert.Item(N, key, resolve), NAtomConvert.Kind(selector), resolve, ref value);
		}

		public bool GetItemDouble(NSoup soup, int selector, int index, ref double value)
		{
			var resolve = Resolver(soup);
			return NAtomConvert.ToDouble(NAtomConvert.Item(N, index, resolve), NAtomConvert.Kind(selector), resolve, ref value);
		}

		public bool GetItemDouble(NSoup soup, int selector, string key, ref double value)
		{
			var resolve = Resolver(soup);
			return NAtomConvert.ToDouble(NAtomConvert.Item(N, key, resolve), NAtomConvert.Kind(selector), resolve, ref value);
		}

		/// <summary>Reads the array item as text (a string or a name); null when it cannot be read so.</summary>
		public string GetItemString(NSoup soup, int selector, int index)
		{
			var resolve = Resolver(soup);
			return NAtomConvert.ToText(NAtomConvert.Item(N, index, resolve), NAtomConvert.Kind(selector), resolve);
		}

		public string GetItemString(NSoup soup, int selector, string key)
		{
			var resolve = Resolver(soup);
			return NAtomConvert.ToText(NAtomConvert.Item(N, key, resolve), NAtomConvert.Kind(selector), resolve);
		}

		/// <summary>Reads this atom (resolved) as an integer.</summary>
		public bool GetInt32(NSoup soup, int selector, ref int value)
		{
			return NAtomConvert.ToInt32(N, NAtomConvert.Kind(selector), Resolver(soup), ref value);
		}

		public bool GetDouble(NSoup soup, int selector, ref double value)
		{
			return NAtomConvert.ToDouble(N, NAtomConvert.Kind(selector), Resolver(soup), ref value);
		}

		public string GetString(NSoup soup, int selector)
		{
			return NAtomConvert.ToText(N, NAtomConvert.Kind(selector), Resolver(soup));
		}

		public int[] ToInt32Arr(NSoup soup, int selector, int def)
		{
			return NAtomConvert.ToInt32Array(N, NAtomConvert.Kind(selector), def, Resolver(soup));
		}

		public double[] ToDoubleArr(NSoup soup, int selector, double def)
		{
			return NAtomConvert.ToDoubleArray(N, NAtomConvert.Kind(selector), def, Resolver(soup));
		}

		public string[] ToStringArr(NSoup soup, int selector)
		{
			return NAtomConvert.ToTextArray(N, NAtomConvert.Kind(selector), Resolver(soup));
		}

		public Dictionary<string, int> ToInt32Dict(NSoup soup, int selector, int def)
		{
			return NAtomConvert.ToInt32Dict(N, NAtomConvert.Kind(selector), def, Resolver(soup));
		}

		public Dictionary<string, double> ToDoubleDict(NSoup soup, int selector, double def)
		{
			return NAtomConvert.ToDoubleDict(N, NAtomConvert.Kind(selector), def, Resolver(soup));
		}

		public Dictionary<string, string> ToStringDict(NSoup soup, int selector)
		{
			return NAtomConvert.ToTextDict(N, NAtomConvert.Kind(selector), Resolver(soup));
		}
	}
}
