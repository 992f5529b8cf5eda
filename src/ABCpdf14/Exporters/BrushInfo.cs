using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// Immutable brush description. By default it is solid with no pattern, and a pattern is
	/// meaningful only for the Pattern type.
	/// </summary>
	internal sealed class BrushInfo
	{
		internal BrushInfo(BrushInfo.BrushType type = BrushInfo.BrushType.Solid, PatternBitmap pattern = null)
		{
			TypeOfBrush = type;
			Pattern = pattern;
		}

		/// <summary>
		/// The types of a brush.
		/// </summary>
		public enum BrushType : byte
		{
			/// <summary>
			/// A solid brush.
			/// </summary>
			Solid = 0,

			/// <summary>
			/// A pattern brush.
			/// Supported by XPS only.
			/// </summary>
			Pattern = 1,
		}

		public BrushInfo.BrushType TypeOfBrush
		{
			get
			{ return mType; }
			private set
			{ mType = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BrushInfo.BrushType mType;

		public PatternBitmap Pattern
		{
			get
			{ return mPattern; }
			private set
			{ mPattern = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PatternBitmap mPattern;
	}
}
