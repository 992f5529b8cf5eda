/*
 * Typed wrapper for a graphics state object with no members of its own beyond equality and an
 * array factory, so all data access goes through IndirectObject.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>A pre-specified graphics state.</summary>
    [Category("Component"),
    Description("A pre-specified graphics state.")]
    public class GraphicsState : IndirectObject, IEquatable<GraphicsState>
    {
        internal GraphicsState(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
        /// <summary>Test whether the two GraphicsStates are the same.</summary>
        [Category("Settings"),
        Description("Test whether the two GraphicsStates are the same.")]
        public bool Equals(GraphicsState other) => base.Equals(other);
        /// <summary>
        /// Delegates to the generic MakeArray with this type, converting IDs looked up in
        /// inObjects.
        /// </summary>
        internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects) => MakeArray<GraphicsState>(inIDs, inObjects);
    }
}
