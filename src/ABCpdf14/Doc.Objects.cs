using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectSoup mObjectSoup;

		/// <summary>
		/// The objects that make up the document.
		/// </summary>
		[Category("Settings"), Description("The objects that make up the document.")]
		public ObjectSoup ObjectSoup
		{
			get
			{
				if (mObjectSoup == null)
				{
					mObjectSoup = new ObjectSoup(this, mDoc.Soup);
				}
				return mObjectSoup;
			}
		}

		/// <summary>
		/// Drops the ObjectSoup, so the next use makes it anew over the current engine document.
		/// </summary>
		internal void ResetObjectSoup()
		{
			mObjectSoup = null;
		}
	}
}
