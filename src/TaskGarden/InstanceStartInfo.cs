using System;
using System.Security;

namespace WebAlvetor.TaskGarden
{
	/// <summary>
	/// How the worker process of an instance is started: the account it runs under, its working
	/// folder, and the launch route.
	/// </summary>
	internal sealed class InstanceStartInfo
	{
		/// <summary>The account to run the worker under; null runs it as this process's user.</summary>
		public string UserName;
		public string Domain;
		public SecureString Password;
		public bool LoadUserProfile;
		/// <summary>The worker's working folder; null keeps this process's.</summary>
		public string WorkingDirectory;
		public RunIn RunIn;
		/// <summary>
		/// For debugging workers: the worker may take any time to connect, and the pool's idle and
		/// recycle limits may go below one second.
		/// </summary>
		public bool DebugMode;

		public InstanceStartInfo Clone()
		{
			InstanceStartInfo info = new InstanceStartInfo();
			info.Copy(this);
			return info;
		}

		/// <summary>Takes every value from the other start info; the password is copied, not shared.</summary>
		public void Copy(InstanceStartInfo other)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}
			UserName = other.UserName;
			Domain = other.Domain;
			Password = other.Password == null ? null : other.Password.Copy();
			LoadUserProfile = other.LoadUserProfile;
			WorkingDirectory = other.WorkingDirectory;
			RunIn = other.RunIn;
			DebugMode = other.DebugMode;
		}
	}
}
