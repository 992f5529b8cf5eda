using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// What an object property holds: a plain value (a SwfData) or a Property, an accessor pair
	/// whose getter and setter run when the property is read or written.
	/// </summary>
	internal abstract class SwfMemberData {

		/// <summary>
		/// An accessor property: reading it calls the getter, writing it calls the setter. A null
		/// setter makes the property read-only (writes are ignored).
		/// </summary>
		public sealed class Property : SwfMemberData {
			public readonly SwfData.Function Getter;
			public readonly SwfData.Function Setter;

			public Property(ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Function.CallMethod getter, SwfData.Function.CallMethod setter) {
				Getter = getter == null ? null : new SwfData.Function.DelegateFunction(info, funcPrototype, getter, 0);
				Setter = setter == null ? null : new SwfData.Function.DelegateFunction(info, funcPrototype, setter, 1);
			}
		}
	}
}
