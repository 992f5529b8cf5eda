using System;
using System.Security;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Element class for interactive form checkbox fields(12.7.4.2.3).
    /// </summary>
    public class CheckboxFieldElement : FieldElement
    {
        #region Constructors
        /// <summary>
        /// Creates the element.
        /// </summary>
        public CheckboxFieldElement()
        {
            // Checkbox fields are indirect by default; the creation options can still override
            // this.
            Indirect = true; // It must be possible to pass items of this type to Widget().
        }
        #endregion

        #region Creation
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="obj">An indirect object to supply the generation number and document host.</param>
        /// <para>S.12.7.4.2.3</para>
        /// <exception cref="System.ArgumentException">Construction failed.</exception>
        public CheckboxFieldElement(IndirectObject obj) 
            : this()
        {
            // A failed assignment throws rather than leaving a field with no backing object.
            if(!Assign(obj)) throw new ArgumentException(Localize.Mr("--AQN0RYkkeRtOqUXEynlhAH75"));
        }
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="atom">An atom to contain the dictionary.</param>
        /// <param name="host">An object to supply the generation number.</param>
        /// <para>S.12.7.4.2.3</para>
        /// <exception cref="System.ArgumentException">Construction failed.</exception>
        public CheckboxFieldElement(Atom atom, IndirectObject host) 
            : this()
        {
            if(!Assign(atom, host)) throw new ArgumentException(Localize.Mr("--AQN0RYkkq1OkVveqsjxtt/1m"));
        }
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="relation">An element to obtain context from.</param>
        /// <param name="options">Creation options.</param>
        /// <exception cref="System.ArgumentException">Construction failed.</exception><para>S.12.7.4.2.3</para>
        public CheckboxFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Direct overrides the indirect default set by the parameterless constructor; Default
            // keeps it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Clones the element.
        /// </summary>
        public override object Clone()
        {
            // Cloning passes on the current Indirect setting, so a clone is stored the same way as
            // its source.
            return Clone<CheckboxFieldElement>(this, Indirect);
        }
        #endregion
        #region Clear Cache
        /// <summary>
        /// Clears cached elements and arrays.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
        #endregion
    }
}
