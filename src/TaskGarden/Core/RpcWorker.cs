using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

using WebAlvetor.TaskGarden.EnvironmentSpecific;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// The worker side of a pool instance. The worker program that ProcessGenerator compiles calls
	/// EnterServer, which serves the instance's named pipe: every connection gets a thread of its
	/// own, so calls that share the instance run side by side on the one target object.
	/// Arguments: the pipe name, the caller's process id and a folder to find the caller's
	/// assemblies in. The worker quits when its standard input closes or the caller's process ends.
	/// </summary>
	internal sealed class RpcWorker
	{
		private readonly string _pipeName;
		private readonly BasicFormatterCache _cache;
		private object _target;

		private RpcWorker(string pipeName)
		{
			_pipeName = pipeName;
			BasicFormatterCache.SetNewCache(ref _cache);
		}

		/// <summary>
		/// Entry point of the worker program: takes over assembly resolving from the program's boot
		/// resolver, then serves the pipe until the process ends.
		/// </summary>
		public static void EnterServer(int loadingStrategy, Func<Dictionary<string, Assembly>> removeHandler, string[] args)
		{
			Dictionary<string, Assembly> loaded = removeHandler();
			string probeFolder = args.Length > 2 ? args[2] : null;
			AssemblyResolver resolver = new AssemblyResolver(loaded, (LoadingStrategy) loadingStrategy,
				Path.GetDirectoryName(typeof(RpcWorker).Assembly.Location), probeFolder);
			AppDomain.CurrentDomain.AssemblyResolve += resolver.Resolve;

			if (args.Length < 2)
			{
				throw new ArgumentException("The worker needs a pipe name and the caller's process id.", "args");
			}
			WatchCaller(int.Parse(args[1], CultureInfo.InvariantCulture));
			new RpcWorker(args[0]).Serve();
		}

		/// <summary>Ends this process when standard input closes or the caller's process is gone.</summary>
		private static void WatchCaller(int callerId)
		{
			if (Console.IsInputRedirected)
			{
				Thread input = new Thread(() =>
				{
					try
					{
						Stream stdin = Console.OpenStandardInput();
						byte[] buffer = new byte[256];
						while (stdin.Read(buffer, 0, buffer.Length) > 0)
						{
						}
					}
					catch
					{
					}
					Environment.Exit(0);
				});
				input.IsBackground = true;
				input.Start();
			}
			Thread caller = new Thread(() =>
			{
				while (true)
				{
					try
					{
						using (Process.GetProcessById(callerId))
						{
						}
					}
					catch (ArgumentException)
					{
						Environment.Exit(0);
					}
					Thread.Sleep(1000);
				}
			});
			caller.IsBackground = true;
			caller.Start();
		}

		private void Serve()
		{
			PipeSecurity security = new PipeSecurity();
			SetUpPipeSecurity(security);
			while (true)
			{
				NamedPipeServerStream server = NewNamedPipeServerStream(_pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
					PipeTransmissionMode.Byte, PipeOptions.None, 0, 0, security);
				server.WaitForConnection();
				Thread thread = new Thread(ServeConnection);
				thread.IsBackground = true;
				thread.Start(server);
			}
		}

		private void ServeConnection(object state)
		{
			NamedPipeServerStream stream = (NamedPipeServerStream) state;
			BasicFormatter formatter = _cache.NewFormatter();
			try
			{
				while (true)
				{
					RpcRequest request;
					try
					{
						request = (RpcRequest) formatter.Deserialize(stream);
						formatter.DeserializationHasSucceeded();
					}
					catch (EndOfStreamException)
					{
						return;
					}
					catch (IOException)
					{
						return;
					}
					catch (Exception ex)
					{
						// The message was read whole, so the connection goes on with the next one.
						formatter.DeserializationHasFailed();
						formatter.EndDeserializedMessage();
						new RpcProgressResponse(formatter, stream, -1).Complete(RpcStatus.Failed, null, ex, null);
						continue;
					}
					formatter.EndDeserializedMessage();

					RpcProgressResponse response = new RpcProgressResponse(formatter, stream, request.Timeout);
					object returnValue;
					object[] outArgs;
					try
					{
						returnValue = Run(request, response, out outArgs);
					}
					catch (Exception ex)
					{
						Fail(response, ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
						continue;
					}
					try
					{
						response.Complete(RpcStatus.Success, returnValue, null, outArgs);
					}
					catch (SerializationException ex)
					{
						Fail(response, new CoreException("The result of the call cannot be sent back: " + ex.Message));
					}
				}
			}
			catch (IOException)
			{
				// The caller went away while a reply was being sent.
			}
			finally
			{
				stream.Dispose();
			}
		}

		/// <summary>Sends the exception, or a CoreException with its type and message when it cannot be serialized.</summary>
		private static void Fail(RpcProgressResponse response, Exception ex)
		{
			try
			{
				response.Complete(RpcStatus.Failed, null, ex, null);
			}
			catch (SerializationException)
			{
				response.Complete(RpcStatus.Failed, null, new CoreException(ex.GetType().FullName + ": " + ex.Message), null);
			}
		}

		private object Run(RpcRequest request, RpcProgressResponse response, out object[] outArgs)
		{
			outArgs = null;
			MethodInfo method = request.Method.Resolve();
			if (request.Kind == RpcRequest.Start)
			{
				_target = method.Invoke(request.Target, null);
				return null;
			}
			object target = request.Target;
			if (request.OnInstance)
			{
				target = _target;
				if (target == null)
				{
					throw new CoreException("The worker has no target object: the instance was not started.");
				}
			}
			object[] args = request.Args ?? new object[0];
			if (request.ProgressIndex >= 0)
			{
				args[request.ProgressIndex] = new ProgressStreamProxyEx(response);
			}
			object returnValue = method.Invoke(target, args);
			foreach (ParameterInfo p in method.GetParameters())
			{
				if (p.ParameterType.IsByRef)
				{
					if (request.ProgressIndex >= 0)
					{
						args[request.ProgressIndex] = null;
					}
					outArgs = args;
					break;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Opens a server end of a named pipe. The access rules apply on Windows; elsewhere the pipe
		/// is a local socket that the file system's permissions guard.
		/// </summary>
		[SecuritySafeCritical]
		public static NamedPipeServerStream NewNamedPipeServerStream(string pipeName, PipeDirection direction, int maxNumberOfServerInstances,
			PipeTransmissionMode transmissionMode, PipeOptions options, int inBufferSize, int outBufferSize, PipeSecurity pipeSecurity)
		{
			if (EnvironmentInfo.IsWindows)
			{
				return new NamedPipeServerStream(pipeName, direction, maxNumberOfServerInstances, transmissionMode, options, inBufferSize, outBufferSize, pipeSecurity);
			}
			return new NamedPipeServerStream(pipeName, direction, maxNumberOfServerInstances, transmissionMode, options, inBufferSize, outBufferSize);
		}

		/// <summary>
		/// On Windows: full control for this process's user and the local system, read and write for
		/// every signed-in user (a worker or the launcher may run under another account than its caller).
		/// </summary>
		[SecuritySafeCritical]
		public static void SetUpPipeSecurity(PipeSecurity pipeSecurity)
		{
			if (!EnvironmentInfo.IsWindows)
			{
				return;
			}
			using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
			{
				pipeSecurity.AddAccessRule(new PipeAccessRule(identity.User, PipeAccessRights.FullControl, AccessControlType.Allow));
			}
			pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));
			pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null), PipeAccessRights.ReadWrite, AccessControlType.Allow));
		}

		/// <summary>
		/// Finds the assemblies the worker needs: first those the boot resolver already loaded, then
		/// by name in the library's folder and the caller's folder.
		/// </summary>
		private sealed class AssemblyResolver
		{
			private readonly Dictionary<string, Assembly> _loaded;
			private readonly LoadingStrategy _strategy;
			private readonly string[] _folders;

			public AssemblyResolver(Dictionary<string, Assembly> loaded, LoadingStrategy strategy, params string[] folders)
			{
				_loaded = loaded ?? new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
				_strategy = strategy;
				_folders = folders;
			}

			public Assembly Resolve(object sender, ResolveEventArgs args)
			{
				lock (this)
				{
					Assembly asm;
					if (_loaded.TryGetValue(args.Name, out asm))
					{
						return asm;
					}
					string name = new AssemblyName(args.Name).Name;
					foreach (string folder in _folders)
					{
						if (string.IsNullOrEmpty(folder))
						{
							continue;
						}
						foreach (string extension in new string[] { ".dll", ".exe" })
						{
							string path = Path.Combine(folder, name + extension);
							if (!File.Exists(path))
							{
								continue;
							}
							try
							{
								// A full name must match exactly; a simple name matches any version.
								if (args.Name.IndexOf(',') >= 0 && !string.Equals(AssemblyName.GetAssemblyName(path).FullName, args.Name, StringComparison.OrdinalIgnoreCase))
								{
									continue;
								}
								asm = _strategy == LoadingStrategy.LoadBytes ? Assembly.LoadFile(path) : Assembly.LoadFrom(path);
								_loaded[args.Name] = asm;
								return asm;
							}
							catch (BadImageFormatException)
							{
							}
						}
					}
					return null;
				}
			}
		}
	}
}
