/*
 * Implements the script methods of the Color object, which read and write the colour transform of
 * the placement a Color wraps. CurrentTransform turns whatever transform the placement has into an
 * RGBA transform. The getters read from that result, and the setters change it and assign it back
 * to the placement tag. Without a placement the getters report the identity and the setters change
 * nothing.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public partial class SwfColor
	{
		/// <summary>The colour transform of the placement, as an RGBA transform (identity when none).</summary>
		static SwfRgbaTransform CurrentTransform(SwfPlaceObjectBaseTag tag)
		{
			// An RGBA transform is used as it stands.
			if (tag != null && tag.ColorTransform is SwfRgbaTransform rgba)
				return rgba;
			// Scales start at one and offsets at their defaults, which gives the identity when the
			// placement has no transform.
			var identity = new SwfRgbaTransform();
			identity.ScaleRed.SetToOne();
			identity.ScaleGreen.SetToOne();
			identity.ScaleBlue.SetToOne();
			identity.ScaleAlpha.SetToOne();
			// An RGB transform has no alpha terms, so its colour scales and offsets are copied
			// over and alpha stays at the identity.
			if (tag != null && tag.ColorTransform is SwfRgbTransform rgb) {
				identity.ScaleRed = rgb.ScaleRed;
				identity.ScaleGreen = rgb.ScaleGreen;
				identity.ScaleBlue = rgb.ScaleBlue;
				identity.TranslateRed = rgb.TranslateRed;
				identity.TranslateGreen = rgb.TranslateGreen;
				identity.TranslateBlue = rgb.TranslateBlue;
			}
			return identity;
		}

		static SwfColor This(ref CallArgs args)
		{
			// Each method raises a type error naming itself when this lookup yields null.
			return GetNativeObject<SwfColor>(args.Object);
		}

		/// <summary>getRGB(): the colour offsets as 0xRRGGBB.</summary>
		static SwfData __GetRGB(SwfContext context, ref CallArgs args)
		{
			var color = This(ref args);
			if (color == null)
				return context.NewTypeErrorInMember(true, "Color", "getRGB");
			var t = CurrentTransform(color.placeTag);
			// Only the offsets are reported, each masked to 8 bits. Offsets of 255, 128 and 0 give
			// 0xFF8000, and an offset of -1 reports as 255.
			return context.Push(((t.TranslateRed & 0xFF) << 16) | ((t.TranslateGreen & 0xFF) << 8) | (t.TranslateBlue & 0xFF));
		}

		/// <summary>setRGB(0xRRGGBB): paints the placement in one colour (scales 0, offsets the colour).</summary>
		static SwfData __SetRGB(SwfContext context, ref CallArgs args)
		{
			var color = This(ref args);
			if (color == null)
				return context.NewTypeErrorInMember(true, "Color", "setRGB");
			// rgb stays 0 when no argument is given, so setRGB() sets every colour channel to 0.
			int rgb = 0;
			if (args.Length > 0) {
				var error = args.Get(context, 0, out var data);
				if (error == null)
					error = data.ToInt32(context, out rgb);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
			}
			if (color.placeTag != null) {
				var t = CurrentTransform(color.placeTag);
				// Zero colour scales drop the original colours, so each channel becomes its
				// offset. For example, 0x336699 gives offsets 51, 102 and 153, and the alpha scale
				// and offset keep their values.
				t.ScaleRed.SetToZero();
				t.ScaleGreen.SetToZero();
				t.ScaleBlue.SetToZero();
				t.TranslateRed = (short)((rgb >> 16) & 0xFF);
				t.TranslateGreen = (short)((rgb >> 8) & 0xFF);
				t.TranslateBlue = (short)(rgb & 0xFF);
				// Storing t turns an RGB transform on the placement into an RGBA one.
				color.placeTag.ColorTransform = t;
			}
			return context.PushUndefined();
		}

		/// <summary>getTransform(): an object with ra/rb, ga/gb, ba/bb, aa/ab (percent scales and offsets).</summary>
		static SwfData __GetTransform(SwfContext context, ref CallArgs args)
		{
			var color = This(ref args);
			if (color == null)
				return context.NewTypeErrorInMember(true, "Color", "getTransform");
			var t = CurrentTransform(color.placeTag);
			var obj = new Object(context.GlobalObject);
			// A raw scale of 256 reports as 100 and a raw 128 as 50, while offsets are reported
			// unchanged.
			obj.AddProperty("ra", new Double(t.ScaleRed.RawInt16 * 100.0 / 256.0), PropertyAttributes.None);
			obj.AddProperty("rb", new Int32(t.TranslateRed), PropertyAttributes.None);
			obj.AddProperty("ga", new Double(t.ScaleGreen.RawInt16 * 100.0 / 256.0), PropertyAttributes.None);
			obj.AddProperty("gb", new Int32(t.TranslateGreen), PropertyAttributes.None);
			obj.AddProperty("ba", new Double(t.ScaleBlue.RawInt16 * 100.0 / 256.0), PropertyAttributes.None);
			obj.AddProperty("bb", new Int32(t.TranslateBlue), PropertyAttributes.None);
			obj.AddProperty("aa", new Double(t.ScaleAlpha.RawInt16 * 100.0 / 256.0), PropertyAttributes.None);
			obj.AddProperty("ab", new Int32(t.TranslateAlpha), PropertyAttributes.None);
			return context.Push(obj);
		}

		/// <summary>setTransform(obj): sets the members the object has, leaving the others.</summary>
		static SwfData __SetTransform(SwfContext context, ref CallArgs args)
		{
			var color = This(ref args);
			if (color == null)
				return context.NewTypeErrorInMember(true, "Color", "setTransform");
			// With no argument or no placement the method returns undefined without reading
			// anything.
			if (args.Length <= 0 || color.placeTag == null)
				return context.PushUndefined();
			var error = args.Get(context, 0, out var data);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// An argument that is not an object is ignored.
			if (!(data is Object obj))
				return context.PushUndefined();
			var t = CurrentTransform(color.placeTag);
			string[] names = { "ra", "rb", "ga", "gb", "ba", "bb", "aa", "ab" };
			// The index i picks both the member name and the switch case that sets its field, so
			// the names and the cases must stay in the same order.
			for (int i = 0; i < names.Length; i++) {
				error = obj.TryGet(context, obj, names[i], out var found, out var value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				if (!found)
					continue;
				error = value.ToDouble(context, out var d);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// Both values are computed for every member, but only the one that matches i is
				// used. For example, 50 gives a raw scale of 128, and 12.7 as an offset truncates
				// to 12.
				short scale = (short)(d * 256.0 / 100.0);
				short offset = (short)d;
				switch (i) {
					case 0: t.ScaleRed.RawInt16 = scale; break;
					case 1: t.TranslateRed = offset; break;
					case 2: t.ScaleGreen.RawInt16 = scale; break;
					case 3: t.TranslateGreen = offset; break;
					case 4: t.ScaleBlue.RawInt16 = scale; break;
					case 5: t.TranslateBlue = offset; break;
					case 6: t.ScaleAlpha.RawInt16 = scale; break;
					case 7: t.TranslateAlpha = offset; break;
				}
			}
			// Storing t here also replaces an RGB transform on the placement with an RGBA one.
			color.placeTag.ColorTransform = t;
			return context.PushUndefined();
		}
	}
}
