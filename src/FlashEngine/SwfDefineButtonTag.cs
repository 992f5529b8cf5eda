using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A button of the first kind: its state records and one script.</summary>
	internal sealed class SwfDefineButtonTag : SwfVisualTag {
		public List<SwfButtonRecord> Records;
		/// <summary>The script run when the button is released.</summary>
		public List<SwfAction> Actions;
		/// <summary>The colour transform given by a DefineButtonCxform tag.</summary>
		public ButtonColorTransformTag ColorTransform;
		public SwfMovie Movie;

		public SwfDefineButtonTag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineButton; }
		}

		/// <summary>The colour transform tag of a DefineButton button.</summary>
		public sealed class ButtonColorTransformTag : SwfTag {
			public ISwfColorTransform ColorTransform;

			public ButtonColorTransformTag() { }

			public override SwfTagType TagType {
				get { return SwfTagType.DefineButtonColorTransform; }
			}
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
