#region Using directives

using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#endregion

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// ABCpdf specific element to encapsulate additional information.
    /// </summary>
    public class ParameterElement : Element
    {
        #region Constructor & Destructor Members

        /// <summary>
        /// Creates a new instance of ParameterElement
        /// </summary>
        public ParameterElement() : base() {}

        /// <summary>
        /// Creates a new instance of ParameterElement
        /// </summary>
        /// <param name="atom">Atom that specified the underlying PDF data</param>
        /// <param name="host">Host document</param>
        public ParameterElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException("atom");
        }

        /// <summary>
        /// Creates a new instance of ParameterElement
        /// </summary>
        /// <param name="obj">Indirect object to associate with this element.</param>
        public ParameterElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException("obj");
        }

        /// <summary>
        /// Creates a new instance of ParameterElement
        /// </summary>
        /// <param name="relation">Element to use to locate host document</param>
        /// <param name="options">Determines if a new object should be created for this element</param>
        public ParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns this element to an underlying PDF atom and host document.
        /// </summary>
        /// <param name="atom">Atom that specified the underlying PDF data</param>
        /// <param name="host">Host document</param>
        /// <returns>Whether the element was successfully assigned.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms are accepted; the element defines no typed entries of its own,
            // so contents are reached through the base class.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// Creates a copy of this element object
        /// </summary>
        /// <returns>A copy of this object</returns>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }
        #endregion

        /// <summary>
        /// There are no cached members beyond the base class.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
