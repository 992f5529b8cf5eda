namespace WebAlvetor.FlashEngine {
	/// <summary>How a gradient continues past its first and last stops.</summary>
	internal enum SwfGradientSpreadMethod {
		Pad = 0,
		Reflect = 1,
		Repeat = 2,
	}
}
