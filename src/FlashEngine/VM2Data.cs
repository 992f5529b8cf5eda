namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Names of the built-in script members (as scripts spell them) and other fixed script texts.
	/// </summary>
	internal static class VM2Data {
		public const string Math_E = "E";
		public const string Math_LN10 = "LN10";
		public const string Math_LN2 = "LN2";
		public const string Math_LOG10E = "LOG10E";
		public const string Math_LOG2E = "LOG2E";
		public const string Math_PI = "PI";
		public const string Math_SQRT1_2 = "SQRT1_2";
		public const string Math_SQRT2 = "SQRT2";
		public const string Math_abs = "abs";
		public const string Math_acos = "acos";
		public const string Math_asin = "asin";
		public const string Math_atan = "atan";
		public const string Math_atan2 = "atan2";
		public const string Math_ceil = "ceil";
		public const string Math_cos = "cos";
		public const string Math_exp = "exp";
		public const string Math_floor = "floor";
		public const string Math_log = "log";
		public const string Math_max = "max";
		public const string Math_min = "min";
		public const string Math_pow = "pow";
		public const string Math_random = "random";
		public const string Math_round = "round";
		public const string Math_sin = "sin";
		public const string Math_sqrt = "sqrt";
		public const string Math_tan = "tan";

		public const string String_length = "length";
		public const string String_toString = "toString";
		public const string String_charAt = "charAt";
		public const string String_charCodeAt = "charCodeAt";
		public const string String_concat = "concat";
		public const string String_fromCharCode = "fromCharCode";
		public const string String_indexOf = "indexOf";
		public const string String_lastIndexOf = "lastIndexOf";
		public const string String_slice = "slice";
		public const string String_split = "split";
		public const string String_substring = "substring";
		/// <summary>The second name substring is reachable by (the same name: not added twice).</summary>
		public const string String_substringAlias = "substring";
		public const string String_substr = "substr";
		public const string String_toLowerCase = "toLowerCase";
		public const string String_toUpperCase = "toUpperCase";
		/// <summary>The escape texts of a double quote and a backslash in a quoted literal.</summary>
		public const string String_S2 = "\\\"";
		public const string String_S3 = "\\\\";

		public const string SwfColor_getRGB = "getRGB";
		public const string SwfColor_setRGB = "setRGB";
		public const string SwfColor_getTransform = "getTransform";
		public const string SwfColor_setTransform = "setTransform";

		public const string SwfError_name = "name";
		public const string SwfError_message = "message";
		public const string SwfError_toString = "toString";

		/// <summary>Stage scale modes in lower case, for matching without regard to case.</summary>
		public const string ExactFit = "exactfit";
		public const string NoBorder = "noborder";
		public const string NoScale = "noscale";
	}
}
