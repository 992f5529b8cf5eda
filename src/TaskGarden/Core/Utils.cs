using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>File and password helpers of the pool and the launcher.</summary>
	internal static class Utils
	{
		public static string GetFullPath(string path)
		{
			return Path.GetFullPath(path);
		}

		/// <summary>Replaces the whole content of the stream with the content of the file.</summary>
		public static void FileToStream(string fileName, Stream destination)
		{
			using (FileStream source = File.OpenRead(fileName))
			{
				destination.Position = 0;
				source.CopyTo(destination);
				destination.SetLength(destination.Position);
				destination.Flush();
			}
		}

		/// <summary>
		/// The password as text that only this machine can turn back into it (data protection in
		/// machine scope), so it can be sent to the launcher service, which runs as another user.
		/// </summary>
		[SecuritySafeCritical]
		public static string SerializeSecure(SecureString password)
		{
			if (password == null)
			{
				return null;
			}
			IntPtr p = Marshal.SecureStringToGlobalAllocUnicode(password);
			byte[] plain = new byte[password.Length * 2];
			try
			{
				Marshal.Copy(p, plain, 0, plain.Length);
				return Convert.ToBase64String(ProtectedData.Protect(plain, null, DataProtectionScope.LocalMachine));
			}
			finally
			{
				Array.Clear(plain, 0, plain.Length);
				Marshal.ZeroFreeGlobalAllocUnicode(p);
			}
		}

		[SecuritySafeCritical]
		public static SecureString DeserializeSecure(string text)
		{
			if (text == null)
			{
				return null;
			}
			byte[] plain = ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.LocalMachine);
			try
			{
				SecureString password = new SecureString();
				for (int i = 0; i + 1 < plain.Length; i += 2)
				{
					password.AppendChar((char) (plain[i] | (plain[i + 1] << 8)));
				}
				password.MakeReadOnly();
				return password;
			}
			finally
			{
				Array.Clear(plain, 0, plain.Length);
			}
		}
	}
}
