/*
 * Puts a System.Diagnostics.Process behind the IProcess interface, so the pool can use it like a
 * process started through the launcher. Most members just forward to the wrapped process. Kill
 * goes through ClassicAspLiberator with the flag given at construction.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>A process this process can reach directly, through System.Diagnostics.Process.</summary>
	internal class SimpleProcess : IProcess
	{
		private readonly Process _process;
		private readonly bool _liberate;

		/// <summary>With liberate set, Kill runs through ClassicAspLiberator like the start did.</summary>
		public SimpleProcess(Process process, bool liberate)
		{
			if (process == null)
			{
				throw new ArgumentNullException("process");
			}
			_process = process;
			_liberate = liberate;
		}

		public int Id
		{
			get { return _process.Id; }
		}

		/// <summary>
		/// The virtual members let a subclass change how exit, kill, input closing and waiting
		/// behave.
		/// </summary>
		public virtual bool HasExited
		{
			get { return _process.HasExited; }
		}

		public int ExitCode
		{
			get { return _process.ExitCode; }
		}

		public StreamReader StandardError
		{
			get { return _process.StandardError; }
		}

		public virtual void Kill()
		{
			// The lambda returns true only because Run takes a function with a result; the value
			// carries no meaning.
			ClassicAspLiberator.Run(() => { _process.Kill(); return true; }, ApartmentState.Unknown, _liberate);
		}

		public virtual void CloseStandardInput()
		{
			// Process.StandardInput exists only when the process was started with its input
			// redirected; otherwise this throws.
			_process.StandardInput.Close();
		}

		public virtual bool WaitForExit(int milliseconds)
		{
			return _process.WaitForExit(milliseconds);
		}

		public void Close()
		{
			_process.Close();
		}

		public void Dispose()
		{
			_process.Dispose();
		}
	}
}
