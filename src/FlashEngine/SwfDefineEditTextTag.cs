/*
 * Holds the settings of a DefineEditText field; bounds and both hit tests come from the fixed
 * Bounds rectangle, whatever the ratio.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>DefineEditText: a text field, its text and the variable it is bound to.</summary>
	internal sealed class SwfDefineEditTextTag : SwfVisualTag {
		public RectI Bounds;
		public SwfEditTextFlags EditTextFlags;
		public SwfDefineFont2BaseTag Font;
		public ushort FontHeight;
		public Argb Color;
		public ushort MaxLength;
		public SwfStringAlignment Align;
		public ushort LeftMargin;
		public ushort RightMargin;
		public ushort Indent;
		public short Leading;
		/// <summary>The script variable whose value the field shows.</summary>
		public string VariableName;
		/// <summary>
		/// When VariableName is non-empty, SwfDisplayContainerObject.NewEditText writes this text
		/// into that variable as the field is created; null skips the write.
		/// </summary>
		public string InitialText;
		public SwfMovie Movie;

		public SwfDefineEditTextTag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DefineEditText; }
		}

		/// <summary>
		/// Ratio and context are unused here; Bounds and the matrix go to the two-argument
		/// overload.
		/// </summary>
		public override RefRectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix) {
			return GetBounds(Bounds, matrix);
		}

		public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y) {
			return HitTest(Bounds, x, y);
		}

		public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RefRectD rect) {
			return HitTest(Bounds, rect);
		}
	}
}
