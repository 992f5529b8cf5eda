namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A property as listed by an object: the object that holds it and what it holds.
	/// </summary>
	internal struct SwfMemberSource {
		public readonly SwfData.Object Owner;
		public readonly SwfMemberData Member;

		public SwfMemberSource(SwfData.Object owner, SwfMemberData member) {
			Owner = owner;
			Member = member;
		}
	}
}
