namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// How a frame's content is moved before it is written: with HasTransform the content
	/// placed on the page is shifted by TranslateX and TranslateY and then scaled by ScaleX and
	/// ScaleY, so it lands in the space of a form XObject that carries the rest in its Matrix.
	/// </summary>
	internal struct SwfPreRenderData
	{
		public bool HasTransform;
		public double ScaleX;
		public double ScaleY;
		public double TranslateX;
		public double TranslateY;
	}
}
