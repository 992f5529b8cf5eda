namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The factory handed to COM clients.
	/// </summary>
	internal sealed class ComFactory : IComFactory
	{
		private static readonly ComFactory sInstance = new ComFactory();

		private ComFactory()
		{
		}

		/// <summary>The one instance.</summary>
		public static ComFactory Instance { get { return sInstance; } }
	}
}
