/*
 * Holds a name's text exactly as given. ToString returns it unchanged, while AtomKey and ToAtom
 * drop the first character; for example, text "ABC" gives the key "BC". Empty text makes
 * Substring(1) throw.
 */
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfName : PdfData
    {

        #region members

        private string m_value;

        #endregion

        #region private

        #endregion

        #region creation

        public PdfName(string name)
        {
            m_value = name;
        }

        #endregion

        #region properties

        public string AtomKey => m_value.Substring(1);

        #endregion

        #region methods

        public override Atom ToAtom()
        {
            return new NameAtom(AtomKey);
        }

        public override string ToString()
        {
            return m_value;
        }

        #endregion

    }
}
