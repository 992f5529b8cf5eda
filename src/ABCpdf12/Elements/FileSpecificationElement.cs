/*
 * Typed wrapper for a file specification that, unlike FileTrailerElement and FixedPrintElement,
 * accepts either a dictionary or a string atom. It defaults to indirect and caches no child
 * wrappers, so ClearCache only defers to the base class.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using WebAlvetor.ABCpdf12;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Delegates;
    using WebAlvetor.ABCpdf12.Internal;
    using WebAlvetor.ABCpdf12.Interpretation;
    using WebAlvetor.ABCpdf12.Objects;
    
    public class FileSpecificationElement : Element
    {
        public FileSpecificationElement() : base()
        {
            Indirect = true;
        }

        public FileSpecificationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public FileSpecificationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public FileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect){Indirect=true;} if (options == CreationOptions.Direct){Indirect=false;};
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // base.Assign runs first, and the type test reads the Atom property after it; any
            // other atom kind, such as a number, makes Assign return false and the constructors
            // throw ArgumentException.
            return
                base.Assign(atom, host) &&
                ((Atom is DictAtom) || (Atom is StringAtom));
        }

        public override object Clone()
        {
            return Element.Clone<FileSpecificationElement>(this, Indirect);
        }

        public override void ClearCache()
        {
            base.ClearCache();
        }
        
    }
}
