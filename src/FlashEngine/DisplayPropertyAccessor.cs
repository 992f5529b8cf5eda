namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// One accessor property of the display-object classes: its name, getter and setter.
	/// </summary>
	internal struct DisplayPropertyAccessor {
		public readonly string Name;
		public readonly SwfData.Function.CallMethod Getter;
		public readonly SwfData.Function.CallMethod Setter;

		public DisplayPropertyAccessor(string name, SwfData.Function.CallMethod getter, SwfData.Function.CallMethod setter) {
			Name = name;
			Getter = getter;
			Setter = setter;
		}
	}
}
