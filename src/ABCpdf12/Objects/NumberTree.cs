using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Operators;
using am = WebAlvetor.AntiManipulation;
namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// Summary description for NumberTree.
    /// </summary>
    //
    // a node tree object describing a set of information
    //
	public class NumberTree<T> : NameOrNumberTree<int,T> where T : Element, new()
	{		
		/// <summary>
        /// Construct a new number tree branching off the given element
        /// </summary>
    	/// <param name="root">Root of the tree</param>
    	public NumberTree(NumberTreeNodeElement<T> root) { this.Root=root; }
	}
}
