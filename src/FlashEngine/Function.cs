using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// A callable object. Call and New leave their result on the context's stack and return an
	/// error or null. A function made by script has a prototype property that new instances get
	/// as their prototype.
	/// </summary>
	public partial class Function : Object
	{
		/// <summary>A native method: reads its arguments, pushes its result, returns an error or null.</summary>
		public delegate SwfData CallMethod(SwfContext context, ref CallArgs args);

		readonly int length;

		public Function(ConstructInfoT info, Object prototype, Function? constructor, int length) : base(info, prototype, constructor)
		{
			this.length = length;
		}

		/// <summary>A built-in function object of the given global scope.</summary>
		public Function(GlobalObject global, int length) : this(global.ConstructInfo, global.FunctionPrototype, global.FunctionConstructor, length)
		{
		}

		public override string Class => "Function";

		public override String TypeName => new String("function");

		/// <summary>The number of arguments the function declares.</summary>
		public virtual int Length => length;

		/// <summary>Calls the function; this one does nothing and gives undefined.</summary>
		public virtual SwfData Call(SwfContext context, ref CallArgs args)
		{
			return context.PushUndefined();
		}

		/// <summary>
		/// new: makes an object whose prototype is this function's prototype property, calls the
		/// function on it, and gives the object (or the call's result when that is an object).
		/// </summary>
		public virtual SwfData New(SwfContext context, ref CallArgs args)
		{
			var error = Get(context, this, "prototype", out var protoData, out _);
			if (error != null)
				return error;
			var proto = protoData as Object ?? context.GlobalObject.ObjectPrototype;
			var obj = new Object(context.GlobalObject.ConstructInfo, proto, this);
			var callArgs = new CallArgs(new Invocation(proto.Prototype, obj), args.Arguments);
			error = Call(context, ref callArgs);
			if (!context.ErrorIsNullOrSilent(error))
				return error;
			error = context.Pop(out var result);
			if (error != null)
				return error;
			return context.Push(result as Object ?? obj);
		}

		/// <summary>
		/// instanceof: whether this function's prototype is on value's prototype chain, or value's
		/// constructors implement this function as an interface.
		/// </summary>
		public SwfData HasInstance(SwfContext context, SwfData value, out bool result)
		{
			result = false;
			if (!(value is Object obj))
				return null;
			var error = Get(context, this, "prototype", out var protoData, out _);
			if (error != null)
				return error;
			var proto = protoData as Object;
			if (proto == null)
				return null;
			for (var o = obj.Prototype; o != null; o = o.Prototype) {
				if (o == proto) {
					result = true;
					return null;
				}
				if (o.Interfaces != null) {
					foreach (var i in o.Interfaces) {
						if (i == this) {
							result = true;
							return null;
						}
					}
				}
			}
			return null;
		}

		/// <summary>Function.prototype: a function that does nothing.</summary>
		public static Function NewFunctionPrototype(ConstructInfoT info, Object objectPrototype)
		{
			return new Function(info, objectPrototype, null, 0);
		}

		/// <summary>A built-in function that runs a native method.</summary>
		public sealed class DelegateFunction : Function
		{
			readonly CallMethod method;

			public DelegateFunction(ConstructInfoT info, Function funcPrototype, CallMethod method, int length) : base(info, funcPrototype, null, length)
			{
				this.method = method;
			}

			public override SwfData Call(SwfContext context, ref CallArgs args)
			{
				return method(context, ref args);
			}
		}
	}
}
