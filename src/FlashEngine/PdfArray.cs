/*
 * Holds a list of PDF values and writes it either as a document array atom, converting each item
 * in turn, or as content-stream text.
 */
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// An array of values, written as [a b c].
    /// </summary>
    internal sealed class PdfArray : PdfData
    {
        #region members

        /// <summary>
        /// The list passed in is kept by reference, so later changes to it show in the output.
        /// </summary>
        private readonly List<PdfData> m_items;

        #endregion

        #region creation

        public PdfArray(List<PdfData> items)
        {
            m_items = items;
        }

        #endregion

        #region methods

        public override Atom ToAtom()
        {
            ArrayAtom array = new ArrayAtom();
            foreach (PdfData item in m_items)
                array.Add(item.ToAtom());
            return array;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("[");
            // Items are separated by one space with none at the ends: items a and b give "[a b]",
            // and an empty list gives "[]".
            for (int i = 0; i < m_items.Count; i++)
            {
                if (i > 0)
                    sb.Append(' ');
                sb.Append(m_items[i].ToString());
            }
            return sb.Append(']').ToString();
        }

        #endregion
    }
}
