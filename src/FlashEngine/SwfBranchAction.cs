using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The actions that move to another action of the script (Jump, If): ActionCount is the
	/// distance in actions from the next action, negative for a branch back.
	/// </summary>
	internal abstract class SwfBranchAction : SwfAction {
		public short ActionCount;

		protected SwfBranchAction() { }

		/// <summary>Called by the reader when it reaches the branch's target, count actions on.</summary>
		public bool ReadActionArray(ushort count) {
			ActionCount = (short)count;
			return true;
		}
	}
}
