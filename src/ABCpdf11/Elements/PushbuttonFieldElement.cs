/*
 * Wraps a form field on top of FieldElement without adding any entries of its own. The only
 * behaviour it adds is that new instances default to indirect objects, and Clone keeps whichever
 * form the instance has.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    public class PushbuttonFieldElement : FieldElement
    {
        public PushbuttonFieldElement()
        {
            // Indirect by default, so the relation constructor with CreationOptions.Default
            // creates an indirect object; only Direct overrides this.
            Indirect = true;
        }

        /// <summary>
        /// If Assign refuses the atom, this becomes an ArgumentException named atom.
        /// </summary>
        public PushbuttonFieldElement(Atom atom, IndirectObject host)
        : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException("atom");
            }
        }

        public PushbuttonFieldElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException("obj");
            }
        }

        public PushbuttonFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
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
