/*
 * Exposes an RpcProgressResponse as a progress stream that can be cancelled. Writes and flushes go
 * to the response, and a TimedOut result becomes an OperationTimedOutException.
 */
using System;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core {
    internal class ProgressStreamProxy : IProgressStream, IProgressStatus, IProgressCancel {
        public CancellationToken CancelToken;
        protected RpcProgressResponse _resp;

        public ProgressStreamProxy(RpcProgressResponse resp) {
            _resp = resp;
        }
        public bool CancellationIsRequested { get { return CancelToken.IsCancellationRequested; } }
        /// <summary>
        /// True only after cancellation has been requested and the response status is no longer
        /// InProgress. Locking _resp keeps this read from interleaving with other code that locks
        /// the same response.
        /// </summary>
        public bool HasQuitted {
            get {
                if (!CancellationIsRequested) return false;

                // we need to check if the remote process is still working
                lock (_resp) { // preempt reflush
                    return _resp.Status != RpcStatus.InProgress;
                }
            }
        }
        // use for casting only !
        void IProgressStatus.DoNotImplementThisInterface() { throw new InvalidOperationException(); }

        public void Flush() {
            if (_resp.FlushProgress() == RpcProgressResult.TimedOut) throw new OperationTimedOutException();
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so both write overloads share the checks;
        /// null means the arguments are valid. For example, a buffer of length 10 with offset 8 and
        /// count 3 fails the last check.
        /// </summary>
        protected static Exception ValidateArgs(byte[] buffer, int offset, int count) {
            if (count < 0) return new ArgumentOutOfRangeException(am.bkh(-420836637), am.bkh(-420641058));
            if (buffer == null) return new ArgumentNullException(am.bkh(-421364044));
            if (offset < 0) return new ArgumentOutOfRangeException(am.bkh(-420641190), am.bkh(-420641234));
            if (offset > buffer.Length) return new ArgumentException(am.bkh(-420641190), am.bkh(-420641193));
            if (count > buffer.Length - offset) return new ArgumentException(am.bkh(-420836637), am.bkh(-420641259));
            return null;
        }

        public void Write(byte[] buffer, int offset, int count) {
            if (count == 0) return;

            Exception ex = ValidateArgs(buffer, offset, count);
            if (ex != null) throw ex;

            // This overload always offers the buffer as owned.
            bool owned = true;

            if (_resp.WriteProgress(buffer, offset, count, ref owned) == RpcProgressResult.TimedOut) throw new OperationTimedOutException();
        }
    }
}
