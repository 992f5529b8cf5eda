/*
 * Holds a content-stream operator's text as given and returns it unchanged from ToString;
 * PdfGraphicsCache builds these once and shares them.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfOperator : PdfContent
    {

        #region data

        private string m_value;

        #endregion

        #region init

        internal PdfOperator(string op)
        {
            m_value = op;
        }

        #endregion

        #region method

        public override string ToString()
        {
            return m_value;
        }

        #endregion
    }
}
