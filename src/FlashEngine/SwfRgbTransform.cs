namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A CXFORM record: each colour channel becomes channel * Scale + Translate (scales are 8.8
	/// fixed values, translations in 0-255 units); alpha is left alone.
	/// </summary>
	internal struct SwfRgbTransform : ISwfColorTransform {

		public Fixed16 ScaleRed;
		public Fixed16 ScaleGreen;
		public Fixed16 ScaleBlue;
		public short TranslateRed;
		public short TranslateGreen;
		public short TranslateBlue;

		public SwfColorTransformType TransformType {
			get {
				return SwfColorTransformType.Rgb;
			}
		}
	}
}
