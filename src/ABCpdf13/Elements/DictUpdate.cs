namespace WebAlvetor.ABCpdf13.Elements
{
	// buffers dictionary changes to transaction
	internal class DictUpdate
	{
		// private constructor
		private DictUpdate()
		{
		}

		/// <summary>
		/// Records one pending write of Atom under Entry in Dict; nothing changes in Dict until
		/// Commit is called.
		/// </summary>
		public DictUpdate(Atoms.DictAtom dict, string entry, Atoms.Atom atom)
		{
			Dict = dict;
			Entry = entry;
			Atom = atom;
		}
		
		// commit one level of transaction
		static public DictUpdate Commit(DictUpdate update)
		{
			// apply update
			if (update != null) update.Dict[update.Entry] = update.Atom;

			// no remaining changes
			return null;
		}
		
		// host
		Atoms.DictAtom Dict;

		// entry
		string Entry;

		// value
		Atoms.Atom Atom;
	}
}
