/*
 * Field element subclass whose own behaviour is defaulting Indirect to true, with a Clone that
 * keeps the current Indirect setting. Constructors either adopt an atom or indirect object,
 * throwing ArgumentException when Assign fails, or create the object in a related element's host.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	/************************************************************************/
	public class PushbuttonFieldElement : FieldElement
	{
		#region " Constructors "
		/********************************************************************/
		public PushbuttonFieldElement() : base() { Indirect = true; }
		/********************************************************************/
		public PushbuttonFieldElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256)); }
		/********************************************************************/
		public PushbuttonFieldElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436)); }
		/********************************************************************/
		public PushbuttonFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// this() has already set Indirect to true, so only Direct changes it; Default and
			// Indirect both leave it true.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region " Public methods "
		/********************************************************************/
		public override object Clone() { return Element.Clone<PushbuttonFieldElement>(this, Indirect); }
		#endregion
		#region " Overrides "
		/********************************************************************/
		public override void ClearCache()
		{
			// Adds nothing to the base's cache clearing.
			base.ClearCache();
		}
		#endregion
	}
}
