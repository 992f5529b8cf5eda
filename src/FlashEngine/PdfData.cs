using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// A PDF value: written as content-stream text through ToString, or turned into an atom for
    /// a dictionary or array of the document.
    /// </summary>
    internal abstract class PdfData : PdfContent
    {
        public abstract Atom ToAtom();
    }
}
