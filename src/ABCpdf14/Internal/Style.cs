namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A style of exported content, keyed by the graphics state it was made from.
	/// </summary>
	internal abstract class Style<ProxyFactoryT, PathT>
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		protected GraphicsStack<ProxyFactoryT, PathT>.Snapshot mGraphicsStack;

		/// <summary>The clip of the graphics state; null for none.</summary>
		public GeometryHolder<PathT> Clip { get { return mGraphicsStack == null ? null : mGraphicsStack.Clip; } }
	}
}
