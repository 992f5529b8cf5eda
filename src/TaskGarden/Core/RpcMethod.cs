/*
 * The constructor records a method's declaring type, name, exact parameter types and generic
 * arguments as plain serializable fields; Resolve scans the declaring type and returns the first
 * method that matches all of them again.
 */
using System;
using System.Reflection;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>A method named so that the worker can find it: its type, name, parameter types and generic arguments.</summary>
	[Serializable]
	internal sealed class RpcMethod
	{
		/// <summary>
		/// Public and non-public, instance and static, so Resolve can find a private or static
		/// method too.
		/// </summary>
		private const BindingFlags AllMethods = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public Type DeclaringType;
		public string Name;
		public Type[] ParameterTypes;
		public Type[] GenericArguments;

		public RpcMethod(MethodBase method)
		{
			DeclaringType = method.DeclaringType;
			Name = method.Name;
			ParameterInfo[] ps = method.GetParameters();
			ParameterTypes = new Type[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				ParameterTypes[i] = ps[i].ParameterType;
			}
			GenericArguments = method.IsGenericMethod ? method.GetGenericArguments() : Type.EmptyTypes;
		}

		public MethodInfo Resolve()
		{
			foreach (MethodInfo candidate in DeclaringType.GetMethods(AllMethods))
			{
				if (candidate.Name != Name || candidate.GetGenericArguments().Length != GenericArguments.Length)
				{
					continue;
				}
				// Generic arguments are applied before parameters are compared, so Foo<T>(T x)
				// stored as Foo<int> matches through its parameter types {int}.
				MethodInfo m = GenericArguments.Length > 0 ? candidate.MakeGenericMethod(GenericArguments) : candidate;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != ParameterTypes.Length)
				{
					continue;
				}
				bool same = true;
				for (int i = 0; i < ps.Length && same; i++)
				{
					// Exact equality keeps ref overloads apart: ref int (Int32&) never matches
					// int.
					same = ps[i].ParameterType == ParameterTypes[i];
				}
				if (same)
				{
					return m;
				}
			}
			throw new MissingMethodException(DeclaringType.FullName, Name);
		}
	}
}
