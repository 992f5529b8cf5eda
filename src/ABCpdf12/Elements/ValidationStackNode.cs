using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Implementation of an Element for the Validation stack.
	/// </summary>
	public class ValidationStackNode
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Element mElement;
		/// <summary>
		/// The Element.
		/// </summary>
		public Element Element
		{
			get
			{
				return this.mElement;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mEntry;
		/// <summary>
		/// The Entry.
		/// </summary>
		public string Entry
		{
			get
			{
				return this.mEntry;
			}
			set
			{
				this.mEntry = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
		/// <summary>
		/// The Index into an entry of the Element (-1 means this is not an array).
		/// </summary>
		public int Index
		{
			get
			{
				return this.mIndex;
			}
			set
			{
				this.mIndex = value;
			}
		}
		/// <summary>
		/// Creates a new instance of ValidationStackNode.
		/// </summary>
		/// <param name="element">The Element.</param>
		public ValidationStackNode(Element element)
		{
			SetElement(element);
			// An empty entry means no entry has started, and GetStackTrace omits it.
			Entry = string.Empty;
			// -1 marks that no array item has started yet.
			Index = -1;
		}
		/// <summary>
		/// The element is fixed at construction; only Entry and Index change afterwards.
		/// </summary>
		private	void	SetElement(Element element)
		{
		mElement = element;
		}
	}
}
