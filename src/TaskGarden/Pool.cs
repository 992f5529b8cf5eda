/*
 * Wraps a pool base so callers get one interface-typed proxy whose calls are dispatched through
 * that shared base, and exposes the pool's tuning settings with range checks. Create builds the
 * base from a clone of the start info and a factory cached per TTarget, then the private
 * constructor links the base back to this wrapper, creates the transparent proxy and checks the
 * factory method. ToRun and ToRunFunc rewrap other delegates so their calls also go through the
 * same base, and they return the delegate unchanged when it already does. Dispose forwards to the
 * base.
 */
using System;

#nullable disable
namespace WebAlvetor.TaskGarden
{
  internal sealed class Pool<TInterface> : IDisposable where TInterface : class
  {
    private TInterface _target;
    private WebAlvetor.TaskGarden.Core.PoolBase _base;

    [System.Security.SecuritySafeCritical]
    private Pool(WebAlvetor.TaskGarden.Core.PoolBase b)
    {
      // A class type argument is rejected here, before the base is changed in any way.
      if (!typeof (TInterface).IsInterface)
        throw new ArgumentException(am.bkh(-421367161));
      b.SyncRoot = this;
      this._base = b;
      WebAlvetor.TaskGarden.Core.Proxy proxy = WebAlvetor.TaskGarden.Core.Proxy.Create<TInterface>(this._base);
      this._target = (TInterface) proxy.GetTransparentProxy();
      // Both the base and the proxy record the transparent proxy as their Target, and ToRun
      // compares delegate targets against this same object.
      this._base.Target = proxy.Target = this._target;
      // The factory's target and method are checked through the base only after the proxy links
      // above are in place.
      this._base.ValidateMethod(null, this._base.Factory.Target, this._base.Factory.Method, false);
    }

    internal static Pool<TInterface> Create<TTarget>(
      WebAlvetor.TaskGarden.Core.BasicFormatterCache cache,
      InstanceStartInfo info,
      ITemplate template,
      bool ownTemplate,
      int poolSize)
      where TTarget : TInterface, new()
    {
      try
      {
        // A null info lands in the catch below like any other failure.
        if (info == null)
          throw new ArgumentNullException(am.bkh(-421366328));
        // The factory for TTarget is created on the first call for that closed type and is reused
        // from TargetFactory<TTarget>.Factory on later calls.
        return new Pool<TInterface>(new WebAlvetor.TaskGarden.Core.PoolBase(cache, Pool<TInterface>.TargetFactory<TTarget>.Factory ?? (Pool<TInterface>.TargetFactory<TTarget>.Factory = new Func<object>(WebAlvetor.TaskGarden.Core.InstanceDef.NewObject<TTarget>)), info.Clone(), template, ownTemplate, poolSize));
      }
      catch
      {
        // On any failure, including a null info, a template this pool was told to own is disposed
        // before the original exception propagates.
        if (ownTemplate && template != null)
          template.Dispose();
        throw;
      }
    }

    public void Dispose()
    {
      if (this._base == null)
        return;
      this._base.Dispose();
    }

    internal ITemplate Template => this._base.Template;

    public TInterface Target => this._target;

    public int Size => this._base.Size;

    public bool Sequential
    {
      get => this._base.Sequential;
      set => this._base.Sequential = value;
    }

    public int? Timeout
    {
      get => this._base.Timeout;
      set
      {
        // Null clears the timeout, and zero or negative values throw; for example 0 is rejected
        // and 1 is accepted.
        if (value.HasValue && value.Value <= 0)
          throw new ArgumentException(am.bkh(-421364068));
        this._base.Timeout = value;
      }
    }

    public long? IdleTimeLimit
    {
      get => this._base.IdleTimeout;
      set
      {
        // The minimum is 0 in debug mode and 1000 otherwise, so a value of 500 passes only when
        // StartInfo.DebugMode is true; null is always accepted.
        long minimum = this._base.StartInfo.DebugMode ? 0L : 1000L;
        if (value.HasValue && value.Value < minimum)
          throw new ArgumentOutOfRangeException(am.bkh(-421366329));
        this._base.IdleTimeout = value;
      }
    }

    public int AutoRetryCount
    {
      get => this._base.RetryCount;
      set
      {
        // Only negative counts are rejected, so 0 is accepted.
        if (value < 0)
          throw new ArgumentOutOfRangeException(am.bkh(-421366500));
        this._base.RetryCount = value;
      }
    }

    public long? RecycleInterval
    {
      get => this._base.RecycleInterval;
      set
      {
        // Uses the same minimum rule as IdleTimeLimit: 0 in debug mode, 1000 otherwise.
        long minimum = this._base.StartInfo.DebugMode ? 0L : 1000L;
        if (value.HasValue && value.Value < minimum)
          throw new ArgumentOutOfRangeException(am.bkh(-421366329));
        this._base.RecycleInterval = value;
      }
    }

    internal int CountNonNull => this._base.CountNonNull;

