using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// A script object: named properties (plain values or accessor pairs) kept in the order they
	/// were added, with attributes, looked up through the prototype chain. Names are matched with
	/// the movie's identifier comparer.
	/// </summary>
	public partial class Object : SwfData
	{
		[Flags]
		public enum PropertyAttributes
		{
			None = 0,
			DontEnum = 1,
			DontDelete = 2,
			ReadOnly = 4,
			/// <summary>The attributes ASSetPropFlags can change.</summary>
			Fixed = DontEnum | DontDelete | ReadOnly,
			All = DontEnum | DontDelete | ReadOnly,
			/// <summary>Not listed by enumeration.</summary>
			Hidden = DontEnum,
			/// <summary>A built-in method: not listed, not deletable.</summary>
			DefaultMethod = DontEnum | DontDelete,
			/// <summary>A built-in global: not listed, not deletable.</summary>
			Preset = DontEnum | DontDelete,
		}

		sealed class Slot
		{
			public SwfMemberData Value;
			public PropertyAttributes Attributes;
		}

		public const string WindowName = "_global";
		public const string NaNName = "NaN";
		public const string InfinityName = "Infinity";
		public const string NegativeInfinityName = "-Infinity";
		public const string UndefinedName = "undefined";
		public const string TrueName = "true";
		public const string FalseName = "false";
		public const string NullName = "null";

		readonly Dictionary<string, Slot> properties;
		readonly List<string> order = new List<string>();

		public readonly IEqualityComparer<string> IdentifierComparer;
		/// <summary>The object properties are looked up in when this one lacks them (__proto__).</summary>
		public Object Prototype;
		/// <summary>The function that made this object.</summary>
		public Function Constructor;
		/// <summary>The display object (movie clip, button, text field) this object stands for.</summary>
		public SwfDisplayObject DisplayObject;
		/// <summary>The built-in object a script subclass instance extends.</summary>
		public Object NativeSuperObject;
		/// <summary>The interfaces a constructor's instances implement (implements).</summary>
		public Function[] Interfaces;

		/// <summary>An object with no prototype (the global object, Object.prototype).</summary>
		protected Object(ConstructInfoT info)
		{
			IdentifierComparer = info.IdentifierComparer ?? StringComparer.Ordinal;
			properties = new Dictionary<string, Slot>(IdentifierComparer);
		}

		public Object(ConstructInfoT info, Object prototype, Function? constructor) : this(info)
		{
			Prototype = prototype;
			Constructor = constructor;
		}

		/// <summary>A plain object, as new Object() or an object literal makes.</summary>
		public Object(GlobalObject global) : this(global.ConstructInfo, global.ObjectPrototype, global.ObjectConstructor)
		{
		}

		public virtual string Class => "Object";

		public override String TypeName => new String("object");

		public override bool ToBoolean()
		{
			return true;
		}

		public override SwfData? ToObject(GlobalObject global, out Object outV)
		{
			outV = this;
			return null;
		}

		/// <summary>
		/// Calls valueOf (or toString first for a String hint) and takes the first primitive
		/// result; with neither giving one, the text "[object Class]" is used.
		/// </summary>
		public override SwfData? ToPrimitive(SwfContext context, SwfDataType hint, out Primitive outV)
		{
			var first = hint == SwfDataType.String ? "toString" : "valueOf";
			var second = hint == SwfDataType.String ? "valueOf" : "toString";
			foreach (var name in new[] { first, second }) {
				var error = Get(context, this, name, out var method, out var holder);
				if (error != null) {
					outV = null;
					return error;
				}
				if (method is Function function) {
					var args = new CallArgs(new Invocation(holder?.Prototype, this), new InternalArguments(new SwfData[0], 0));
					error = function.Call(context, ref args);
					if (!context.ErrorIsNullOrSilent(error)) {
						outV = null;
						return error;
					}
					error = context.Pop(out var result);
					if (error != null) {
						outV = null;
						return error;
					}
					if (result is Primitive primitive) {
						outV = primitive;
						return null;
					}
				}
			}
			outV = new String("[object " + Class + "]");
			return null;
		}

		public override SwfData? _ToString(SwfContext context, out string outV)
		{
			var error = ToPrimitive(context, SwfDataType.String, out var primitive);
			outV = error == null ? primitive._ToString(context.GlobalObject) : null;
			return error;
		}

		public override SwfData? ToDouble(SwfContext context, out double outV)
		{
			var error = ToPrimitive(context, SwfDataType.Number, out var primitive);
			outV = error == null ? primitive.ToDouble(context.GlobalObject) : double.NaN;
			return error;
		}

		/// <summary>Adds or replaces an own property with the given attributes.</summary>
		public void AddProperty(string name, SwfMemberData value, PropertyAttributes attributes)
		{
			if (!properties.TryGetValue(name, out var slot)) {
				slot = new Slot();
				properties.Add(name, slot);
				order.Add(name);
			}
			slot.Value = value;
			slot.Attributes = attributes;
		}

		/// <summary>Sets an own property whatever its attributes, then gives it these attributes.</summary>
		public void ResetProperty(string name, SwfMemberData value, PropertyAttributes attributes)
		{
			AddProperty(name, value, attributes);
		}

		/// <summary>The own property's stored value (an accessor pair is not run), or null.</summary>
		public SwfMemberData GetProperty(string name)
		{
			return properties.TryGetValue(name, out var slot) ? slot.Value : null;
		}

		/// <summary>Removes an own property whatever its attributes.</summary>
		public bool DeleteProperty(string name)
		{
			if (!properties.TryGetValue(name, out _))
				return false;
			properties.Remove(name);
			order.RemoveAt(IndexOfName(name));
			return true;
		}

		int IndexOfName(string name)
		{
			for (int i = 0; i < order.Count; i++)
				if (IdentifierComparer.Equals(order[i], name))
					return i;
			return -1;
		}

		/// <summary>Script delete: removes an own property unless it is DontDelete.</summary>
		public virtual bool Delete(string name)
		{
			if (!properties.TryGetValue(name, out var slot))
				return false;
			if ((slot.Attributes & PropertyAttributes.DontDelete) != 0)
				return false;
			return DeleteProperty(name);
		}

		public virtual bool HasOwnProperty(string name)
		{
			return properties.ContainsKey(name);
		}

		public virtual bool HasProperty(string name)
		{
			for (var o = this; o != null; o = o.Prototype)
				if (o.HasOwnProperty(name))
					return true;
			return false;
		}

		public virtual bool CanEnumerateOwn(string name)
		{
			return properties.TryGetValue(name, out var slot) && (slot.Attributes & PropertyAttributes.DontEnum) == 0;
		}

		internal virtual IEnumerable<KeyValuePair<string, SwfMemberSource>> AllOwnProperties
		{
			get
			{
				foreach (var name in order.ToArray())
					yield return new KeyValuePair<string, SwfMemberSource>(name, new SwfMemberSource(this, properties[name].Value));
			}
		}

		internal virtual IEnumerable<string> AllOwnEnumerableKeys
		{
			get
			{
				var keys = new List<string>();
				foreach (var name in order)
					if ((properties[name].Attributes & PropertyAttributes.DontEnum) == 0)
						keys.Add(name);
				return keys;
			}
		}

		/// <summary>
		/// Adds and removes attributes of the named own properties (all own properties for a null
		/// list), as ASSetPropFlags does.
		/// </summary>
		public void SetOwnPropertyAttributes(string[] names, PropertyAttributes add, PropertyAttributes remove)
		{
			IEnumerable<string> list = names ?? order.ToArray();
			foreach (var name in list)
				if (properties.TryGetValue(name, out var slot))
					slot.Attributes = (slot.Attributes & ~remove) | add;
		}

		/// <summary>
		/// Finds what a name holds on start or its prototypes: the member, the object it was found
		/// on (holder) and the object asked (foundOwner). Null when no object has it.
		/// </summary>
		internal virtual SwfMemberData GetMember(Object owner, string name, out Object foundOwner, out Object holder)
		{
			for (var o = this; o != null; o = o.Prototype) {
				if (o.properties.TryGetValue(name, out var slot)) {
					foundOwner = owner;
					holder = o;
					return slot.Value;
				}
			}
			if (IdentifierComparer.Equals(name, "__proto__") && Prototype != null) {
				foundOwner = owner;
				holder = this;
				return Prototype;
			}
			foundOwner = null;
			holder = null;
			return null;
		}

		/// <summary>Reads a property of owner, looking from this object up the prototype chain.</summary>
		public SwfData Get(SwfContext context, Object owner, string name, out SwfData value, out Object holder)
		{
			return Get(context, owner, name, this, out value, out holder);
		}

		/// <summary>
		/// Reads a property, looking from start up its prototype chain; an accessor's getter runs
		/// with owner as this. A missing property gives undefined and a null holder.
		/// </summary>
		public virtual SwfData Get(SwfContext context, Object owner, string name, Object start, out SwfData value, out Object holder)
		{
			var member = (start ?? this).GetMember(owner, name, out _, out holder);
			return ReadMember(context, owner, holder, member, out value);
		}

		/// <summary>As Get, also telling whether the property was found at all.</summary>
		public virtual SwfData TryGet(SwfContext context, Object owner, string name, out bool found, out SwfData value)
		{
			var member = GetMember(owner, name, out _, out var holder);
			found = member != null;
			return ReadMember(context, owner, holder, member, out value);
		}

		static SwfData ReadMember(SwfContext context, Object owner, Object holder, SwfMemberData member, out SwfData value)
		{
			if (member is SwfMemberData.Property property) {
				if (property.Getter == null) {
					value = Undefined.Instance;
					return null;
				}
				var args = new CallArgs(new Invocation(holder?.Prototype, owner), new InternalArguments(new SwfData[0], 0));
				var error = property.Getter.Call(context, ref args);
				if (!context.ErrorIsNullOrSilent(error)) {
					value = Undefined.Instance;
					return error;
				}
				return context.Pop(out value);
			}
			value = member as SwfData ?? Undefined.Instance;
			return null;
		}

		/// <summary>Writes a property of this object.</summary>
		public SwfData Put(SwfContext context, string name, SwfData value)
		{
			return Put(context, name, this, value);
		}

		public virtual SwfData Put(SwfContext context, uint hash, string name, Object owner, SwfData value)
		{
			return Put(context, name, owner, value);
		}

		/// <summary>
		/// Writes a property: an accessor (own or inherited) runs its setter with owner as this; a
		/// ReadOnly own property is left as it is; otherwise the own property is set or added.
		/// </summary>
		public virtual SwfData Put(SwfContext context, string name, Object owner, SwfData value)
		{
			var member = GetMember(owner, name, out _, out var holder);
			if (member is SwfMemberData.Property property) {
				if (property.Setter == null)
					return null;
				var args = new CallArgs(new Invocation(holder?.Prototype, owner), new InternalArguments(new[] { value }, 0));
				var error = property.Setter.Call(context, ref args);
				if (!context.ErrorIsNullOrSilent(error))
					return error;
				return context.PopDiscard();
			}
			if (properties.TryGetValue(name, out var slot)) {
				if ((slot.Attributes & PropertyAttributes.ReadOnly) == 0)
					slot.Value = value;
				return null;
			}
			if (IdentifierComparer.Equals(name, "__proto__")) {
				Prototype = value as Object;
				return null;
			}
			AddProperty(name, value, PropertyAttributes.None);
			return null;
		}

		/// <summary>Declares a variable on this object when it serves as a scope.</summary>
		public virtual SwfData DefineLocalVariable(SwfContext context, string name, SwfData value)
		{
			if (!properties.ContainsKey(name) || value != null)
				return Put(context, name, this, value ?? Undefined.Instance);
			return null;
		}

		/// <summary>The object itself, or the built-in object it extends, when that is a T.</summary>
		public static T GetNativeObject<T>(Object obj) where T : Object
		{
			if (obj is T t)
				return t;
			return obj?.NativeSuperObject as T;
		}

		public static Object GetNativeObject(Object obj)
		{
			return obj?.NativeSuperObject ?? obj;
		}

		/// <summary>Object.prototype, unfinished until InitializeObjectPrototype has run.</summary>
		public static Object NewObjectPrototype(ConstructInfoT info)
		{
			return new Object(info);
		}

		/// <summary>Adds the methods of Object.prototype once Function.prototype exists.</summary>
		public void InitializeObjectPrototype(ConstructInfoT info, Function funcPrototype)
		{
			AddProperty("toString", new Function.DelegateFunction(info, funcPrototype, __ObjectToString, 0), PropertyAttributes.DefaultMethod);
			AddProperty("valueOf", new Function.DelegateFunction(info, funcPrototype, __ObjectValueOf, 0), PropertyAttributes.DefaultMethod);
			AddProperty("hasOwnProperty", new Function.DelegateFunction(info, funcPrototype, __ObjectHasOwnProperty, 1), PropertyAttributes.DefaultMethod);
		}

		static SwfData __ObjectToString(SwfContext context, ref CallArgs args)
		{
			var obj = args.Object;
			return context.Push("[object " + (obj == null ? "Object" : obj.Class) + "]");
		}

		static SwfData __ObjectValueOf(SwfContext context, ref CallArgs args)
		{
			return args.Object == null ? context.PushUndefined() : context.Push(args.Object);
		}

		static SwfData __ObjectHasOwnProperty(SwfContext context, ref CallArgs args)
		{
			if (args.Object == null || args.Length <= 0)
				return context.Push(false);
			var error = args.Get(context, 0, out var nameData);
			string name = null;
			if (error == null)
				error = nameData._ToString(context, out name);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(args.Object.HasOwnProperty(name));
		}
	}
}
