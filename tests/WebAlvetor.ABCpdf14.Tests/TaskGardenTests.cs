using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public interface IWorkerProbe
	{
		int ProcessId();
		int Add(int a, int b);
		int SlowProcessId(int milliseconds);
	}

	public sealed class WorkerProbe : IWorkerProbe
	{
		public int ProcessId() { return Process.GetCurrentProcess().Id; }
		public int Add(int a, int b) { return a + b; }
		public int SlowProcessId(int milliseconds) { Thread.Sleep(milliseconds); return ProcessId(); }
	}

	public class TaskGardenTests
	{
		private static Pool<IWorkerProbe> NewPool(int size)
		{
			return Pool<IWorkerProbe>.Create<WorkerProbe>(null, new InstanceStartInfo(), null, false, size);
		}

		[Fact]
		public void PoolRunsCallsInWorkerProcesses()
		{
			using (Pool<IWorkerProbe> pool = NewPool(2))
			{
				Assert.Equal(5, pool.Target.Add(2, 3));
				int self = Process.GetCurrentProcess().Id;
				Task<int> first = Task.Run(() => pool.Target.SlowProcessId(1500));
				Task<int> second = Task.Run(() => pool.Target.SlowProcessId(1500));
				Assert.NotEqual(self, first.Result);
				Assert.NotEqual(self, second.Result);
				Assert.NotEqual(first.Result, second.Result);
				Assert.Equal(2, pool.CountStarted);
			}
		}
	}
}
