using System;
using System.Reflection;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// What a single instance and a pool of instances share: the factory that makes the target
	/// object in each worker, the start info, the worker template and the formatter cache; and the
	/// calls that proxies route to them.
	/// </summary>
	internal abstract class InstanceDef : IDisposable
	{
		private readonly object _templateSync = new object();
		private ITemplate _template;
		private bool _ownTemplate;

		/// <summary>
		/// Without a template, EnsureTemplate builds one (and owns it); an owned template is disposed
		/// with this object. Without a cache, a new one is made.
		/// </summary>
		protected InstanceDef(BasicFormatterCache cache, Func<object> factory, InstanceStartInfo info, ITemplate template, bool ownTemplate)
		{
			if (factory == null)
			{
				throw new ArgumentNullException("factory");
			}
			if (cache == null)
			{
				BasicFormatterCache.SetNewCache(ref cache);
			}
			Cache = cache;
			Factory = factory;
			StartInfo = info ?? new InstanceStartInfo();
			_template = template;
			_ownTemplate = ownTemplate && template != null;
		}

		public BasicFormatterCache Cache { get; private set; }

		/// <summary>Run in each worker to make its target object; a static method or one whose target can be serialized.</summary>
		public Func<object> Factory { get; private set; }

		public InstanceStartInfo StartInfo { get; private set; }

		public ITemplate Template
		{
			get { return _template; }
		}

		/// <summary>The factory for a type with a public parameterless constructor.</summary>
		public static object NewObject<T>() where T : new()
		{
			return new T();
		}

		/// <summary>Builds the worker template when there is none yet.</summary>
		public void EnsureTemplate()
		{
			lock (_templateSync)
			{
				if (_template == null)
				{
					_template = new WebAlvetor.TaskGarden.Template();
					_ownTemplate = true;
				}
			}
		}

		public virtual void Dispose()
		{
			lock (_templateSync)
			{
				if (_ownTemplate && _template != null)
				{
					_template.Dispose();
					_template = null;
					_ownTemplate = false;
				}
			}
		}

		/// <summary>Runs the method in a worker and returns its result; ref and out values are written back into args.</summary>
		public abstract object Call(IMethodValidity validity, object target, MethodBase method, object[] args, out int outArgCount);

		/// <summary>Checks that the method can run in a worker; an old validity of the same method is returned as it is.</summary>
		public abstract IMethodValidity ValidateMethod(IMethodValidity oldValidity, object target, MethodBase method, bool doParameters);
	}
}
