/*
 * new XML(text) makes an SwfXML and parses the call's arguments into it. A parse error gives
 * PushUndefinedIfSilent of that error instead of the object.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The XML constructor function.</summary>
	public sealed class XMLConstructorFunction : ConstructorFunction
	{
		public XMLConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 1)
		{
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			var xml = new SwfXML(context.GlobalObject);
			var error = xml.ParseXML(context, ref args, true);
			return error != null ? context.PushUndefinedIfSilent(error) : context.Push(xml);
		}
	}
}
