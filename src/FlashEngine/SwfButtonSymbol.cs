namespace WebAlvetor.FlashEngine {
	/// <summary>A button definition of a movie, as a symbol.</summary>
	internal sealed class SwfButtonSymbol : SwfSymbol {
		private readonly SwfVisualTag tag;

		public SwfButtonSymbol(SwfMovie movie, string assetName, SwfVisualTag tag) : base(movie, assetName) {
			this.tag = tag;
		}

		/// <summary>The DefineButton or DefineButton2 tag.</summary>
		public SwfVisualTag Tag {
			get { return tag; }
		}
	}
}
