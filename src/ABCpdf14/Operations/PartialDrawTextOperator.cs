using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Extends TaggedTextItem with a single content operator, `TextOperator`,
	///  that was split into >1 fragments, `TextFragment[]`.
	/// </summary>
	sealed class PartialDrawTextOperator : TaggedTextItem
	{
		public TextOperation TextOperation;
		public List<TextFragment> Fragments = new List<TextFragment>();
		public bool IsPartialOperator;

		PartialDrawTextOperator() { }

		public PartialDrawTextOperator(TextOperation textOp)
		{
			TextOperation = textOp;
		}

		/// <summary>
		/// String text of this operator
		/// </summary>
		public string Text
		{
			get
			{
				return TextOperation.Concatenate(Fragments);
			}
		}

		/// <summary>
		/// DrawTextOperator that was split into this partial operator
		/// </summary>
		public DrawTextOperator DrawTextOperator
		{
			get
			{
				if (Fragments.Count > 0)
					return Fragments[0].DrawTextOperator;
				return null;
			}
		}

		/// <summary>
		/// DrawTextOperator has TextSpan != null if it is a `TJ` operator, i.e. param of operator is an array of multiple strings.
		/// 
		/// If TextSpan != null, then TextSpanIndex is an index to the string representing first fragment in TextSpan.
		/// </summary>
		public int TextSpanIndex
		{
			get
			{
				if (Fragments.Count > 0)
					return Fragments[0].TextSpanIndex;
				return 0;
			}
		}

		/// <summary>
		/// DrawTextOperator has TextSpan != null if it is a `TJ` operator, i.e. param of operator is an array of multiple strings
		/// </summary>
		public List<DrawTextOperator> TextSpan
		{
			get
			{
				if (Fragments.Count > 0)
					return Fragments[0].DrawTextOperator.TextSpan;
				return null;
			}
		}

		public override int PageID
		{
			get
			{
				DrawTextOperator op = DrawTextOperator;
				if (op == null) return 0;
				return op.PageID;
			}
		}
		/// <summary>
		/// StreamID is stored as a string on the operator; text that does not parse gives 0.
		/// </summary>
		public override int StreamID
		{
			get
			{
				DrawTextOperator op = DrawTextOperator;
				int streamID = 0;
				if (op != null)
					int.TryParse(op.StreamID, out streamID);
				return streamID;
			}
		}
		public override int XObjectID
		{
			get
			{
				DrawTextOperator op = DrawTextOperator;
				if (op == null) return 0;
				if (!TagUtils.IsFormXObject(op.PageContents.Doc, StreamID))
					return 0;
				return StreamID;
			}
		}

		/// <summary>
		/// Add string in DrawTextOperator.TextSpan to this partial operator.
		/// Return true if addition succeeded.
		/// 
		/// Successfully added fragment is added to Fragments.
		/// </summary>
		public bool Add(TextFragment fragment)
		{
			// check if we've got compatible TextFragment
			if (Fragments.Count == 0)
			{
				Fragments.Add(fragment);
				return true;
			}
			TextFragment lastFragEncountered = Fragments[Fragments.Count - 1];
			// A fragment joins only when it comes from the same stream and offset as the last
			// fragment and takes the next span index, so the fragments stay contiguous.
			bool streamMatches = fragment.StreamID == lastFragEncountered.StreamID && fragment.StreamOffset == lastFragEncountered.StreamOffset;
			// compatible if same stream and next consecutive index into same DrawTextOperator.TextSpan
			// while a sanity check would compare textSpanIndex to..
			// .. length of DrawTextOperator.textSpan (if non-null)
			// .. the DrawTextOperator.contentBytes (if null/not text "span")
			// ..  we ignore is, since caller supplies fragment, fragment likely came from tagged run and we trust.
			bool partialRunMatches = fragment.TextSpanIndex == lastFragEncountered.TextSpanIndex + 1;
			if (streamMatches && partialRunMatches)
			{
				Fragments.Add(fragment);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether partial operator (where it encapsulates >1 fragment is a valid partial, or the result of caller storing bad fragments
		/// 
		/// When IsPartialOperator is true after this call,
		/// to preserve consistency of data structures we do not allow fast parallel iteration of output of this method, and TextRuns.
		/// 
		/// This is because c# doesn't (can't) allow parent class to "swap" the member variables with `new` members of the child class instances.
		/// </summary>
		public void FinishCreate(HashSet<DrawTextOperator> fragsInUse)
		{
			IsPartialOperator = false;
			if (Fragments.Count <= 0)
				return;
			TextFragment firstFragEncountered = Fragments[0];
			DrawTextOperator dop = firstFragEncountered.DrawTextOperator;
			int dopSpanCount = dop.TextSpan == null ? 1 : dop.TextSpan.Count;
			// An operator without a TextSpan counts as a single span; the fragments are partial
			// only when they cover fewer spans than the operator holds.
			IsPartialOperator = Fragments.Count != dopSpanCount;
			if (!IsPartialOperator)
				return; // We are not a partial fragment, keep original DrawTextOperator
			TextFragment lastFragEncountered = Fragments[Fragments.Count - 1];
			dop = firstFragEncountered.DrawTextOperator;
			// to preserve consistency of data structures we do not allow fast parallel iteration of output of this method, and TextRuns.
			// This is because c# doesn't (can't) allow parent class to "swap" the member variables with `new` members of the child class instances.
			// So we have to do a search to validate the partially selected operators are not already in use
			// a more complicated algorithm would be to determine which is a majority representation, but we aim for speed in the common case.
			for (int i = 0; i < firstFragEncountered.TextSpanIndex; i++)
			{
				DrawTextOperator dopSpan = dop.TextSpan[i];
				if (fragsInUse.Contains(dopSpan))
					return;
			}
			for (int i = lastFragEncountered.TextSpanIndex + 1; i < dop.TextSpan.Count; i++)
			{
				DrawTextOperator dopSpan = dop.TextSpan[i];
				if (fragsInUse.Contains(dopSpan))
					return;
			}

			// if we reach here it is because no sub-operators were used and the partial operator set is valid and respectable.
			IsPartialOperator = false;
			for (int i = 0; i < firstFragEncountered.TextSpanIndex; i++)
			{
				DrawTextOperator dopSpan = dop.TextSpan[i];
				fragsInUse.Add(dopSpan);
			}
			for (int i = lastFragEncountered.TextSpanIndex + 1; i < dop.TextSpan.Count; i++)
			{
				DrawTextOperator dopSpan = dop.TextSpan[i];
				fragsInUse.Add(dopSpan);
			}
		}
	}
}
