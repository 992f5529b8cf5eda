// Stand-in for the native engine (see README, "Stand-ins"): the object store's shorthand for the
// NAtom calls it makes (making, reading and changing values). It holds no value model of its own;
// every value is an NAtom.
using System;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>NAtom calls used by the object store (managed stand-in).</summary>
	internal static class AtomOps
	{
		internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		/// <summary>Whether there is no value: a null handle or the PDF null object.</summary>
		public static bool IsNull(NAtom atom) { return atom.IsNull || atom.Type == AtomType.Null; }

		public static bool IsDict(NAtom atom) { return !atom.IsNull && atom.Type == AtomType.Dict; }
		public static bool IsArray(NAtom atom) { return !atom.IsNull && atom.Type == AtomType.Array; }
		public static bool IsNumber(NAtom atom) { return !atom.IsNull && atom.Type == AtomType.Num; }
		public static bool IsOperator(NAtom atom) { return !atom.IsNull && atom.Type == AtomType.Op; }

		/// <summary>The value written in text, or a null handle when it does not parse.</summary>
		public static NAtom TryParse(string text) { return NAtom.NewFromString(text); }

		/// <summary>The value written in text; throws when it does not parse.</summary>
		public static NAtom Parse(string text)
		{
			NAtom atom = NAtom.NewFromString(text);
			if (atom.IsNull) throw new FormatException("Unable to read the PDF object.");
			return atom;
		}

		/// <summary>The PDF syntax of a value, one character a byte.</summary>
		public static string ToText(NAtom atom)
		{
			return atom.IsNull ? "null" : Latin1.GetString(atom.ToPdfBytes());
		}

		public static NAtom Clone(NAtom atom) { return atom.IsNull ? atom : atom.Clone(); }

		public static NAtom NewDict() { return NAtom.NewFromType(AtomType.Dict); }
		public static NAtom NewArray() { return NAtom.NewFromType(AtomType.Array); }
		public static NAtom NewNull() { return NAtom.NewFromType(AtomType.Null); }
		public static NAtom NewName(string name) { return NAtom.NewName(name); }
		public static NAtom NewRef(int id, int gen) { return NAtom.NewRef(id, gen); }
		public static NAtom NewBool(bool value) { return NAtom.NewBool(value); }

		public static NAtom NewNumber(double value)
		{
			if (value == Math.Floor(value) && Math.Abs(value) < 1e15) return NAtom.NewInt((long)value);
			return NAtom.NewReal(value);
		}

		/// <summary>A text string: PDFDocEncoding (one byte a character) when it fits, else UTF-16BE with a byte order mark.</summary>
		public static NAtom NewString(string text)
		{
			return NAtom.NewString(NAtomNode.TextToBytes(text), false);
		}

		public static NAtom DictGet(NAtom dict, string key)
		{
			return IsDict(dict) ? dict.GetValue(key) : default(NAtom);
		}

		public static void DictSet(NAtom dict, string key, NAtom value)
		{
			if (IsDict(dict)) dict.SetValue(key, value);
		}

		public static void DictRemove(NAtom dict, string key)
		{
			if (IsDict(dict)) dict.RemoveValue(key);
		}

		public static int ArrayCount(NAtom array) { return IsArray(array) ? array.Count : 0; }

		public static NAtom ArrayGet(NAtom array, int index) { return IsArray(array) ? array.GetItem(index) : default(NAtom); }

		public static void ArraySet(NAtom array, int index, NAtom value) { if (IsArray(array)) array.SetItem(index, value); }

		public static void ArrayAdd(NAtom array, NAtom value) { if (IsArray(array)) array.AddItem(value); }

		public static void ArrayInsert(NAtom array, int index, NAtom value) { if (IsArray(array)) array.InsertItem(index, value); }

		public static void ArrayRemoveAt(NAtom array, int index)
		{
			if (!IsArray(array) || index < 0 || index >= array.Count) return;
			array.Node.RemoveItems(index, 1);
		}

		public static bool TryGetRef(NAtom atom, out int id)
		{
			id = 0;
			if (atom.IsNull || atom.Type != AtomType.Ref) return false;
			id = atom.RefID;
			return true;
		}

		public static bool TryGetName(NAtom atom, out string name)
		{
			name = null;
			if (atom.IsNull || atom.Type != AtomType.Name) return false;
			name = atom.GetText();
			return true;
		}

		public static bool TryGetNumber(NAtom atom, out double value)
		{
			value = 0;
			if (atom.IsNull || atom.Type != AtomType.Num) return false;
			value = atom.IsReal ? atom.GetReal() : atom.GetInt64();
			return true;
		}

		public static bool TryGetBool(NAtom atom, out bool value)
		{
			value = false;
			if (atom.IsNull || atom.Type != AtomType.Bool) return false;
			value = atom.GetBool();
			return true;
		}

		/// <summary>A string value as text: UTF-16BE or UTF-8 when it starts with a byte order mark, else one byte a character.</summary>
		public static bool TryGetString(NAtom atom, out string text)
		{
			text = null;
			if (atom.IsNull || atom.Type != AtomType.String) return false;
			text = NAtomNode.BytesToText(atom.GetData());
			return true;
		}
	}
}
