// Stand-in for the native engine (see README, "Stand-ins"): NAtom, the handle to one of the
// engine's PDF value nodes (NAtomNode). It does the work the Atom classes ask of the engine:
// creating values of each type, reading and changing them through the AtomMethod operation codes,
// arrays and dictionaries, deep copies, equality, parsing PDF syntax (text, or bytes at an offset)
// and content streams, and writing PDF syntax. Memory handed out as a pointer (get_PropData) is
// unmanaged memory that FreeData releases.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Handle to an engine value node; the default handle is null.</summary>
	internal partial struct NAtom
	{
		internal readonly NAtomNode Node;

		internal NAtom(NAtomNode node)
		{
			Node = node;
		}

		/// <summary>Whether the handle refers to no node.</summary>
		public bool IsNull { get { return Node == null; } }

		/// <summary>The address of the node: a number unique to it while it lives.</summary>
		public IntPtr P { get { return Node == null ? IntPtr.Zero : NAtomRegistry.Address(Node); } }

		/// <summary>The address as text.</summary>
		public string AddressString { get { return "0x" + P.ToInt64().ToString("X", CultureInfo.InvariantCulture); } }

		/// <summary>The type of the value.</summary>
		public AtomType Type { get { return N.Type; } }

		private NAtomNode N
		{
			get {
				if (Node == null) throw new NullReferenceException("The atom is null.");
				return Node;
			}
		}

		/// <summary>Whether two handles refer to the same node.</summary>
		public static bool NativeSame(NAtom a, NAtom b)
		{
			return a.Node == b.Node;
		}

		// ---- creation ----

		/// <summary>A new detached value of the type: null, false, 0, empty string/name/array/dictionary, 0 0 R.</summary>
		public static NAtom NewFromType(AtomType type)
		{
			return new NAtom(new NAtomNode(type));
		}

		public static NAtom NewBool(bool value) { return new NAtom(NAtomNode.NewBool(value)); }
		public static NAtom NewInt(long value) { return new NAtom(NAtomNode.NewInt(value)); }
		public static NAtom NewReal(double value) { return new NAtom(NAtomNode.NewReal(value)); }
		public static NAtom NewName(string text) { return new NAtom(NAtomNode.NewName(text)); }
		public static NAtom NewRef(int id, int gen) { return new NAtom(NAtomNode.NewRef(id, gen)); }
		public static NAtom NewString(byte[] data, bool hex) { return new NAtom(NAtomNode.NewString(data, hex)); }

		/// <summary>The object written in the text; a null handle when the text is empty, malformed or holds more than one object.</summary>
		public static NAtom NewFromString(string text)
		{
			return new NAtom(NAtomParser.ParseWhole(text));
		}

		/// <summary>Parses one object from bytes at start (up to end); next is the position after it. A null handle when there is none or it is malformed.</summary>
		public static NAtom Parse(byte[] data, int start, int end, out int next)
		{
			return new NAtom(NAtomParser.ParseObject(data, start, end, out next));
		}

		/// <summary>A content stream as an array of operands and operators.</summary>
		public static NAtom NewFromContentStream(string text)
		{
			return new NAtom(NAtomParser.ParseContent(text));
		}

		/// <summary>A content stream as an array of operands and operators.</summary>
		public static NAtom NewFromContentStream(byte[] data, int start, int end)
		{
			return new NAtom(NAtomParser.ParseContent(data, start, end));
		}

		/// <summary>
		/// Content streams (the decoded data of each layer, in order) as one array of operands and
		/// operators. Each layer is read on its own; when offsets is given, the position of each
		/// atom in the layers laid end to end, one separator byte between layers, is added to it.
		/// </summary>
		public static NAtom NewFromContentStreams(IList<byte[]> layers, List<int> offsets)
		{
			NAtomNode arr = new NAtomNode(AtomType.Array);
			arr.ContentStream = true;
			int offsetBase = 0;
			foreach (byte[] layer in layers) {
				byte[] data = layer ?? new byte[0];
				NAtomNode part = NAtomParser.ParseContent(data, 0, data.Length, offsets, offsetBase);
				foreach (NAtomNode item in part.Items) {
					item.Owner = arr;
					arr.Items.Add(item);
				}
				offsetBase += data.Length + 1;
			}
			return new NAtom(arr);
		}

		/// <summary>A deep, detached copy.</summary>
		public NAtom Clone()
		{
			return new NAtom(N.Clone());
		}

		/// <summary>Releases a detached node; a node held by a container stays.</summary>
		public void Delete()
		{
			// The memory is managed: nothing needs releasing.
		}

		// ---- writing ----

		/// <summary>The PDF syntax of the value as bytes.</summary>
		public byte[] ToPdfBytes(int format = 0)
		{
			return NAtomWriter.ToBytes(N, format);
		}

		// ---- values, direct ----

		public bool GetBool() { return N.Bool; }
		public bool IsReal { get { return N.IsReal; } }
		public long GetInt64() { return N.Int; }
		public double GetReal() { return N.Real; }
		public string GetText() { return N.Text; }
		public byte[] GetData() { return N.Data; }
		public int RefID { get { return N.RefID; } }
		public int Count { get { return N.Count; } }
		public NAtom GetItem(int index) { return new NAtom(N.GetItem(index)); }
		public void SetItem(int index, NAtom value) { N.SetItem(index, value.Node); }
		public void InsertItem(int index, NAtom value) { N.InsertItem(index, value.Node); }
		public void AddItem(NAtom value) { N.InsertItem(N.Items.Count, value.Node); }
		public NAtom GetValue(string key) { return new NAtom(N.GetValue(key)); }
		public void SetValue(string key, NAtom value) { N.SetValue(key, value.Node); }
		public bool RemoveValue(string key) { return N.RemoveValue(key); }
		public IList<string> GetKeys() { return N.Keys; }

		/// <summary>Value equality of two nodes.</summary>
		public static bool ValueEquals(NAtom a, NAtom b)
		{
			return NAtomNode.ValueEquals(a.Node, b.Node);
		}

		/// <summary>Order of two values: by type, then value.</summary>
		public static int Compare(NAtom a, NAtom b)
		{
			return NAtomNode.Compare(a.Node, b.Node);
		}

		// ---- operations by code ----

		/// <summary>An integer property selected by an AtomMethod code.</summary>
		public int PropInt32(int method)
		{
			return get_PropInt32(method, 0);
		}

		/// <summary>
		/// An integer operation with two arguments: RemoveRange (index, count) removes items and
		/// gives the new count; RemoveAt (index, unused) removes one item; otherwise reads the
		/// property at the index.
		/// </summary>
		public int PropInt32(int method, int index, int count)
		{
			NAtomNode n = N;
			if (method == AtomMethod.RemoveRange) {
				n.RemoveItems(index, count);
				return n.Count;
			}
			if (method == AtomMethod.RemoveAt) {
				n.RemoveItems(index, 1);
				return n.Count;
			}
			return get_PropInt32(method, index);
		}

		public int get_PropInt32(int method, int index)
		{
			NAtomNode n = N;
			if (method == AtomMethod.Type) return (int)n.Type;
			if (method == AtomMethod.Detached) return n.Detached ? 1 : 0;
			if (method == AtomMethod.Hash || method == AtomMethod.ValueHash) return NAtomNode.ValueHash(n);
			if (method == AtomMethod.BoolValue) return n.Bool ? 1 : 0;
			if (method == AtomMethod.IntValue) return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, n.Int));
			if (method == AtomMethod.IsInt) return n.Type == AtomType.Num && !n.IsReal ? 1 : 0;
			if (method == AtomMethod.IsInt32) return n.Type == AtomType.Num && !n.IsReal && n.Int >= int.MinValue && n.Int <= int.MaxValue ? 1 : 0;
			if (method == AtomMethod.IsInt64) return n.Type == AtomType.Num && !n.IsReal ? 1 : 0;
			if (method == AtomMethod.ArrayCount) return n.Items == null ? 0 : n.Items.Count;
			if (method == AtomMethod.DictCount) return n.Keys == null ? 0 : n.Keys.Count;
			// An empty array can still become a content stream.
			if (method == AtomMethod.IsContentStream) return n.ContentStream || (n.Items != null && n.Items.Count == 0) ? 1 : 0;
			if (method == AtomMethod.RefID) return n.RefID;
			if (method == AtomMethod.RefGen) return n.RefGen;
			if (method == AtomMethod.ArrayClear || method == AtomMethod.DictClear) {
				n.ClearItems();
				return 0;
			}
			if (method == AtomMethod.RemoveAt) {
				n.RemoveItems(index, 1);
				return n.Count;
			}
			if (method == AtomMethod.Item) {
				NAtomNode item = n.GetItem(index);
				return item == null ? 0 : (int)item.Type;
			}
			throw new NotSupportedException("Unknown atom property.");
		}

		public void set_PropInt32(int method, int index, int value)
		{
			NAtomNode n = N;
			if (method == AtomMethod.RefID) { n.RefID = value; return; }
			if (method == AtomMethod.RefGen) { n.RefGen = value; return; }
			if (method == AtomMethod.IntValue) { n.SetInt(value); return; }
			if (method == AtomMethod.BoolValue) { n.Bool = value != 0; return; }
			if (method == AtomMethod.IsContentStream) { n.ContentStream = value != 0; return; }
			throw new NotSupportedException("Unknown atom property.");
		}

		public double get_PropDouble(int method, int index)
		{
			NAtomNode n = N;
			if (method == AtomMethod.DblValue) return n.Real;
			throw new NotSupportedException("Unknown atom property.");
		}

		public void set_PropDouble(int method, int index, double value)
		{
			NAtomNode n = N;
			if (method == AtomMethod.DblValue) { n.SetReal(value); return; }
			throw new NotSupportedException("Unknown atom property.");
		}

		/// <summary>
		/// A text property: Text (string text, or operator text), Name (name text), _ToString (PDF
		/// syntax; index holds format flags), Key (the dictionary key at the index), PdfData (PDF
		/// syntax).
		/// </summary>
		public string get_PropString(int method, int index)
		{
			NAtomNode n = N;
			if (method == AtomMethod.Text) {
				if (n.Type == AtomType.String) return NAtomNode.BytesToText(n.Data);
				return n.Text ?? "";
			}
			if (method == AtomMethod.Name) return n.Text ?? "";
			if (method == AtomMethod._ToString || method == AtomMethod.PdfData) return NAtomWriter.ToText(n, index);
			if (method == AtomMethod.Key) {
				if (n.Keys == null || index < 0 || index >= n.Keys.Count) return null;
				return n.Keys[index];
			}
			throw new NotSupportedException("Unknown atom property.");
		}

		public void set_PropString(int method, int index, string value)
		{
			NAtomNode n = N;
			if (method == AtomMethod.Text) {
				if (n.Type == AtomType.String) n.Data = NAtomNode.TextToBytes(value);
				else n.Text = value ?? "";
				return;
			}
			if (method == AtomMethod.Name) { n.Text = value ?? ""; return; }
			throw new NotSupportedException("Unknown atom property.");
		}

		/// <summary>
		/// A text query with a text argument: OpAtoms gives "index,operator" pairs joined by commas
		/// for the operators of an array whose names are in the comma-separated list (all operators
		/// when the list is null).
		/// </summary>
		public string get_NamedString(int method, string arg)
		{
			NAtomNode n = N;
			if (method == AtomMethod.OpAtoms) {
				var sb = new StringBuilder();
				foreach (KeyValuePair<string, int> op in FindOps(n.Items, 0, n.Count, arg)) {
					if (sb.Length > 0) sb.Append(',');
					sb.Append(op.Value.ToString(CultureInfo.InvariantCulture)).Append(',').Append(op.Key);
				}
				return sb.ToString();
			}
			if (method == AtomMethod.Value) {
				NAtomNode v = n.GetValue(arg);
				return v == null ? null : NAtomWriter.ToText(v, 0);
			}
			throw new NotSupportedException("Unknown atom property.");
		}

		/// <summary>Binary data: the string bytes (Text) or the PDF syntax (PdfData), in unmanaged memory that FreeData releases.</summary>
		public void get_PropData(int method, int index, out IntPtr ptr, out int size)
		{
			NAtomNode n = N;
			byte[] data;
			if (method == AtomMethod.Text) data = n.Type == AtomType.String ? n.Data : Encoding.UTF8.GetBytes(n.Text ?? "");
			else if (method == AtomMethod.PdfData) data = NAtomWriter.ToBytes(n, index);
			else throw new NotSupportedException("Unknown atom property.");
			size = data.Length;
			ptr = Marshal.AllocHGlobal(Math.Max(1, data.Length));
			Marshal.Copy(data, 0, ptr, data.Length);
		}

		public void set_PropData(int method, int index, byte[] data, int length)
		{
			NAtomNode n = N;
			if (method == AtomMethod.Text) {
				byte[] copy = new byte[length];
				Buffer.BlockCopy(data, 0, copy, 0, length);
				n.Data = copy;
				return;
			}
			throw new NotSupportedException("Unknown atom property.");
		}

		/// <summary>Releases memory handed out by get_PropData.</summary>
		public static void FreeData(IntPtr ptr)
		{
			if (ptr != IntPtr.Zero) Marshal.FreeHGlobal(ptr);
		}

		/// <summary>An atom property: Item (the array item at the index; null handle when out of range), Copy (a deep detached copy).</summary>
		public NAtom PropAtom(int method, int index)
		{
			NAtomNode n = N;
			if (method == AtomMethod.Item) return new NAtom(n.GetItem(index));
			if (method == AtomMethod.Copy) return new NAtom(n.Clone());
			throw new NotSupportedException("Unknown atom property.");
		}

		/// <summary>
		/// Stores an atom: Item (replace the array item at the index), Insert (insert at the index),
		/// Append (add at the end). A detached node is adopted, an attached one copied.
		/// </summary>
		public NAtom PropAtom(int method, int index, NAtom value)
		{
			NAtomNode n = N;
			if (method == AtomMethod.Item) n.SetItem(index, value.Node);
			else if (method == AtomMethod.Insert) n.InsertItem(index, value.Node);
			else if (method == AtomMethod.Append) n.InsertItem(n.Items.Count, value.Node);
			else throw new NotSupportedException("Unknown atom property.");
			return value;
		}

		/// <summary>A dictionary value by key (null handle when missing).</summary>
		public NAtom get_NamedAtom(int method, string key)
		{
			if (method == AtomMethod.Value) return new NAtom(N.GetValue(key));
			throw new NotSupportedException("Unknown atom property.");
		}

		/// <summary>Sets (Value) or removes (Delete) a dictionary value by key.</summary>
		public void set_NamedAtom(int method, string key, NAtom value)
		{
			NAtomNode n = N;
			if (method == AtomMethod.Value) {
				n.SetValue(key, value.Node);
				return;
			}
			if (method == AtomMethod.Delete) {
				n.RemoveValue(key);
				return;
			}
			throw new NotSupportedException("Unknown atom property.");
		}

		/// <summary>Copies count items of the source array from srcIndex into this array at index.</summary>
		public void InsertRange(int index, NAtom source, int srcIndex, int count)
		{
			NAtomNode n = N, src = source.N;
			if (n.Items == null || src.Items == null) throw new InvalidOperationException("The atom is not an array.");
			var copies = new List<NAtomNode>(count);
			for (int i = 0; i < count; i++) copies.Add(src.Items[srcIndex + i].Clone());
			for (int i = 0; i < count; i++) n.InsertItem(index + i, copies[i]);
		}

		/// <summary>
		/// Writes count items of the array from start as PDF syntax into unmanaged memory (released
		/// by FreeData). Options: 2 = as content stream, 4 = inside brackets; itemsPerLine breaks
		/// the line after so many items (0: one line). On entry result holds the address of an item
		/// whose offset in the text is wanted; index is set to it (-1 when not written, and for
		/// content streams).
		/// </summary>
		public void GetArrayData(int options, int start, int count, int itemsPerLine, ref IntPtr result, ref int length, ref int index)
		{
			NAtomNode n = N;
			long wanted = result.ToInt64();
			index = -1;
			var sb = new StringBuilder();
			bool brackets = (options & 4) != 0;
			if (brackets) sb.Append('[');
			if ((options & 2) != 0) {
				var part = new NAtomNode(AtomType.Array);
				part.ContentStream = true;
				for (int i = start; i < start + count && i < n.Items.Count; i++) {
					part.Items.Add(n.Items[i]);
				}
				NAtomWriter.WriteContent(sb, part, 0);
			} else {
				for (int i = start, k = 0; i < start + count && i < n.Items.Count; i++, k++) {
					if (k > 0) sb.Append(itemsPerLine > 0 && k % itemsPerLine == 0 ? '\n' : ' ');
					if (n.Items[i].Id == wanted) index = sb.Length;
					sb.Append(NAtomWriter.ToText(n.Items[i], 0));
				}
			}
			if (brackets) sb.Append(']');
			byte[] data = new byte[sb.Length];
			for (int i = 0; i < data.Length; i++) data[i] = (byte)sb[i];
			length = data.Length;
			result = Marshal.AllocHGlobal(Math.Max(1, data.Length));
			Marshal.Copy(data, 0, result, data.Length);
		}

		/// <summary>Inserts count null items at the index; gives the index after them.</summary>
		public int AllocateRange(int index, int count)
		{
			NAtomNode n = N;
			for (int i = 0; i < count; i++) n.InsertItem(index + i, new NAtomNode(AtomType.Null));
			return index + count;
		}
	}
}
