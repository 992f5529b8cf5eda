using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects {
	///<summary>A specific GraphicLayer as used in the document.</summary>
	[Category("Component")]
	[Description("A specific GraphicLayer as used in the document.")]
	public class GraphicLayer : Layer, IEquatable<GraphicLayer> {
		internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}

		///<summary>Test whether the two GraphicLayers are the same.</summary>
		[Category("Settings")]
		[Description("Test whether the two GraphicLayers are the same.")]
		public bool Equals(GraphicLayer other) {
			// Equality is defined by the base object, not by layer content.
			return base.Equals(other);
		}

		///<summary>Makes an array of GraphicLayer objects.  Derived Doc uses this to make arrays.</summary>
		internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			// IDs are turned into GraphicLayer wrappers through the shared generic factory.
			return MakeArray<GraphicLayer>(inIDs, inObjects);
		}
	}
}
