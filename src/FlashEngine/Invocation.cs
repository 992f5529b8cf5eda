namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The object a function runs on, and the prototype a super reference starts from.
	/// </summary>
	internal struct Invocation {
		public readonly SwfData.Object Super;
		public readonly SwfData.Object This;

		public Invocation(SwfData.Object super, SwfData.Object thisObject) {
			Super = super;
			This = thisObject;
		}
	}
}
