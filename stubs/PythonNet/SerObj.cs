// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository): a CLR object to be handed to Python by CLRObject.GetReference.
using System;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// A CLR value and the CLR type Python sees it as.
	/// </summary>
	public sealed class SerObj
	{
		/// <summary>Create an instance.</summary>
		/// <param name="value">The object (a delegate becomes callable from Python).</param>
		/// <param name="type">The type Python sees it as; null for the object's own type.</param>
		public SerObj(object value, Type type)
		{
			Value = value;
			Type = type;
		}

		/// <summary>The object.</summary>
		public object Value { get; }
		/// <summary>The type Python sees it as; null for the object's own type.</summary>
		public Type Type { get; }
	}
}
