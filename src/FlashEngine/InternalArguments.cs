namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The argument values of a call: the values of an array from a start index on.
	/// </summary>
	internal struct InternalArguments {
		readonly SwfData[] values;
		readonly int start;

		public InternalArguments(SwfData[] values, int start) {
			this.values = values;
			this.start = start;
		}

		public int Count {
			get { return values == null ? 0 : values.Length - start; }
		}

		public SwfData Get(int index) {
			if (index < 0 || index >= Count)
				return SwfData.Undefined.Instance;
			return values[start + index] ?? SwfData.Undefined.Instance;
		}
	}
}
