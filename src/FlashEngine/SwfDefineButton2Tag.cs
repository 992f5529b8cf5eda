using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A button of the second kind: its state records (with colour transforms) and scripts by event.</summary>
	internal sealed class SwfDefineButton2Tag : SwfVisualTag {
		public SwfButtonFlags ButtonFlags;
		public List<SwfButton2Record> Records;
		/// <summary>The scripts by button event (index 9: key presses).</summary>
		public List<SwfEventAction>[] EventActions;
		public SwfMovie Movie;

		public SwfDefineButton2Tag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineButton2; }
		}

		public override RefRectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix) {
			return SwfButtonRecord.GetBounds(context, Records, matrix);
		}

		public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y) {
			return SwfButtonRecord.HitTest(context, Records, x, y);
		}

		public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RefRectD rect) {
			return SwfButtonRecord.HitTest(context, Records, rect);
		}
	}
}
