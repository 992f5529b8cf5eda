namespace WebAlvetor.FlashEngine {
	/// <summary>The alpha part of a colour transform: alpha becomes alpha * Scale + Translate (0-255 units).</summary>
	internal sealed class AlphaColorTransformD {

		public readonly double Scale;
		public readonly double Translate;

		public AlphaColorTransformD(double scale, double translate) {
			Scale = scale;
			Translate = translate;
		}
	}
}
