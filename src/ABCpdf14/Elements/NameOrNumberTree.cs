using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Base of <see cref="NameTree{T}"/> and <see cref="NumberTree{T}"/>: a tree of values of type
	/// <typeparamref name="TVal"/>, keyed by <typeparamref name="TKey"/>, held from its root node.
	/// </summary>
	public abstract class NameOrNumberTree<TKey, TVal> where TVal : Element, new() {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Element mRoot;

		/// <summary>
		/// The root node of the tree.
		/// </summary>
		public Element Root {
			get { return mRoot; }
			protected set { mRoot = value; }
		}
	}
}
