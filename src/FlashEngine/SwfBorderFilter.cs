namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Base of the filters that blur an offset copy of the object's outline: blur size, angle,
	/// distance and strength of the effect.
	/// </summary>
	internal abstract class SwfBorderFilter : ISwfFilter {

		// fields
		public Fixed32 BlurX;
		public Fixed32 BlurY;
		public Fixed32 Angle;
		public Fixed32 Distance;
		public Fixed16 Strength;
		public SwfFilterFlags FilterFlags;

		// methods
		protected SwfBorderFilter() { }

		// properties
		public abstract SwfFilterType FilterType { get; }
	}
}
