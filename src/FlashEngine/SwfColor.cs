/*
 * Provides the script color object, bound to an optional place-object tag, with a shared prototype
 * whose four color methods are non-enumerable, non-deletable and read-only.
 */
using System;
using System.Reflection;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public partial class SwfColor : Object
	{
		/// <summary>
		/// Null for the prototype instance, and it may also be null for instances made through the
		/// public constructor.
		/// </summary>
		SwfPlaceObjectBaseTag? placeTag;

		protected SwfColor(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>
		/// Instances take the global color prototype and constructor, so method lookups reach the
		/// prototype built below.
		/// </summary>
		public SwfColor(GlobalObject global, SwfPlaceObjectBaseTag? placeTag) : base(global.ConstructInfo, global.SwfColorPrototype, global.SwfColorConstructor)
		{
			this.placeTag = placeTag;
		}

		public static SwfColor NewSwfColorPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new SwfColorPrototype(info, funcPrototype, objectPrototype);
		}

		sealed class SwfColorPrototype : SwfColor
		{
			/// <summary>
			/// The prototype chains to the object prototype, has no constructor and carries no tag
			/// of its own.
			/// </summary>
			public SwfColorPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) : base(info, objectPrototype, null)
			{
				AddProperty(VM2Data.SwfColor_getRGB, new Function.DelegateFunction(info, funcPrototype, __GetRGB, 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
				AddProperty(VM2Data.SwfColor_setRGB, new Function.DelegateFunction(info, funcPrototype, __SetRGB, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
				AddProperty(VM2Data.SwfColor_getTransform, new Function.DelegateFunction(info, funcPrototype, __GetTransform, 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
				AddProperty(VM2Data.SwfColor_setTransform, new Function.DelegateFunction(info, funcPrototype, __SetTransform, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			}
		}
	}
}
