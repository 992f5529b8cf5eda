// Stand-in for the native engine (see README, "Stand-ins"): the engine's PDF value node.
// Every PDF object type is held here in managed memory: null, booleans, integer and real numbers,
// strings kept as bytes with a literal/hex flag, names, arrays, ordered dictionaries, references
// with id and generation, and content-stream operators. A node knows the container that owns it
// (a detached node has none). Deep clone, value equality, ordering and hashing are done here.

using System;
using System.Collections.Generic;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>A PDF value held by the engine stand-in.</summary>
	internal sealed class NAtomNode
	{
		private static long sNextId;

		/// <summary>A number unique to this node, used as its address.</summary>
		internal readonly long Id;
		internal AtomType Type;
		internal bool Bool;
		internal bool IsReal;
		internal long Int;
		internal double Real;
		/// <summary>String bytes.</summary>
		internal byte[] Data;
		/// <summary>Strings: written as a hexadecimal string.</summary>
		internal bool Hex;
		/// <summary>Name or operator text.</summary>
		internal string Text;
		internal List<NAtomNode> Items;
		/// <summary>Arrays: the array holds a content stream (operands and operators).</summary>
		internal bool ContentStream;
		internal List<string> Keys;
		internal Dictionary<string, NAtomNode> Map;
		internal int RefID, RefGen;
		/// <summary>The array or dictionary holding this node; null when detached.</summary>
		internal NAtomNode Owner;

		internal NAtomNode(AtomType type)
		{
			Id = System.Threading.Interlocked.Increment(ref sNextId);
			Type = type;
			switch (type) {
				case AtomType.String: Data = new byte[0]; break;
				case AtomType.Name: Text = ""; break;
				case AtomType.Op: Text = ""; break;
				case AtomType.Array: Items = new List<NAtomNode>(); break;
				case AtomType.Dict: Keys = new List<string>(); Map = new Dictionary<string, NAtomNode>(StringComparer.Ordinal); break;
			}
		}

		internal static NAtomNode NewBool(bool value) { var n = new NAtomNode(AtomType.Bool); n.Bool = value; return n; }
		internal static NAtomNode NewInt(long value) { var n = new NAtomNode(AtomType.Num); n.Int = value; n.Real = value; return n; }
		internal static NAtomNode NewReal(double value) { var n = new NAtomNode(AtomType.Num); n.IsReal = true; n.Real = value; n.Int = ToInt64(value); return n; }
		internal static NAtomNode NewString(byte[] data, bool hex) { var n = new NAtomNode(AtomType.String); n.Data = data ?? new byte[0]; n.Hex = hex; return n; }
		internal static NAtomNode NewName(string text) { var n = new NAtomNode(AtomType.Name); n.Text = text ?? ""; return n; }
		internal static NAtomNode NewOp(string text) { var n = new NAtomNode(AtomType.Op); n.Text = text ?? ""; return n; }
		internal static NAtomNode NewRef(int id, int gen) { var n = new NAtomNode(AtomType.Ref); n.RefID = id; n.RefGen = gen; return n; }

		internal static long ToInt64(double value)
		{
			if (double.IsNaN(value)) return 0;
			if (value >= long.MaxValue) return long.MaxValue;
			if (value <= long.MinValue) return long.MinValue;
			return (long)Math.Round(value, MidpointRounding.AwayFromZero);
		}

		internal bool Detached { get { return Owner == null; } }

		internal int Count
		{
			get {
				if (Items != null) return Items.Count;
				if (Keys != null) return Keys.Count;
				return 0;
			}
		}

		// ---- numbers ----

		internal void SetInt(long value) { Type = AtomType.Num; IsReal = false; Int = value; Real = value; }
		internal void SetReal(double value) { Type = AtomType.Num; IsReal = true; Real = value; Int = ToInt64(value); }

		// ---- strings ----

		/// <summary>The text of string bytes: UTF-16BE or UTF-8 with a byte order mark, otherwise one character a byte.</summary>
		internal static string BytesToText(byte[] data)
		{
			if (data == null) return "";
			if (data.Length >= 2 && data[0] == 0xFE && data[1] == 0xFF)
				return Encoding.BigEndianUnicode.GetString(data, 2, (data.Length - 2) & ~1);
			if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
				return Encoding.UTF8.GetString(data, 3, data.Length - 3);
			return Latin1(data, 0, data.Length);
		}

		/// <summary>String bytes for a text: one byte a character, or UTF-16BE with a byte order mark when a character does not fit.</summary>
		internal static byte[] TextToBytes(string text)
		{
			if (text == null) return new byte[0];
			bool wide = false;
			for (int i = 0; i < text.Length; i++) {
				if (text[i] > 0xFF) { wide = true; break; }
			}
			if (!wide) {
				byte[] result = new byte[text.Length];
				for (int i = 0; i < text.Length; i++) result[i] = (byte)text[i];
				return result;
			}
			byte[] body = Encoding.BigEndianUnicode.GetBytes(text);
			byte[] withBom = new byte[body.Length + 2];
			withBom[0] = 0xFE; withBom[1] = 0xFF;
			Buffer.BlockCopy(body, 0, withBom, 2, body.Length);
			return withBom;
		}

		internal static string Latin1(byte[] data, int offset, int count)
		{
			char[] chars = new char[count];
			for (int i = 0; i < count; i++) chars[i] = (char)data[offset + i];
			return new string(chars);
		}

		// ---- containers ----

		/// <summary>
		/// The node to store in a container: the node itself when detached, otherwise a copy. A
		/// node that holds the container (or is it) is copied too, so no value contains itself.
		/// </summary>
		internal static NAtomNode Adopt(NAtomNode value, NAtomNode owner)
		{
			if (value == null) value = new NAtomNode(AtomType.Null);
			else if (value.Owner != null || IsWithin(owner, value)) value = value.Clone();
			value.Owner = owner;
			return value;
		}

		private static bool IsWithin(NAtomNode node, NAtomNode container)
		{
			for (NAtomNode n = node; n != null; n = n.Owner) {
				if (n == container) return true;
			}
			return false;
		}

		internal NAtomNode GetItem(int index)
		{
			if (Items == null || index < 0 || index >= Items.Count) return null;
			return Items[index];
		}

		internal void SetItem(int index, NAtomNode value)
		{
			if (Items == null || index < 0 || index >= Items.Count) throw new ArgumentOutOfRangeException("index");
			NAtomNode old = Items[index];
			if (old == value) return;
			Items[index] = Adopt(value, this);
			if (Items[index].Type == AtomType.Op) ContentStream = true;
			if (old != null) old.Owner = null;
		}

		internal void InsertItem(int index, NAtomNode value)
		{
			if (Items == null || index < 0 || index > Items.Count) throw new ArgumentOutOfRangeException("index");
			NAtomNode item = Adopt(value, this);
			Items.Insert(index, item);
			// Operators only stand in content streams: an array given one becomes a content stream.
			if (item.Type == AtomType.Op) ContentStream = true;
		}

		internal void RemoveItems(int index, int count)
		{
			if (Items == null || index < 0 || count < 0 || index + count > Items.Count) throw new ArgumentOutOfRangeException("index");
			for (int i = index; i < index + count; i++) Items[i].Owner = null;
			Items.RemoveRange(index, count);
		}

		internal void ClearItems()
		{
			if (Items != null) {
				foreach (NAtomNode n in Items) n.Owner = null;
				Items.Clear();
			}
			if (Keys != null) {
				foreach (NAtomNode n in Map.Values) n.Owner = null;
				Keys.Clear();
				Map.Clear();
			}
		}

		internal NAtomNode GetValue(string key)
		{
			if (Map == null || key == null) return null;
			NAtomNode value;
			return Map.TryGetValue(key, out value) ? value : null;
		}

		internal void SetValue(string key, NAtomNode value)
		{
			if (Map == null) throw new InvalidOperationException("The atom is not a dictionary.");
			if (key == null) throw new ArgumentNullException("key");
			NAtomNode old;
			if (Map.TryGetValue(key, out old)) {
				if (old == value) return;
				old.Owner = null;
			} else {
				Keys.Add(key);
			}
			Map[key] = Adopt(value, this);
		}

		internal bool RemoveValue(string key)
		{
			NAtomNode old;
			if (Map == null || key == null || !Map.TryGetValue(key, out old)) return false;
			old.Owner = null;
			Map.Remove(key);
			Keys.Remove(key);
			return true;
		}

		// ---- copy, equality, order ----

		/// <summary>A deep copy, detached.</summary>
		internal NAtomNode Clone()
		{
			NAtomNode n = new NAtomNode(Type);
			n.Bool = Bool; n.IsReal = IsReal; n.Int = Int; n.Real = Real;
			n.Data = Data == null ? null : (byte[])Data.Clone();
			n.Hex = Hex; n.Text = Text;
			n.ContentStream = ContentStream;
			n.RefID = RefID; n.RefGen = RefGen;
			if (Items != null) {
				n.Items = new List<NAtomNode>(Items.Count);
				foreach (NAtomNode item in Items) {
					NAtomNode c = item.Clone();
					c.Owner = n;
					n.Items.Add(c);
				}
			}
			if (Keys != null) {
				n.Keys = new List<string>(Keys);
				n.Map = new Dictionary<string, NAtomNode>(StringComparer.Ordinal);
				foreach (string key in Keys) {
					NAtomNode c = Map[key].Clone();
					c.Owner = n;
					n.Map[key] = c;
				}
			}
			return n;
		}

		/// <summary>Value equality: same type and same value, containers compared item by item (dictionaries in any order).</summary>
		internal static bool ValueEquals(NAtomNode a, NAtomNode b)
		{
			if (a == b) return true;
			if (a == null || b == null) return false;
			if (a.Type != b.Type) return false;
			switch (a.Type) {
				case AtomType.Null: return true;
				case AtomType.Bool: return a.Bool == b.Bool;
				case AtomType.Num: return a.IsReal || b.IsReal ? a.Real == b.Real : a.Int == b.Int;
				case AtomType.String: return BytesEqual(a.Data, b.Data);
				case AtomType.Name:
				case AtomType.Op: return string.Equals(a.Text, b.Text, StringComparison.Ordinal);
				case AtomType.Ref: return a.RefID == b.RefID && a.RefGen == b.RefGen;
				case AtomType.Array:
					if (a.Items.Count != b.Items.Count) return false;
					for (int i = 0; i < a.Items.Count; i++) {
						if (!ValueEquals(a.Items[i], b.Items[i])) return false;
					}
					return true;
				case AtomType.Dict:
					if (a.Keys.Count != b.Keys.Count) return false;
					foreach (string key in a.Keys) {
						NAtomNode other;
						if (!b.Map.TryGetValue(key, out other) || !ValueEquals(a.Map[key], other)) return false;
					}
					return true;
			}
			return false;
		}

		private static bool BytesEqual(byte[] a, byte[] b)
		{
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++) {
				if (a[i] != b[i]) return false;
			}
			return true;
		}

		/// <summary>An order over values: by type first, then by value.</summary>
		internal static int Compare(NAtomNode a, NAtomNode b)
		{
			if (a == b) return 0;
			if (a == null) return -1;
			if (b == null) return 1;
			if (a.Type != b.Type) return a.Type.CompareTo(b.Type);
			switch (a.Type) {
				case AtomType.Null: return 0;
				case AtomType.Bool: return a.Bool.CompareTo(b.Bool);
				case AtomType.Num: return a.IsReal || b.IsReal ? a.Real.CompareTo(b.Real) : a.Int.CompareTo(b.Int);
				case AtomType.String: {
					int n = Math.Min(a.Data.Length, b.Data.Length);
					for (int i = 0; i < n; i++) {
						if (a.Data[i] != b.Data[i]) return a.Data[i].CompareTo(b.Data[i]);
					}
					return a.Data.Length.CompareTo(b.Data.Length);
				}
				case AtomType.Name:
				case AtomType.Op: return string.CompareOrdinal(a.Text, b.Text);
				case AtomType.Ref: return a.RefID != b.RefID ? a.RefID.CompareTo(b.RefID) : a.RefGen.CompareTo(b.RefGen);
				case AtomType.Array: {
					int n = Math.Min(a.Items.Count, b.Items.Count);
					for (int i = 0; i < n; i++) {
						int c = Compare(a.Items[i], b.Items[i]);
						if (c != 0) return c;
					}
					return a.Items.Count.CompareTo(b.Items.Count);
				}
			}
			return string.CompareOrdinal(NAtomWriter.ToText(a, 0), NAtomWriter.ToText(b, 0));
		}

		/// <summary>A hash of the value, equal for equal values.</summary>
		internal static int ValueHash(NAtomNode a)
		{
			if (a == null) return 0;
			int h = (int)a.Type * 16777619;
			switch (a.Type) {
				case AtomType.Bool: return h ^ (a.Bool ? 1 : 2);
				case AtomType.Num: return h ^ (a.IsReal && a.Real != Math.Floor(a.Real) ? a.Real.GetHashCode() : a.Int.GetHashCode());
				case AtomType.String:
					foreach (byte b in a.Data) h = h * 31 + b;
					return h;
				case AtomType.Name:
				case AtomType.Op: return h ^ StringComparer.Ordinal.GetHashCode(a.Text);
				case AtomType.Ref: return h ^ (a.RefID * 397) ^ a.RefGen;
				case AtomType.Array:
					foreach (NAtomNode n in a.Items) h = h * 31 + ValueHash(n);
					return h;
				case AtomType.Dict:
					int sum = 0;
					foreach (string key in a.Keys) sum += StringComparer.Ordinal.GetHashCode(key) ^ ValueHash(a.Map[key]);
					return h ^ sum;
			}
			return h;
		}
	}
}
