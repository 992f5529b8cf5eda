namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A CXFORMWITHALPHA record: each channel, alpha included, becomes channel * Scale + Translate
	/// (scales are 8.8 fixed values, translations in 0-255 units).
	/// </summary>
	internal struct SwfRgbaTransform : ISwfColorTransform {

		public Fixed16 ScaleRed;
		public Fixed16 ScaleGreen;
		public Fixed16 ScaleBlue;
		public Fixed16 ScaleAlpha;
		public short TranslateRed;
		public short TranslateGreen;
		public short TranslateBlue;
		public short TranslateAlpha;

		public SwfColorTransformType TransformType {
			get {
				return SwfColorTransformType.Rgba;
			}
		}
	}
}
