// Stand-in for the library's pool of running Microsoft Office applications (see README,
// "Stand-ins"). Office cannot be had here, so the pool never holds an application and cleaning
// it up does nothing.

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class MSOfficeApplicationPool
	{
		/// <summary>The one pool.</summary>
		public static readonly MSOfficeApplicationPool Instance = new MSOfficeApplicationPool();

		private MSOfficeApplicationPool()
		{
		}

		/// <summary>Closes the pooled applications: there are none.</summary>
		public void CleanUp()
		{
		}
	}
}
