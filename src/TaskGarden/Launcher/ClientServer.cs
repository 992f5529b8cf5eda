/*
 * Runs a named-pipe server inside its own window station and desktop, launches processes under
 * supplied credentials, and answers queries about those processes; Client is the sending side.
 * Each request follows the same order: the client sets the named pulse event, connects to the
 * pipe, serializes a LaunchInfo or ProcessOperatonInfo, and reads back an RpcResponse. The server
 * waits on the pulse, accepts the one connection, replies, and disconnects. Operations apply only
 * to process ids this server launched, which it records in a set. ServiceCore holds the shared
 * name, builds clients and servers, and runs ServerMain on its own thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

using Microsoft.Win32.SafeHandles;

using WebAlvetor.ABCpdf14.Internal;

using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.Windows;

namespace WebAlvetor.TaskGarden.Launcher
{
	// [AMNL: Do Not Localize]

	[Serializable]
	internal sealed class ProcessOperatonInfo
	{
		public ProcessOperatonInfo(int pid)
		{
			ProcessId = pid;
		}
		public int ProcessId;
		public ProcessOperaton Operaton;
	}

	[Serializable]
	internal sealed class LaunchInfo : ISerializable
	{
		public LaunchInfo(string userName, string domain, SecureString password, bool loadUserProfile, string fileName, string args, string workingDir)
		{
			UserName = userName;
			Domain = domain;
			Password = password;
			LoadUserProfile = loadUserProfile;
			FileName = fileName;
			Args = args;
			WorkingDir = workingDir;
		}
		/// <summary>
		/// Reads back the keys GetObjectData writes. The password travels as a string through
		/// Utils.SerializeSecure and DeserializeSecure because SecureString is not itself
		/// serializable.
		/// </summary>
		internal LaunchInfo(SerializationInfo info, StreamingContext context)
		{
			UserName = info.GetString("UserName");
			Domain = info.GetString("Domain");
			Password = Utils.DeserializeSecure(info.GetString("Password"));
			LoadUserProfile = info.GetBoolean("LoadUserProfile");
			FileName = info.GetString("FileName");
			Args = info.GetString("Args");
			WorkingDir = info.GetString("WorkingDir");
		}
		[SecurityCritical]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("UserName", UserName);
			info.AddValue("Domain", Domain);
			info.AddValue("Password", Utils.SerializeSecure(Password));
			info.AddValue("LoadUserProfile", LoadUserProfile);
			info.AddValue("FileName", FileName);
			info.AddValue("Args", Args);
			info.AddValue("WorkingDir", WorkingDir);
		}
		public string UserName;
		public string Domain;
		public SecureString Password;
		public bool LoadUserProfile;
		public string FileName;
		public string Args;
		public string WorkingDir;
	}

	internal sealed class Server : IDisposable
	{
		// [AMNL: .* Do Not Localize]

		private const string DesktopName	= "Default";

		/// <summary>
		/// FullDesktopName has the form station\desktop and is passed to CreateProcessWithLogon, so
		/// launched processes run on the desktop that ServerMain creates.
		/// </summary>
		private static string WindowStationName { get { return "Service-0x0-1c42f0$."; } }
		private static string FullDesktopName { get { return WindowStationName + @"\" + DesktopName; } }

		public Server(string name, BasicFormatter formatter)
		{
			_name = name;
			_formatter = formatter;

			PipeSecurity pipeSecurity = new PipeSecurity();
			RpcWorker.SetUpPipeSecurity(pipeSecurity);

			// A limit of one server instance means one client at a time; ServerMain handles
			// connections in sequence and disconnects after each reply.
			_server = RpcWorker.NewNamedPipeServerStream(name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.None, 0, 0, pipeSecurity);
		}
		/// <summary>
		/// Returns true only while the pulse event can be opened, which is after ServerMain has
		/// created it. The opened handle is closed at once.
		/// </summary>
		public static bool Exists(string name)
		{
			try
			{
				using (GetPulseForServer(name)) {}
			}
			catch (WaitHandleCannotBeOpenedException)
			{
				return false;
			}
			return true;
		}
		private static string GetPulseName(string name)
		{
			// The Global\ prefix puts the event in the global namespace, so clients in other
			// sessions can open it by the same name.
			return @"Global\" + name + "_Pulse";
		}
		[SecuritySafeCritical]
		public static EventWaitHandle GetPulseForServer(string name)
		{
			return EventWaitHandle.OpenExisting(GetPulseName(name));
		}

		/// <summary>
		/// With no security descriptor, the plain constructor is used. Otherwise CreateEvent is
		/// called directly with the pinned descriptor, and its handle is placed inside a managed
		/// EventWaitHandle.
		/// </summary>
		[SecuritySafeCritical]
		private static EventWaitHandle NewEventWaitHandle(bool initialState, EventResetMode mode, string name, 
			out bool createdNew, EventWaitHandleSecurity eventSecurity)
		{
			byte[] securityDescriptor = (eventSecurity == null) 
				? null : eventSecurity.GetSecurityDescriptorBinaryForm();

			if (securityDescriptor == null)
			{
				return new EventWaitHandle(initialState, mode, name, out createdNew);
			}
			
			EventWaitHandle ewh = new EventWaitHandle(false, EventResetMode.ManualReset);
			// This event exists only as a managed wrapper; its own handle is closed here and
			// replaced by the CreateEvent handle below.
			ewh.SafeWaitHandle.Close();
			
			bool manualReset = (mode == EventResetMode.ManualReset);
			bool state = initialState;

			SafePInvoke.SECURITY_ATTRIBUTES secAttrs = default(SafePInvoke.SECURITY_ATTRIBUTES);
			GCHandle pinnedDesc = default(GCHandle);
			SafeWaitHandle sh;
	
			try
			{
				// Pinning keeps the descriptor's address valid during CreateEvent, and the finally
				// block releases the pin even if the call throws.
				pinnedDesc = SafeUtils.GCHandle_Alloc(securityDescriptor, GCHandleType.Pinned);

				secAttrs.Length = Marshal.SizeOf(typeof(SafePInvoke.SECURITY_ATTRIBUTES));
				secAttrs.SecurityDescriptor = SafeUtils.GCHandle_AddrOfPinnedObject(ref pinnedDesc);

				secAttrs.InheritHandle = 0;	// no

				sh = SafePInvoke.CreateEvent(ref secAttrs, manualReset, state, name);
			}
			finally
			{
				if (pinnedDesc.IsAllocated)
				{
					SafeUtils.GCHandle_Free(ref pinnedDesc);
				}
			}
			
			if ((sh == null) || sh.IsInvalid)
			{
				throw SafeUtils.Marshal_GetExceptionForHR(SafeUtils.Marshal_GetHRForLastWin32Error()) ?? new InvalidOperationException("CreateEvent failed");
			}

			// CreateEvent succeeds whether it creates a named event or opens an existing one; a
			// last error of 183 marks the second case and makes createdNew false.
			createdNew = (SafeUtils.Marshal_GetLastWin32Error() != 183);

			ewh.SafeWaitHandle = sh;
			
			return ewh;
		}

		/// <summary>
		/// Blocks the calling thread until Stop. It creates the window station and makes it the
		/// process's station, then creates the desktop and makes it the thread's desktop, and only
		/// then creates the pulse and enters the request loop.
		/// </summary>
		[SecuritySafeCritical]
		public void ServerMain()
		{
			if (_running)
			{
				throw new InvalidOperationException("Server is already running");
			}

			_running = true;
			SafeWindowStationHandle hwinsta = WindowStation.CreateWindowStation(WindowStationName);

			if (hwinsta.IsInvalid)
			{
				throw new CoreException("CreateWindowStation failed", new System.ComponentModel.Win32Exception());
			}

			using (ScopedSetProcessWindowStation scopedSetProcessWindowStation = new ScopedSetProcessWindowStation(hwinsta))
			{
				SafeWindowDesktopHandle hdesk = WindowStation.CreateDesktop(DesktopName);

				if (hdesk.IsInvalid)
				{
					throw new CoreException("CreateWindowDesktop failed", new System.ComponentModel.Win32Exception());
				}

				using (ScopedSetThreadDesktop scopedSetThreadDesktop = new ScopedSetThreadDesktop(hdesk))
				{
					EventWaitHandleSecurity pulseSecurity = new EventWaitHandleSecurity();
					// Everyone gets Modify and Synchronize so that clients under other accounts can
					// open and signal the pulse.
					pulseSecurity.AddAccessRule(new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Allow));

					bool created;
					_pulse = NewEventWaitHandle(false, EventResetMode.AutoReset, GetPulseName(_name), out created, pulseSecurity);
					// An existing pulse means another server is using this name, so this one
					// refuses to share it.
					if (!created)
					{
						throw new CoreException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Error {0} creating pulse.", _name));
					}
					
					LaunchInfo li = null;
					Process p = null;
				
					try
					{
						while (true)
						{
							// The pulse is auto-reset, so one Set wakes one loop pass. Stop uses
							// the same event with _running cleared, so the loop returns before it
							// blocks in WaitForConnection.
							_pulse.WaitOne();
							
							if (!_running)
							{
								return;
							}
							_server.WaitForConnection();

							// The response starts as Failed and only the success paths change it,
							// so an unrecognized message is answered with Failed and no exception.
							RpcResponse rr = new RpcResponse(RpcStatus.Failed);
				
							object obj = _formatter.Deserialize(_server);							
							_formatter.DeserializationHasSucceeded();
							_formatter.EndDeserializedMessage();

							li = obj as LaunchInfo;
							if (li != null)
							{
								try
								{
									rr.ReturnValue = ProcessCreator.CreateProcessWithLogon(li.UserName, li.Domain, li.Password, li.LoadUserProfile, 
										FullDesktopName, li.FileName, li.Args, li.WorkingDir);
									// Only an int return value is recorded, so only launched
									// process ids become eligible for later operations.
									if (rr.ReturnValue is int)
									{
										_launchedProcessIds.Add((int)rr.ReturnValue);
									}
									rr.Status = RpcStatus.Success;
								}
								catch (Exception ex)
								{
									rr.Exception = ex;
								}

								// Password is SecureString, need to dispose of it.
								if (li.Password != null)
								{
									li.Password.Dispose();
								}
								
								li = null;
							}

							ProcessOperatonInfo opi = obj as ProcessOperatonInfo;
							if (opi != null)
							{
								try
								{
									// Ids not in the set are refused, so clients cannot query,
									// kill or close input on arbitrary processes.
									if (!_launchedProcessIds.Contains(opi.ProcessId))
									{
										throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Process {0} was not launched by this server.", opi.ProcessId));
									}
									switch (opi.Operaton)
									{
										case ProcessOperaton.GetProcessExited:
											p = Process.GetProcessById(opi.ProcessId);
											rr.ReturnValue = p.HasExited;
											if (p.HasExited)
											{
												_launchedProcessIds.Remove(opi.ProcessId);
											}
											rr.Status = RpcStatus.Success;
											break;
										case ProcessOperaton.KillProcess:
											p = Process.GetProcessById(opi.ProcessId);
											p.Kill();
											rr.Status = RpcStatus.Success;
											break;
										case ProcessOperaton.CloseProcessStandardInput:
											p = Process.GetProcessById(opi.ProcessId);
											p.StandardInput.Close();
											rr.Status = RpcStatus.Success;
											break;
									}
								}
								catch (Exception ex)
								{
									// For an exit query, any failure, for example GetProcessById
									// throwing because the process is gone, is reported as exited
									// and the id is dropped from the set.
									if (opi.Operaton == ProcessOperaton.GetProcessExited)
									{
										_launchedProcessIds.Remove(opi.ProcessId);
										rr.ReturnValue = true;
										rr.Status = RpcStatus.Success;
									}
									else
									{
										rr.Exception = ex;
									}
								}

								// Resetting p to null stops the finally block from closing the
								// same process again.
								if (p != null)
								{
									p.Close();
									p.Dispose();
									p = null;
								}
							}

							// A reply is written even after a failure; disconnecting afterwards
							// frees the single pipe instance for the next WaitForConnection.
							_formatter.Serialize(_server, rr);
							_formatter.EndSerializedMessage();

							if (_server.IsConnected)
							{
								_server.Disconnect();
							}
						}
					}
					finally
					{
						/* in an exception case we need to clean up */
						if (li != null)
						{
							if (li.Password != null)
							{
								li.Password.Dispose();
							}
						} 
						if (p != null)
						{
							p.Close();
							p.Dispose();
						}
					}
				}
			}
		}

		/// <summary>
		/// The flag is cleared before Set so that the woken loop sees it and returns.
		/// </summary>
		public void Stop()
		{
			_running = false;
			_pulse.Set();
		}

		public void Dispose()
		{
			if (_server != null)
			{
				_server.Dispose();
			}
			if (_pulse != null)
			{
				_pulse.Close();
			}
		}

		private bool _running = false;
		private readonly HashSet<int> _launchedProcessIds = new HashSet<int>();
		private NamedPipeServerStream _server;
		private EventWaitHandle _pulse;
		private string _name;
		private BasicFormatter _formatter;
	}

	internal sealed class Client : IDisposable
	{ 
		public Client(string serverPipeName, BasicFormatter formatter)
		{
			_client = new NamedPipeClientStream(serverPipeName);
			_formatter = formatter;
			_pulse = Server.GetPulseForServer(serverPipeName);
		}
		public void Dispose()
		{
			if (_client != null)
			{
				_client.Dispose();
			}
			if (_pulse != null)
			{
				_pulse.Close();
			}
		}

		/// <summary>
		/// The pulse is set before Connect so that the server leaves WaitOne and reaches
		/// WaitForConnection, which Connect then waits for.
		/// </summary>
		public IProcess LaunchAsUser(
			string userName, string domain, SecureString password, bool loadUserProfile, 
			string fileName, string args, string workingDir)
		{
			_pulse.Set();

			LaunchInfo li = new LaunchInfo(userName, domain, password, loadUserProfile, fileName, args, workingDir);

			_client.Connect();
			_formatter.Serialize(_client, li);
			_formatter.EndSerializedMessage();
			
			RpcResponse rr = (RpcResponse)_formatter.Deserialize(_client);
			_formatter.DeserializationHasSucceeded();
			_formatter.EndDeserializedMessage();
		
			if (rr.Status != RpcStatus.Success)
			{
				throw new CoreException("Remote call failed", rr.Exception);
			}

			// ReturnValue is the launched process id; ServicedProcess wraps the local Process for
			// that id.
			return new ServicedProcess((int)rr.ReturnValue, _formatter);
		}

		public bool ProcessHasExited(int pid)
		{
			RpcResponse rr = OperateOnProcess(pid, ProcessOperaton.GetProcessExited);

			if (rr.Status != RpcStatus.Success)
			{
				throw new CoreException("Remote call failed", rr.Exception);
			}
			// Any return value that is not a bool counts as not exited.
			return ((rr.ReturnValue is bool) && ((bool) rr.ReturnValue));
		}
		public void KillProcess(int pid)
		{
			RpcResponse rr = OperateOnProcess(pid, ProcessOperaton.KillProcess);

			if (rr.Status != RpcStatus.Success)
			{
				throw new CoreException("Remote call failed", rr.Exception);
			}
		}
		public void CloseProcessStandardInput(int pid)
		{
			RpcResponse rr = OperateOnProcess(pid, ProcessOperaton.CloseProcessStandardInput);

			if (rr.Status != RpcStatus.Success)
			{
				throw new CoreException("Remote call failed", rr.Exception);
			}
		}

		/// <summary>
		/// Shared request path for the three process operations; on a send or receive failure the
		/// formatter is told deserialization failed before the exception is rethrown.
		/// </summary>
		private RpcResponse OperateOnProcess(int pid, ProcessOperaton op)
		{
			_pulse.Set();

			_client.Connect();
			RpcResponse rr;
			ProcessOperatonInfo opi = new ProcessOperatonInfo(pid);
			opi.Operaton = op;

			try
			{
				_formatter.Serialize(_client, opi);
				_formatter.EndSerializedMessage();

				rr = (RpcResponse) _formatter.Deserialize(_client);
			}
			catch
			{
				_formatter.DeserializationHasFailed();
				throw;
			}

			_formatter.DeserializationHasSucceeded();
			_formatter.EndDeserializedMessage();
			return rr;
		}

		/// <summary>
		/// A SimpleProcess over the local Process whose exit check, kill and stdin close are sent
		/// to the server, with a fresh Client made and disposed for each call.
		/// </summary>
		internal sealed class ServicedProcess : SimpleProcess
		{
			public ServicedProcess(int pid, BasicFormatter formatter) : base(Process.GetProcessById(pid), true)
			{
				_formatter = formatter;
			}

			public override bool HasExited
			{
				get
				{
					using (Client client = ServiceCore.MakeClient(_formatter))
					{
						return client.ProcessHasExited(Id);
					}
				}
			}
			public override void Kill()
			{
				using (Client client = ServiceCore.MakeClient(_formatter))
				{
					client.KillProcess(Id);
				}
			}
			/// <summary>
			/// Closing stdin is tried locally first; only if that throws is the request sent to the
			/// server.
			/// </summary>
			public override void CloseStandardInput()
			{
				try
				{
					base.CloseStandardInput();
				}
				catch
				{
					using (Client client = ServiceCore.MakeClient(_formatter))
					{
						client.CloseProcessStandardInput(Id);
					}
				}
			}

			private readonly BasicFormatter _formatter;
		}

		private NamedPipeClientStream _client;
		private BasicFormatter _formatter;
		private EventWaitHandle _pulse;
	}

	public sealed class ServiceCore : IDisposable
	{
		private static BasicFormatterCache _cache;

		private Server _server;
		private Thread _serverThread;
		
		public ServiceCore() {}

		private static string sServerName = "TaskGarden_Launch3009";
		private static int sClientMakeCount = 0;

		/// <summary>
		/// Server and clients derive both the pipe name and the pulse name from this value, so a
		/// change must happen on both sides before they start.
		/// </summary>
		public static string ServerName { get { return ServiceCore.sServerName; } set { ServiceCore.sServerName = value; } }
		public static int ClientMakeCount { get { return ServiceCore.sClientMakeCount; } set { ServiceCore.sClientMakeCount = value; } }		

		/// <summary>
		/// The counter is incremented with Interlocked, so concurrent callers each add one.
		/// </summary>
		internal static Client MakeClient(BasicFormatter formatter)
		{
			Interlocked.Increment(ref sClientMakeCount);
			return new Client(sServerName, formatter);
		}
		/// <summary>
		/// The formatter cache is created on first use and shared by later servers.
		/// </summary>
		internal static Server MakeServer()
		{
			if (_cache == null)
			{
				BasicFormatterCache.SetNewCache(ref _cache);
			}
			return new Server(sServerName, _cache.NewFormatter());
		}

		public static bool IsRunning
		{
			get
			{
				return Server.Exists(sServerName);
			}
		}
		/// <summary>
		/// ServerMain blocks its thread until Stop sets the pulse with the running flag cleared.
		/// </summary>
		public void Start()
		{
			_server = MakeServer();
			_serverThread = new Thread(_server.ServerMain);
			_serverThread.Start();
		}
		/// <summary>
		/// Join waits for ServerMain to return before the server's pipe and pulse are disposed.
		/// </summary>
		public void Stop()
		{
			_server.Stop();
			_serverThread.Join();
			if (_server != null)
			{
				_server.Dispose();
			}
		}
		public void Dispose()
		{
			_server.Dispose();
		}
	}
}
