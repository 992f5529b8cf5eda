namespace WebAlvetor.FlashEngine {
	/// <summary>The layout of a DefineFont2/3 font.</summary>
	internal sealed class SwfFontLayout {
		public short Ascent;
		public short Descent;
		public short Leading;
		public short[] AdvanceTable;
		public RectI[] BoundsTable;
		public Kerning[] KerningTable;

		public SwfFontLayout() { }

		/// <summary>The advance adjustment of a pair of characters.</summary>
		public struct Kerning {
			public char Code1;
			public char Code2;
			public short Adjustment;
		}
	}
}
