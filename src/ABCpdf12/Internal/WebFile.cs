/*
 * Carries a local path, content type, attempt counter starting at 1, raw response bytes and a
 * detected encoding; the parameterless constructor leaves the path empty.
 */
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal {
	sealed class WebFile {
		// constructors
		public WebFile(string sLocalPath) {
			LocalPath = sLocalPath;
		}
		public WebFile() : this(string.Empty) { }
		// data
		public string LocalPath = string.Empty;
		public string ContentType = string.Empty;
		public short DownloadAttempts = 1;
		public byte[] ResponseBytes;
		public Encoding DetectedEncoding;
	}
}
