namespace WebAlvetor.FlashEngine {
	/// <summary>A colour transform; TransformType tells which class stands behind it.</summary>
	internal interface ISwfColorTransform {

		SwfColorTransformType TransformType { get; }
	}
}
