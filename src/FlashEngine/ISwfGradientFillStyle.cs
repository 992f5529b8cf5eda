using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A gradient fill: its matrix (from the gradient square to the shape), flags and stops.</summary>
	internal interface ISwfGradientFillStyle : ISwfFillStyle {

		ISwfMatrix Matrix { get; }

		SwfGradientFlags GradientFlags { get; }

		IList<SwfGradientRecord> Records { get; }
	}
}
