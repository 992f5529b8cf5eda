/*
 * Wraps an InstanceBase and exposes a transparent proxy that implements TInterface, so that calls
 * made on Target are routed through Proxy to that base. The constructor checks that TInterface is
 * an interface, builds the proxy and points both the base and the proxy at the same transparent
 * proxy, then validates the factory. Timeout, StartInfo, Started and Start forward to the base.
 * ToRun and ToRunFunc rebind delegates so that invoking them also goes through this instance's
 * base.
 */
using System;
using System.Security;

using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.TaskGarden
{
	internal sealed class Instance<TInterface> : IDisposable
		where TInterface : class
	{
		[SecuritySafeCritical]
		private Instance(InstanceBase b)
		{
			if (!typeof(TInterface).IsInterface)
			{
				throw new ArgumentException(WebAlvetor.TaskGarden.Core.Resource.IntefaceRequired);
			}

			_base = b;

			Proxy proxy = Proxy.Create<TInterface>(_base);
			_target = (TInterface) proxy.GetTransparentProxy();
			// Both sides hold the same transparent proxy, and ToRun compares delegate targets
			// against it, so a mismatch would make those identity checks fail.
			_base.Target = proxy.Target = _target;

			// Validation runs only after the proxy is fully wired, so it sees the final Target.
			_base.ValidateFactoryOnStart();
		}

		public void Dispose()
		{
			if (_base != null)
			{
				_base.Dispose();
			}
		}

		public TInterface Target
		{
			get { return _target; }
		}

		public int? Timeout
		{
			get { return _base.Timeout; }
			set 
			{ 
				// Null is stored as is; zero or a negative value throws, and a value such as 30 is
				// stored.
				if (value != null && value <= 0)
				{
					throw new ArgumentException(Resource.ValueMustBePositive); ;
				}
				_base.Timeout = value;
			}
		}

		public InstanceStartInfo StartInfo
		{
			get { return _base.StartInfo; }
			set 
			{
				// The value's contents are copied into the base's existing StartInfo object, so
				// the base keeps its own reference instead of sharing the caller's object.
				_base.StartInfo.Copy(value); 
			}
		}

		public bool Started
		{
			get { return _base.Started; }
		}

		public void Start()
		{
			_base.Start();
		}

		/// <summary>
		/// Returns method unchanged when it is already bound to this instance, meaning its target
		/// is _target, a Proxy whose Def is _base, or a DelegateProxy of _base. Otherwise the
		/// method's reflected type must be MarshalByRef. A new Proxy for that type is made over
		/// _base and given the original target, the method is validated, and a TDelegate is built
		/// against the proxy's transparent object.
		/// </summary>
		[SecuritySafeCritical]
		public TDelegate ToRun<TDelegate>(TDelegate method)
			where TDelegate : class
		{
			Delegate del = method as Delegate;
			if (del == null)
			{
				// A null argument gives ArgumentNullException; a non-null value that is not a
				// delegate gives ArgumentException.
				throw (method == null) ? new ArgumentNullException(Resource.MethodNull) : new ArgumentException(Resource.MethodNotDelegate, Resource.Method);	
			}
			if (del.Target == _target)
			{
				return method;
			}
			Proxy proxy;
			if (del.Target != null)
			{
				proxy = Proxy.GetRealProxy(del.Target) as Proxy;
				if (proxy != null && proxy.Def == _base)
				{
					return method;
				}
			}
			DelegateProxy delegateProxy = del.Target as DelegateProxy;
			if (delegateProxy != null && delegateProxy.Def == _base)
			{
				return method;
			}

			if (!del.Method.ReflectedType.IsMarshalByRef)
			{
				throw new ArgumentException(Resource.MethodNotMarshal, Resource.Method);	
			}
			// A DelegateProxy that belongs to another base is unwrapped, so the proxy wraps the
			// stored target and method rather than the wrapper itself.
			if (delegateProxy != null)
			{
				proxy = Proxy.Create(delegateProxy.Method.ReflectedType, _base);
				proxy.Target = delegateProxy.Target;
				proxy.ValidateMethod(delegateProxy.Method);
				return (TDelegate) (object) Delegate.CreateDelegate(typeof(TDelegate), proxy.GetTransparentProxy(), delegateProxy.Method);
			}
			proxy = Proxy.Create(del.Method.ReflectedType, _base);
			proxy.Target = del.Target;
			proxy.ValidateMethod(del.Method);
			return (TDelegate) (object) Delegate.CreateDelegate(typeof(TDelegate), proxy.GetTransparentProxy(), del.Method);
		}

		/// <summary>
		/// Uses the same ownership checks as ToRun but has no MarshalByRef requirement. A foreign
		/// method is wrapped in a new DelegateProxy bound to _base, and that proxy's DoFunc becomes
		/// the returned delegate.
		/// </summary>
		[SecuritySafeCritical]
		public Func<T1, T2, T3, TResult> ToRunFunc<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> method)
		{
			if (method == null)
			{
				throw new ArgumentNullException(Resource.MethodNull);
			}
			Delegate del = method;
			if (del.Target == _target)
			{
				return method;
			}
			if (del.Target != null)
			{
				Proxy proxy = Proxy.GetRealProxy(del.Target) as Proxy;
				if (proxy != null && proxy.Def == _base)
				{
					return method;
				}
			}
			DelegateProxy delegateProxy = del.Target as DelegateProxy;
			if (delegateProxy != null)
			{
				if (delegateProxy.Def == _base)
				{
					return method;
				}
				return new DelegateProxy(_base, delegateProxy.Target, delegateProxy.Method).DoFunc<T1, T2, T3, TResult>;
			}
			return new DelegateProxy(_base, del.Target, del.Method).DoFunc<T1, T2, T3, TResult>;
		}

		private TInterface _target;
		private InstanceBase _base;
	}
}
