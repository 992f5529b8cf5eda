/*
 * Typed wrapper for a layer object, adding only equality through the base class and bulk
 * construction from object IDs.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10.Objects
{
	[Category("Component"), Description("A specific GraphicLayer as used in the document.")]
	public class GraphicLayer : Layer, IEquatable<GraphicLayer>
	{
		internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
		[Category("Settings"), Description("Test whether the two GraphicLayers are the same.")]
		public bool Equals(GraphicLayer other)
		{
			return base.Equals(other);
		}
		internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) 
		{
			// Builds one GraphicLayer wrapper for each ID through the shared generic helper.
			return MakeArray<GraphicLayer>(inIDs, inObjects);
		}
	}
}
