/*
 * Field element subclass that defaults Indirect to true and clones with its current Indirect
 * setting. Construction adopts an atom or indirect object, throwing ArgumentException when Assign
 * fails, or creates the object in a related element's host.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	/************************************************************************/
	public class RadioFieldElement : FieldElement
	{
		#region " Constructors "
		/********************************************************************/
		public RadioFieldElement() : base() { Indirect = true; }
		/********************************************************************/
		public RadioFieldElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256)); }
		/********************************************************************/
		public RadioFieldElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436)); }
		/********************************************************************/
		public RadioFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Because this() already set Indirect to true, only the Direct option changes it here.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region " Public methods "
		/********************************************************************/
		public override object Clone() { return Element.Clone<RadioFieldElement>(this, Indirect); }
		#endregion
		#region " Overrides "
		/********************************************************************/
		public override void ClearCache()
		{
			// There is no cache of its own, so only the base is cleared.
			base.ClearCache();
		}
		#endregion
	}
}
