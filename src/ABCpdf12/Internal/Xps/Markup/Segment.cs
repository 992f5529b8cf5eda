/*
 * Common base for path segments; it adds only IsStroked, which stays true unless set to false.
 */
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
    internal abstract class Segment : Element
    {
        protected Segment()
        {
        }

        public bool IsStroked
        {
            get { return is_stroked_; }
            set { is_stroked_ = value; }
        }

        bool is_stroked_ = true;
    }
}
