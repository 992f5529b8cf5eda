namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// One accessor property of the display-object classes: its name (qha), getter (qhb) and
	/// setter (qhc).
	/// </summary>
	internal struct ayq {
		public readonly string qha;
		public readonly SwfData.Function.CallMethod qhb;
		public readonly SwfData.Function.CallMethod qhc;

		public ayq(string name, SwfData.Function.CallMethod getter, SwfData.Function.CallMethod setter) {
			qha = name;
			qhb = getter;
			qhc = setter;
		}
	}
}
