/*
 * Typed wrapper for a graphics-state object, adding only equality through the base class and bulk
 * construction from object IDs.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects
{
	[Category("Component"), Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject, IEquatable<GraphicsState>
	{
		internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		[Category("Settings"), Description("Test whether the two GraphicsStates are the same.")]
		public bool Equals(GraphicsState other)
		{
			return base.Equals(other);
		}
		internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects) 
		{
			// Builds one GraphicsState wrapper for each ID through the shared generic helper.
			return MakeArray<GraphicsState>(inIDs, inObjects);
		}
	}
}
