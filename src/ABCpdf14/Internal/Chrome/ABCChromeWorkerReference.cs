/*
 * Holds one counted use of a pooled Chrome worker and gives it back once, from Dispose or from the
 * finalizer.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
    internal sealed class ABCChromeWorkerReference : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ABCChromePool m_pool;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ABCChromeWorker m_worker;

        public ABCChromeWorkerReference(ABCChromePool pool,ABCChromeWorker worker)
        {
            m_pool = pool;
            SetWorker(worker);
        }

        public ABCChromeWorker Worker { get { return m_worker; } }

        private void SetWorker(ABCChromeWorker value)
        {
            m_worker = value;
        }
        ~ABCChromeWorkerReference()
        {
            Release(false);
        }
        public void Dispose()
        {
            Release(true);
            GC.SuppressFinalize(this);
        }
        private void Release(bool finalizing)
        {
            // The decrement runs under the pool's SyncRoot lock. When this was the last reference,
            // AccessTime is stamped first. The worker is then cleared, so a second call does
            // nothing.
            if (Worker != null)
            {
                lock (m_pool.SyncRoot)
                {
                    if (Worker.RefCount <= 1) Worker.AccessTime = Stopwatch.GetTimestamp();
                    Worker.RefCount--;
                }
                SetWorker(null);
            }
        }
    }
}
