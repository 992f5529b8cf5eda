namespace WebAlvetor.FlashEngine {
	/// <summary>Marks a gradient fill that runs along a line rather than around a centre.</summary>
	internal interface ISwfLinearGradientFillStyle : ISwfGradientFillStyle {
	}
}
