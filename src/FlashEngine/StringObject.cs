/*
 * Wraps a string in a script object whose length property is fixed at construction as read-only,
 * non-deletable and non-enumerable. The public constructor links instances to the global String
 * prototype and constructor. The nested StringPrototype builds that prototype itself: an empty
 * string of length zero that holds the string methods as non-enumerable functions, all sharing the
 * given function prototype.
 */
using System;
using System.Reflection;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public partial class StringObject : Object
	{
		public string Value;

		/// <summary>
		/// Leaves Value empty and length zero; StringPrototype is built through this constructor.
		/// </summary>
		protected StringObject(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
			Value = string.Empty;
			AddProperty(VM2Data.String_length, Int32.Zero, PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
		}

		public StringObject(GlobalObject global, string v) : base(global.ConstructInfo, global.StringPrototype, global.StringConstructor)
		{
			Value = v;
			// length is taken from v.Length here, so "abc" gives 3. Nothing in this class updates
			// it when Value is later reassigned.
			AddProperty(VM2Data.String_length, new Int32(v.Length), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
		}

		public static StringObject NewStringPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new StringPrototype(info, funcPrototype, objectPrototype);
		}

		sealed class StringPrototype : StringObject
		{
			/// <summary>
			/// Its prototype is the object prototype and it has no constructor, because it sits at
			/// the root of string instances.
			/// </summary>
			public StringPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) : base(info, objectPrototype, null)
			{
				AddProperty(VM2Data.String_toString, new Function.DelegateFunction(info, funcPrototype, __ToString, 0), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_charAt, new Function.DelegateFunction(info, funcPrototype, __CharAt, 0), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_charCodeAt, new Function.DelegateFunction(info, funcPrototype, __CharCodeAt, 0), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_concat, new Function.DelegateFunction(info, funcPrototype, __Concat, 0), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_fromCharCode, new Function.DelegateFunction(info, funcPrototype, __FromCharCode, 0), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_indexOf, new Function.DelegateFunction(info, funcPrototype, __IndexOf, 2), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_lastIndexOf, new Function.DelegateFunction(info, funcPrototype, __LastIndexOf, 2), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_slice, new Function.DelegateFunction(info, funcPrototype, __Slice, 2), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_split, new Function.DelegateFunction(info, funcPrototype, __Split, 2), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_substring, new Function.DelegateFunction(info, funcPrototype, __Substring, 2), PropertyAttributes.DontEnum);
				// The alias is added only when IdentifierComparer treats the two names as
				// different, so the same property is never added twice. When it is added, it wraps
				// the same __Substring method in its own function object.
				if (!IdentifierComparer.Equals(VM2Data.String_substring, VM2Data.String_substringAlias)) {
					AddProperty(VM2Data.String_substringAlias, new Function.DelegateFunction(info, funcPrototype, __Substring, 2), PropertyAttributes.DontEnum);
				}
				AddProperty(VM2Data.String_substr, new Function.DelegateFunction(info, funcPrototype, __Substr, 2), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_toLowerCase, new Function.DelegateFunction(info, funcPrototype, __ToLowerCase, 0), PropertyAttributes.DontEnum);
				AddProperty(VM2Data.String_toUpperCase, new Function.DelegateFunction(info, funcPrototype, __ToUpperCase, 0), PropertyAttributes.DontEnum);
			}
		}

		public override string Class => VM2Strings.String;
	}
}
