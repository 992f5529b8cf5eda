using System;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The text the debugger shows for an element: its type and the number of entries or items.
	/// </summary>
	internal static class DebuggerDisplayHelper
	{
		public static string DebuggerDisplay(Element element)
		{
			if (element == null) return "null";
			Atom atom = element.Atom;
			int count = atom is DictAtom ? ((DictAtom)atom).Count : atom is ArrayAtom ? ((ArrayAtom)atom).Count : 0;
			string id = element.Ref != null ? " " + element.Ref.ID.ToString() : "";
			return "{ " + element.GetType().Name + id + ", Count=" + count.ToString() + " }";
		}
	}
}
