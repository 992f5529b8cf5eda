/*
 * Wraps a given root node as a tree of string keys and element values.
 */
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	public class NameTree<T> : NameOrNumberTree<string, T> where T : Element, new() {
		public NameTree(NameTreeNodeElement<T> root) {
			this.Root = root;
		}
	}
}
