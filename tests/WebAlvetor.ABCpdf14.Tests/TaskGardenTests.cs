using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.Product;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	internal interface IWorkerProbe
	{
		int ProcessId();
		int Add(int a, int b);
		int SlowProcessId(int milliseconds);
		int SlowOnce(string marker, int milliseconds);
		int MeetProcessId(string folder, int parties);
		void Fail(string message);
		int Countdown(int count, IProgressStream progress);
		void ReportAndDie(IProgressStream progress);
	}

	internal sealed class WorkerProbe : IWorkerProbe
	{
		public int ProcessId() { return Process.GetCurrentProcess().Id; }
		public int Add(int a, int b) { return a + b; }
		public int SlowProcessId(int milliseconds) { Thread.Sleep(milliseconds); return ProcessId(); }

		/// <summary>The first call (the marker file is not there yet) makes the marker and sleeps; later calls return at once.</summary>
		public int SlowOnce(string marker, int milliseconds)
		{
			if (!File.Exists(marker))
			{
				File.WriteAllText(marker, string.Empty);
				Thread.Sleep(milliseconds);
			}
			return ProcessId();
		}

		/// <summary>Leaves a file in the folder and returns once the given number of calls have done so.</summary>
		public int MeetProcessId(string folder, int parties)
		{
			File.WriteAllText(Path.Combine(folder, Guid.NewGuid().ToString("N")), string.Empty);
			Stopwatch watch = Stopwatch.StartNew();
			while (Directory.GetFiles(folder).Length < parties && watch.ElapsedMilliseconds < 20000)
			{
				Thread.Sleep(20);
			}
			return ProcessId();
		}

		public static string SumWhere(int a, int b, int c)
		{
			return (a + b + c).ToString() + "@" + Process.GetCurrentProcess().Id.ToString();
		}

		public void Fail(string message) { throw new InvalidOperationException(message); }

		public int Countdown(int count, IProgressStream progress)
		{
			for (int i = count; i > 0; i--)
			{
				progress.Write(new byte[] { (byte) i }, 0, 1);
			}
			progress.Flush();
			return count;
		}

		public void ReportAndDie(IProgressStream progress)
		{
			progress.Write(new byte[] { 1 }, 0, 1);
			progress.Flush();
			Process.GetCurrentProcess().Kill();
		}
	}

	internal sealed class ProgressCollector : IProgressStream
	{
		public readonly MemoryStream Data = new MemoryStream();
		public int Flushes;
		public void Write(byte[] buffer, int offset, int count) { Data.Write(buffer, offset, count); }
		public void Flush() { Flushes++; }
	}

	public class TaskGardenTests
	{
		private static Pool<IWorkerProbe> NewPool(int size)
		{
			return Pool<IWorkerProbe>.Create<WorkerProbe>(null, new InstanceStartInfo(), null, false, size);
		}

		/// <summary>Starts a slow call, kills its worker once the call runs, and returns the call.</summary>
		private static Task<int> KillMidCall(Pool<IWorkerProbe> pool, string marker, out int worker)
		{
			worker = pool.Target.ProcessId();
			Task<int> call = Task.Run(() => pool.Target.SlowOnce(marker, 30000));
			Stopwatch watch = Stopwatch.StartNew();
			while (!File.Exists(marker) && watch.ElapsedMilliseconds < 20000)
			{
				Thread.Sleep(20);
			}
			Process.GetProcessById(worker).Kill();
			return call;
		}

		private static Exception Failure(Task task)
		{
			AggregateException ex = Assert.Throws<AggregateException>(() => task.Wait(20000));
			return ex.InnerException;
		}

		[Fact]
		public void PoolRunsCallsInWorkerProcesses()
		{
			using (Pool<IWorkerProbe> pool = NewPool(2))
			{
				Assert.Equal(5, pool.Target.Add(2, 3));
				int self = Process.GetCurrentProcess().Id;
				// Each call waits for the other, so they run at the same time: on the two workers.
				string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(folder);
				Task<int> first = Task.Run(() => pool.Target.MeetProcessId(folder, 2));
				Task<int> second = Task.Run(() => pool.Target.MeetProcessId(folder, 2));
				Task.WaitAll(first, second);
				Directory.Delete(folder, true);
				Assert.NotEqual(self, first.Result);
				Assert.NotEqual(self, second.Result);
				Assert.NotEqual(first.Result, second.Result);
				Assert.Equal(2, pool.CountStarted);
			}
		}

		[Fact]
		public void RecycledWorkerQuitsAndANewOneTakesTheNextCall()
		{
			using (Pool<IWorkerProbe> pool = NewPool(1))
			{
				int worker = pool.Target.ProcessId();
				Process process = Process.GetProcessById(worker);
				Assert.Equal(1, pool.RecycleInstances(InstanceStateCondition.Idle));
				Assert.Equal(0, pool.CountNonNull);
				// Closing its standard input tells the worker to quit.
				Assert.True(process.WaitForExit(10000));
				Assert.NotEqual(worker, pool.Target.ProcessId());
			}
		}

		[Fact]
		public void ToRunFuncRunsADelegateInAWorkerWhenItsTargetCanBeSent()
		{
			using (Pool<IWorkerProbe> pool = NewPool(1))
			{
				Func<int, int, int, string> sum = pool.ToRunFunc<int, int, int, string>(WorkerProbe.SumWhere);
				Assert.Equal("6@" + pool.Target.ProcessId(), sum(1, 2, 3));
				// A lambda that captures a local has a closure object as its target, which cannot be serialized.
				int offset = 1;
				Func<int, int, int, int> captured = pool.ToRunFunc<int, int, int, int>((a, b, c) => a + b + c + offset);
				Assert.Throws<CoreException>(() => captured(1, 2, 3));
			}
		}

		[Fact]
		public void InstanceRunsCallsInItsWorkerProcess()
		{
			// Instance has only its private constructor, which takes the InstanceBase it wraps.
			InstanceBase b = new InstanceBase(null, InstanceDef.NewObject<WorkerProbe>, new InstanceStartInfo(), null, false);
			using (Instance<IWorkerProbe> instance = (Instance<IWorkerProbe>) Activator.CreateInstance(typeof(Instance<IWorkerProbe>),
				BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { b }, null))
			{
				Assert.False(instance.Started);
				instance.Start();
				Assert.True(instance.Started);
				Assert.Equal(7, instance.Target.Add(3, 4));
				Assert.NotEqual(Process.GetCurrentProcess().Id, instance.Target.ProcessId());
			}
		}

		[Fact]
		public void KilledWorkerEndsTheCallInRemoteProcessTerminatedExceptionAndIsReplaced()
		{
			using (Pool<IWorkerProbe> pool = NewPool(1))
			{
				int worker;
				string marker = Path.GetTempFileName();
				File.Delete(marker);
				Task<int> call = KillMidCall(pool, marker, out worker);
				Assert.IsType<RemoteProcessTerminatedException>(Failure(call));
				File.Delete(marker);
				int next = pool.Target.ProcessId();
				Assert.NotEqual(worker, next);
			}
		}

		[Fact]
		public void KilledWorkerIsRetriedOnANewWorkerWhenRetriesAreAllowed()
		{
			using (Pool<IWorkerProbe> pool = NewPool(1))
			{
				pool.AutoRetryCount = 1;
				List<CallRetryEventArgs> retries = new List<CallRetryEventArgs>();
				pool.CallRetry += (sender, e) => retries.Add(e);
				int worker;
				string marker = Path.GetTempFileName();
				File.Delete(marker);
				Task<int> call = KillMidCall(pool, marker, out worker);
				Assert.True(call.Wait(60000));
				File.Delete(marker);
				Assert.NotEqual(worker, call.Result);
				CallRetryEventArgs retry = Assert.Single(retries);
				Assert.IsType<RemoteProcessTerminatedException>(retry.Exception);
				Assert.False(retry.Cancel);
				Assert.Equal(2, retry.Recycle);
			}
		}

		[Fact]
		public void ExceptionOfTheTargetReachesTheCallerAndIsNotRetried()
		{
			using (Pool<IWorkerProbe> pool = NewPool(1))
			{
				pool.AutoRetryCount = 2;
				List<CallRetryEventArgs> retries = new List<CallRetryEventArgs>();
				pool.CallRetry += (sender, e) => retries.Add(e);
				int worker = pool.Target.ProcessId();
				InvalidOperationException ex = Assert.Throws<InvalidOperationException>(() => pool.Target.Fail("no luck"));
				Assert.Equal("no luck", ex.Message);
				Assert.True(Assert.Single(retries).Cancel);
				// The worker was not recycled.
				Assert.Equal(worker, pool.Target.ProcessId());
			}
		}

		[Fact]
		public void CallPastItsTimeoutEndsInOperationTimedOutException()
		{
			using (Pool<IWorkerProbe> pool = NewPool(1))
			{
				int worker = pool.Target.ProcessId();
				pool.Timeout = 2000;
				Stopwatch watch = Stopwatch.StartNew();
				Assert.Throws<OperationTimedOutException>(() => pool.Target.SlowProcessId(30000));
				Assert.True(watch.ElapsedMilliseconds < 20000);
				pool.Timeout = null;
				// The worker that ran past the time-out was stopped; a new one takes the next call.
				Assert.NotEqual(worker, pool.Target.ProcessId());
			}
		}

		[Fact]
		public void ProgressWrittenInTheWorkerReachesTheCallersStream()
		{
			using (Pool<IWorkerProbe> pool = NewPool(1))
			{
				ProgressCollector progress = new ProgressCollector();
				Assert.Equal(3, pool.Target.Countdown(3, progress));
				Assert.Equal(new byte[] { 3, 2, 1 }, progress.Data.ToArray());
				Assert.Equal(1, progress.Flushes);
			}
		}

		[Fact]
		public void CallWhoseProgressWasDeliveredIsNotRetried()
		{
			using (Pool<IWorkerProbe> pool = NewPool(1))
			{
				pool.AutoRetryCount = 3;
				ProgressCollector progress = new ProgressCollector();
				CollectiveException ex = Assert.Throws<CollectiveException>(() => pool.Target.ReportAndDie(progress));
				Assert.IsType<RemoteProcessTerminatedException>(Assert.Single(ex.Exceptions));
				Assert.Equal(new byte[] { 1 }, progress.Data.ToArray());
			}
		}
			private static string ReaderConstant(string name)
		{
			return (string) typeof(LicenseManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		}

		private static string Base64(Action<BinaryWriter> write)
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter writer = new BinaryWriter(ms))
			{
				write(writer);
				writer.Flush();
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		[Fact]
		public void LicenseManagerRejectsATamperedLicenceString()
		{
			// The reader's layout (header, payload, signature), with a signature that is not the payload's.
			byte[] payload = LicenseManager.Encode(new License("order", "licensee", LicenseType.Standard, null), null);
			string tampered = Base64(w => { w.Write(ReaderConstant("kMagicHeader")); w.Write(payload.Length); w.Write(payload); })
				+ ReaderConstant("kLicSeparator")
				+ Base64(w => { w.Write(256); w.Write(new byte[256]); });
			Assert.Null(LicenseManager.Instance.ReadLicenseString(tampered));
			Assert.Throws<InvalidLicenseException>(() => Settings.InstallLicense(tampered));
			Assert.Null(Settings.License);
		}

		[Fact]
		public void LicenceIsValidByItsTypeAndExpiry()
		{
			LicenseManager manager = LicenseManager.Instance;
			Assert.True(manager.Validate(new License("o", "l", LicenseType.Trial, DateTime.Now.AddDays(1))));
			Assert.False(manager.Validate(new License("o", "l", LicenseType.Trial, DateTime.Now.AddDays(-1))));
			Assert.False(manager.Validate(new License("o", "l", LicenseType.Trial, null)));
			Assert.True(manager.Validate(new License("o", "l", LicenseType.Standard, null)));
			Assert.False(manager.Validate(new License("o", "l", LicenseType.Standard, DateTime.Now.AddDays(1))));
			Assert.False(manager.Validate(new License("o", "l", (LicenseType) 7, null)));
		}
	}
}
