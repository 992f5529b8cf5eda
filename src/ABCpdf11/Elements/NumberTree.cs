/*
 * Gives the shared name-or-number tree logic an int-keyed view rooted at the given number tree
 * node, with values of type T.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Elements;

namespace WebAlvetor.ABCpdf11.Elements {
    //  Generic Number Tree

    public class NumberTree<T> : NameOrNumberTree<int, T> where T : Element, new() {
        #region Setup

        public NumberTree(NumberTreeNodeElement<T> root){
            Root = root;
        }
        #endregion
    }
}
