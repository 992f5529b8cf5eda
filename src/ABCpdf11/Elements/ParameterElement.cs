/*
 * Wraps a PDF dictionary that has no typed entries and accepts only dictionary atoms. It offers
 * the common element constructors, a Clone that keeps the direct or indirect form, and a
 * ClearCache that only calls the base.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class ParameterElement : Element
    {
        #region Attributes

        #endregion Attributes

        #region Constructors

        public ParameterElement()
            : base() {
        }

        public ParameterElement(Atom atom, IndirectObject host)
            : this() {
            if (!this.Assign(atom, host)) {
                throw new ArgumentException(LText.asT_atom_does_not_match_element_constructor);
            }
        }
        public ParameterElement(IndirectObject obj)
            : this() {
            if (!this.Assign(obj)) {
                throw new ArgumentException(LText.asT_object_does_not_match_element_constructor);
            }
        }
        /// <summary>
        /// Creates the dictionary in the host of relation. Indirect and Direct set the flag before
        /// Create, and Default leaves the base setting.
        /// </summary>
        public ParameterElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                this.Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                this.Indirect = false;
            }
            this.Create(relation.Host);
        }
        #endregion Constructors

        #region Assign

        /// <summary>
        /// Rejects any atom that is not a dictionary. The check runs after the base assignment.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) 
                && this.Atom is DictAtom;
        }

        #endregion Assign	

        #region Clone

        public override Object Clone() {
            return Clone<ParameterElement>(this, this.Indirect);
        }

        #endregion Clone

        #region ClearCache
        public override void ClearCache() {
            base.ClearCache();
        }

        #endregion
    }
}
