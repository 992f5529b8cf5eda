using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects {
	/// <summary>Object representing a Graphics State Parameter Dictionary.</summary>
	[Category("Component")]
	[Description("A pre-specified graphics state.")]
	public class GraphicsState : IndirectObject, IEquatable<GraphicsState> {
		/// <summary>Constructor from raw object.</summary>
		internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		///<summary>Test whether the two GraphicsStates are the same.</summary>
		[Category("Settings")]
		[Description("Test whether the two GraphicsStates are the same.")]
		public bool Equals(GraphicsState other) {
			// Equality is defined by the base object, not by the state entries.
			return base.Equals(other);
		}

		///<summary>Makes an array of GraphicsStates.  Doc uses this to make arrays.</summary>  
		internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			// IDs are turned into GraphicsState wrappers through the shared generic factory.
			return MakeArray<GraphicsState>(inIDs, inObjects);
		}
	}
}
