/*
 * Points at one IndirectObject. ToAtom turns it into a RefAtom, and ToString puts the object's ID
 * and Gen, formatted in the invariant culture, into a format string from am.bkh.
 */
using System.Globalization;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfReference : PdfData
    {

        #region members

        private IndirectObject m_object;

        #endregion

        #region private

        #endregion

        #region creation

        public PdfReference(IndirectObject obj)
        {
            m_object = obj;
        }

        #endregion

        #region properties

        public IndirectObject Object => m_object;

        #endregion

        #region methods

        public override Atom ToAtom()
        {
            return new RefAtom(m_object);
        }
        public override string ToString()
        {
            NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
            return string.Format(am.bkh(-420728528), m_object.ID.ToString(nfi), m_object.Gen.ToString(nfi));
        }

        /// <summary>
        /// True for the same instance, or for a different object with the same ID and Gen. A null
        /// obj matches only when the stored object is also null; otherwise reading obj.ID throws.
        /// </summary>
        public bool References(IndirectObject obj)
        {
            return obj == m_object || (obj.ID == m_object.ID && obj.Gen == m_object.Gen);
        }

        #endregion

    }
}
