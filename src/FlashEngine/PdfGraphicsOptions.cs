/*
 * Carries one flag, fixed at construction, that PdfResourceDictionary checks in its constructor to
 * decide whether to add its array of five names.
 */
namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfGraphicsOptions
    {

        #region members

        #endregion

        #region private

        #endregion

        #region creation

        public PdfGraphicsOptions(bool addsProcSet)
        {
            AddsProcSet = addsProcSet;
        }

        #endregion

        #region properties
        public readonly bool AddsProcSet;
        #endregion

        #region methods

        #endregion

    }
}
