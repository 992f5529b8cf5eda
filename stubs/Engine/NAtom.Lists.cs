// Stand-in for the native engine (see README, "Stand-ins"): the NAtom calls that answer through an
// operation callback. FindArrayOpAtoms searches an array for content-stream operators; the list
// calls (GetListData, FindListOpAtoms) work on lists of atoms held by managed code, whose atoms are
// asked for through the callback (which writes their addresses into a block), then written as PDF
// syntax, or searched for operators. Operators found are handed back through the callback as
// pairs of a UTF-8 name and an index.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal partial struct NAtom
	{
		private static readonly int PtrSize = IntPtr.Size;
		private const int IndexSize = 4;

		/// <summary>A function to hand on to; the callbacks only go on when there is one.</summary>
		private static GFunc Handoff { get { return new GFunc { P = new IntPtr(1) }; } }

		/// <summary>
		/// Finds the operators among count items from start (those named in the comma-separated
		/// list; every operator when it is null) and hands them back through the callback.
		/// </summary>
		public void FindArrayOpAtoms(int start, int count, OperationCallbackDelegate callback, IntPtr context, string matches)
		{
			Report(callback, FindOps(N.Items, start, count, matches));
		}

		/// <summary>
		/// Writes a list of count atoms (asked for through the callback) as PDF syntax, the same
		/// way GetArrayData writes array items.
		/// </summary>
		public static void GetListData(int count, OperationCallbackDelegate callback, IntPtr context, int options, int itemsPerLine, ref IntPtr result, ref int length, ref int index)
		{
			// Block: [function][address array][offset][count].
			int blockSize = PtrSize * 2 + IndexSize * 2;
			IntPtr block = Marshal.AllocHGlobal(blockSize);
			IntPtr array = Marshal.AllocHGlobal(Math.Max(1, count) * PtrSize);
			var items = new NAtomNode(AtomType.Array);
			try
			{
				for (int i = 0; i < blockSize; i++) Marshal.WriteByte(block, i, 0);
				Marshal.WriteIntPtr(block, PtrSize, array);
				Marshal.WriteInt32(block, PtrSize * 2, 0);
				Marshal.WriteInt32(block, PtrSize * 2 + IndexSize, count);
				if (count > 0) callback(Handoff, block);
				int got = Marshal.ReadInt32(block, PtrSize * 2 + IndexSize);
				for (int i = 0; i < Math.Min(got, count); i++)
				{
					NAtomNode node = NAtomRegistry.Find(Marshal.ReadIntPtr(array, i * PtrSize));
					items.Items.Add(node ?? new NAtomNode(AtomType.Null));
				}
			}
			finally
			{
				Marshal.FreeHGlobal(array);
				Marshal.FreeHGlobal(block);
			}
			new NAtom(items).GetArrayData(options, 0, items.Items.Count, itemsPerLine, ref result, ref length, ref index);
		}

		/// <summary>Searches a list of count atoms (asked for through the callback) for operators.</summary>
		public static void FindListOpAtoms(int count, OperationCallbackDelegate callback, IntPtr context, string names)
		{
			// First the atoms are asked for (second request of the block), then the results go back.
			int blockSize = PtrSize * 3 + IndexSize * 3;
			IntPtr block = Marshal.AllocHGlobal(blockSize);
			IntPtr array = Marshal.AllocHGlobal(Math.Max(1, count) * PtrSize);
			List<NAtomNode> items = new List<NAtomNode>();
			try
			{
				for (int i = 0; i < blockSize; i++) Marshal.WriteByte(block, i, 0);
				Marshal.WriteIntPtr(block, PtrSize * 2 + IndexSize, array);
				Marshal.WriteInt32(block, PtrSize * 3 + IndexSize, 0);
				Marshal.WriteInt32(block, PtrSize * 3 + IndexSize * 2, count);
				if (count > 0) callback(Handoff, block);
				int got = Marshal.ReadInt32(block, PtrSize * 3 + IndexSize * 2);
				for (int i = 0; i < Math.Min(got, count); i++) items.Add(NAtomRegistry.Find(Marshal.ReadIntPtr(array, i * PtrSize)));
			}
			finally
			{
				Marshal.FreeHGlobal(array);
				Marshal.FreeHGlobal(block);
			}
			Report(callback, FindOps(items, 0, items.Count, names));
		}

		/// <summary>
		/// The operators among count items from start, named in the comma-separated list (every
		/// operator when it is null), each with its index.
		/// </summary>
		private static List<KeyValuePair<string, int>> FindOps(List<NAtomNode> items, int start, int count, string names)
		{
			HashSet<string> wanted = names == null ? null : new HashSet<string>(names.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), StringComparer.Ordinal);
			List<KeyValuePair<string, int>> found = new List<KeyValuePair<string, int>>();
			for (int i = start; items != null && i < start + count && i < items.Count; i++)
				if (items[i] != null && items[i].Type == AtomType.Op && (wanted == null || wanted.Contains(items[i].Text))) found.Add(new KeyValuePair<string, int>(items[i].Text, i));
			return found;
		}

		/// <summary>Hands the operators found back: pairs of a UTF-8 name and an index.</summary>
		private static void Report(OperationCallbackDelegate callback, List<KeyValuePair<string, int>> found)
		{
			if (found.Count == 0) return;
			int blockSize = PtrSize * 3 + IndexSize * 3;
			IntPtr block = Marshal.AllocHGlobal(blockSize);
			IntPtr pairs = Marshal.AllocHGlobal(found.Count * PtrSize * 2);
			List<IntPtr> names = new List<IntPtr>();
			try
			{
				for (int i = 0; i < blockSize; i++) Marshal.WriteByte(block, i, 0);
				for (int i = 0; i < found.Count; i++)
				{
					byte[] utf8 = Encoding.UTF8.GetBytes(found[i].Key + "\0");
					IntPtr name = Marshal.AllocHGlobal(utf8.Length);
					Marshal.Copy(utf8, 0, name, utf8.Length);
					names.Add(name);
					Marshal.WriteIntPtr(pairs, i * PtrSize * 2, name);
					Marshal.WriteIntPtr(pairs, i * PtrSize * 2 + PtrSize, new IntPtr(found[i].Value));
				}
				Marshal.WriteIntPtr(block, PtrSize, pairs);
				Marshal.WriteInt32(block, PtrSize * 2, found.Count);
				callback(Handoff, block);
			}
			finally
			{
				foreach (IntPtr name in names) Marshal.FreeHGlobal(name);
				Marshal.FreeHGlobal(pairs);
				Marshal.FreeHGlobal(block);
			}
		}
	}
}
