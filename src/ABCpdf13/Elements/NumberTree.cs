using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Provides access to a typed Number Tree.
	/// </summary>
	public class NumberTree<T> : NameOrNumberTree<int, T> where T : Element, new() {
		
		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="root">For internal use only.</param>
		public NumberTree( NumberTreeNodeElement<T> root ) {
			// The tree reads and changes its entries through this root node.
			Root = root;
		}
		
	}

}
