namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	internal abstract partial class ShaderBase
	{
		/// <summary>
		/// GLSL ES 1.0 (WebGL 1) keywords and statements the shaders are written with. IN declares
		/// a vertex input, OUT a value passed on from the vertex to the fragment shader (and read
		/// there through IN of the fragment source, which the hand-written shaders declare as
		/// varying too).
		/// </summary>
		protected const string IN = "attribute";
		protected const string OUT = "varying";

		protected const string DefaultPrecisionHigh = "precision highp float;";
		protected const string DefaultPrecisionMedium = "precision mediump float;";
		protected const string DefaultPrecisionLow = "precision lowp float;";

		/// <summary>
		/// Written by WriteMediumPrecision: the default precision of floats and of ints.
		/// </summary>
		public const string JS_FLOAT_PRECISION = "precision mediump float;";
		public const string JS_INTEGER_PRECISION = "precision mediump int;";

		/// <summary>
		/// Declaration prefixes: the GLSL type and the name follow directly.
		/// </summary>
		public const string JS_ATTRIBUTE = "attribute ";
		public const string JS_UNIFORM = "uniform ";

		public const string JS_VEC2 = "vec2";
		public const string JS_VEC3 = "vec3";
		public const string JS_VEC4 = "vec4";
		public const string JS_SAMPLER_2D = "sampler2D";

		/// <summary>
		/// The texture units as the page script names them (gl.activeTexture) and as the index
		/// bound to the sampler uniform (gl.uniform1i).
		/// </summary>
		public const string JS_TEXTURE_UNIT_0 = "gl.TEXTURE0";
		public const string JS_TEXTURE_UNIT_1 = "gl.TEXTURE1";
		public const string JS_TEXTURE_UNIT_0_INDEX = "0";
		public const string JS_TEXTURE_UNIT_1_INDEX = "1";
	}
}
