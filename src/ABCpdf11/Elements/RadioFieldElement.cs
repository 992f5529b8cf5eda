/*
 * Wraps a form field on top of FieldElement without adding any entries of its own. New instances
 * default to indirect objects, and Clone keeps whichever form the instance has.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class RadioFieldElement : FieldElement
    {
        public RadioFieldElement()
        {
            // Indirect by default, so creating from a relation with CreationOptions.Default yields
            // an indirect object; only Direct overrides this.
            Indirect = true;
        }

        public RadioFieldElement(Atom atom, IndirectObject host)
        : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException("atom");
            }
        }

        public RadioFieldElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException("obj");
            }
        }

        public RadioFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            // Only the host of relation is used, so relation must be non-null.
            Create(relation.Host);
        }

        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }

        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
