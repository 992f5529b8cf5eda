// Stand-in for the ABCChrome worker program (see README, "Stand-ins"): Debian's headless chromium,
// found on the PATH and started for one request with a profile of its own, driven through its
// DevTools protocol over a WebSocket on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace WebAlvetor.ABCChrome
{
	internal sealed class Chromium : IDisposable
	{
		private readonly JavaScriptSerializer mJson = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
		private readonly ClientWebSocket mSocket = new ClientWebSocket();
		private readonly List<Dictionary<string, object>> mEvents = new List<Dictionary<string, object>>();
		private readonly byte[] mBuffer = new byte[65536];
		private readonly MemoryStream mMessage = new MemoryStream();
		private readonly string mProfile;
		private readonly string mLogFile;
		private readonly DateTime mDeadline;
		private readonly Action mCheck;
		private readonly object mLogLock = new object();
		private Process mProcess;
		private Task<WebSocketReceiveResult> mReceive;
		private int mLastId;

		/// <summary>
		/// Starts chromium and connects to it. Until deadline, check is called while waiting.
		/// </summary>
		public Chromium(string profile, bool noProxy, string logFile, DateTime deadline, Action check)
		{
			mProfile = profile;
			mLogFile = logFile;
			mDeadline = deadline;
			mCheck = check;
			string exe = FindOnPath("chromium");
			if (exe == null)
				throw new Exception("chromium is not available: it was not found on the PATH.");
			Directory.CreateDirectory(profile);
			string args = "--headless --no-sandbox --disable-gpu --disable-quic --no-first-run --disable-background-networking --disable-component-update --disable-sync"
				+ " --remote-debugging-address=127.0.0.1 --remote-debugging-port=0 --user-data-dir=\"" + profile + "\"" + (noProxy ? " --no-proxy-server" : "") + " about:blank";
			ProcessStartInfo si = new ProcessStartInfo(exe, args);
			si.UseShellExecute = false;
			si.RedirectStandardOutput = true;
			si.RedirectStandardError = true;
			mProcess = Process.Start(si);
			mProcess.OutputDataReceived += Log;
			mProcess.ErrorDataReceived += Log;
			mProcess.BeginOutputReadLine();
			mProcess.BeginErrorReadLine();
			try
			{
				// Chromium writes the port it listens on and the browser's path into its profile.
				string portFile = Path.Combine(profile, "DevToolsActivePort");
				string[] lines = null;
				while (lines == null || lines.Length < 2)
				{
					Wait();
					try
					{
						lines = File.Exists(portFile) ? File.ReadAllLines(portFile) : null;
					}
					catch (IOException)
					{
						lines = null;
					}
				}
				Finish(mSocket.ConnectAsync(new Uri("ws://127.0.0.1:" + lines[0].Trim() + lines[1].Trim()), CancellationToken.None));
			}
			catch (Exception)
			{
				Dispose();
				throw;
			}
		}

		/// <summary>
		/// The events received so far, in order.
		/// </summary>
		public List<Dictionary<string, object>> Events { get { return mEvents; } }

		/// <summary>
		/// Calls a DevTools method (of the browser, or of the page session given) and returns its
		/// result. Events that come first are kept.
		/// </summary>
		public Dictionary<string, object> Call(string session, string method, Dictionary<string, object> parameters)
		{
			int id = ++mLastId;
			Dictionary<string, object> msg = new Dictionary<string, object>();
			msg["id"] = id;
			msg["method"] = method;
			msg["params"] = parameters ?? new Dictionary<string, object>();
			if (session != null)
				msg["sessionId"] = session;
			Finish(mSocket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(mJson.Serialize(msg))), WebSocketMessageType.Text, true, CancellationToken.None));
			while (true)
			{
				Dictionary<string, object> reply = Receive();
				if (!reply.ContainsKey("id"))
				{
					mEvents.Add(reply);
					continue;
				}
				if (Convert.ToInt32(reply["id"]) != id)
					continue;
				object error;
				if (reply.TryGetValue("error", out error))
					throw new Exception(method + ": " + ((Dictionary<string, object>)error)["message"]);
				return (Dictionary<string, object>)reply["result"];
			}
		}

		/// <summary>
		/// Waits for an event.
		/// </summary>
		public void WaitEvent(string method)
		{
			while (mEvents.Find(e => (string)e["method"] == method) == null)
				mEvents.Add(Receive());
		}

		private Dictionary<string, object> Receive()
		{
			mMessage.SetLength(0);
			while (true)
			{
				if (mReceive == null)
					mReceive = mSocket.ReceiveAsync(new ArraySegment<byte>(mBuffer), CancellationToken.None);
				Task<WebSocketReceiveResult> receive = mReceive;
				Finish(receive);
				mReceive = null;
				WebSocketReceiveResult result = receive.Result;
				if (result.MessageType == WebSocketMessageType.Close)
					throw new Exception("chromium closed its DevTools connection.");
				mMessage.Write(mBuffer, 0, result.Count);
				if (result.EndOfMessage)
					return (Dictionary<string, object>)mJson.DeserializeObject(Encoding.UTF8.GetString(mMessage.GetBuffer(), 0, (int)mMessage.Length));
			}
		}

		/// <summary>
		/// Waits for a task to end; its error is thrown.
		/// </summary>
		private void Finish(Task task)
		{
			while (!task.IsCompleted)
				Wait();
			if (task.IsFaulted)
				throw task.Exception.GetBaseException();
		}

		/// <summary>
		/// One turn of waiting: throws once the work should end.
		/// </summary>
		private void Wait()
		{
			mCheck();
			if (DateTime.UtcNow > mDeadline)
				throw new TimeoutException("The page did not load in time.");
			if (mProcess.HasExited)
				throw new Exception("chromium ended with exit code " + mProcess.ExitCode + ".");
			Thread.Sleep(10);
		}

		private void Log(object sender, DataReceivedEventArgs e)
		{
			if (e.Data == null || string.IsNullOrEmpty(mLogFile))
				return;
			lock (mLogLock)
			{
				try { File.AppendAllText(mLogFile, e.Data + Environment.NewLine); } catch (IOException) { }
			}
		}

		private static string FindOnPath(string name)
		{
			foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator))
			{
				if (dir.Length > 0 && File.Exists(Path.Combine(dir, name)))
					return Path.Combine(dir, name);
			}
			return null;
		}

		/// <summary>
		/// Closes chromium (asked to close, killed after five seconds) and deletes its profile.
		/// </summary>
		public void Dispose()
		{
			if (!mProcess.HasExited)
			{
				try
				{
					if (mSocket.State == WebSocketState.Open)
						mSocket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes("{\"id\":0,\"method\":\"Browser.close\"}")), WebSocketMessageType.Text, true, CancellationToken.None).Wait(1000);
				}
				catch (Exception)
				{
				}
				if (!mProcess.WaitForExit(5000))
				{
					try { mProcess.Kill(); } catch (InvalidOperationException) { }
					mProcess.WaitForExit(5000);
				}
			}
			mSocket.Dispose();
			mProcess.Dispose();
			try { Directory.Delete(mProfile, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
		}
	}
}
