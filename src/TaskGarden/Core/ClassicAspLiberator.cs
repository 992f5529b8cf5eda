using System;
using System.Runtime.ExceptionServices;
using System.Threading;

using WebAlvetor.TaskGarden.EnvironmentSpecific;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// Runs work that must not run on a single-threaded apartment thread (as Classic ASP pages
	/// call in on): on Windows such a caller's work runs on a fresh thread that the caller waits
	/// for; everywhere else it runs on the calling thread.
	/// </summary>
	internal static class ClassicAspLiberator
	{
		private static bool NeedsLiberation
		{
			get { return EnvironmentInfo.IsWindows && Thread.CurrentThread.GetApartmentState() == ApartmentState.STA; }
		}

		public static void Run(Action action)
		{
			Run(() => { action(); return true; }, ApartmentState.Unknown, true);
		}

		/// <summary>
		/// Runs the function and returns its result; an exception it throws reaches the caller with
		/// its own stack trace. Unknown leaves the fresh thread's apartment as it comes.
		/// </summary>
		public static bool Run(Func<bool> func, ApartmentState state, bool liberate)
		{
			if (!liberate || !NeedsLiberation)
			{
				return func();
			}
			bool result = false;
			Exception error = null;
			Thread thread = new Thread(() =>
			{
				try
				{
					result = func();
				}
				catch (Exception ex)
				{
					error = ex;
				}
			});
			if (state != ApartmentState.Unknown)
			{
				thread.SetApartmentState(state);
			}
			thread.Start();
			thread.Join();
			if (error != null)
			{
				ExceptionDispatchInfo.Capture(error).Throw();
			}
			return result;
		}
	}
}
