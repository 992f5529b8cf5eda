/*
 * Holds one pending dictionary assignment (a dictionary, a key and a value) that Commit writes
 * later; Commit returns null in every case so callers can clear their reference in the same
 * statement.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	internal class DictUpdate
	{
		private DictUpdate()
		{
		}

		public DictUpdate( DictAtom dict, string entry, Atom atom )
		{
			mDict = dict;
			mEntry = entry;
			mAtom = atom;
		}

		public static DictUpdate Commit( DictUpdate update )
		{
			if ( update != null )
			{
				update.mDict[ update.mEntry ] = update.mAtom;
			}
			return null;
		}

		private DictAtom mDict;

		private string mEntry;

		private Atom mAtom;
	}
}
