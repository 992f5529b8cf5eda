namespace WebAlvetor.FlashEngine {
	/// <summary>A character exported under a name.</summary>
	internal struct SwfAsset {

		public ushort CharacterId;
		public string Name;
	}
}
