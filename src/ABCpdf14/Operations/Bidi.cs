using System.Collections.Generic;
using System.Text;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Turns text between the order its glyphs are drawn in (left to right on the page) and the
	/// order its chars are read in. Each appended run goes into Text at once, and its start in Text
	/// is recorded in StartPositions. For right to left text, runs of right to left chars (Hebrew,
	/// Arabic and the like) are reversed, as are the runs of a fragment, while runs of other chars,
	/// such as numbers, keep their order.
	/// </summary>
	internal sealed class Bidi
	{
		public enum ConversionType
		{
			/// <summary>From drawn (visual) order to reading (logical) order.</summary>
			GlyphsToChars,
		}

		public enum Direction
		{
			LeftToRight,
			RightToLeft,
		}

		private readonly ConversionType mConversion;
		private readonly Direction mDirection;

		public Bidi(ConversionType conversion, Direction direction)
		{
			mConversion = conversion;
			mDirection = direction;
		}

		/// <summary>Where the text goes.</summary>
		public StringBuilder Text { get; set; }

		/// <summary>The start of each appended run in Text, when set.</summary>
		public List<int> StartPositions { get; set; }

		/// <summary>Appends a run of text.</summary>
		public void Append(string text)
		{
			if (Text == null) Text = new StringBuilder();
			if (StartPositions != null) StartPositions.Add(Text.Length);
			Text.Append(mDirection == Direction.RightToLeft && mConversion == ConversionType.GlyphsToChars ? ToLogical(text) : text);
		}

		/// <summary>Ends the text; every run is written as it is appended, so nothing is left over.</summary>
		public void Flush()
		{
		}

		private static string ToLogical(string text)
		{
			List<string> runs = new List<string>();
			int start = 0;
			for (int i = 1; i <= text.Length; i++)
			{
				if (i == text.Length || IsRightToLeft(text[i]) != IsRightToLeft(text[start]))
				{
					string run = text.Substring(start, i - start);
					if (IsRightToLeft(text[start]))
					{
						char[] chars = run.ToCharArray();
						System.Array.Reverse(chars);
						run = new string(chars);
					}
					runs.Add(run);
					start = i;
				}
			}
			runs.Reverse();
			return string.Concat(runs.ToArray());
		}

		private static bool IsRightToLeft(char c)
		{
			return (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
		}
	}
}
