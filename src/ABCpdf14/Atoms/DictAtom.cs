using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom representing a dictionary of named atoms. Entries keep the order they were added in.
	/// </summary>
	[Category("Component")]
	[Description("An atom representing a dictionary of named atoms.")]
	[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
	public sealed class DictAtom : Atom, IEnumerable<KeyValuePair<string, Atom>>, IEquatable<DictAtom> {
		internal DictAtom(NAtom inAtom) : base(inAtom) { }
		/// <summary>
		/// Create an empty dictionary atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create an empty dictionary atom.")]
		public DictAtom() : base() {
			mAtom = NAtom.NewFromType(AtomType.Dict);
		}
		/// <summary>
		/// The entry for a key (the name without the leading slash). Getting a missing entry gives
		/// null; setting null removes the entry. An atom that already belongs to another array or
		/// dictionary is copied in; one standing alone is put in itself.
		/// </summary>
		[Category("Settings")]
		[Description("The entry for a key. Getting a missing entry gives null; setting null removes the entry.")]
		public Atom this[string key] {
			get {
				NAtom value = mAtom.get_NamedAtom(AtomMethod.Value, key);
				GC.KeepAlive(this);
				return CreateFromIntPtr(value, false, false);
			}
			set {
				if (value == null) {
					Remove(key);
					return;
				}
				mAtom.set_NamedAtom(AtomMethod.Value, key, value.mAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}
		/// <summary>
		/// The number of entries.
		/// </summary>
		[Category("Settings")]
		[Description("The number of entries.")]
		public int Count {
			get {
				return XUtils.KeepAlive(this, mAtom.PropInt32(AtomMethod.DictCount));
			}
		}
		/// <summary>
		/// The keys, in order.
		/// </summary>
		[Category("Settings")]
		[Description("The keys, in order.")]
		public ICollection<string> Keys {
			get {
				int n = Count;
				List<string> keys = new List<string>(n);
				for (int i = 0; i < n; i++)
					keys.Add(mAtom.get_PropString(AtomMethod.Key, i));
				GC.KeepAlive(this);
				return keys;
			}
		}
		/// <summary>
		/// Whether the dictionary has an entry for the key.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the dictionary has an entry for the key.")]
		public bool Contains(string key) {
			return XUtils.KeepAlive(this, !mAtom.get_NamedAtom(AtomMethod.Value, key).IsNull);
		}
		/// <summary>
		/// Add an entry; an existing entry for the key is replaced.
		/// </summary>
		[Category("Settings")]
		[Description("Add an entry; an existing entry for the key is replaced.")]
		public void Add(string key, Atom value) {
			this[key] = value;
		}
		/// <summary>
		/// Remove the entry for a key. Returns whether there was one.
		/// </summary>
		[Category("Settings")]
		[Description("Remove the entry for a key.")]
		public bool Remove(string key) {
			bool had = Contains(key);
			if (had) {
				mAtom.set_NamedAtom(AtomMethod.Delete, key, default(NAtom));
				GC.KeepAlive(this);
			}
			return had;
		}
		/// <summary>
		/// Remove every entry.
		/// </summary>
		[Category("Settings")]
		[Description("Remove every entry.")]
		public void Clear() {
			mAtom.PropInt32(AtomMethod.DictClear);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The entries, in order.
		/// </summary>
		public IEnumerator<KeyValuePair<string, Atom>> GetEnumerator() {
			foreach (string key in Keys)
				yield return new KeyValuePair<string, Atom>(key, this[key]);
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		/// <summary>
		/// Test whether the two DictAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two DictAtoms are the same.")]
		public bool Equals(DictAtom other) {
			return base.Equals(other);
		}
	}
}
