using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Objects {
	/// <summary>
	/// Represents a pre-specified graphics state.
	/// </summary>
	[Category("Component")]
	[Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject, IEquatable<GraphicsState> {

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// <para>Tests whether the two GraphicsStates are the same.
		/// </para>
		/// </summary>
		///
		/// <param name="other">A GraphicsState to compare to.</param>
		///
		/// <returns>True if objects represent equivalent values.</returns>
		[Category("Settings")]
		[Description("Test whether the two GraphicsStates are the same.")]
		public bool Equals(GraphicsState other) {
			// Equality is inherited from the base indirect object; no graphics state settings are
			// compared here.
			return base.Equals(other);
		}
		///////////////////////////////////////////////////////////////////////

		internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		/// <summary>
		/// Builds one GraphicsState wrapper per ID in the given soup, in the same order as the IDs.
		/// </summary>
		internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			
			// The generic helper does the lookup so that every object kind shares one
			// array-building path.
			return IndirectObject.MakeArray<GraphicsState>(inIDs, inObjects);
		}
    }
}
