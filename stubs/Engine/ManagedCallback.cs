// Stand-in for the native engine (see README, "Stand-ins"): ManagedCallback, the channel through
// which exporter objects ask the engine for data while a page is exported. The engine answers in
// a shared memory pool. Page export is not rebuilt: the stand-in keeps a zeroed pool, so an answer
// reads as an empty array or a zeroed structure.
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A channel for asking the engine for data during an export.
	/// </summary>
	internal sealed class ManagedCallback
	{
		private const int PoolSize = 4096;
		private readonly object mSyncRoot = new object();
		private IntPtr mPool;

		public ManagedCallback()
		{
			mPool = Marshal.AllocHGlobal(PoolSize);
			Clear();
		}

		~ManagedCallback()
		{
			if (mPool != IntPtr.Zero) { Marshal.FreeHGlobal(mPool); mPool = IntPtr.Zero; }
		}

		/// <summary>The lock held while a command and the read of its answer happen.</summary>
		public object SyncRoot { get { return mSyncRoot; } }

		/// <summary>The memory pool the engine answers in.</summary>
		public IntPtr MemoryPoolPtr { get { return mPool; } }

		/// <summary>Runs a command; the stand-in answers with a zeroed pool.</summary>
		public void ExecuteNativeFunc(CallbackCmd cmd)
		{
			Clear();
		}

		private void Clear()
		{
			Marshal.Copy(new byte[PoolSize], 0, mPool, PoolSize);
		}
	}
}
