namespace WebAlvetor.FlashEngine {
	/// <summary>A bitmap filter applied to a display object.</summary>
	internal interface ISwfFilter {

		SwfFilterType FilterType { get; }
	}
}
