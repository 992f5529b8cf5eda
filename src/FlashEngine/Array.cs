/*
 * A script array whose indexed elements live in a list instead of in ordinary properties. Lookup,
 * put, delete and enumeration first test a name against the list and pass every other name to
 * Object. A hole is a null entry: it reads as absent in GetMember and HasOwnProperty and as an
 * empty string in join. The prototype gets push, join and toString as native delegate functions.
 */
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// A script array: its elements are the properties "0", "1", ... and its length property is
	/// one more than the highest index (setting length cuts the array or grows it).
	/// </summary>
	public partial class Array : Object
	{
		/// <summary>
		/// Null marks a hole. Index writes and length growth pad with null, and Delete writes null.
		/// </summary>
		readonly List<SwfData> elements = new List<SwfData>();

		protected Array(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		public Array(GlobalObject global) : base(global.ConstructInfo, global.ArrayPrototype, global.ArrayConstructor)
		{
		}

		public override string Class => "Array";

		/// <summary>The elements, in index order; a hole reads as undefined.</summary>
		public IList<SwfData> Elements => elements;

		public static Array NewArrayPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			var prototype = new Array(info, objectPrototype, null);
			prototype.AddProperty("push", new Function.DelegateFunction(info, funcPrototype, __Push, 1), PropertyAttributes.DefaultMethod);
			prototype.AddProperty("join", new Function.DelegateFunction(info, funcPrototype, __Join, 1), PropertyAttributes.DefaultMethod);
			prototype.AddProperty("toString", new Function.DelegateFunction(info, funcPrototype, __ToString, 0), PropertyAttributes.DefaultMethod);
			return prototype;
		}

		/// <summary>
		/// The array literal of InitArray: pops the element count, then that many elements, the
		/// first popped being element 0.
		/// </summary>
		public static SwfData NewInitializedArray(SwfContext context, out Array value)
		{
			value = null;
			var error = context.PopDouble(out var count);
			if (error != null)
				return error;
			// !(count >= 0) also rejects NaN.
			if (!(count >= 0) || count > int.MaxValue)
				return context.NewRangeErrorInInit(false, "InitArray expects a valid element count");
			var array = new Array(context.GlobalObject);
			// A fractional count truncates, so 2.7 pops two elements. The first value popped
			// becomes element 0.
			for (int i = 0, n = (int)count; i < n; i++) {
				error = context.Pop(out var element);
				if (error != null)
					return error;
				array.elements.Add(element);
			}
			value = array;
			return null;
		}

		static bool IsIndex(string name, out int index)
		{
			// Only canonical decimal names count as indices. "5" qualifies, but "05", "+5", " 5"
			// and "-1" do not, and values past int.MaxValue fail TryParse; all of these fall to
			// ordinary properties.
			return int.TryParse(name, NumberStyles.None, CultureInfo.InvariantCulture, out index) && index.ToString(CultureInfo.InvariantCulture) == name;
		}

		internal override SwfMemberData GetMember(Object owner, string name, out Object foundOwner, out Object holder)
		{
			// A hole or an out-of-range index falls through to the base lookup, which may then
			// find a prototype property.
			if (IsIndex(name, out var index) && index < elements.Count && elements[index] != null) {
				foundOwner = owner;
				holder = this;
				return elements[index];
			}
			// Length is the list count, holes included: a, hole, c gives 3.
			if (IdentifierComparer.Equals(name, "length")) {
				foundOwner = owner;
				holder = this;
				return new Int32(elements.Count);
			}
			return base.GetMember(owner, name, out foundOwner, out holder);
		}

		public override SwfData Put(SwfContext context, string name, Object owner, SwfData value)
		{
			// Only writes aimed at this array itself touch the list. Writing index 5 to a
			// two-element array adds holes at 2, 3 and 4, and the count becomes 6.
			if (owner == this && IsIndex(name, out var index)) {
				while (elements.Count <= index)
					elements.Add(null);
				elements[index] = value;
				return null;
			}
			if (owner == this && IdentifierComparer.Equals(name, "length")) {
				var error = value.ToDouble(context, out var d);
				if (error != null)
					return error;
				// A length that is negative, too large or NaN is ignored without an error. A
				// fractional length truncates, so 2.9 gives 2.
				if (d >= 0 && d <= int.MaxValue) {
					int length = (int)d;
					if (length < elements.Count)
						elements.RemoveRange(length, elements.Count - length);
					while (elements.Count < length)
						elements.Add(null);
				}
				return null;
			}
			return base.Put(context, name, owner, value);
		}

		public override bool HasOwnProperty(string name)
		{
			return (IsIndex(name, out var index) && index < elements.Count && elements[index] != null) || base.HasOwnProperty(name);
		}

		public override bool Delete(string name)
		{
			// Deleting leaves a hole and does not change length, and it returns true even when the
			// slot was already a hole.
			if (IsIndex(name, out var index) && index < elements.Count) {
				elements[index] = null;
				return true;
			}
			return base.Delete(name);
		}

		internal override IEnumerable<string> AllOwnEnumerableKeys
		{
			get
			{
				// Index keys come first in ascending order, followed by the base object's keys.
				var keys = new List<string>();
				for (int i = 0; i < elements.Count; i++)
					if (elements[i] != null)
						keys.Add(i.ToString(CultureInfo.InvariantCulture));
				keys.AddRange(base.AllOwnEnumerableKeys);
				return keys;
			}
		}

		static SwfData __Push(SwfContext context, ref CallArgs args)
		{
			// A receiver that is not an array gets undefined pushed. Otherwise the new length is
			// pushed.
			var array = GetNativeObject<Array>(args.Object);
			if (array == null)
				return context.PushUndefined();
			for (int i = 0; i < args.Length; i++) {
				args.Get(context, i, out var value);
				array.elements.Add(value);
			}
			return context.Push(array.elements.Count);
		}

		static SwfData __Join(SwfContext context, ref CallArgs args)
		{
			var separator = ",";
			if (args.Length > 0) {
				args.Get(context, 0, out var sep);
				// An undefined separator keeps the comma.
				if (sep != Undefined.Instance) {
					var error = sep._ToString(context, out separator);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
				}
			}
			return Join(context, args.Object, separator);
		}

		static SwfData __ToString(SwfContext context, ref CallArgs args)
		{
			return Join(context, args.Object, ",");
		}

		static SwfData Join(SwfContext context, Object obj, string separator)
		{
			var array = GetNativeObject<Array>(obj);
			// A receiver that is not an array joins to an empty string.
			if (array == null)
				return context.Push(string.Empty);
			var parts = new string[array.elements.Count];
			for (int i = 0; i < parts.Length; i++) {
				var element = array.elements[i];
				// Holes, undefined and null become empty strings, so 1, undefined, 3 joins to
				// "1,,3".
				if (element == null || element == Undefined.Instance || element == Null.Instance) {
					parts[i] = string.Empty;
					continue;
				}
				var error = element._ToString(context, out parts[i]);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
			}
			return context.Push(string.Join(separator, parts));
		}
	}
}
