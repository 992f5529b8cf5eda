using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// The worker's reply to a call while the call runs: progress data the method writes is sent
	/// to the caller at once, until the call's time-out has passed; Complete sends the outcome.
	/// Writes are serialized by locking this object.
	/// </summary>
	internal sealed class RpcProgressResponse : RpcResponse
	{
		private readonly BasicFormatter _formatter;
		private readonly Stream _stream;
		private readonly long _deadline;

		/// <summary>A negative time-out (milliseconds) means none.</summary>
		public RpcProgressResponse(BasicFormatter formatter, Stream stream, int timeout) : base(RpcStatus.InProgress)
		{
			_formatter = formatter;
			_stream = stream;
			_deadline = timeout < 0 ? long.MaxValue : Stopwatch.GetTimestamp() + timeout * Stopwatch.Frequency / 1000L;
		}

		/// <summary>The buffer is sent before this returns, so it is never kept and owned is left as it is.</summary>
		public RpcProgressResult WriteProgress(byte[] buffer, int offset, int count, ref bool owned)
		{
			byte[] data = new byte[count];
			Buffer.BlockCopy(buffer, offset, data, 0, count);
			return Send(data);
		}

		public RpcProgressResult WriteProgress(IntPtr data, int len)
		{
			byte[] bytes = new byte[len];
			Marshal.Copy(data, bytes, 0, len);
			return Send(bytes);
		}

		public RpcProgressResult FlushProgress()
		{
			return Send(null);
		}

		private RpcProgressResult Send(byte[] data)
		{
			lock (this)
			{
				if (Status != RpcStatus.InProgress)
				{
					throw new InvalidOperationException("The call has already ended.");
				}
				if (Stopwatch.GetTimestamp() > _deadline)
				{
					return RpcProgressResult.TimedOut;
				}
				RpcResponse progress = new RpcResponse(RpcStatus.InProgress);
				progress.ReturnValue = data;
				_formatter.Serialize(_stream, progress);
				_formatter.EndSerializedMessage();
				return RpcProgressResult.Sent;
			}
		}

		/// <summary>Sends the outcome of the call; no progress can be written after it.</summary>
		public void Complete(RpcStatus status, object returnValue, Exception exception, object[] outArgs)
		{
			RpcResponse final = new RpcResponse(status);
			final.ReturnValue = returnValue;
			final.Exception = exception;
			final.OutArgs = outArgs;
			lock (this)
			{
				Status = status;
				_formatter.Serialize(_stream, final);
				_formatter.EndSerializedMessage();
			}
		}
	}
}
