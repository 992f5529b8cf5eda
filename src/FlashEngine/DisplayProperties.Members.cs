/*
 * Implements accessor functions for stage-wide and display properties. Each getter or setter first
 * looks up the display object behind this; when there is none, it returns a type error naming
 * MovieClip and the member. Setters convert the first argument with GetArgument, push whatever
 * PushUndefinedIfSilent gives when conversion fails, and otherwise store the value and push
 * undefined. Getters for optional properties push undefined while the display object reports the
 * property absent. Mouse positions read as 0, and filters appear only as a count of placeholder
 * objects.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	internal abstract partial class SwfData
	{
		public static partial class DisplayProperties
		{
			/// <summary>The display object of the this object, or null (which the accessors turn into a type error).</summary>
			static SwfData NoDisplayObject(SwfContext context, string member)
			{
				// Every accessor here reports a missing display object against the class
				// MovieClip, whatever the this object is.
				return context.NewTypeErrorInMember(true, "MovieClip", member);
			}

			/// <summary>_highquality setter: 0, 1 or 2.</summary>
			private static SwfData SetHighQuality(SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				if (displayObject == null)
					return NoDisplayObject(context, "_highquality");
				var error = GetArgument(context, ref args, out double value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// NaN becomes 0, and the int cast truncates toward zero, so 1.9 stores 1 and -0.5
				// stores 0.
				displayObject.Property_HighQuality = double.IsNaN(value) ? 0 : (int)value;
				return context.PushUndefined();
			}

			/// <summary>_quality getter ("LOW", "MEDIUM", "HIGH", "BEST").</summary>
			private static SwfData GetQuality(SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				if (displayObject == null)
					return NoDisplayObject(context, "_quality");
				// Pushes the stored string as it is.
				return context.Push(displayObject.Property_Quality);
			}

			private static SwfData SetQuality(SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				if (displayObject == null)
					return NoDisplayObject(context, "_quality");
				var error = GetArgument(context, ref args, out string value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// The converted string is stored as given, with no check against the four names.
				displayObject.Property_Quality = value;
				return context.PushUndefined();
			}

			/// <summary>_xmouse: the mouse is never over the movie here, so it reads 0; it cannot be set.</summary>
			private static SwfData GetXMouse(SwfContext context, ref CallArgs args)
			{
				if (GetDisplayObject(args.Object) == null)
					return NoDisplayObject(context, "_xmouse");
				// Pushes the number 0 whenever this has a display object.
				return context.Push(0);
			}

			private static SwfData SetXMouse(SwfContext context, ref CallArgs args)
			{
				// Assignments are accepted and dropped: the value is not read and this is not
				// checked.
				return context.PushUndefined();
			}

			/// <summary>_ymouse: as _xmouse.</summary>
			private static SwfData GetYMouse(SwfContext context, ref CallArgs args)
			{
				if (GetDisplayObject(args.Object) == null)
					return NoDisplayObject(context, "_ymouse");
				return context.Push(0);
			}

			private static SwfData SetYMouse(SwfContext context, ref CallArgs args)
			{
				// Like SetXMouse, nothing is read or checked.
				return context.PushUndefined();
			}

			/// <summary>_focusrect.</summary>
			private static SwfData GetFocusRect(SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				if (displayObject == null)
					return NoDisplayObject(context, "_focusrect");
				// Undefined while the display object reports the property absent.
				if (!displayObject.HasProperty_FocusRect)
					return context.PushUndefined();
				return context.Push(displayObject.Property_FocusRect);
			}

			private static SwfData SetFocusRect(SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				if (displayObject == null)
					return NoDisplayObject(context, "_focusrect");
				var error = GetArgument(context, ref args, out bool value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// Stores the argument as converted to bool by GetArgument.
				displayObject.Property_FocusRect = value;
				return context.PushUndefined();
			}

			/// <summary>_soundbuftime.</summary>
			private static SwfData GetSoundBufTime(SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				if (displayObject == null)
					return NoDisplayObject(context, "_soundbuftime");
				// Undefined while the display object reports the property absent.
				if (!displayObject.HasProperty_SoundBufTime)
					return context.PushUndefined();
				return context.Push(displayObject.Property_SoundBufTime);
			}

			private static SwfData SetSoundBufTime(SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				if (displayObject == null)
					return NoDisplayObject(context, "_soundbuftime");
				var error = GetArgument(context, ref args, out double value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// The converted number is stored as it is, NaN included.
				displayObject.Property_SoundBufTime = value;
				return context.PushUndefined();
			}

			/// <summary>blendMode.</summary>
			private static SwfData GetBlendMode(SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				if (displayObject == null)
					return NoDisplayObject(context, "blendMode");
				// Undefined while the display object reports the property absent.
				if (!displayObject.HasProperty_BlendMode)
					return context.PushUndefined();
				return context.Push(displayObject.Property_BlendMode);
			}

			private static SwfData SetBlendMode(SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				if (displayObject == null)
					return NoDisplayObject(context, "blendMode");
				var error = GetArgument(context, ref args, out string value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// The string is stored with no check against known blend mode names.
				displayObject.Property_BlendMode = value;
				return context.PushUndefined();
			}

			/// <summary>filters: an array of the filter count (the filter objects are not rebuilt for script).</summary>
			private static SwfData GetFilters(SwfContext context, ref CallArgs args)
			{
				var displayObject = GetDisplayObject(args.Object);
				if (displayObject == null)
					return NoDisplayObject(context, "filters");
				// Undefined both when the property is absent and when this display object does not
				// support filters.
				if (!displayObject.HasProperty_Filters || !displayObject.SupportsProperty_Filters)
					return context.PushUndefined();
				var array = new Array(context.GlobalObject);
				var filters = displayObject.Property_Filters;
				// A null list still yields an empty array.
				if (filters != null)
					foreach (var filter in filters)
						array.Elements.Add(new Object(context.GlobalObject));
				return context.Push(array);
			}

			/// <summary>Setting filters from script is not supported: the placement keeps its filters.</summary>
			private static SwfData SetFilters(SwfContext context, ref CallArgs args)
			{
				// This is checked only so that a non-display object still gets the type error; the
				// value is never read.
				if (GetDisplayObject(args.Object) == null)
					return NoDisplayObject(context, "filters");
				return context.PushUndefined();
			}
		}
	}
}
