using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// A built-in class's constructor function: its prototype property is the class prototype,
	/// whose constructor property points back to it. new makes an instance of the prototype.
	/// </summary>
	public abstract class ConstructorFunction : Function
	{
		protected ConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype, int length) : base(info, funcPrototype, null, length)
		{
			AddProperty("prototype", prototype, PropertyAttributes.DefaultMethod);
			prototype.AddProperty("constructor", this, PropertyAttributes.DontEnum);
			prototype.Constructor = this;
		}

		/// <summary>Called without new, the constructor makes an instance all the same.</summary>
		public override SwfData Call(SwfContext context, ref CallArgs args)
		{
			return New(context, ref args);
		}
	}
}
