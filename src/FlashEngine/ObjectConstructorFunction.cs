/*
 * Implements Object(x) and new Object(x), which behave the same: no argument, undefined or null
 * give a new plain object, and anything else goes through ToObject, so a number is boxed and an
 * object comes back as itself. It also adds Object.registerClass, which ties an exported symbol
 * name to a constructor on the root movie.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The Object constructor function.</summary>
	public sealed class ObjectConstructorFunction : ConstructorFunction
	{
		public ObjectConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 1)
		{
			AddProperty("registerClass", new Function.DelegateFunction(info, funcPrototype, __RegisterClass, 2), PropertyAttributes.DefaultMethod);
		}

		/// <summary>
		/// Object.registerClass(name, constructor): clips of the symbol exported under the name
		/// are made as instances of the constructor (null unregisters). Gives false without a movie.
		/// </summary>
		static SwfData __RegisterClass(SwfContext context, ref CallArgs args)
		{
			// Without a root sprite or its movie there is nothing to register with, so false is
			// pushed; fewer than two arguments also give false.
			var movie = context.RootSprite == null ? null : context.RootSprite.Movie;
			if (movie == null || args.Length < 2)
				return context.Push(false);
			args.Get(context, 0, out var nameData);
			args.Get(context, 1, out var constructor);
			var error = nameData._ToString(context, out var name);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// A second argument that is not a Function is passed as null, which unregisters the
			// name.
			movie.RegisterClass(name, constructor as Function);
			return context.Push(true);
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
			// New gives exactly what Call gives.
			return Call(context, ref callArgs);
		}
	}
}
