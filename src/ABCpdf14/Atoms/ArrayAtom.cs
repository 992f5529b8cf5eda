using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom representing an array of atoms. An array made from a content stream holds its
	/// operands and operators.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing an array of atoms.")]
	[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
	public sealed partial class ArrayAtom : Atom, IList<Atom>, IEquatable<ArrayAtom> {
		private ArrayAtomList mList;

		internal ArrayAtom(NAtom inAtom) : base(inAtom) {
			mList = new ArrayAtomList(this);
		}
		/// <summary>
		/// Create an empty array atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create an empty array atom.")]
		public ArrayAtom() : base() {
			mAtom = NAtom.NewFromType(AtomType.Array);
			mList = new ArrayAtomList(this);
		}
		/// <summary>
		/// Create an array atom from the operands and operators of a content stream.
		/// </summary>
		[Category("Settings")]
		[Description("Create an array atom from the operands and operators of a content stream.")]
		public static ArrayAtom FromContentStream(string content) {
			return new ArrayAtom(NAtom.NewFromContentStream(content));
		}
		/// <summary>
		/// Create an array atom from the operands and operators of a content stream.
		/// </summary>
		[Category("Settings")]
		[Description("Create an array atom from the operands and operators of a content stream.")]
		public static ArrayAtom FromContentStream(byte[] content) {
			return new ArrayAtom(NAtom.NewFromContentStream(content, 0, content == null ? 0 : content.Length));
		}
		/// <summary>
		/// Create an array atom of four numbers from a rectangle: left, bottom, right, top.
		/// </summary>
		[Category("Settings")]
		[Description("Create an array atom of four numbers from a rectangle: left, bottom, right, top.")]
		public static ArrayAtom FromXRect(XRect rect) {
			return FromNumbers(rect.Left, rect.Bottom, rect.Right, rect.Top);
		}
		/// <summary>
		/// Create an array atom of six numbers from a transform: a b c d e f.
		/// </summary>
		[Category("Settings")]
		[Description("Create an array atom of six numbers from a transform: a b c d e f.")]
		public static ArrayAtom FromXTransform(XTransform transform) {
			return FromNumbers(transform.mTrans.Matrix00, transform.mTrans.Matrix01, transform.mTrans.Matrix10,
				transform.mTrans.Matrix11, transform.mTrans.Matrix20, transform.mTrans.Matrix21);
		}
		private static ArrayAtom FromNumbers(params double[] values) {
			ArrayAtom array = new ArrayAtom();
			foreach (double value in values) {
				NAtom item = NAtom.NewFromType(AtomType.Num);
				if (value == Math.Floor(value) && Math.Abs(value) < int.MaxValue)
					item.set_PropInt32(AtomMethod.IntValue, 0, (int)value);
				else
					item.set_PropDouble(AtomMethod.DblValue, 0, value);
				array.mAtom.PropAtom(AtomMethod.Append, 0, item);
			}
			return array;
		}
		/// <summary>
		/// Create an array atom of string atoms.
		/// </summary>
		[Category("Settings")]
		[Description("Create an array atom of string atoms.")]
		public static ArrayAtom FromStrings(string[] values) {
			ArrayAtom array = new ArrayAtom();
			if (values != null) {
				foreach (string value in values) {
					NAtom item = NAtom.NewFromType(AtomType.String);
					item.set_PropString(AtomMethod.Text, 0, value);
					array.mAtom.PropAtom(AtomMethod.Append, 0, item);
				}
			}
			return array;
		}
		/// <summary>
		/// The number of items.
		/// </summary>
		[Category("Settings")]
		[Description("The number of items.")]
		public int Count { get { return mList.Count; } }
		bool ICollection<Atom>.IsReadOnly { get { return false; } }
		/// <summary>
		/// The item at the index. An atom that already belongs to another array or dictionary is
		/// copied in; one standing alone is put in itself. Null is stored as a null object.
		/// </summary>
		[Category("Settings")]
		[Description("The item at the index.")]
		public Atom this[int index] {
			get { return mList[index]; }
			set { mList[index] = value; }
		}
		/// <summary>
		/// Add an item at the end.
		/// </summary>
		[Category("Settings")]
		[Description("Add an item at the end.")]
		public void Add(Atom item) { mList.Add(item); }
		/// <summary>
		/// Add an integer number at the end.
		/// </summary>
		[Category("Settings")]
		[Description("Add an integer number at the end.")]
		public void Add(int value) { mList.Add(new NumAtom(value)); }
		/// <summary>
		/// Add a real number at the end.
		/// </summary>
		[Category("Settings")]
		[Description("Add a real number at the end.")]
		public void Add(double value) { mList.Add(new NumAtom(value)); }
		/// <summary>
		/// Add copies of the items of a collection at the end.
		/// </summary>
		[Category("Settings")]
		[Description("Add the items of a collection at the end.")]
		public void AddRange(IEnumerable<Atom> collection) { mList.InsertRange(mList.Count, collection); }
		/// <summary>
		/// Insert an item at the index.
		/// </summary>
		[Category("Settings")]
		[Description("Insert an item at the index.")]
		public void Insert(int index, Atom item) { mList.Insert(index, item); }
		/// <summary>
		/// Insert the items of a collection at the index.
		/// </summary>
		[Category("Settings")]
		[Description("Insert the items of a collection at the index.")]
		public void InsertRange(int index, IEnumerable<Atom> collection) { mList.InsertRange(index, collection); }
		/// <summary>
		/// Remove the item at the index.
		/// </summary>
		[Category("Settings")]
		[Description("Remove the item at the index.")]
		public void RemoveAt(int index) { mList.RemoveAt(index); }
		/// <summary>
		/// Remove count items from the index.
		/// </summary>
		[Category("Settings")]
		[Description("Remove count items from the index.")]
		public void RemoveRange(int index, int count) { mList.RemoveRange(index, count); }
		/// <summary>
		/// Remove the first item equal to the atom. Returns whether one was removed.
		/// </summary>
		[Category("Settings")]
		[Description("Remove the first item equal to the atom.")]
		public bool Remove(Atom item) { return mList.Remove(item); }
		/// <summary>
		/// Remove every item.
		/// </summary>
		[Category("Settings")]
		[Description("Remove every item.")]
		public void Clear() { mList.Clear(); }
		/// <summary>
		/// Whether an item equal to the atom is in the array.
		/// </summary>
		public bool Contains(Atom item) { return mList.Contains(item); }
		/// <summary>
		/// The index of the first item equal to the atom, or -1.
		/// </summary>
		public int IndexOf(Atom item) { return mList.IndexOf(item); }
		public void CopyTo(Atom[] array, int arrayIndex) { mList.CopyTo(array, arrayIndex); }
		public IEnumerator<Atom> GetEnumerator() { return mList.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		/// <summary>
		/// The array as it appears in a PDF, as bytes. For an array made from a content stream,
		/// the content stream.
		/// </summary>
		[Category("Settings")]
		[Description("The array as it appears in a PDF, as bytes.")]
		public byte[] GetData() {
			IntPtr ptr;
			int size;
			mAtom.get_PropData(AtomMethod.PdfData, 0, out ptr, out size);
			try {
				byte[] result = new byte[size];
				if (size > 0) Marshal.Copy(ptr, result, 0, size);
				return result;
			} finally {
				NAtom.FreeData(ptr);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Test whether the two ArrayAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two ArrayAtoms are the same.")]
		public bool Equals(ArrayAtom other) {
			return base.Equals(other);
		}
	}
}
