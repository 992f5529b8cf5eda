using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// What the place-object tags have in common: the character, depth, transform, colour transform
	/// and instance name. A placement is also the display-list entry of what it placed.
	/// </summary>
	internal abstract class SwfPlaceObjectBaseTag : SwfTag, ISwfDisplayTag {
		/// <summary>The placed character: a definition, or the display object made from it.</summary>
		public SwfDefinitionTag Character;
		public ushort Depth;
		public SwfMatrix Matrix;
		public ISwfColorTransform ColorTransform;
		public string Name;

		/// <summary>A copy of the placement, for one placed instance (its character can then be replaced by the instance).</summary>
		public SwfPlaceObjectBaseTag Clone() {
			return (SwfPlaceObjectBaseTag)MemberwiseClone();
		}

		/// <summary>The placement's transform followed by the outer matrix.</summary>
		private MatrixD Transform(MatrixD matrix) {
			var m = Matrix.ToMatrixD();
			if (matrix != null)
				m.PostMultiply(matrix, null);
			return m;
		}

		private ushort PlacementRatio {
			get {
				var placeObject2 = this as SwfPlaceObject2BaseTag;
				return placeObject2 == null ? (ushort)0 : placeObject2.Ratio;
			}
		}

		public RefRectD GetBounds(SwfContext context, MatrixD matrix) {
			var m = Transform(matrix);
			var visual = Character as SwfVisualTag;
			if (visual != null)
				return visual.GetBounds(context, PlacementRatio, m);
			var displayObject = Character as SwfDisplayList.DisplayObjectTag;
			return displayObject == null ? null : displayObject.Object.GetBounds(context, m);
		}

		public bool HitTest(SwfContext context, double x, double y) {
			var bounds = GetBounds(context, null);
			return bounds != null && x >= bounds.X && x < bounds.X + bounds.Width && y >= bounds.Y && y < bounds.Y + bounds.Height;
		}

		public bool HitTest(SwfContext context, RefRectD rect) {
			var bounds = GetBounds(context, null);
			return bounds != null && rect.X < bounds.X + bounds.Width && rect.X + rect.Width > bounds.X && rect.Y < bounds.Y + bounds.Height && rect.Y + rect.Height > bounds.Y;
		}
	}
}
