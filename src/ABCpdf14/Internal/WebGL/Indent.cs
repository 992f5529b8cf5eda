using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	/// <summary>
	/// Keeps the indentation level of generated script and shader source. String starts a new
	/// line at the current level (the line delimiter followed by the indentation), so statements
	/// can be appended one after another with String in front of each. The level is held in the
	/// instance, so More, Less, OpenBlock and CloseBlock change what later calls give.
	/// </summary>
	internal sealed class Indent
	{
		private readonly int mSize;
		private readonly char mChar;
		private readonly string mLineDelimiter;
		private int mLevel;

		/// <summary>
		/// size characters of indentation (spaces) per level; lineDelimiter ends each line and may
		/// be empty or other white space where the source must stay on one line (for example
		/// inside a quoted script string).
		/// </summary>
		public Indent(int size, string lineDelimiter) : this(size, ' ', lineDelimiter)
		{
		}

		private Indent(int size, char ch, string lineDelimiter)
		{
			mSize = size < 0 ? 0 : size;
			mChar = ch;
			mLineDelimiter = lineDelimiter ?? string.Empty;
			mLevel = 0;
		}

		/// <summary>
		/// A new instance each time, one tab a level with newline line ends, so callers that
		/// change the level never affect each other.
		/// </summary>
		public static Indent Default { get { return new Indent(1, '\t', "\n"); } }

		public string LineDelimiter { get { return mLineDelimiter; } }

		/// <summary>
		/// The line delimiter followed by the indentation of the current level.
		/// </summary>
		public string String { get { return mLineDelimiter + new string(mChar, mLevel * mSize); } }

		/// <summary>
		/// Goes levels deeper and gives String for the new level.
		/// </summary>
		public string More(int levels)
		{
			mLevel += levels;
			return String;
		}

		/// <summary>
		/// Goes levels back (never below zero). Gives String for the new level, or nothing when
		/// noNewLine is set because the caller starts the next line itself.
		/// </summary>
		public string Less(int levels, bool noNewLine)
		{
			mLevel -= levels;
			if (mLevel < 0)
				mLevel = 0;
			return noNewLine ? string.Empty : String;
		}

		/// <summary>
		/// The opening brace on a line of its own at the current level; the following lines go
		/// levels deeper.
		/// </summary>
		public string OpenBlock(int levels, char brace)
		{
			string str = String + brace;
			mLevel += levels;
			return str;
		}

		/// <summary>
		/// Goes one level back and gives the closing brace on a line of its own, followed by
		/// lineEnds line delimiters (0 when the caller continues on the same line, for example
		/// with a comma).
		/// </summary>
		public string CloseBlock(int lineEnds, char brace)
		{
			Less(1, true);
			StringBuilder sb = new StringBuilder(String);
			sb.Append(brace);
			for (int i = 0; i < lineEnds; i++)
				sb.Append(mLineDelimiter);
			return sb.ToString();
		}

		/// <summary>
		/// A block holding the single statement body: the open brace, body levels deeper, then the
		/// close brace, leaving the level as it was.
		/// </summary>
		public string CreateSimpleBlock(string body, int levels, char open, char close)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(OpenBlock(levels, open));
			sb.Append(String).Append(body);
			mLevel -= levels;
			if (mLevel < 0)
				mLevel = 0;
			sb.Append(String).Append(close);
			return sb.ToString();
		}
	}
}
