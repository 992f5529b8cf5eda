/*
 * Backs the stage object's script-visible members: scaleMode is kept as a ScaleMode enum and
 * converted to and from names, align as a boolean, and listeners as a list created on first add.
 * Every handler pushes its result onto the context and returns that. A non-null value from
 * fetching or converting an argument is an error; silent errors become undefined, or false in
 * removal, and other errors are returned as they are.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public sealed partial class Stage : Function
	{
		SwfData __GetScaleMode(SwfContext context, ref CallArgs args)
		{
			// Any enum value without its own arm reports the ShowAll name.
			var mode_str = scaleMode switch
			{
				ScaleMode.NoBorder => VM2Strings.NoBorder,
				ScaleMode.ExactFit => VM2Strings.ExactFit,
				ScaleMode.NoScale => VM2Strings.NoScale,
				_ => VM2Strings.ShowAll,
			};
			return context.Push(mode_str);
		}

		SwfData __SetScaleMode(SwfContext context, ref CallArgs args)
		{
			if (args.Length <= 0) {
				return context.PushUndefined();
			}
			string? strV = null;
			// The ?? runs the string conversion only when fetching the argument succeeded. On
			// either failure strV may stay null, but the early return below keeps it from reaching
			// the switch.
			var rv = args.Get(context, 0, out var sw) ?? sw._ToString(context, out strV);
			if (rv != null) {
				return context.PushUndefinedIfSilent(rv);
			}
			switch (strV)
			{
			case VM2Strings.ShowAll:
				scaleMode = ScaleMode.ShowAll;
				break;

			case VM2Strings.NoBorder:
				scaleMode = ScaleMode.NoBorder;
				break;

			case VM2Strings.ExactFit:
				scaleMode = ScaleMode.ExactFit;
				break;

			case VM2Strings.NoScale:
				scaleMode = ScaleMode.NoScale;
				break;

			default:
				// Unmatched names longer than eight characters are set to ShowAll at once. Shorter
				// ones get a second, case-insensitive chance by lowercasing them.
				if (strV.Length > 8) {
					scaleMode = ScaleMode.ShowAll;
				} else {
					switch (strV.ToLowerInvariant())
					{
					case VM2Data.ExactFit:
						scaleMode = ScaleMode.ExactFit;
						break;
					case VM2Data.NoBorder:
						scaleMode = ScaleMode.NoBorder;
						break;
					case VM2Data.NoScale:
						scaleMode = ScaleMode.NoScale;
						break;
					default:
						scaleMode = ScaleMode.ShowAll;
						break;
					}
				}
				break;
			}
			return context.PushUndefined();
		}

		SwfData __GetAlign(SwfContext context, ref CallArgs args)
		{
			return context.Push(align);
		}

		SwfData __SetAlign(SwfContext context, ref CallArgs args)
		{
			if (args.Length <= 0) {
				// With no argument, align becomes the boolean form of undefined.
				align = Undefined.Instance.ToBoolean();
				return context.PushUndefined();
			}
			var rv = args.Get(context, 0, out var sw);
			if (rv != null) {
				return context.PushUndefinedIfSilent(rv);
			}
			align = sw.ToBoolean();
			return context.PushUndefined();
		}

		SwfData __AddListener(SwfContext context, ref CallArgs args)
		{
			if (args.Length <= 0) {
				return context.PushUndefined();
			}
			var rv = args.Get(context, 0, out var sv);
			if (rv != null) {
				return context.PushUndefinedIfSilent(rv);
			}
			// Non-object values are ignored without an error.
			if (sv is not Object vObj) {
				return context.PushUndefined();
			}
			if (listeners == null) {
				listeners = new List<Object>(1);
			}
			// There is no duplicate check, so adding the same object twice stores it twice.
			listeners.Add(vObj);
			return context.PushUndefined();
		}

		SwfData __RemoveListener(SwfContext context, ref CallArgs args)
		{
			if (args.Length <= 0) {
				return context.Push(false);
			}
			var rv = args.Get(context, 0, out var sw);
			if (rv != null) {
				return rv is SwfSilentError
					? context.Push(false)
					: rv;
			}
			var rObj = sw as Object;
			// List.Remove drops only the first match, so an object added twice needs two removals.
			// The pushed result is whether a match was found.
			return listeners != null && listeners.Count > 0 && rObj != null
				? context.Push(listeners.Remove(rObj))
				: context.Push(false);
		}
	}
}
