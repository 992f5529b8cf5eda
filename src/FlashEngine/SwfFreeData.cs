namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Base of every script value. Carries the message and name texts of native errors and the
	/// hidden-string helper the script classes use for their names.
	/// </summary>
	internal abstract partial class SwfFreeData : SwfMemberData {
		/// <summary>The message of a native error.</summary>
		public string ErrorMessage { get; set; }
		/// <summary>The name of a native error.</summary>
		public string ErrorName { get; set; }

		/// <summary>
		/// A hidden string: hands on to the library's hidden-string helper by id; the first
		/// argument is the hidden form and is not decoded.
		/// </summary>
		protected static string __(string hidden, int id) {
			return global::am.bkh(id);
		}
	}
}
