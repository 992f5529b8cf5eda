/*
 * Builds the script-visible members of two built-in object kinds: the Date prototype and the
 * properties of display objects. The DatePrototype constructor wraps each date method in a
 * delegate-backed function and registers it on itself. DisplayProperties keeps three accessor
 * tables that callers stack by object kind, and AddProperties turns each table entry into a
 * getter/setter property. When a script reads or writes one of these properties, the accessor
 * finds the underlying SwfDisplayObject, returns a type error if there is none, and then either
 * pushes the current value or converts the first argument and stores it. Failures come back as
 * returned error values, and setters push undefined when they finish.
 */
using System;

namespace WebAlvetor.FlashEngine
{
	using Execution;

	internal abstract partial class SwfData : SwfFreeData
	{
		public partial class Date: Object
		{
			/// <summary>
			/// Prototype object for Date, built once per construct context. All of its members are
			/// installed in the constructor rather than looked up on demand.
			/// </summary>
			internal sealed class DatePrototype : Date
			{
				/// <summary>
				/// Passes null as the third base-constructor argument. Every method is wrapped in a
				/// Function.DelegateFunction that shares the same ci and prototypeFunction, so each
				/// wrapper is an ordinary function object whose prototype chain runs through
				/// prototypeFunction.
				/// </summary>
				public DatePrototype(ConstructInfoT ci, Function prototypeFunction, SwfData.Object prototypeProperty): base(ci, prototypeProperty, null)
				{
					// Only the first two entries, the string conversion and ValueOf, use
					// PropertyAttributes.DontEnum. Every getter and setter after them uses
					// PropertyAttributes.Hidden instead.
					AddProperty(am.bkh(-420727113), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(DateToString), 0)	   , PropertyAttributes.DontEnum);
					AddProperty(am.bkh(-420727051), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(ValueOf), 0)	   , PropertyAttributes.DontEnum);
					// From here through the GetTimezoneOffset entry, the trailing count passed to
					// DelegateFunction is 0.
					AddProperty(am.bkh(-420727252), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetFullYear), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420727266), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetYear), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420727285), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetMonth), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420727175), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetDate), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420727192), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetDay), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420727214), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetHours), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420727229), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetMinutes), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726862), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetSeconds), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726877), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetMilliseconds), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726883), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetUTCFullYear), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726907), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetUTCYear), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726806), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetUTCMonth), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726822), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetUTCDate), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726833), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetUTCDay), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726979), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetUTCHours), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420727014), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetUTCMinutes), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420727026), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetUTCSeconds), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726916), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetUTCMilliseconds), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726944), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetTime), 0)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420726959), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(GetTimezoneOffset), 0)	   , PropertyAttributes.Hidden);
					// From SetFullYear to the end, the trailing count passed to DelegateFunction
					// is 1 instead of 0. The constructor registers 20 getter entries with 0 and 16
					// setter entries with 1.
					AddProperty(am.bkh(-420726973), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetFullYear), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730691), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetYear), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730717), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetMonth), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730734), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetDate), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730748), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetHours), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730635), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetMinutes), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730652), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetSeconds), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730667), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetMilliseconds), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730681), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetTime), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730828), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetUTCFullYear), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730855), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetUTCMonth), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730865), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetUTCDate), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730764), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetUTCHours), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730792), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetUTCMinutes), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730802), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetUTCSeconds), 1)	   , PropertyAttributes.Hidden);
					AddProperty(am.bkh(-420730446), new Function.DelegateFunction(ci, prototypeFunction, new Function.CallMethod(SetUTCMilliseconds), 1)	   , PropertyAttributes.Hidden);
				}
			}
		}

		public static partial class DisplayProperties
		{
			/// <summary>
			/// Entries that every display object kind receives. AddPropertiesTo,
			/// AddContainerPropertiesTo and AddMovieClipPropertiesTo all install this table first.
			/// Each entry pairs a name key with a getter and a setter that take the same (context,
			/// ref args) signature as Function.CallMethod.
			/// </summary>
			private static readonly DisplayPropertyAccessor[] CommonProperties = new DisplayPropertyAccessor[]
				{
					new DisplayPropertyAccessor(am.bkh(-420730402), new Function.CallMethod(GetX), new Function.CallMethod(SetX)),
					new DisplayPropertyAccessor(am.bkh(-420730409), new Function.CallMethod(GetY), new Function.CallMethod(SetY)),
					new DisplayPropertyAccessor(am.bkh(-420730420), new Function.CallMethod(GetXScale), new Function.CallMethod(SetXScale)),
					new DisplayPropertyAccessor(am.bkh(-420730562), new Function.CallMethod(GetYScale), new Function.CallMethod(SetYScale)),
					new DisplayPropertyAccessor(am.bkh(-420730584), new Function.CallMethod(GetAlpha), new Function.CallMethod(SetAlpha)),
					new DisplayPropertyAccessor(am.bkh(-420730587), new Function.CallMethod(GetVisible), new Function.CallMethod(SetVisible)),
					new DisplayPropertyAccessor(am.bkh(-420730604), new Function.CallMethod(GetWidth), new Function.CallMethod(SetWidth)),
					new DisplayPropertyAccessor(am.bkh(-420730623), new Function.CallMethod(GetHeight), new Function.CallMethod(SetHeight)),
					new DisplayPropertyAccessor(am.bkh(-420730509), new Function.CallMethod(GetRotation), new Function.CallMethod(SetRotation)),
					new DisplayPropertyAccessor(am.bkh(-420730525), new Function.CallMethod(GetTarget), new Function.CallMethod(SetTarget)),
					new DisplayPropertyAccessor(am.bkh(-420730531), new Function.CallMethod(GetName), new Function.CallMethod(SetName)),
					new DisplayPropertyAccessor(am.bkh(-420730551), new Function.CallMethod(GetUrl), new Function.CallMethod(SetUrl)),
					new DisplayPropertyAccessor(am.bkh(-420730556), new Function.CallMethod(GetHighQuality), new Function.CallMethod(SetHighQuality)),
					new DisplayPropertyAccessor(am.bkh(-420730197), new Function.CallMethod(GetQuality), new Function.CallMethod(SetQuality)),
					new DisplayPropertyAccessor(am.bkh(-420730214), new Function.CallMethod(GetXMouse), new Function.CallMethod(SetXMouse)),
					new DisplayPropertyAccessor(am.bkh(-420730220), new Function.CallMethod(GetYMouse), new Function.CallMethod(SetYMouse))
				};
			/// <summary>
			/// Installed only by AddContainerPropertiesTo and AddMovieClipPropertiesTo, on top of
			/// CommonProperties. A container object therefore ends up with 16 + 4 = 20 of these
			/// properties.
			/// </summary>
			private static readonly DisplayPropertyAccessor[] ContainerProperties = new DisplayPropertyAccessor[]
				{
					new DisplayPropertyAccessor(am.bkh(-420730234), new Function.CallMethod(GetFocusRect), new Function.CallMethod(SetFocusRect)),
					new DisplayPropertyAccessor(am.bkh(-420730121), new Function.CallMethod(GetSoundBufTime), new Function.CallMethod(SetSoundBufTime)),
					new DisplayPropertyAccessor(am.bkh(-420730149), new Function.CallMethod(GetBlendMode), new Function.CallMethod(SetBlendMode)),
					new DisplayPropertyAccessor(am.bkh(-420730165), new Function.CallMethod(GetFilters), new Function.CallMethod(SetFilters))
				};
			/// <summary>
			/// Installed only by AddMovieClipPropertiesTo, after the other two tables. A movie clip
			/// gets 16 + 4 + 4 = 24 properties in total.
			/// </summary>
			private static readonly DisplayPropertyAccessor[] MovieClipProperties = new DisplayPropertyAccessor[]
				{
					new DisplayPropertyAccessor(am.bkh(-420730171), new Function.CallMethod(GetCurrentFrame), new Function.CallMethod(SetCurrentFrame)),
					new DisplayPropertyAccessor(am.bkh(-420730327), new Function.CallMethod(GetTotalFrames), new Function.CallMethod(SetTotalFrames)),
					new DisplayPropertyAccessor(am.bkh(-420730340), new Function.CallMethod(GetFramesLoaded), new Function.CallMethod(SetFramesLoaded)),
					new DisplayPropertyAccessor(am.bkh(-420730368), new Function.CallMethod(GetDropTarget), new Function.CallMethod(SetDropTarget))
				};

			/// <summary>
			/// Resolves the native display object behind a script object. It tries the object's own
			/// DisplayObject first and falls back to the one on NativeSuperObject. A null result
			/// means the accessor was called on something with no display object, and every caller
			/// turns that into a type error.
			/// </summary>
			private static SwfDisplayObject GetDisplayObject(Object o)
			{
				if (o == null)
					return null;
				// An object that carries its own display object wins, even when it also has a
				// native super object.
				if (o.DisplayObject != null)
					return o.DisplayObject;
				// This can still return null if the super object has no display object either, so
				// callers must check the result rather than the presence of NativeSuperObject.
				if (o.NativeSuperObject != null)
					return o.NativeSuperObject.DisplayObject;
				return null;
			}

			/// <summary>
			/// Installs only the common table, giving 16 properties.
			/// </summary>
			public static void AddPropertiesTo(ConstructInfoT info, Function funcPrototype, Object obj)
			{
				AddProperties(info, funcPrototype, obj, CommonProperties);
			}

			/// <summary>
			/// The order matters only for the order of AddProperty calls: common entries go in
			/// before container entries.
			/// </summary>
			public static void AddContainerPropertiesTo(ConstructInfoT info, Function funcPrototype, Object obj)
			{
				AddProperties(info, funcPrototype, obj, CommonProperties);
				AddProperties(info, funcPrototype, obj, ContainerProperties);
			}

			/// <summary>
			/// Stacks all three tables in the same order. Calling more than one of these
			/// AddXxxPropertiesTo methods on the same object registers the common names again, and
			/// what happens with repeated names is up to Object.AddProperty.
			/// </summary>
			public static void AddMovieClipPropertiesTo(ConstructInfoT info, Function funcPrototype, Object obj)
			{
				AddProperties(info, funcPrototype, obj, CommonProperties);
				AddProperties(info, funcPrototype, obj, ContainerProperties);
				AddProperties(info, funcPrototype, obj, MovieClipProperties);
			}

			/// <summary>
			/// Turns each table entry into a SwfMemberData.Property that carries the entry's getter
			/// and setter. Each property is registered as DontDelete and DontEnum, so scripts can
			/// neither remove these properties nor see them when enumerating.
			/// </summary>
			private static void AddProperties(ConstructInfoT info, Function funcPrototype, Object obj, DisplayPropertyAccessor[] properties)
			{
				// A new Property wrapper is created per entry on every call, so two objects never
				// share a wrapper, although they do share the static getter and setter delegates.
				for (var i = 0; i < properties.Length; i++)
					obj.AddProperty(properties[i].Name, new SwfMemberData.Property(info, funcPrototype, properties[i].Getter, properties[i].Setter), Object.PropertyAttributes.DontDelete |
					                                                                               Object.PropertyAttributes.DontEnum);
			}

			/// <summary>
			/// Core argument fetch that the typed overloads build on. A non-null return is an error
			/// value that the caller must pass up. A missing argument is not an error: value
			/// becomes Undefined.Instance and the result is null.
			/// </summary>
			private static SwfData GetArgument(Execution.SwfContext context, ref CallArgs args, out SwfData value)
			{
				if (args.Length <= 0)
				{
					value = Undefined.Instance;
					return null;
				}
				return args.Get(context, 0, out value);
			}

			/// <summary>
			/// Boolean overload. Conversion goes through ToBoolean, which takes no context and
			/// cannot report an error, so the only possible error here is the one from fetching the
			/// argument.
			/// </summary>
			private static SwfData GetArgument(Execution.SwfContext context, ref CallArgs args, out bool value)
			{
				SwfData argument;
				var error = GetArgument(context, ref args, out argument);
				if (error != null)
				{
					value = false;
					return error;
				}
				// A missing argument also lands here as Undefined.Instance, so the stored flag is
				// Undefined's own ToBoolean result.
				value = argument.ToBoolean();
				return null;
			}

			/// <summary>
			/// String overload. On failure value is null, and callers return before using it.
			/// </summary>
			private static SwfData GetArgument(Execution.SwfContext context, ref CallArgs args, out string value)
			{
				SwfData argument;
				var error = GetArgument(context, ref args, out argument);
				if (error != null)
				{
					value = null;
					return error;
				}
				// The result of _ToString is returned as-is, so a conversion error reaches the
				// caller with whatever value _ToString left in value.
				return argument._ToString(context, out value);
			}

			/// <summary>
			/// Number overload used by most setters. On a fetch error value is set to 0.0 only so
			/// the out parameter is assigned; callers never store it.
			/// </summary>
			private static SwfData GetArgument(Execution.SwfContext context, ref CallArgs args, out double value)
			{
				SwfData argument;
				var error = GetArgument(context, ref args, out argument);
				if (error != null)
				{
					value = 0.0;
					return error;
				}
				return argument.ToDouble(context, out value);
			}

			/// <summary>
			/// Integer overload used by the frame setters. Besides any error, it reports through
			/// valueIsMeaningful whether TryTruncateToInt32 produced a usable int. Callers write
			/// the property only when that flag is true.
			/// </summary>
			private static SwfData GetArgument(Execution.SwfContext context, ref CallArgs args, out bool valueIsMeaningful, out int value)
			{
				SwfData argument;
				var error = GetArgument(context, ref args, out argument);
				if (error != null)
				{
					valueIsMeaningful = false;
					value = 0;
					return error;
				}
				// Conversion and truncation both happen inside TryTruncateToInt32, so a conversion
				// error and a not-meaningful result are two separate outcomes.
				return argument.TryTruncateToInt32(context, out valueIsMeaningful, out value);
			}

			/// <summary>
			/// Every accessor in this class follows the same pattern. The first string key in the
			/// type error is the same in every accessor, and the second matches the name key that
			/// the table registers the property under, so the error names the member that was used.
			/// </summary>
			private static SwfData GetX(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730402));
				// Pushes the value straight onto the context. The getter returns whatever
				// context.Push returns, which is how results reach the caller.
				return context.Push(displayObject.Property_X);
			}

			/// <summary>
			/// Order matters: the display object is checked before the argument is converted. A
			/// call on the wrong kind of object therefore gives a type error even when the argument
			/// would also fail to convert.
			/// </summary>
			private static SwfData SetX(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730402));
				double value;
				// A conversion error is passed to PushUndefinedIfSilent rather than returned raw,
				// and the property is left unchanged.
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// The converted double is stored without any range checks here. Any clamping or
				// normalization belongs to SwfDisplayObject's Property_X setter.
				displayObject.Property_X = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Same pattern as GetX for the vertical position.
			/// </summary>
			private static SwfData GetY(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730409));
				return context.Push(displayObject.Property_Y);
			}

			/// <summary>
			/// Same pattern as SetX. A failed conversion leaves Property_Y as it was.
			/// </summary>
			private static SwfData SetY(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730409));
				double value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				displayObject.Property_Y = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Pushes Property_XScale unchanged.
			/// </summary>
			private static SwfData GetXScale(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730420));
				return context.Push(displayObject.Property_XScale);
			}

			/// <summary>
			/// The scale factor is stored as the converted double, with no checks in this method.
			/// </summary>
			private static SwfData SetXScale(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730420));
				double value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				displayObject.Property_XScale = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Pushes Property_YScale unchanged.
			/// </summary>
			private static SwfData GetYScale(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730562));
				return context.Push(displayObject.Property_YScale);
			}

			/// <summary>
			/// Same conversion path as SetXScale.
			/// </summary>
			private static SwfData SetYScale(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730562));
				double value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				displayObject.Property_YScale = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Unlike the plain getters, this one checks HasProperty_CurrentFrame first.
			/// </summary>
			private static SwfData GetCurrentFrame(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730171));
				// An object without a current frame reads as undefined rather than as a number, so
				// scripts can tell it apart from a real frame value.
				if (!displayObject.HasProperty_CurrentFrame)
					return context.PushUndefined();
				return context.Push(displayObject.Property_CurrentFrame);
			}

			/// <summary>
			/// Uses the integer overload, so the argument is truncated to Int32 before being
			/// stored.
			/// </summary>
			private static SwfData SetCurrentFrame(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730171));
				bool isMeaningful;
				int value;
				var error = GetArgument(context, ref args, out isMeaningful, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// When the value is not meaningful, nothing is written but the setter still
				// succeeds and pushes undefined. The script sees no error.
				if (isMeaningful)
					displayObject.Property_CurrentFrame = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Like GetCurrentFrame, pushes undefined when HasProperty_TotalFrames is false.
			/// </summary>
			private static SwfData GetTotalFrames(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730327));
				if (!displayObject.HasProperty_TotalFrames)
					return context.PushUndefined();
				return context.Push(displayObject.Property_TotalFrames);
			}

			/// <summary>
			/// Same integer path as SetCurrentFrame. A value that is not meaningful leaves
			/// Property_TotalFrames unchanged without reporting an error.
			/// </summary>
			private static SwfData SetTotalFrames(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730327));
				bool isMeaningful;
				int value;
				var error = GetArgument(context, ref args, out isMeaningful, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				if (isMeaningful)
					displayObject.Property_TotalFrames = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Pushes Property_Alpha unchanged.
			/// </summary>
			private static SwfData GetAlpha(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730584));
				return context.Push(displayObject.Property_Alpha);
			}

			/// <summary>
			/// The converted double goes straight to Property_Alpha, and any limits are up to the
			/// display object.
			/// </summary>
			private static SwfData SetAlpha(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730584));
				double value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				displayObject.Property_Alpha = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Pushes Property_Visible as a boolean.
			/// </summary>
			private static SwfData GetVisible(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730587));
				return context.Push(displayObject.Property_Visible);
			}

			/// <summary>
			/// Uses the boolean overload, so any argument value is accepted through ToBoolean and
			/// only a fetch error stops the write.
			/// </summary>
			private static SwfData SetVisible(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730587));
				bool value;
				// With no argument this stores the ToBoolean result of Undefined.Instance rather
				// than leaving the flag unchanged.
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				displayObject.Property_Visible = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Width is computed by a method that takes the context and can fail, unlike the plain
			/// property reads used elsewhere.
			/// </summary>
			private static SwfData GetWidth(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730604));
				double value;
				// On failure the error goes through PushUndefinedIfSilent and the partially set
				// value is not pushed.
				var error = displayObject.GetProperty_Width(context, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				return context.Push(value);
			}

			/// <summary>
			/// Two steps can fail here, converting the argument and applying the width. Both
			/// failures go through PushUndefinedIfSilent.
			/// </summary>
			private static SwfData SetWidth(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730604));
				double value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// SetProperty_Width gets the context because applying a width can itself produce
				// an error, and that error is returned the same way as a conversion failure.
				error = displayObject.SetProperty_Width(context, value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				return context.PushUndefined();
			}

			/// <summary>
			/// Same two-step read as GetWidth, using GetProperty_Height.
			/// </summary>
			private static SwfData GetHeight(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730623));
				double value;
				var error = displayObject.GetProperty_Height(context, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				return context.Push(value);
			}

			private static SwfData SetHeight(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730623));
				double value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return error;
				// A failure while applying the height goes through PushUndefinedIfSilent, the same
				// as in SetWidth.
				error = displayObject.SetProperty_Height(context, value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				return context.PushUndefined();
			}

			/// <summary>
			/// Pushes Property_Rotation unchanged.
			/// </summary>
			private static SwfData GetRotation(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730509));
				return context.Push(displayObject.Property_Rotation);
			}

			/// <summary>
			/// The converted double is stored as-is in Property_Rotation.
			/// </summary>
			private static SwfData SetRotation(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730509));
				double value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				displayObject.Property_Rotation = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Pushes Property_Target, which is held as a string.
			/// </summary>
			private static SwfData GetTarget(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730525));
				return context.Push(displayObject.Property_Target);
			}

			/// <summary>
			/// Uses the string overload, so any argument is converted through _ToString before
			/// being stored.
			/// </summary>
			private static SwfData SetTarget(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730525));
				// The value stays unassigned for use until GetArgument returns with no error, and
				// only then is it written.
				string value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				displayObject.Property_Target = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Returns undefined when HasProperty_FramesLoaded is false, matching the other frame
			/// getters.
			/// </summary>
			private static SwfData GetFramesLoaded(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730340));
				if (!displayObject.HasProperty_FramesLoaded)
					return context.PushUndefined();
				return context.Push(displayObject.Property_FramesLoaded);
			}

			/// <summary>
			/// Same integer path as the other frame setters. A value that is not meaningful is
			/// ignored without reporting an error.
			/// </summary>
			private static SwfData SetFramesLoaded(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730340));
				bool isMeaningful;
				int value;
				var error = GetArgument(context, ref args, out isMeaningful, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				if (isMeaningful)
					displayObject.Property_FramesLoaded = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Pushes Property_Name, which is held as a string.
			/// </summary>
			private static SwfData GetName(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730531));
				return context.Push(displayObject.Property_Name);
			}

			/// <summary>
			/// The name is stored after _ToString conversion, so non-string arguments become their
			/// string form.
			/// </summary>
			private static SwfData SetName(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730531));
				string value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				displayObject.Property_Name = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Pushes Property_DropTarget, which is held as a string.
			/// </summary>
			private static SwfData GetDropTarget(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730368));
				return context.Push(displayObject.Property_DropTarget);
			}

			/// <summary>
			/// Converts the argument with _ToString and stores it in Property_DropTarget.
			/// </summary>
			private static SwfData SetDropTarget(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730368));
				string value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				displayObject.Property_DropTarget = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Pushes Property_Url, which is held as a string.
			/// </summary>
			private static SwfData GetUrl(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730551));
				return context.Push(displayObject.Property_Url);
			}

			/// <summary>
			/// Same string path as SetName. A conversion error leaves Property_Url unchanged.
			/// </summary>
			private static SwfData SetUrl(Execution.SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730551));
				string value;
				var error = GetArgument(context, ref args, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				displayObject.Property_Url = value;
				return context.PushUndefined();
			}

			/// <summary>
			/// Getter for the quality flag. Its setter is the separate SetHighQuality registered alongside it
			/// in CommonProperties.
			/// </summary>
			private static SwfData GetHighQuality(Execution.SwfContext context, ref CallArgs args)
			{
				// Resolves the display object the same way as the other accessors and fails with
				// the shared type-error pattern when there is none.
				var displayObject = GetDisplayObject(args.Object);
				// ReSharper disable once PossibleNullReferenceException
				if (displayObject == null)
					return context.NewTypeErrorInMember(true, am.bkh(-420730250), am.bkh(-420730556));
				// Pushes Property_HighQuality directly, with no presence check like the frame
				// getters have.
				return context.Push(displayObject.Property_HighQuality);
			}
		}
	}
}
