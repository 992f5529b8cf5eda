/*
 * Typed wrapper for a graphic layer object. Equality defers to the base comparison, and MakeArray
 * turns a list of object IDs into GraphicLayer instances through the shared generic helper.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>A specific <c>GraphicLayer</c> as used in the document.</summary>
    [Category("Component"),
    Description("A specific GraphicLayer as used in the document.")]
    public class GraphicLayer : Layer, IEquatable<GraphicLayer>
    {
        /// <summary>
        /// Constructed internally from an existing indirect object and its soup; there is no public
        /// constructor.
        /// </summary>
        internal GraphicLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
        /// <summary>Test whether the two <c>GraphicLayers</c> are the same.</summary>
        [Category("Settings"),
        Description("Test whether the two GraphicLayers are the same.")]
        public bool Equals(GraphicLayer other) => base.Equals(other);
        internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) => MakeArray<GraphicLayer>(inIDs, inObjects);
    }
}
