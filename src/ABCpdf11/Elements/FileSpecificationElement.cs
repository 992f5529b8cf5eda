/*
 * Wraps a file specification that may be held either as a dictionary or as a plain string atom;
 * Assign accepts both kinds and nothing else, so the atom and object constructors throw
 * ArgumentException on any other atom. New specifications default to indirect, and Clone keeps the
 * current indirection.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
public class FileSpecificationElement : Element
{
	/*! <summary>
	/// Creates a File Specification. 
	/// </summary>
	*/
	public FileSpecificationElement ()
	{
		Indirect = true;
	}
	public FileSpecificationElement (Atom atom, IndirectObject host) : this()
	{
		if (!Assign (atom, host))
			throw new System.ArgumentException (Czc.dj);
	}
	public FileSpecificationElement (IndirectObject obj) : this()
	{
		if (!Assign (obj))
			throw new System.ArgumentException (Czc.dw);
	}
	public FileSpecificationElement (Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create (relation.Host);
	}
	public override bool Assign (Atom atom, IndirectObject host)
	{
		// base.Assign must succeed first; only then is the newly assigned Atom checked for its
		// type.
		return base.Assign (atom, host) && (Atom is DictAtom || Atom is StringAtom);
	}
	public override object Clone () 
	{
		return Clone<FileSpecificationElement> (this, Indirect);
	}
	public override void ClearCache () 
	{
		base.ClearCache ();
	}
}

}
