/*
 * Wraps an image resource as a colour, together with its own matrix that is derived from the
 * placement matrix and the pixel size of the image.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine
{
    internal sealed class PdfImageColor : PdfColor
    {

        #region data

        private Resource<Image> m_resource;
        private MatrixD m_matrix;

        #endregion

        #region init

        public PdfImageColor(Resource<Image> resource, ISwfMatrix matrix)
        {
            m_resource = resource;
            // A MatrixD argument is cloned so that the scaling below does not change the caller's
            // matrix. Any other ISwfMatrix is converted with ToMatrixD.
            MatrixD matrixD = matrix as MatrixD;
            // flip the image
            m_matrix = matrixD == null ? matrix.ToMatrixD() : matrixD.Clone();
            // For a 100x50 pixmap this scales by (100, -50) and then translates by (0, -1); the
            // negative height flips the image vertically.
            m_matrix.Scale(resource.Value.PixMap.Width, -resource.Value.PixMap.Height);
            m_matrix.Translate(0, -1);
        }

        #endregion

        #region properties

        public MatrixD Matrix => m_matrix;

        public PdfName Name => m_resource.Name;

        public Image Image => m_resource.Value;

        #endregion
    }
}
