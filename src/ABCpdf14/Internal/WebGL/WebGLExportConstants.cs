namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	/// <summary>
	/// Element and attribute names of the HTML written by the WebGL export: script elements that
	/// hold the shader sources or point at the external shader script.
	/// </summary>
	internal static class WebGLExportConstants
	{
		public const string XML_SCRIPT = "script";
		public const string XML_SCRIPT_ID = "id";
		public const string XML_SCRIPT_TYPE = "type";
		public const string XML_HTML_SOURCE = "src";
		public const string XML_SCRIPT_TYPE_TEXTJS = "text/javascript";
		public const string XML_SCRIPT_TYPE_X_GPU_VERTEX = "x-shader/x-vertex";
		public const string XML_SCRIPT_TYPE_X_GPU_FRAGMENT = "x-shader/x-fragment";
	}
}
