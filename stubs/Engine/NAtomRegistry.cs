// Stand-in for the native engine (see README, "Stand-ins"): the addresses of atoms. An atom's
// address (NAtom.P) is its node number; the registry finds the node again from an address that
// managed code handed back (weakly held, so registered nodes can still be collected).
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Node numbers to nodes (managed stand-in).</summary>
	internal static class NAtomRegistry
	{
		private static readonly Dictionary<long, WeakReference> sNodes = new Dictionary<long, WeakReference>();

		/// <summary>The address of a node, which Find can turn back into the node.</summary>
		public static IntPtr Address(NAtomNode node)
		{
			lock (sNodes)
			{
				if (sNodes.Count > 4096 && sNodes.Count % 4096 == 0)
				{
					List<long> dead = new List<long>();
					foreach (KeyValuePair<long, WeakReference> kv in sNodes) if (!kv.Value.IsAlive) dead.Add(kv.Key);
					foreach (long id in dead) sNodes.Remove(id);
				}
				sNodes[node.Id] = new WeakReference(node);
			}
			return new IntPtr(node.Id);
		}

		/// <summary>The node at an address, or null.</summary>
		public static NAtomNode Find(IntPtr address)
		{
			lock (sNodes)
			{
				WeakReference w;
				return sNodes.TryGetValue(address.ToInt64(), out w) ? w.Target as NAtomNode : null;
			}
		}
	}
}
