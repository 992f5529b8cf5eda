using System.Reflection;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// Holds a delegate's target and method and runs it through an instance or a pool: the
	/// delegate made from DoFunc calls the method in a worker.
	/// </summary>
	internal sealed class DelegateProxy
	{
		private IMethodValidity _validity;

		public DelegateProxy(InstanceDef def, object target, MethodInfo method)
		{
			Def = def;
			Target = target;
			Method = method;
		}

		public InstanceDef Def { get; private set; }

		public object Target { get; private set; }

		public MethodInfo Method { get; private set; }

		public TResult DoFunc<T1, T2, T3, TResult>(T1 arg1, T2 arg2, T3 arg3)
		{
			IMethodValidity validity = _validity = Def.ValidateMethod(_validity, Target, Method, true);
			object[] args = new object[] { arg1, arg2, arg3 };
			int outArgCount;
			return (TResult) Def.Call(validity, Target, Method, args, out outArgCount);
		}
	}
}
