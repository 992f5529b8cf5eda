using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// A line of fragments that belong together, with the text they make when joined.
	/// </summary>
	[Category("Settings"), Description("A line of text fragments.")]
	public sealed class TextGroup
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<TextFragment> mFragments = new List<TextFragment>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly StringBuilder mText = new StringBuilder();

		internal TextGroup()
		{
		}

		/// <summary>The fragments of the group, in order.</summary>
		[Category("Settings"), Description("The fragments of the group.")]
		public IList<TextFragment> Fragments { get { return mFragments.AsReadOnly(); } }

		/// <summary>The text of the fragments with their joins.</summary>
		[Category("Settings"), Description("The text of the group.")]
		public string Text { get { return mText.ToString(); } }

		/// <summary>Adds a fragment after the join that puts it next to the one before.</summary>
		internal void AddTextFragment(TextFragment.JoinType join, TextFragment fragment, char tabChar)
		{
			if (mFragments.Count > 0) mText.Append(TextFragment.GetJoinString(join, tabChar));
			mFragments.Add(fragment);
			mText.Append(fragment.Text);
		}
	}
}