    internal int CountStarted => this._base.CountStarted;

    internal RunIn Start_RunIn => this._base.StartInfo.RunIn;

    public event CallRetryEventHandler CallRetry
    {
      // Handlers are stored on the base's event, not on this wrapper.
      add => this._base.CallRetry += value;
      remove => this._base.CallRetry -= value;
    }

    internal int RecycleInstances(InstanceStateCondition condition)
    {
      return this._base.RecycleInstances(condition);
    }

    [System.Security.SecuritySafeCritical]
    public TDelegate ToRun<TDelegate>(TDelegate method) where TDelegate : class
    {
      // The cast goes through object so that TDelegate can be any class; a non-delegate argument
      // gives ArgumentException, while null gives ArgumentNullException.
      Delegate @delegate = (object) method as Delegate;
      if (@delegate == null)
        throw method == null ? new ArgumentNullException(am.bkh(-421366414)) : new ArgumentException(am.bkh(-421367093), am.bkh(-421367255));
      // The method is returned as is when it is bound to this pool's proxy, to another proxy over
      // this base, or to a DelegateProxy of this base.
      if (@delegate.Target == this._target)
        return method;
      if (@delegate.Target != null && (WebAlvetor.TaskGarden.Core.Proxy.GetRealProxy(@delegate.Target) is WebAlvetor.TaskGarden.Core.Proxy realProxy && realProxy.Def == this._base))
        return method;
      WebAlvetor.TaskGarden.Core.DelegateProxy delegateProxy = @delegate.Target as WebAlvetor.TaskGarden.Core.DelegateProxy;
      if (delegateProxy != null && delegateProxy.Def == this._base)
        return method;
      // Any other delegate needs a reflected type that is MarshalByRef, or an ArgumentException is
      // thrown.
      if (!@delegate.Method.ReflectedType.IsMarshalByRef)
        throw new ArgumentException(am.bkh(-421367279), am.bkh(-421366423));
      if (delegateProxy != null)
      {
        // A DelegateProxy from a different base is unwrapped, so its own target and method are
        // rebound to a new proxy on this base instead of nesting proxies.
        WebAlvetor.TaskGarden.Core.Proxy unwrappedProxy = WebAlvetor.TaskGarden.Core.Proxy.Create(delegateProxy.Method.ReflectedType, this._base);
        unwrappedProxy.Target = delegateProxy.Target;
        unwrappedProxy.ValidateMethod(delegateProxy.Method);
        return (TDelegate) (object) Delegate.CreateDelegate(typeof (TDelegate), unwrappedProxy.GetTransparentProxy(), delegateProxy.Method);
      }
      // A plain delegate gets a proxy of its reflected type bound to its original target, and the
      // result has the same delegate type with the transparent proxy as its target.
      WebAlvetor.TaskGarden.Core.Proxy proxy = WebAlvetor.TaskGarden.Core.Proxy.Create(@delegate.Method.ReflectedType, this._base);
      proxy.Target = @delegate.Target;
      proxy.ValidateMethod(@delegate.Method);
      return (TDelegate) (object) Delegate.CreateDelegate(typeof (TDelegate), proxy.GetTransparentProxy(), @delegate.Method);
    }

    [System.Security.SecuritySafeCritical]
    public Func<T1, T2, T3, TResult> ToRunFunc<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> method)
    {
      // Unlike ToRun, there is no MarshalByRef requirement here; the target and method are wrapped
      // in a DelegateProxy tied to this base.
      if (method == null)
        throw new ArgumentNullException(am.bkh(-421366428));
      Delegate @delegate = method;
      if (@delegate.Target == this._target)
        return method;
      if (@delegate.Target != null && (WebAlvetor.TaskGarden.Core.Proxy.GetRealProxy(@delegate.Target) is WebAlvetor.TaskGarden.Core.Proxy realProxy && realProxy.Def == this._base))
        return method;
      WebAlvetor.TaskGarden.Core.DelegateProxy delegateProxy = @delegate.Target as WebAlvetor.TaskGarden.Core.DelegateProxy;
      if (delegateProxy != null)
      {
        if (delegateProxy.Def == this._base)
          return method;
        // A DelegateProxy from a different base is unwrapped to its own target and method before
        // being rewrapped for this base.
        return new Func<T1, T2, T3, TResult>(new WebAlvetor.TaskGarden.Core.DelegateProxy(this._base, delegateProxy.Target, delegateProxy.Method).DoFunc<T1, T2, T3, TResult>);
      }
      return new Func<T1, T2, T3, TResult>(new WebAlvetor.TaskGarden.Core.DelegateProxy(this._base, @delegate.Target, @delegate.Method).DoFunc<T1, T2, T3, TResult>);
    }

    /// <summary>
    /// Each TTarget gets its own nested generic class, and so its own static factory field.
    /// </summary>
    private static class TargetFactory<TTarget> where TTarget : TInterface, new()
    {
      public static Func<object> Factory;
    }
  }
}
