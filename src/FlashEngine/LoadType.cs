namespace WebAlvetor.FlashEngine {
	/// <summary>The outcome of loading or parsing an XML document (XML.status).</summary>
	internal enum LoadType {
		Success = 0,
		GeneralError = -2,
		OutOfMem = -1,
	}
}
