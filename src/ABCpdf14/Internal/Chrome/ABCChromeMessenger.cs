using System;
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
	/// <summary>
	/// Exchanges messages with the Chrome worker through its message file (the --mcw-file of its
	/// command line). The library writes a request there; the worker replaces it with its
	/// progress messages and finally its result. Each write goes to a side file first and is then
	/// moved into place, so a reader never sees half a message.
	/// </summary>
	internal sealed class ABCChromeMessenger
	{
		private readonly string mPath;

		public ABCChromeMessenger(string path)
		{
			mPath = path;
		}

		public void Send(ABCChromeMessage msg)
		{
			Logger.LogMessage("SEND MESSAGE {0}", msg);
			Write(mPath, msg.Serialize());
		}

		/// <summary>
		/// The worker's latest message about the job, or null while there is none (the file still
		/// holds the request, holds another job's message, or cannot be read yet). A result is
		/// taken out of the file; a progress message stays until the worker replaces it. A reply
		/// that cannot be parsed is returned too, so that the caller sees it is not valid.
		/// </summary>
		public ABCChromeMessage Receive(string guid)
		{
			string text;
			try
			{
				if (!File.Exists(mPath))
					return null;
				text = File.ReadAllText(mPath, Encoding.UTF8);
			}
			catch (IOException)
			{
				return null;
			}
			catch (UnauthorizedAccessException)
			{
				return null;
			}
			ABCChromeMessage msg = ABCChromeMessage.Parse(text);
			if (msg.Type == ABCChromeMessage.MsgType.REQUEST)
				return null;
			if (msg.IsValid && msg.Get(ABCChromeMessage.Field.GUID) != guid)
				return null;
			if (msg.Type != ABCChromeMessage.MsgType.PROGRESS)
				TempFile.DeleteFile(mPath);
			return msg;
		}

		/// <summary>
		/// Writes text to path through a side file moved into place.
		/// </summary>
		internal static void Write(string path, string text)
		{
			string side = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
			File.WriteAllText(side, text, new UTF8Encoding(false));
			if (File.Exists(path))
				File.Delete(path);
			File.Move(side, path);
		}
	}
}
