namespace WebAlvetor.FlashEngine {
	internal sealed partial class SwfActionReader {
		private sealed partial class TryBlockReader {
			private int tryEnd = -1, catchEnd = -1, finallyEnd = -1;

			/// <summary>
			/// Asks to be told the action index at the end of each block (try, catch, finally), and
			/// sets the Try action's block sizes in actions from them; false when a block end cannot
			/// be an action start.
			/// </summary>
			public bool Evaluate() {
				uint tryOffset = outsideReadOffset + trySize;
				uint catchOffset = tryOffset + catchSize;
				uint finallyOffset = catchOffset + finallySize;
				return inner.TryBackReadOffset(tryOffset, initialOffset, count => Set(ref tryEnd, count))
					&& inner.TryBackReadOffset(catchOffset, initialOffset, count => Set(ref catchEnd, count))
					&& inner.TryBackReadOffset(finallyOffset, initialOffset, count => Set(ref finallyEnd, count));
			}

			private bool Set(ref int end, ushort count) {
				end = count;
				int t = tryEnd < 0 ? 0 : tryEnd;
				int c = catchEnd < 0 ? t : catchEnd;
				int f = finallyEnd < 0 ? c : finallyEnd;
				result.TryActionCount = (ushort)t;
				result.CatchActionCount = (ushort)System.Math.Max(0, c - t);
				result.FinallyActionCount = (ushort)System.Math.Max(0, f - c);
				return true;
			}
		}
	}
}
