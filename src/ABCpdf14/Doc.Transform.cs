using System.ComponentModel;

namespace WebAlvetor.ABCpdf14
{
	public partial class Doc
	{
		private XTransform mTransform;

		/// <summary>
		/// The transform applied to content imported into Rect (identity until changed).
		/// </summary>
		[Category("Settings"), Description("The transform applied to imported content.")]
		public XTransform Transform
		{
			get
			{
				if (mTransform == null)
				{
					mTransform = new XTransform();
				}
				return mTransform;
			}
		}
	}
}
