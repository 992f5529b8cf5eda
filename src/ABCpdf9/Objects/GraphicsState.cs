/*
 * Typed wrapper for a graphics state object. It adds only construction and array creation from
 * object IDs to IndirectObject.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects.Internal;

namespace WebAlvetor.ABCpdf9.Objects {
	// PUBLIC

	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject {

		internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<GraphicsState>(inIDs, inObjects); }

	} // GraphicsState
} // WebAlvetor.ABCpdf9.Objects
