using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A set of objects of one ObjectSoup, each with every object it refers to, that can be copied
	/// into another soup as a whole. References between the copied objects are pointed at the
	/// copies; RemapIDs then maps the ID of each original to the ID of its copy.
	/// </summary>
	internal sealed class ObjectSoupSubset
	{
		private readonly ObjectSoup mSoup;
		private readonly List<int> mIDs = new List<int>();
		private readonly HashSet<int> mSeen = new HashSet<int>();
		private readonly Dictionary<int, int> mRemapIDs = new Dictionary<int, int>();

		public ObjectSoupSubset(ObjectSoup soup)
		{
			mSoup = soup;
		}

		/// <summary>The ID of the copy of each copied object, by the ID of the original.</summary>
		public IDictionary<int, int> RemapIDs { get { return mRemapIDs; } }

		/// <summary>Adds an object and, through its references, every object it leads to.</summary>
		public void AddFamily(IndirectObject obj)
		{
			Stack<int> todo = new Stack<int>();
			todo.Push(obj.ID);
			while (todo.Count > 0)
			{
				int id = todo.Pop();
				if (!mSeen.Add(id)) continue;
				IndirectObject io = mSoup[id];
				if (io == null) continue;
				mIDs.Add(id);
				foreach (RefAtom r in Refs(io.Atom)) todo.Push(r.ID);
			}
		}

		/// <summary>
		/// Copies the objects into another soup. References to objects of the set are pointed at
		/// their copies; references to other objects are left as they are.
		/// </summary>
		public void CopyTo(ObjectSoup soup)
		{
			List<IndirectObject> copies = new List<IndirectObject>();
			foreach (int id in mIDs)
			{
				if (mRemapIDs.ContainsKey(id)) continue;
				IndirectObject copy = mSoup[id].Clone();
				mRemapIDs[id] = soup.Add(copy);
				copies.Add(copy);
			}
			foreach (IndirectObject copy in copies)
			{
				Atom atom = copy.Atom;
				foreach (RefAtom r in Refs(atom))
				{
					int to;
					if (mRemapIDs.TryGetValue(r.ID, out to)) r.ID = to;
				}
				copy.Atom = atom;
			}
		}

		private static IEnumerable<RefAtom> Refs(Atom atom)
		{
			RefAtom r = atom as RefAtom;
			if (r != null) { yield return r; yield break; }
			DictAtom dict = atom as DictAtom;
			if (dict != null)
			{
				foreach (KeyValuePair<string, Atom> pair in dict)
					foreach (RefAtom inner in Refs(pair.Value)) yield return inner;
				yield break;
			}
			ArrayAtom array = atom as ArrayAtom;
			if (array != null)
			{
				foreach (Atom item in array)
					foreach (RefAtom inner in Refs(item)) yield return inner;
			}
		}
	}
}
