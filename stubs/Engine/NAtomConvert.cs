// Stand-in for the native engine (see README, "Stand-ins"): the typed reads behind Converter.
// An item (the atom itself, an array item or a dictionary entry) is read as a boolean (selector
// 1), a number (2), a string (4), a name (8) or an object number (256); a reference is first
// resolved through a lookup that the object store supplies, except when the object number is
// asked for. The high bit of the selector marks an array index rather than a key.

using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Typed reads of engine value nodes, with references resolved.</summary>
	internal static class NAtomConvert
	{
		internal const int Bool = 1;
		internal const int Number = 2;
		internal const int String = 4;
		internal const int Name = 8;
		internal const int Reference = 256;

		/// <summary>The selector without the array-index bit.</summary>
		internal static int Kind(int selector)
		{
			return selector & 0x7FFFFFFF;
		}

		/// <summary>The array item or dictionary entry; null when missing.</summary>
		internal static NAtomNode Item(NAtomNode atom, int index, Func<NAtomNode, NAtomNode> resolve)
		{
			atom = Resolve(atom, resolve);
			return atom == null ? null : atom.GetItem(index);
		}

		internal static NAtomNode Item(NAtomNode atom, string key, Func<NAtomNode, NAtomNode> resolve)
		{
			atom = Resolve(atom, resolve);
			return atom == null ? null : atom.GetValue(key);
		}

		/// <summary>Follows references (a chain of them, up to a limit) to the value they point at.</summary>
		internal static NAtomNode Resolve(NAtomNode atom, Func<NAtomNode, NAtomNode> resolve)
		{
			for (int i = 0; atom != null && atom.Type == AtomType.Ref && i < 32; i++)
				atom = resolve == null ? null : resolve(atom);
			return atom != null && atom.Type == AtomType.Ref ? null : atom;
		}

		/// <summary>Reads a boolean, a number or an object number as an integer.</summary>
		internal static bool ToInt32(NAtomNode item, int kind, Func<NAtomNode, NAtomNode> resolve, ref int value)
		{
			if (item == null) return false;
			if (kind == Reference) {
				if (item.Type != AtomType.Ref) return false;
				value = item.RefID;
				return true;
			}
			item = Resolve(item, resolve);
			if (item == null) return false;
			if (kind == Bool && item.Type == AtomType.Bool) {
				value = item.Bool ? 1 : 0;
				return true;
			}
			if (kind == Number && item.Type == AtomType.Num) {
				value = (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, item.Int));
				return true;
			}
			return false;
		}

		internal static bool ToDouble(NAtomNode item, int kind, Func<NAtomNode, NAtomNode> resolve, ref double value)
		{
			item = Resolve(item, resolve);
			if (item == null || kind != Number || item.Type != AtomType.Num) return false;
			value = item.Real;
			return true;
		}

		/// <summary>Reads the text of a string (kind 4) or a name (kind 8); null otherwise.</summary>
		internal static string ToText(NAtomNode item, int kind, Func<NAtomNode, NAtomNode> resolve)
		{
			item = Resolve(item, resolve);
			if (item == null) return null;
			if (kind == String && item.Type == AtomType.String) return NAtomNode.BytesToText(item.Data);
			if (kind == Name && item.Type == AtomType.Name) return item.Text;
			return null;
		}

		internal static int[] ToInt32Array(NAtomNode atom, int kind, int def, Func<NAtomNode, NAtomNode> resolve)
		{
			atom = Resolve(atom, resolve);
			if (atom == null || atom.Type != AtomType.Array) return null;
			int[] result = new int[atom.Items.Count];
			for (int i = 0; i < result.Length; i++) {
				int v = def;
				if (!ToInt32(atom.Items[i], kind, resolve, ref v)) v = def;
				result[i] = v;
			}
			return result;
		}

		internal static double[] ToDoubleArray(NAtomNode atom, int kind, double def, Func<NAtomNode, NAtomNode> resolve)
		{
			atom = Resolve(atom, resolve);
			if (atom == null || atom.Type != AtomType.Array) return null;
			double[] result = new double[atom.Items.Count];
			for (int i = 0; i < result.Length; i++) {
				double v = def;
				if (!ToDouble(atom.Items[i], kind, resolve, ref v)) v = def;
				result[i] = v;
			}
			return result;
		}

		internal static string[] ToTextArray(NAtomNode atom, int kind, Func<NAtomNode, NAtomNode> resolve)
		{
			atom = Resolve(atom, resolve);
			if (atom == null || atom.Type != AtomType.Array) return null;
			string[] result = new string[atom.Items.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = ToText(atom.Items[i], kind, resolve);
			return result;
		}

		internal static Dictionary<string, int> ToInt32Dict(NAtomNode atom, int kind, int def, Func<NAtomNode, NAtomNode> resolve)
		{
			atom = Resolve(atom, resolve);
			if (atom == null || atom.Type != AtomType.Dict) return null;
			var result = new Dictionary<string, int>();
			foreach (string key in atom.Keys) {
				int v = def;
				if (!ToInt32(atom.Map[key], kind, resolve, ref v)) v = def;
				result[key] = v;
			}
			return result;
		}

		internal static Dictionary<string, double> ToDoubleDict(NAtomNode atom, int kind, double def, Func<NAtomNode, NAtomNode> resolve)
		{
			atom = Resolve(atom, resolve);
			if (atom == null || atom.Type != AtomType.Dict) return null;
			var result = new Dictionary<string, double>();
			foreach (string key in atom.Keys) {
				double v = def;
				if (!ToDouble(atom.Map[key], kind, resolve, ref v)) v = def;
				result[key] = v;
			}
			return result;
		}

		internal static Dictionary<string, string> ToTextDict(NAtomNode atom, int kind, Func<NAtomNode, NAtomNode> resolve)
		{
			atom = Resolve(atom, resolve);
			if (atom == null || atom.Type != AtomType.Dict) return null;
			var result = new Dictionary<string, string>();
			foreach (string key in atom.Keys)
				result[key] = ToText(atom.Map[key], kind, resolve);
			return result;
		}
	}
}
