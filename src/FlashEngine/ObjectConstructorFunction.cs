using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The Object constructor function.</summary>
	public sealed class ObjectConstructorFunction : ConstructorFunction
	{
		public ObjectConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 1)
		{
		}

		public override SwfData Call(SwfContext context, ref CallArgs args)
		{
			if (args.Length <= 0)
				return context.Push(new Object(context.GlobalObject));
			args.Get(context, 0, out var value);
			if (value == Undefined.Instance || value == Null.Instance)
				return context.Push(new Object(context.GlobalObject));
			var error = value.ToObject(context.GlobalObject, out var obj);
			return error != null ? context.PushUndefinedIfSilent(error) : context.Push(obj);
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			var callArgs = args;
			return Call(context, ref callArgs);
		}
	}
}
