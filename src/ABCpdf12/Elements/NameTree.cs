/*
 * Makes the given node the root of a string-keyed tree of T.
 */
namespace WebAlvetor.ABCpdf12.Elements {
    public class NameTree<T> : NameOrNumberTree<string, T> where T : Element, new() {
        public NameTree(NameTreeNodeElement<T> root) {
            Root = root;
        }
    }
}
