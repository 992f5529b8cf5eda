using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// One action of a script. Execute runs it on a context and returns an error (or null to go
	/// on).
	/// </summary>
	internal abstract class SwfAction {
		protected SwfAction() { }

		public abstract SwfActionType ActionType { get; }

		public abstract SwfData Execute(SwfContext context);
	}
}
