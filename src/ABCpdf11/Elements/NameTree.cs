using WebAlvetor.ABCpdf11.Elements;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A name tree class for traversing and modifying the tree. Name
	/// trees are map structures linking strings to objects.
	/// </summary>
	/// <remarks>NameTree works with an underlying root
	/// <see cref="NameTreeNodeElement{T}"/> element. This object reads
	/// and manipulates the structure and contents as simple collections.
	/// The underlying tree structure is abstracted away.
	/// </remarks>
	public class NameTree<T> : NameOrNumberTree<string, T>
		where T : Element, new()
	{
		/// <summary>
		/// Constructs a new name tree using the supplied 
		/// root <see cref="NameTreeNodeElement{T}"/>.
		/// </summary>
		/// <param name="root">A root <see cref="NameTreeNodeElement{T}"/>.</param>
		public NameTree(NameTreeNodeElement<T> root)
		{
			// All traversal and editing done by the base tree works from this root node.
			Root = root;
		}
	}
}
