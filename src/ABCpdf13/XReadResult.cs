/*
 * Holds the outcome of reading an image: the decoded XImage, the read module and file extension
 * actually used, and its horizontal and vertical resolutions. Disposing the result disposes the
 * held image and clears the reference.
 */
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13
{
    internal sealed class XReadResult : System.IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XImage image;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ReadModuleType actualReadModule;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string actualFileExtension;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double horizontalResolution;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double verticalResolution;

        /// <summary>
        /// Both resolutions default to 96 when the caller does not supply them.
        /// </summary>
        public XReadResult(double hRes = 96.0, double vRes = 96.0)
        {
            HRes = hRes;
            VRes = vRes;
        }

        public XImage Image
        {
            get { return image; }
            set { image = value; }
        }

        public ReadModuleType ActualReadModule
        {
            get { return actualReadModule; }
            set { actualReadModule = value; }
        }

        public string ActualFileExtension
        {
            get { return actualFileExtension; }
            set { actualFileExtension = value; }
        }

        public double HRes
        {
            get { return horizontalResolution; }
            set { horizontalResolution = value; }
        }

        public double VRes
        {
            get { return verticalResolution; }
            set { verticalResolution = value; }
        }

        /// <summary>
        /// Setting Image to null after disposing it means a repeated Dispose call does nothing
        /// further.
        /// </summary>
        public void Dispose()
        {
            if (Image != null)
            {
                Image.Dispose();
                Image = null;
            }
        }

        /// <summary>
        /// When delayLoad is true, the image is left undisposed and still held, so a later Dispose
        /// call releases it.
        /// </summary>
        internal void DisposeImage(bool delayLoad)
        {
            if (Image != null && !delayLoad)
            {
                Image.Dispose();
                Image = null;
            }
        }
    }
}
