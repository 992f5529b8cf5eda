/*
 * Adds write overloads that let the caller state buffer ownership or write from unmanaged memory,
 * with the same checks and timeout mapping as the base Write.
 */
using System;

namespace WebAlvetor.TaskGarden.Core {
    internal sealed class ProgressStreamProxyEx : ProgressStreamProxy, IProgressStreamEx {
        public ProgressStreamProxyEx(RpcProgressResponse resp) : base (resp) {}

        public void Write(byte[] buffer, int offset, int count, ref bool owned) {
            if (count == 0) return;

            Exception ex = ValidateArgs(buffer, offset, count);
            if (ex != null) throw ex;

            if (_resp.WriteProgress(buffer, offset, count, ref owned) == RpcProgressResult.TimedOut) throw new OperationTimedOutException();
        }

        /// <summary>
        /// A zero length writes nothing, and a negative length is an argument error.
        /// </summary>
        public void Write(IntPtr data, int len) {
            if (len <= 0) {
                if (len == 0) return;
                throw new ArgumentOutOfRangeException(am.bkh(-421364063), am.bkh(-420641532));
            }

            if (_resp.WriteProgress(data, len) == RpcProgressResult.TimedOut) throw new OperationTimedOutException();
        }
    }
}
