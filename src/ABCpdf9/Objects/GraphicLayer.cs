/*
 * Typed wrapper for a graphic layer. It adds only construction and array creation from object IDs
 * to the Layer behaviour.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects.Internal;

namespace WebAlvetor.ABCpdf9.Objects {
	// PUBLIC

	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A specific GraphicLayer as used in the document.")]
	public class GraphicLayer : Layer {

		internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<GraphicLayer>(inIDs, inObjects); }

	} // GraphicLayer
} // WebAlvetor.ABCpdf9.Objects
