/*
 * Pops a count, an index and a string, and pushes the part of the string that starts at the index
 * (counted from 1) and has at most that many characters.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>As StringExtract, counting characters.</summary>
	internal sealed class SwfMbStringExtractAction : SwfAction {

		public SwfMbStringExtractAction() { }

		public override string ToString() {
			return "[MbStringExtract]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.MbStringExtract; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData countData, indexData;
			// The count is on top of the stack and fills the second out parameter. The string is
			// popped after both.
			var error = context.PopTwo(out indexData, out countData);
			int count = 0, index = 0;
			string s = null;
			if (error == null)
				error = countData.ToInt32(context, out count);
			if (error == null)
				error = indexData.ToInt32(context, out index);
			if (error == null)
				error = context.PopString(out s);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// Index 1 is the first character, and 0 or less also starts there. For "hello", index
			// 2 and count 10: the start is 1, the count is cut to 4, and "ello" is pushed.
			index -= 1;
			if (index < 0)
				index = 0;
			if (index >= s.Length || count <= 0)
				return context.Push(string.Empty);
			if (count > s.Length - index)
				count = s.Length - index;
			return context.Push(s.Substring(index, count));
		}
	}
}
