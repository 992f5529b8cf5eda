namespace WebAlvetor.FlashEngine {
	/// <summary>Names characters so that scripts can attach them by name.</summary>
	internal sealed class SwfExportAssetsTag : SwfTag {

		public SwfAsset[] Assets;

		public SwfExportAssetsTag() { }

		public override SwfTagType TagType {
			get {
				return SwfTagType.ExportAssets;
			}
		}
	}
}
