/*
 * A placed text field as a display object: it keeps the DefineEditText tag it was made from, and
 * bounds and hit tests are passed on to that tag, each call giving 0 as its second argument.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>A placed text field.</summary>
	internal sealed class SwfEditText : SwfDisplayObject {
		private readonly SwfDefineEditTextTag tag;

		public SwfEditText(SwfPlaceObjectBaseTag placeTag, SwfDisplayObject parent, SwfData.Object actionObj, SwfDefineEditTextTag tag) : base(placeTag, parent, actionObj) {
			this.tag = tag;
		}

		public SwfDefineEditTextTag Tag {
			get { return tag; }
		}

		/// <summary>The sprite the field is placed in (whose scope its variable lives in).</summary>
		public SwfSprite Sprite {
			// Null when the parent is not a sprite, or when there is no parent at all.
			get { return Parent as SwfSprite; }
		}

		public override RefRectD GetBounds(SwfContext context, MatrixD matrix) {
			return tag.GetBounds(context, 0, matrix);
		}

		public override bool HitTest(SwfContext context, double x, double y) {
			return tag.HitTest(context, 0, x, y);
		}

		public override bool HitTest(SwfContext context, RefRectD rect) {
			return tag.HitTest(context, 0, rect);
		}
	}
}
