/*
 * These tests cover a TaskGarden pool whose worker program fails to build, and licence handling.
 * The pool serves IWorkerProbe through WorkerProbe, and the first call through its Target exposes
 * the build error. The licence tests build a licence string in the layout LicenseManager reads but
 * with a signature that does not match. They also check that Validate depends on the licence type
 * together with its expiry.
 */
using System;
using System.IO;
using System.Reflection;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.Product;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	internal interface IWorkerProbe
	{
		int Add(int a, int b);
	}

	internal sealed class WorkerProbe : IWorkerProbe
	{
		public int Add(int a, int b) { return a + b; }
	}

	public class TaskGardenTests
	{
		[Fact]
		public void PoolWhoseWorkerProgramDoesNotCompileEndsInCoreException()
		{
			// The worker program's source and compiler options are hidden strings; their stand-in
			// tokens are no C#, so the compiler's errors reach the caller through the code's own path.
			using (Pool<IWorkerProbe> pool = Pool<IWorkerProbe>.Create<WorkerProbe>(null, new InstanceStartInfo(), null, false, 1))
			{
				// Record.Exception captures the throw without failing the test. The loop walks the
				// InnerException chain to the first CoreException, however deeply it is wrapped.
				// If none is found, ex ends as null and IsType fails.
				Exception ex = Record.Exception(() => pool.Target.Add(2, 3));
				while (ex != null && !(ex is CoreException))
					ex = ex.InnerException;
				Assert.IsType<CoreException>(ex);
			}
		}

		private static string ReaderConstant(string name)
		{
			// This reads a private static string of LicenseManager by reflection, so the test's
			// layout uses the reader's own header and separator.
			return (string) typeof(LicenseManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		}

		/// <summary>
		/// BinaryWriter writes a string with a length prefix and an int as four bytes. Flush comes
		/// before ToArray so that everything written is in the stream.
		/// </summary>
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
			// The first part is the header, then the payload's length and the payload itself.
			// After the separator comes a second part: the length 256 and then 256 zero bytes.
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
			// A Trial licence is valid only with a future expiry. A Standard licence is valid only
			// with no expiry, and a type value outside the enum is never valid.
			Assert.True(manager.Validate(new License("o", "l", LicenseType.Trial, DateTime.Now.AddDays(1))));
			Assert.False(manager.Validate(new License("o", "l", LicenseType.Trial, DateTime.Now.AddDays(-1))));
			Assert.False(manager.Validate(new License("o", "l", LicenseType.Trial, null)));
			Assert.True(manager.Validate(new License("o", "l", LicenseType.Standard, null)));
			Assert.False(manager.Validate(new License("o", "l", LicenseType.Standard, DateTime.Now.AddDays(1))));
			Assert.False(manager.Validate(new License("o", "l", (LicenseType) 7, null)));
		}
	}
}
