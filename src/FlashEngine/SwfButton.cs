/*
 * Represents a placed button on the display list. It keeps its own child display list, from which
 * children are removed by depth. Bounds and hit tests are answered by the button symbol's tag
 * rather than by the children, and each of those calls passes 0 as its second argument.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>A placed button: it shows the records of its up state.</summary>
	internal sealed class SwfButton : SwfDisplayContainerObject {
		private readonly SwfButtonSymbol symbol;
		private readonly SwfDisplayList displayList = new SwfDisplayList();

		public SwfButton(SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj, SwfButtonSymbol symbol) : base(placeTag, parent, actionObj) {
			this.symbol = symbol;
		}

		public SwfButtonSymbol Symbol {
			get { return symbol; }
		}

		public override SwfDisplayList DisplayList {
			get { return displayList; }
		}

		public override bool RemoveChildVisual(SwfContext context, SwfPlaceObjectBaseTag placeTag) {
			// Only the depth of placeTag is used to find the child to remove.
			return displayList.Remove(placeTag.Depth);
		}

		public override RefRectD GetBounds(SwfContext context, MatrixD matrix) {
			return symbol.Tag.GetBounds(context, 0, matrix);
		}

		public override bool HitTest(SwfContext context, double x, double y) {
			return symbol.Tag.HitTest(context, 0, x, y);
		}

		public override bool HitTest(SwfContext context, RefRectD rect) {
			return symbol.Tag.HitTest(context, 0, rect);
		}
	}
}
