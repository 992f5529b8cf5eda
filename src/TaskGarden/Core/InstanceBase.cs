using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;

using WebAlvetor.TaskGarden.Product;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// One worker process and the target object the factory made in it. Calls go over the
	/// worker's named pipe, each on a connection of its own, so calls may share the worker. A call
	/// past the time-out kills the worker and ends in OperationTimedOutException; a worker that
	/// goes away mid-call ends the call in RemoteProcessTerminatedException. The next call starts
	/// a new worker.
	/// </summary>
	internal sealed class InstanceBase : InstanceDef
	{
		/// <summary>Milliseconds a new worker has to open its pipe, unless the start info is in debug mode.</summary>
		private const int StartTimeout = 60000;

		private readonly object _sync = new object();
		private Worker _worker;
		private bool _disposed;
		private int _timeout = -1;

		/// <summary>The object that stands for the worker's target: calls made on it run on the target object.</summary>
		internal object Target;

		public InstanceBase(BasicFormatterCache cache, Func<object> factory, InstanceStartInfo info, ITemplate template, bool ownTemplate)
			: base(cache, factory, info, template, ownTemplate)
		{
		}

		/// <summary>Milliseconds a call may take; null for no limit.</summary>
		public int? Timeout
		{
			get { return _timeout < 0 ? null : (int?) _timeout; }
			set { _timeout = value.GetValueOrDefault(-1); }
		}

		/// <summary>True while the worker runs and holds its target object.</summary>
		public bool Started
		{
			get
			{
				lock (_sync)
				{
					return _worker != null && !_worker.HasExited;
				}
			}
		}

		/// <summary>Starts the worker and makes its target object, unless that is done already.</summary>
		public void Start()
		{
			lock (_sync)
			{
				EnsureStarted();
			}
		}

		public void ValidateFactoryOnStart()
		{
			ValidateMethod(null, this, Target, Factory.Target, Factory.Method, false);
		}

		public override void Dispose()
		{
			Worker worker;
			lock (_sync)
			{
				_disposed = true;
				worker = _worker;
				_worker = null;
			}
			if (worker != null)
			{
				worker.Retire();
			}
			base.Dispose();
		}

		#region Validation

		public override IMethodValidity ValidateMethod(IMethodValidity oldValidity, object target, MethodBase method, bool doParameters)
		{
			return ValidateMethod(oldValidity, this, Target, target, method, doParameters);
		}

		/// <summary>
		/// A method can run in a worker when it is a closed method (not a constructor) and its
		/// target is the instance's own (defTarget), null for a static method, or an object that can
		/// be serialized. With doParameters, pointer types are refused and at most one parameter may
		/// be a progress stream, passed by value.
		/// </summary>
		public static IMethodValidity ValidateMethod(IMethodValidity oldValidity, InstanceDef def, object defTarget, object target, MethodBase method, bool doParameters)
		{
			if (method == null)
			{
				throw new ArgumentNullException(Resource.Method);
			}
			if (oldValidity != null && oldValidity.Method == method)
			{
				return oldValidity;
			}
			MethodInfo mi = method as MethodInfo;
			if (mi == null || method.ContainsGenericParameters)
			{
				throw new ArgumentException("Only a method with all its generic arguments given can run in a worker.", Resource.Method);
			}
			if (!method.IsStatic)
			{
				if (target == null)
				{
					throw new ArgumentException("An instance method needs a target.", Resource.Method);
				}
				if (target != defTarget && !target.GetType().IsSerializable)
				{
					throw new CoreException("The target of " + method.Name + " cannot be sent to a worker: " + target.GetType().FullName + " is not serializable.");
				}
			}
			int progressIndex = -1;
			if (doParameters)
			{
				if (mi.ReturnType.IsPointer)
				{
					throw new ArgumentException("A method returning a pointer cannot run in a worker.", Resource.Method);
				}
				ParameterInfo[] ps = method.GetParameters();
				for (int i = 0; i < ps.Length; i++)
				{
					Type type = ps[i].ParameterType;
					if (type.IsPointer || (type.IsByRef && type.GetElementType().IsPointer))
					{
						throw new ArgumentException("A pointer parameter cannot be sent to a worker: " + ps[i].Name + ".", Resource.Method);
					}
					if (IsProgressType(type.IsByRef ? type.GetElementType() : type))
					{
						if (type.IsByRef || progressIndex >= 0)
						{
							throw new ArgumentException("A method takes at most one progress stream, passed by value.", Resource.Method);
						}
						progressIndex = i;
					}
				}
			}
			return new MethodValidity(method, progressIndex);
		}

		/// <summary>
		/// Checks the arguments of one call and returns that call's validity, which starts with no
		/// progress delivered.
		/// </summary>
		public static IMethodValidity ValidateCall(IMethodValidity validity, InstanceDef def, object defTarget, MethodBase method, object[] args)
		{
			if (validity == null || validity.Method != method)
			{
				validity = ValidateMethod(null, def, defTarget, method.IsStatic ? null : defTarget, method, true);
			}
			int count = args == null ? 0 : args.Length;
			if (count != method.GetParameters().Length)
			{
				throw new TargetParameterCountException(method.Name + " takes " + method.GetParameters().Length.ToString(CultureInfo.InvariantCulture) + " arguments, not " + count.ToString(CultureInfo.InvariantCulture) + ".");
			}
			return new MethodValidity(method, validity.ProgressIndex);
		}

		private static bool IsProgressType(Type type)
		{
			return type == typeof(IProgressStream) || type == typeof(IProgressStreamEx);
		}

		#endregion

		#region Call

		public override object Call(IMethodValidity validity, object target, MethodBase method, object[] args, out int outArgCount)
		{
			return Call(ValidateCall(validity, this, Target, method, args), Target, target, method, args, args, out outArgCount);
		}

		/// <summary>
		/// Runs the method in the worker. The values sent are those of args; the final values of
		/// ref and out parameters are written into outArgs, and outArgCount says how many there are.
		/// </summary>
		public object Call(IMethodValidity callValidity, object defTarget, object target, MethodBase method, object[] args, object[] outArgs, out int outArgCount)
		{
			outArgCount = 0;
			RpcRequest request = new RpcRequest();
			request.Kind = RpcRequest.Call;
			request.Method = new RpcMethod(method);
			request.OnInstance = target != null && target == defTarget;
			request.Target = request.OnInstance || method.IsStatic ? null : target;
			request.Args = args == null ? null : (object[]) args.Clone();
			request.Timeout = _timeout;
			IProgressStream progress = null;
			int progressIndex = callValidity == null ? -1 : callValidity.ProgressIndex;
			if (progressIndex >= 0 && request.Args != null)
			{
				// The caller's stream stays here and gets the data; the worker passes its own to the method.
				progress = request.Args[progressIndex] as IProgressStream;
				request.Args[progressIndex] = null;
				request.ProgressIndex = progress != null ? progressIndex : -1;
			}

			Connection connection = AcquireConnection();
			RpcResponse response = null;
			bool timedOut = false;
			Timer timer = null;
			try
			{
				// An argument that cannot be serialized fails here, before anything is sent.
				connection.Formatter.Serialize(connection.Stream, request);
			}
			catch
			{
				ReleaseConnection(connection, true);
				throw;
			}
			try
			{
				if (_timeout >= 0)
				{
					timer = new Timer(delegate
					{
						timedOut = true;
						connection.Owner.Kill();
					}, null, _timeout, System.Threading.Timeout.Infinite);
				}
				connection.Formatter.EndSerializedMessage();
				while (true)
				{
					response = (RpcResponse) connection.Formatter.Deserialize(connection.Stream);
					connection.Formatter.DeserializationHasSucceeded();
					connection.Formatter.EndDeserializedMessage();
					if (response.Status != RpcStatus.InProgress)
					{
						break;
					}
					if (progress != null)
					{
						MethodValidity mv = callValidity as MethodValidity;
						if (mv != null)
						{
							mv.ProgressDelivered = true;
						}
						byte[] data = response.ReturnValue as byte[];
						if (data == null)
						{
							progress.Flush();
						}
						else
						{
							progress.Write(data, 0, data.Length);
						}
					}
				}
			}
			catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
			{
				if (timer != null)
				{
					timer.Dispose();
				}
				connection.Owner.Kill();
				ReleaseConnection(connection, false);
				if (timedOut)
				{
					throw new OperationTimedOutException();
				}
				throw new RemoteProcessTerminatedException(ex);
			}
			catch
			{
				if (timer != null)
				{
					timer.Dispose();
				}
				ReleaseConnection(connection, false);
				throw;
			}
			if (timer != null)
			{
				timer.Dispose();
			}
			ReleaseConnection(connection, true);

			if (response.Status == RpcStatus.Failed)
			{
				throw response.Exception ?? new CoreException("The call failed in the worker.");
			}
			if (response.OutArgs != null && outArgs != null)
			{
				ParameterInfo[] ps = method.GetParameters();
				for (int i = 0; i < ps.Length && i < outArgs.Length && i < response.OutArgs.Length; i++)
				{
					if (ps[i].ParameterType.IsByRef)
					{
						outArgs[i] = response.OutArgs[i];
						outArgCount++;
					}
				}
			}
			return response.ReturnValue;
		}

		#endregion

		#region Worker and connections

		/// <summary>Starts a worker when there is none or it has ended. Called under _sync.</summary>
		private void EnsureStarted()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
			if (_worker != null)
			{
				if (!_worker.HasExited)
				{
					return;
				}
				_worker.Retire();
				_worker = null;
			}
			EnsureTemplate();
			_worker = Worker.Launch(this);
		}

		private Connection AcquireConnection()
		{
			Worker worker;
			lock (_sync)
			{
				EnsureStarted();
				worker = _worker;
				Connection idle = worker.TakeIdle();
				if (idle != null)
				{
					return idle;
				}
			}
			return worker.Connect();
		}

		/// <summary>A connection still in order goes back to its worker for the next call; any other is closed.</summary>
		private void ReleaseConnection(Connection connection, bool reusable)
		{
			if (reusable)
			{
				lock (_sync)
				{
					if (connection.Owner == _worker && connection.Owner.PutIdle(connection))
					{
						return;
					}
				}
			}
			connection.Dispose();
		}

		/// <summary>A running worker: its process, its pipe name and its idle connections.</summary>
		private sealed class Worker
		{
			private readonly InstanceBase _owner;
			private readonly IProcess _process;
			private readonly string _pipeName;
			private readonly Stack<Connection> _idle = new Stack<Connection>();
			private bool _retired;
			// Set by Kill: the process may still look alive for a moment after it was killed.
			private volatile bool _killed;

			private Worker(InstanceBase owner, IProcess process, string pipeName)
			{
				_owner = owner;
				_process = process;
				_pipeName = pipeName;
			}

			public bool HasExited
			{
				get
				{
					try
					{
						return _retired || _killed || _process.HasExited;
					}
					catch
					{
						return true;
					}
				}
			}

			/// <summary>Starts the worker process, connects to it and has it make the target object.</summary>
			public static Worker Launch(InstanceBase owner)
			{
				InstanceStartInfo info = owner.StartInfo;
				string pipeName = ProductRegistry.PipeNamePrefix + Guid.NewGuid().ToString("N");
				string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
				string args = pipeName + " " + Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture) + " \"" + folder + "\"";
				if (!string.IsNullOrEmpty(owner.Template.Arguments))
				{
					args += " " + owner.Template.Arguments;
				}
				ProcessStarter starter = new ProcessStarter(owner.Template.FileName);
				starter.UserName = info.UserName;
				starter.Domain = info.Domain;
				starter.Password = info.Password;
				starter.LoadUserProfile = info.LoadUserProfile;
				starter.WorkingDir = info.WorkingDirectory;
				starter.Args = args;
				starter.RedirectStandardInput = true;
				bool useService = info.RunIn == RunIn.LauncherService || (info.RunIn == RunIn.Auto && ProcessStarter.NeedsService(info.UserName));

				Worker worker = new Worker(owner, starter.Start(owner.Cache.NewFormatter(), useService), pipeName);
				try
				{
					Connection connection = worker.Connect();
					RpcRequest request = new RpcRequest();
					request.Kind = RpcRequest.Start;
					request.Method = new RpcMethod(owner.Factory.Method);
					request.Target = owner.Factory.Target;
					connection.Formatter.Serialize(connection.Stream, request);
					connection.Formatter.EndSerializedMessage();
					RpcResponse response = (RpcResponse) connection.Formatter.Deserialize(connection.Stream);
					connection.Formatter.DeserializationHasSucceeded();
					connection.Formatter.EndDeserializedMessage();
					if (response.Status != RpcStatus.Success)
					{
						connection.Dispose();
						throw new CoreException("The worker could not make its target object.", response.Exception);
					}
					worker.PutIdle(connection);
					return worker;
				}
				catch (IOException ex)
				{
					worker.Kill();
					worker.Retire();
					throw new RemoteProcessTerminatedException("The worker ended while it was starting.", ex);
				}
				catch
				{
					worker.Kill();
					worker.Retire();
					throw;
				}
			}

			/// <summary>Opens a new connection to the worker's pipe, waiting while the worker starts up.</summary>
			public Connection Connect()
			{
				NamedPipeClientStream client = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut);
				Stopwatch watch = Stopwatch.StartNew();
				try
				{
					while (true)
					{
						try
						{
							client.Connect(100);
							return new Connection(this, client, _owner.Cache.NewFormatter());
						}
						catch (Exception ex) when (ex is TimeoutException || ex is IOException)
						{
							if (HasExited)
							{
								throw new RemoteProcessTerminatedException("The worker ended before it accepted a connection.", ex);
							}
							if (!_owner.StartInfo.DebugMode && watch.ElapsedMilliseconds > StartTimeout)
							{
								throw new CoreException("The worker did not open its pipe in time.", ex);
							}
						}
					}
				}
				catch
				{
					client.Dispose();
					throw;
				}
			}

			public Connection TakeIdle()
			{
				return _idle.Count > 0 ? _idle.Pop() : null;
			}

			public bool PutIdle(Connection connection)
			{
				if (_retired)
				{
					return false;
				}
				_idle.Push(connection);
				return true;
			}

			public void Kill()
			{
				_killed = true;
				try
				{
					_process.Kill();
				}
				catch
				{
					// It has ended already.
				}
			}

			/// <summary>
			/// Closes the idle connections and the worker's standard input, which tells it to quit;
			/// a worker still running after two seconds is killed. Calls still running on it fail.
			/// </summary>
			public void Retire()
			{
				if (_retired)
				{
					return;
				}
				_retired = true;
				while (_idle.Count > 0)
				{
					_idle.Pop().Dispose();
				}
				try
				{
					_process.CloseStandardInput();
				}
				catch
				{
				}
				IProcess process = _process;
				ThreadPool.QueueUserWorkItem(delegate
				{
					try
					{
						if (!process.WaitForExit(2000))
						{
							process.Kill();
						}
					}
					catch
					{
					}
					process.Dispose();
				});
			}
		}

		/// <summary>One pipe connection to a worker and the formatter that reads and writes it.</summary>
		private sealed class Connection : IDisposable
		{
			public readonly Worker Owner;
			public readonly NamedPipeClientStream Stream;
			public readonly BasicFormatter Formatter;

			public Connection(Worker owner, NamedPipeClientStream stream, BasicFormatter formatter)
			{
				Owner = owner;
				Stream = stream;
				Formatter = formatter;
			}

			public void Dispose()
			{
				Stream.Dispose();
			}
		}

		#endregion
	}
}
