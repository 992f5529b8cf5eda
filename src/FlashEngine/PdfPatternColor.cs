/*
 * A colour backed by a pattern resource. Its name and Pattern come straight from the stored
 * Resource<Pattern>, which is a value type and is copied in on construction.
 */
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfPatternColor : PdfColor
    {

        #region data

        private Resource<Pattern> m_resource;

        #endregion

        #region init

        public PdfPatternColor(Resource<Pattern> resource)
        {
            m_resource = resource;
        }

        #endregion

        #region properties

        public PdfName Name => m_resource.Name;

        public Pattern Pattern => m_resource.Value;

        #endregion
    }
}
