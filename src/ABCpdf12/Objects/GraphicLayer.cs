using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
    /// <summary>
    /// Class that represents an layer.
    /// </summary>
    [Category("Component")]
    [Description("A specific GraphicLayer as used in the document.")]
    public class GraphicLayer : Layer, IEquatable<GraphicLayer>
    {
        internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects) 
        { }

		/// <summary>
        /// Make an array for a range of IDs.
        /// </summary>
        internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            // Builds typed wrappers for the given object IDs in the supplied soup.
            return (GraphicLayer[])IndirectObject.MakeArray<GraphicLayer>(inIDs, inObjects);
        }
		
        // IEquatable
        
        /// <summary>
        /// Test whether the two GraphicLayers are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two GraphicLayers are the same.")]
        public bool Equals(GraphicLayer other)
        {
            // Equality is identity of the underlying indirect object as decided by the base class.
            return base.Equals(other);
        }		
    }
}
