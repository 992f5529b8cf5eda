using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// A multistyled text object appearing on a page.
	/// </summary>
	[Category("Component")]
	[Description("A multistyled text object appearing on a page.")]
	public class TextLayer : Layer, IEquatable<TextLayer>
	{
		#region Instance variable
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int? mCharacters;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string mFullText;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int? mTextStart;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int? mTextNext;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TextOperation mTextOp;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IList<TextFragment> mTextFragments;
		#endregion

		#region internal constructors
		internal TextLayer(ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		#endregion

		/// <summary>
		/// Test whether the two TextLayers are the same.
		/// </summary>
		/// <param name="other">The TextLayer for comparison.</param>
		/// <returns>True if the TextLayers are the same.</returns>
		[Category("Settings")]
		[Description("Test whether the two TextLayers are the same.")]
		public bool Equals(TextLayer other) { return base.Equals(other); }

		#region int Characters
		/// <summary>
		/// The number of characters appearing on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The number of characters appearing on the page.")]
		public int Characters
		{
			get
			{
				// The count is read once and cached. Later changes to the native object are not
				// reflected until a new TextLayer is made.
				if (!mCharacters.HasValue) {
					mCharacters = mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0);
					GC.KeepAlive(this);
				}
				return mCharacters.Value;
			}
		}
		#endregion

		#region int Lines
		/// <summary>
		/// The number of lines appearing on the page.
		/// </summary>
		[Category("Settings")]
		[Description("The number of lines appearing on the page.")]
		public int Lines { get { return XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0)); } }
		#endregion

		#region bool Truncated
		/// <summary>
		/// Whether the text had to be truncated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the text had to be truncated.")]
		public bool Truncated { get { return XUtils.KeepAlive<bool>(this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0)); } }
		#endregion

		#region TextLayer Previous
		/// <summary>
		/// The previous text object in the text chain.
		/// </summary>
		[Category("Settings")]
		[Description("The previous text object in the text chain.")]
		public TextLayer Previous
		{
			get
			{
				// If there is no soup, the result is null. Otherwise the previous ID is looked up,
				// and the result is also null when that object is not a TextLayer.
				if (mObjects != null) return mObjects[XUtils.KeepAlive<int>(this, mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0))] as TextLayer;
				return null;
			}
		}
		#endregion

		#region XPoint EndPos
		/// <summary>
		/// The position at which the text ended.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the text had to be truncated.")]
		public XPoint EndPos { get { return new XPoint(XUtils.KeepAlive<string>(this, mIndirectObject.get_PropString(ObjectMethod.EndPos, 0))); } }
		#endregion

		#region string FullText
		/// <summary>
		/// The full text provided in the initial call to AddHtml or AddText.  This text is shared between all the items in a chain.
		/// </summary>
        [Category("Settings")]
        [Description("The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.")]
		public string FullText
		{
			get
			{
                // The text is fetched once and cached. Because a null result is not cached, it
                // will be fetched again on the next access.
                if (mFullText == null)
                {
                    mFullText = mIndirectObject.get_PropString(ObjectMethod.FullText, 0);
                    GC.KeepAlive(this);
                }
                return mFullText;
			}
		}
		#endregion

		#region int TextStart
		/// <summary>
		/// The offset to the first character (in the full text) to be drawn onto this layer.
		/// </summary>
        [Category("Settings")]
        [Description("The offset to the first character (in the full text) to be drawn onto this layer.")]
		public int TextStart
		{
			get
			{
				if (!mTextStart.HasValue) {
					mTextStart = mIndirectObject.get_PropInt32(ObjectMethod.TextStart, 0);
					GC.KeepAlive(this);
				}
				return mTextStart.Value;
			}
		}
		#endregion

		#region int TextEnd
		/// <summary>
		/// The offset to the last character (in the full text) to be drawn onto this layer.
		/// </summary>
        [Category("Settings")]
        [Description("The offset to the last character (in the full text) to be drawn onto this layer.")]
		public int TextEnd { get { return this.TextStart + this.Characters; } }
		#endregion

		#region textNext
		/// <summary>
		/// The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.
		/// </summary>
        [Category("Settings")]
        [Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.")]
		public int TextNext
		{
			get
			{
				if (!mTextNext.HasValue) {
					mTextNext = mIndirectObject.get_PropInt32(ObjectMethod.TextNext, 0);
					GC.KeepAlive(this);
				}
				return mTextNext.Value;
			}
			set
			{
				// The native object is only written when the value is unknown or has changed. The
				// cache is updated either way, keeping reads consistent without a round trip.
				if (!mTextNext.HasValue || mTextNext.Value != value) {
					{
						mIndirectObject.set_PropInt32(ObjectMethod.TextNext, 0, value);
						GC.KeepAlive(this);
					}
					mTextNext = value;
				}
			}
		}
		#endregion

		#region TextOperation TextOperation
		/// <summary>
		/// A TextOperation describing the precise layout of this text layer.
		/// </summary>
		[Category("Settings")]
		[Description("A TextOperation describing the precise layout of this text layer.")]
		public TextOperation TextOperation
		{
			get
			{
				// The operation is built lazily from this layer alone. An infinite word affinity
				// is set, and the result is kept until ClearTextOperation is called.
				if (mTextOp == null) {
					TextOperation op = new TextOperation(Doc);
					op.PageContents.AddLayers(Page, this);
					op.WordAffinity = Double.PositiveInfinity;
					mTextOp = op;
				}
				return mTextOp;
			}
		}
		#endregion

		#region IList<TextFragment> TextFragments
		/// <summary>
		/// The TextFragments describing the precise layout of this text layer.
		/// </summary>
		[Category("Settings")]
		[Description("The TextFragments describing the precise layout of this text layer.")]
		public IList<TextFragment> TextFragments
		{
			get
			{
				if (mTextFragments == null) {
					TextOperation op = this.TextOperation;
					if (op == null) return null;
					String s = op.GetText();
					// All the extracted text is selected, from 0 to its length, so the fragments
					// cover the whole layer. An empty text gives an empty selection.
					mTextFragments = op.Select(0, s.Length);
				}
				return mTextFragments;
			}
		}
		#endregion

		#region ClearTextOperation
		/// <summary>
		/// Removes any cached TextOperation and TextFragments associated with this fragment.
		/// </summary>
		[Category("Settings")]
		[Description("Removes any cached TextOperation and TextFragments associated with this fragment.")]
		public void ClearTextOperation()
		{
			// Both caches are dropped together because the fragments are derived from the
			// operation. The next access rebuilds both.
			mTextOp = null;
			mTextFragments = null;
		}
		#endregion

		#region internal methods
		internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray<TextLayer>(inIDs, inObjects); }
		#endregion
	}
}
