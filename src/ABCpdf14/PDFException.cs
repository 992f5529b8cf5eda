using Microsoft.Win32.SafeHandles;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// Represent an (API) exception.
	/// </summary>
	[Serializable()]
	public sealed class PDFException : System.Exception
{
	#region extensions
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int RetryTask
	{
		get { return mRetryTask; }
		set { mRetryTask = value; }
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int mRetryTask;
	#endregion

	/// <summary>
	/// When true, prefer PDF exceptions over Win32 exceptions.
	/// </summary>
	public static bool Preferred
	{
		get { return mPreferred; }
		set { mPreferred = value; }
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static bool mPreferred;

	private PDFException() { }

	private PDFException(string message) : base(message) { }

	private PDFException(string message, Exception inner) : base(message, inner) { }

	#region Serialization Constructor
    /// <summary>
	/// Constructor for ISerializable.
	/// </summary>
	[Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
    internal PDFException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
		// This key must match the one written in GetObjectData, or the retry value is lost on a
		// round trip.
		RetryTask = info.GetInt32("145cd5fe4f20");
    }
	#endregion

	#region Serialization GetObjectData
	/// <summary>
	/// Implement ISerializable.
	/// </summary>
	[Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
	[System.Security.SecurityCritical]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
		info.AddValue("145cd5fe4f20", RetryTask);
    }
	#endregion

	/// <summary>
	/// Gets the error code.
	/// </summary>
	/// <returns>
	/// The error code.
	/// </returns>
	/// <seealso cref="T:System.Exception"/>
	public int HResult
	{
		// This property hides Exception.HResult so that only library code can set the code.
		get { return base.HResult; }
		internal set { base.HResult = value; }
	}

	/// <summary>
	/// Transcode a native exception for the external API.
	/// </summary>
	internal static Exception Transcode(Exception ex, bool avoidPDFExceptions = false)
	{
		Options o = new Options();
		// The request to avoid PDF exceptions is honoured only while Preferred is false.
		return o.Transcode(ex, avoidPDFExceptions && !Preferred);
	}

	/// <summary>
	/// Create a native exception for the external API.
	/// </summary>
	/// <param name="msg">Exception message.</param>
	/// <returns>Exception.</returns>
	internal static Exception Create(string msg)
	{
		Options o = new Options();
		return o.Create(msg);
	}

	/// <summary>
	/// Create a native exception for the external API.
	/// </summary>
	/// <param name="msg">Exception message.</param>
	/// <param name="inner">Inner exception.</param>
	/// <returns>Exception.</returns>
	internal static Exception Create(string msg, Exception inner)
	{
		Options o = new Options();
		return o.Create(msg, inner);
	}

	/// <summary>
	/// Create a native exception for the external API.
	/// </summary>
	/// <param name="msg">Exception message.</param>
	/// <param name="hresult">Inner exception HResult.</param>
	/// <param name="inner">Inner exception.</param>
	/// <returns>Exception.</returns>
	internal static Exception Create(string msg, int hresult, Exception inner)
	{
		Options o = new Options();
		return o.Create(msg, hresult, inner);
	}

	/// <summary>
	/// Get full message.
	/// </summary>
	/// <param name="e">Exception.</param>
	/// <returns>Exception chain message.</returns>
	internal static string GetFullMessage(Exception e)
	{
		StringBuilder s = new StringBuilder();
		int i = 0;
		// The walk is capped at 20 exceptions in the chain, which bounds both very deep chains and
		// cyclic ones.
		while (e != null && i < 20)
		{
			if (e.Message.Length > 0)
			{
				if (i > 0)
					s.Append(' ');
				s.Append(e.Message);
			}

			// Data entries are appended in braces. Strings are quoted, byte arrays are shown in
			// base64, and other values show only their type name.
			if (e != null && e.Data.Count > 0)
			{
				s.Append("{");
				foreach (System.Collections.DictionaryEntry de in e.Data)
				{
					s.Append(de.Key.ToString() + ":");
					if (de.Value == null)
						s.Append("null");
					else if (de.Value is string)
						s.Append("\"" + ((string)de.Value) + "\"");
					else if (de.Value is byte[])
						s.Append("<base64>" + Convert.ToBase64String((byte[])de.Value));
					else
						s.Append("<" + de.Value.GetType().ToString());

					s.Append(' ');
				}
			}

			e = e.InnerException;
			i++;
		}
		return s.ToString();
	}

	internal static int GetHRForException(Exception exc)
	{
		return SafeUtils.Marshal_GetHRForException(exc);
	}

	/// <summary>
	/// For an exception, report back options governing the exception behaviour.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct Options
	{
		/// <summary>
		/// Do not log this exception.
		/// </summary>
		public bool NoLog;

		/// <summary>
		/// Debug log.
		/// </summary>
		public static StringBuilder DebugLog;

		/// <summary>
		/// Convert exceptions.
		/// </summary>
		public Exception Transcode(Exception ex, bool avoidPDFExceptions)
		{
			// Avoidance applies only when the calling code's namespace version is 14 or higher. A
			// result of 0 means no versioned frame was found.
			if (avoidPDFExceptions && GetNamespaceVersion() < 14)
				avoidPDFExceptions = false;

			if (avoidPDFExceptions || !UseAppExceptions())
			{
				if (!NoLog && XSettings.LogErrors)
					Log.Error(GetFullMessage(ex));
				return ex;
			}

			// An exception that is already a PDFException is returned as is, without being logged
			// a second time.
			PDFException target = ex as PDFException;
			if (target != null)
				return target;

			target = new PDFException(ex.Message, ex);
			if (!NoLog && XSettings.LogErrors)
				Log.Error(GetFullMessage(target));
			AppendLog(target);
			return target;
		}

		/// <summary>
		/// Convert exceptions.
		/// </summary>
		public Exception Transcode(string message, string prefix, Exception ex)
		{
			PDFException target = ex as PDFException;
			if (target != null)
				return Create(prefix + target.Message, target.HResult, target.InnerException);
			return Create(message, ex);
		}

		/// <summary>
		/// Create an exception with given message.
		/// </summary>
		public Exception Create(string msg)
		{
			// No HRESULT: the engine is managed code here and sets no Win32 error, so the last one
			// is stale (left by other calls, such as the runtime's own file probes under Mono).
			return Create(msg, 0, null);
		}

		/// <summary>
		/// Create an exception with nested exception.
		/// </summary>
		public Exception Create(string msg, Exception inner)
		{
			// When no inner exception is given, the code tries to derive one from an internal
			// error code found in the message text.
			if (inner == null)
				inner = GetExceptionForErrorText(msg);
			msg = VetMessage(msg);
			
			Exception e;
			if (UseAppExceptions())
				e = new PDFException(msg, inner);
			else
				e = new Exception(msg, inner);

			if (!NoLog && XSettings.LogErrors)
				Log.Error(GetFullMessage(e));
			AppendLog(e);
			return e;
		}

		/// <summary>
		/// Create an exception with code and nested exception.
		/// </summary>
		public Exception Create(string msg, int hresult, Exception inner)
		{
			if (inner == null)
				inner = GetExceptionForHR(hresult);

			if (UseAppExceptions())
			{
				Exception exc = Create(msg, inner);
				if (exc is PDFException)
					((PDFException)exc).HResult = hresult;
				return exc;
			}

			// ExternalException is used only for a failing HRESULT with a nonzero code part;
			// anything else becomes a plain Exception.
			Exception e =
				Internal.HResult.Failed(hresult) && Internal.HResult.GetCode(hresult) != 0 ?
				new System.Runtime.InteropServices.ExternalException(msg, hresult) :
				new Exception(msg);
			if (!NoLog && XSettings.LogErrors)
				Log.Error(GetFullMessage(e));
			return e;
		}

		private static Exception GetExceptionForHR(int hresult)
		{
			Exception exc = SafeUtils.Marshal_GetExceptionForHR(hresult);
			// A COMException is treated as carrying no specific meaning, so no inner exception is
			// attached.
			if (exc is System.Runtime.InteropServices.COMException)
				return null;
			return exc;
		}

		private static Exception GetExceptionForErrorText(string text)
		{
			if (String.IsNullOrEmpty(text))
				return null;

			int start = text.IndexOf(".. Internal (api) error @ ", StringComparison.Ordinal);
			if (start < 0)
				return null;
			Regex regex = new Regex(am.bkh(-420739041));
			Match m = regex.Match(text, start);
			if (!m.Success || m.Groups.Count < 3)
				return null;
			int code;
			// A code of zero, or one that cannot be parsed, gives no inner exception.
			if (!Int32.TryParse(m.Groups[2].Value, out code) || code == 0)
				return null;

			return GetExceptionForHR(Internal.HResult.FromWin32(code));
		}

		private static Exception CloneWithInner(Exception inner, string message, Exception ex)
		{
			if (inner != null)
			{
				Type t = inner.GetType();
				if (ex != null)
				{
					ConstructorInfo ctor = t.GetConstructor(new Type[] { typeof(string), typeof(Exception) });
					if (ctor != null)
						return (Exception)ctor.Invoke(new object[] { message, ex });
				}
				else
				{
					ConstructorInfo ctor = t.GetConstructor(new Type[] { typeof(string) });
					if (ctor != null)
						return (Exception)ctor.Invoke(new object[] { message });
				}
			}
			return new Exception(message, ex);
		}

		public bool UseAppExceptions()
		{
			// exceptions are engine agnostic
			return true;
		}

		/// <summary>
		/// Returns the version from the first stack frame in a numbered namespace. For example,
		/// WebAlvetor.ABCpdf14.Operations gives 14. Types in the Core namespace are skipped.
		/// </summary>
		public int GetNamespaceVersion()
		{
			const string prefix = "WebAlvetor.ABCpdf";
			const string corePrefix = "WebAlvetor.ABCpdfCore";
			StackFrame[] frames = (new StackTrace(false)).GetFrames();
			foreach (StackFrame frame in frames)
			{
				MethodBase m = frame.GetMethod();
				if (m != null)
				{
					Type t = m.DeclaringType;
					if (t != null)
					{
						string tn = t.FullName;
						if (tn != null && !tn.StartsWith(corePrefix) && tn.StartsWith(prefix))
						{
							tn = tn.Substring(prefix.Length);
							int p = tn.IndexOf('.');
							if (p > 0)
							{
								tn = tn.Substring(0, p);
								int v;
								if (int.TryParse(tn, out v))
									return v;
							}
						}
					}
				}
			}
			return 0;
		}

		internal static string VetMessage(string text)
		{
			// The message is trimmed and given a closing period, so "Timeout must be positive"
			// becomes "Timeout must be positive.". An empty message stays empty.
			text = text.Trim();
			if (text.Length > 0)
			{
				char c = text[text.Length - 1];
				if (c != '.' && c != '!' && c != '?')
					text += ".";
			}
			return text;
		}

		internal static void AppendLog(System.Exception ex)
		{
			if (DebugLog == null)
				return;
			if (ex == null)
				return;

			lock (DebugLog)
			{
				// The log is trimmed before appending, which keeps it bounded.
				Options.TidyUp();

				DebugLog.AppendLine("----{e}");
				DebugLog.AppendLine(GetFullMessage(ex));
				DebugLog.AppendLine("----");
			}
		}

		public static void TidyUp()
		{
			if (DebugLog == null)
				return;

			lock (DebugLog)
			{
				// Once the log exceeds 1,048,576 characters, the first 524,288 are dropped and a
				// truncation marker is put in their place.
				if (DebugLog.Length > 1048576) // 2048 * 512
				{
					string s = DebugLog.ToString().Substring(524288);  // 1024 * 512
					DebugLog.Clear();
					DebugLog.AppendLine("----{.. previous log truncated ..}");
					DebugLog.Append("----");
					DebugLog.Append(s);
				}
			}
		}
	}
}
}
