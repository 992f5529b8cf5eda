using System;
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	/// <summary>
	/// Base of the wrappers of Docling's Python objects: holds one reference to the object and
	/// the DocumentCache its classes come from, and reads the object's attributes as .NET values.
	/// Wrappers of further objects reached from this one are made on first use and kept until
	/// Dispose (RefAccessor records which were made).
	/// </summary>
	internal class CachingDependentRef : IDisposable
	{
		/// <summary>
		/// Bit flags of the dependent wrappers a derived class has made; zero when none were, so
		/// Dispose has nothing of them to release.
		/// </summary>
		public struct RefAccessor
		{
			public int HasRefFlags;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected readonly DocumentCache _cache;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NewReference _reference;

		/// <summary>
		/// Takes over the reference: the wrapper releases it.
		/// </summary>
		public CachingDependentRef(DocumentCache cache, in NewReference reference)
		{
			_cache = cache;
			_reference = reference;
		}

		/// <summary>
		/// Keeps a reference of its own to the object (none for the null reference).
		/// </summary>
		public CachingDependentRef(DocumentCache cache, BorrowedReference reference)
		{
			_cache = cache;
			_reference = Runtime.NewRef(reference);
		}

		/// <summary>The Python object, or the null reference for a placeholder.</summary>
		public BorrowedReference Reference { get { return _reference.BorrowNullable(); } }

		/// <summary>
		/// The attribute as a .NET value: defaultValue when the object is a placeholder, lacks the
		/// attribute or holds None there. str, int, float and bool values are read as string,
		/// long, int or ulong, double and bool.
		/// </summary>
		protected T GetAttr<T>(string name, T defaultValue)
		{
			BorrowedReference self = Reference;
			if (self.IsNull)
				return defaultValue;
			using (NewReference attr = Runtime.PyObject_GetAttrString(self, name))
			{
				if (attr.IsNull())
				{
					Runtime.PyErr_Clear();
					return defaultValue;
				}
				return ToManaged(attr.BorrowNullable(), defaultValue);
			}
		}

		/// <summary>
		/// Calls the object's method with no arguments and gives its result as GetAttr does. When
		/// the call fails the Python error is thrown if throwOnError is set; otherwise the default
		/// of T is given.
		/// </summary>
		protected T InvokeMethod<T>(string name, bool throwOnError)
		{
			BorrowedReference self = Reference;
			if (self.IsNull)
				return default(T);
			using (NewReference method = Runtime.PyObject_GetAttrString(self, name))
			{
				if (method.IsNull())
					return Fail<T>(throwOnError);
				using (NewReference result = Runtime.PyObject_CallObject(method.BorrowNullable(), BorrowedReference.Null))
				{
					if (result.IsNull())
						return Fail<T>(throwOnError);
					return ToManaged(result.BorrowNullable(), default(T));
				}
			}
		}

		/// <summary>
		/// The value of an enum attribute as text: the .value of a member of enumClass, or the
		/// str() of anything else; defaultValue when there is none.
		/// </summary>
		protected string GetAttrEnumValueStr(string name, BorrowedReference enumClass, string defaultValue)
		{
			BorrowedReference self = Reference;
			if (self.IsNull)
				return defaultValue;
			using (NewReference attr = Runtime.PyObject_GetAttrString(self, name))
			{
				if (attr.IsNull())
				{
					Runtime.PyErr_Clear();
					return defaultValue;
				}
				BorrowedReference member = attr.BorrowNullable();
				if (member == Runtime.PyNone)
					return defaultValue;
				if (!enumClass.IsNull && Runtime.PyObject_IsInstance(member, enumClass) == 1)
				{
					using (NewReference value = Runtime.PyObject_GetAttrString(member, "value"))
					{
						if (!value.IsNull())
							return ToManaged<string>(value.BorrowNullable(), defaultValue);
						Runtime.PyErr_Clear();
					}
				}
				return ToManaged<string>(member, defaultValue);
			}
		}

		private static T Fail<T>(bool throwOnError)
		{
			if (throwOnError)
				throw PythonException.ThrowLastAsClrException();
			Runtime.PyErr_Clear();
			return default(T);
		}

		private static T ToManaged<T>(BorrowedReference value, T defaultValue)
		{
			if (value.IsNull || value == Runtime.PyNone)
				return defaultValue;
			Type type = typeof(T);
			Exception exc;
			object result;
			if (type == typeof(string))
				result = PythonCore.ToString(value, out exc);
			else if (type == typeof(double))
				result = PythonCore.AsDouble(value, out exc);
			else if (type == typeof(long))
				result = PythonCore.AsInt64(value, out exc);
			else if (type == typeof(int))
				result = PythonCore.AsInt32(value, out exc);
			else if (type == typeof(ulong))
				result = PythonCore.AsUInt64(value, out exc);
			else if (type == typeof(bool))
				result = PythonCore.AsBool(value, out exc);
			else
				throw new NotSupportedException("Python values cannot be read as " + type.Name + ".");
			if (exc != null)
				throw exc;
			return (T)result;
		}

		public virtual void Dispose()
		{
			_reference.Dispose();
		}
	}
}
