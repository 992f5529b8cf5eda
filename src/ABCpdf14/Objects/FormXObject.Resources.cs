using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Objects
{
	public partial class FormXObject
	{
		/// <summary>
		/// The resource of the given type and name in a page's resource dictionary, or null.
		/// </summary>
		private Atom LookupPageResource(DictAtom pageRez, ResourceType type, string name)
		{
			if (pageRez == null)
				return null;
			DictAtom group = Resolve(Atom.GetItem(pageRez, type.ToString())) as DictAtom;
			return group == null ? null : Atom.GetItem(group, name);
		}
	}
}
