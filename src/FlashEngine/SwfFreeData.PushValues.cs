namespace WebAlvetor.FlashEngine {
	internal abstract partial class SwfFreeData {
		/// <summary>A push value that is the content of a register.</summary>
		public sealed class Register : SwfFreeData {
			public byte RegisterIndex;

			public Register() { }
		}

		/// <summary>A push value of a type the engine does not know: its type and raw bytes.</summary>
		public sealed class Unknown : SwfFreeData {
			public readonly SwfDataType Type;
			public byte[] Value;

			public Unknown(SwfDataType type) {
				Type = type;
			}
		}
	}
}
