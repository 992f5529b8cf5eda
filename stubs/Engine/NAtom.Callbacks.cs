// Stand-in for the native engine (see README, "Stand-ins"): the NAtom calls that answer through an
// operation callback. FindArrayOpAtoms hands the operators it finds to the callback in one
// parameter block. The list forms (atoms not held by an array) hand on to NAtom.Lists.cs, which
// asks for the atoms through the callback.

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal partial struct NAtom
	{
		/// <summary>
		/// Finds the operators among count items from start (those named in the comma-separated
		/// list; every operator when it is null) and calls the callback once with a parameter
		/// block: at one pointer-width the address of (name, index) pairs, each name a UTF-8
		/// string; at two pointer-widths their number; no further request.
		/// </summary>
		public void FindArrayOpAtoms(int start, int count, OperationCallbackDelegate callback, IntPtr context, string matches)
		{
			NAtomNode n = N;
			HashSet<string> wanted = matches == null ? null : new HashSet<string>(matches.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), StringComparer.Ordinal);
			var found = new List<KeyValuePair<string, int>>();
			for (int i = start; i < start + count && n.Items != null && i < n.Items.Count; i++) {
				NAtomNode item = n.Items[i];
				if (item.Type == AtomType.Op && (wanted == null || wanted.Contains(item.Text)))
					found.Add(new KeyValuePair<string, int>(item.Text, i));
			}
			int ptrSize = IntPtr.Size;
			var allocated = new List<IntPtr>();
			try {
				IntPtr pairs = Marshal.AllocHGlobal(Math.Max(1, found.Count * 2 * ptrSize));
				allocated.Add(pairs);
				for (int i = 0; i < found.Count; i++) {
					byte[] utf8 = Encoding.UTF8.GetBytes(found[i].Key + "\0");
					IntPtr name = Marshal.AllocHGlobal(utf8.Length);
					allocated.Add(name);
					Marshal.Copy(utf8, 0, name, utf8.Length);
					Marshal.WriteIntPtr(pairs, i * 2 * ptrSize, name);
					Marshal.WriteIntPtr(pairs, i * 2 * ptrSize + ptrSize, new IntPtr(found[i].Value));
				}
				int blockSize = ptrSize * 4 + 4 * 4;
				IntPtr block = Marshal.AllocHGlobal(blockSize);
				allocated.Add(block);
				for (int i = 0; i < blockSize; i++) Marshal.WriteByte(block, i, 0);
				Marshal.WriteIntPtr(block, 0, context);
				Marshal.WriteIntPtr(block, ptrSize, pairs);
				Marshal.WriteInt32(block, ptrSize * 2, found.Count);
				callback(default(GFunc), block);
			} finally {
				foreach (IntPtr p in allocated) Marshal.FreeHGlobal(p);
			}
		}

		/// <summary>Operators among atoms held by a list (see NAtom.Lists.cs).</summary>
		public static void FindListOpAtoms(int count, OperationCallbackDelegate callback, IntPtr context, string matches)
		{
			FindListOps(count, callback, context, matches);
		}

		/// <summary>PDF syntax of atoms held by a list (see NAtom.Lists.cs).</summary>
		public static void GetListData(int count, OperationCallbackDelegate callback, IntPtr context, int options, int itemsPerLine, ref IntPtr result, ref int length, ref int index)
		{
			ListData(count, callback, context, options, itemsPerLine, ref result, ref length, ref index);
		}
	}
}
