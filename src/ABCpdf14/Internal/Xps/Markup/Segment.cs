/*
 * Base for path segments, adding only an IsStroked flag that starts true.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal abstract class Segment : Element {
		bool mbStroked = true;

		protected Segment() {
		}

		public bool IsStroked {
			get { return mbStroked; }
			set { mbStroked = value; }
		}

	}
}
