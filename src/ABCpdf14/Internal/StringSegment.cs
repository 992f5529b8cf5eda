using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A part of a string, read without copying it: trimming, splitting and taking parts give
	/// further segments of the same string. Positions are relative to the segment.
	/// </summary>
	internal readonly struct StringSegment
	{
		public enum ComparisonType
		{
			Ordinal,
			OrdinalIgnoreCase,
		}

		private readonly string mText;
		private readonly int mOffset;
		private readonly int mLength;

		public StringSegment(string text) : this(text ?? string.Empty, 0, text == null ? 0 : text.Length)
		{
		}

		private StringSegment(string text, int offset, int length)
		{
			mText = text;
			mOffset = offset;
			mLength = length;
		}

		public int Length { get { return mLength; } }

		/// <summary>
		/// The segment without white space at either end.
		/// </summary>
		public StringSegment Trim()
		{
			int start = mOffset, end = mOffset + mLength;
			while (start < end && char.IsWhiteSpace(mText[start]))
				start++;
			while (end > start && char.IsWhiteSpace(mText[end - 1]))
				end--;
			return new StringSegment(mText, start, end - start);
		}

		public bool EndsWith(string value, ComparisonType comparison)
		{
			if (value.Length > mLength)
				return false;
			StringComparison sc = comparison == ComparisonType.OrdinalIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			return string.Compare(mText, mOffset + mLength - value.Length, value, 0, value.Length, sc) == 0;
		}

		public int IndexOf(char value)
		{
			return IndexOf(value, 0);
		}

		/// <summary>
		/// The position of value at or after start, or -1. Like string.IndexOf, a start outside
		/// the segment throws.
		/// </summary>
		public int IndexOf(char value, int start)
		{
			if (start < 0 || start > mLength)
				throw new ArgumentOutOfRangeException("start");
			int index = mText.IndexOf(value, mOffset + start, mLength - start);
			return index < 0 ? -1 : index - mOffset;
		}

		/// <summary>
		/// The part from start to the end of the segment.
		/// </summary>
		public StringSegment Subsegment(int start)
		{
			return Subsegment(start, mLength - start);
		}

		public StringSegment Subsegment(int start, int length)
		{
			if (start < 0 || length < 0 || start + length > mLength)
				throw new ArgumentOutOfRangeException("start");
			return new StringSegment(mText, mOffset + start, length);
		}

		/// <summary>
		/// The parts between the separators, empty ones included, as string.Split gives them.
		/// </summary>
		public IEnumerable<StringSegment> Split(char[] separators)
		{
			int start = mOffset, end = mOffset + mLength;
			for (int i = start; i < end; i++)
			{
				if (Array.IndexOf(separators, mText[i]) >= 0)
				{
					yield return new StringSegment(mText, start, i - start);
					start = i + 1;
				}
			}
			yield return new StringSegment(mText, start, end - start);
		}

		public static explicit operator string(StringSegment segment)
		{
			return segment.ToString();
		}

		public override string ToString()
		{
			return mText == null ? string.Empty : mText.Substring(mOffset, mLength);
		}
	}
}
