/*
 * Holds one button record and works out, over a list of records, the up-state bounds and hit tests
 * against the hit-state records. Each method skips records whose state flag is clear or whose
 * character is null, then asks the character for its bounds through the record's matrix. GetBounds
 * grows the first rectangle returned in place with each later one. A null list gives null from
 * GetBounds and false from both HitTest overloads.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A character a button shows in some of its states, at a depth and transform.</summary>
	internal class SwfButtonRecord {
		public SwfButtonRecordFlags RecordFlags;
		public SwfVisualTag Character;
		public ushort Depth;
		public SwfMatrix Matrix;

		public SwfButtonRecord() { }

		/// <summary>The union of the bounds of the records shown in the up state.</summary>
		public static RefRectD GetBounds<T>(WebAlvetor.FlashEngine.Execution.SwfContext context, List<T> records, MatrixD matrix) where T : SwfButtonRecord {
			RefRectD result = null;
			if (records == null)
				return null;
			foreach (var record in records) {
				if (!record.RecordFlags.StateUp || record.Character == null)
					continue;
				var m = record.Matrix.ToMatrixD();
				if (matrix != null)
					m.PostMultiply(matrix, null);
				var rect = record.Character.GetBounds(context, 0, m);
				if (rect == null)
					continue;
				if (result == null)
					result = rect;
				else
					result.Union(rect);
			}
			return result;
		}

		/// <summary>Whether a point is in the hit area (the records of the hit state).</summary>
		public static bool HitTest<T>(WebAlvetor.FlashEngine.Execution.SwfContext context, List<T> records, double x, double y) where T : SwfButtonRecord {
			if (records == null)
				return false;
			foreach (var record in records) {
				if (!record.RecordFlags.StateHitTest || record.Character == null)
					continue;
				var bounds = record.Character.GetBounds(context, 0, record.Matrix.ToMatrixD());
				// The point test is half-open: bounds X=0, Width=10 take x=0 but not x=10. x and y
				// are compared in the button's own space, with only the record matrix applied.
				if (bounds != null && x >= bounds.X && x < bounds.X + bounds.Width && y >= bounds.Y && y < bounds.Y + bounds.Height)
					return true;
			}
			return false;
		}

		public static bool HitTest<T>(WebAlvetor.FlashEngine.Execution.SwfContext context, List<T> records, RefRectD rect) where T : SwfButtonRecord {
			if (records == null)
				return false;
			foreach (var record in records) {
				if (!record.RecordFlags.StateHitTest || record.Character == null)
					continue;
				var bounds = record.Character.GetBounds(context, 0, record.Matrix.ToMatrixD());
				// The overlap test is strict, so rectangles that only share an edge do not hit.
				// For example, a rect starting at X=10 does not hit bounds ending at 10.
				if (bounds != null && rect.X < bounds.X + bounds.Width && rect.X + rect.Width > bounds.X && rect.Y < bounds.Y + bounds.Height && rect.Y + rect.Height > bounds.Y)
					return true;
			}
			return false;
		}
	}
}
