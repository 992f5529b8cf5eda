using WebAlvetor.ABCpdf11.Atoms;

// this utility class is used to perform a batch of updates on dictionary with delayed 
// commit of changes
namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Helper class to allow commit of dictionary changed made during validation.
	/// </summary>
	internal class DictUpdate {
		private DictUpdate() {
		}
		/// <summary>
		/// Helper class to allow commit of dictionary changed made during validation.
		/// </summary>
		public DictUpdate(DictAtom dict, string entry, Atom atom) {
			_dict = dict;
			_entry = entry;
			_atom = atom;
		}
		/// <summary>
		/// Commit changed made to the dictionary.
		/// </summary>
		public static DictUpdate Commit(DictUpdate update) {
			// A null update is ignored. The return value is always null, so a caller can write `u
			// = Commit(u)` to apply a pending change once and clear it.
			if (update != null)
				update._dict[update._entry] = update._atom;
			return null;
		}
		private DictAtom _dict;
		private string _entry;
		private Atom _atom;
	}
}
