namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Block sizes that the action reader learns only when it reaches the block's end: the
	/// number of actions the block spans, from the action after the one that owns it.
	/// </summary>
	internal static class SwfActionReadBack {
		public static bool ReadActionArray(this SwfWithAction action, ushort count) {
			action.ActionCount = count;
			return true;
		}

		public static bool ReadActionArray(this SwfDefineFunctionAction action, ushort count) {
			action.ActionCount = count;
			return true;
		}
	}
}
