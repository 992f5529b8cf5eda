namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The graphics state of an export as it is saved and restored; a Snapshot is a copy of one
	/// state that stays as it was when the stack changes.
	/// </summary>
	internal sealed class GraphicsStack<ProxyFactoryT, PathT>
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		/// <summary>
		/// One saved graphics state.
		/// </summary>
		public sealed class Snapshot
		{
			public Snapshot(GeometryHolder<PathT> clip)
			{
				Clip = clip;
			}

			public Snapshot(Snapshot other)
			{
				Clip = other.Clip;
			}

			/// <summary>The clip in force; null for none.</summary>
			public GeometryHolder<PathT> Clip { get; private set; }
		}
	}
}
