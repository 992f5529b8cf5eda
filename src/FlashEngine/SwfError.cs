/*
 * Defines the script Error object, whose prototype supplies the default name, message and toString
 * members; instances carry nothing of their own here.
 */
using System;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public partial class SwfError : Object
	{
		protected SwfError(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>
		/// Links new errors to the global error prototype, so they inherit these defaults.
		/// </summary>
		public SwfError(GlobalObject global) : base(global.ConstructInfo, global.SwfErrorPrototype, global.SwfErrorConstructor)
		{
		}

		public static SwfError NewSwfErrorPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new SwfErrorPrototype(info, funcPrototype, objectPrototype);
		}

		sealed class SwfErrorPrototype : SwfError
		{
			public SwfErrorPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) : base(info, objectPrototype, null)
			{
				// name and message share one default string and are only DontEnum, so scripts may
				// overwrite or delete them, unlike the locked toString below.
				AddProperty(VM2Data.SwfError_name, new String(VM2Strings.Error), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.SwfError_message, new String(VM2Strings.Error), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.SwfError_toString, new Function.DelegateFunction(info, funcPrototype, __ErrorPrototype_ToString, 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			}
		}

		public override string Class => VM2Strings.Error;
	}
}
