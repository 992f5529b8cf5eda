/*
 * Looks up a named resource of a given type for an object that owns content: first in the object's
 * own resource dictionary, then up its chain of parent pages, then in a fallback page. Results,
 * misses included, are cached per owner ID, type and name in a per-instance dictionary until
 * ClearCache. For one type, a resource found as a direct dictionary is moved into a new indirect
 * object and its entry rewritten as a reference, so a lookup can change the document.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal.Docling;

namespace WebAlvetor.ABCpdf14 {
	// CLASS:Resorcerer

	public partial class Resorcerer {
		private struct CacheKey : IEqualityComparer<CacheKey> {
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			public readonly int OwnerID;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			public readonly ResourceType Type;
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			public readonly string Name;

			public CacheKey(int ownerID, ResourceType type, string name) {
				this.OwnerID = ownerID;
				this.Type = type;
				this.Name = name;
			}

			public bool Equals(CacheKey x, CacheKey y) {
				return ((x.OwnerID == y.OwnerID && x.Type == y.Type) && x.Name == y.Name);
			}

			public int GetHashCode(CacheKey key) {
				// Unchecked arithmetic with 391 and 23: owner 5 and a type hashing to 4 give
				// ((391+5)*23+4)*23 = 209576 before the name's hash is added. A null Name throws
				// here.
				return ((0x187 + key.OwnerID.GetHashCode()) * 0x17 + key.Type.GetHashCode()) * 0x17 + key.Name.GetHashCode();
			}

			/// <summary>
			/// CacheKey does not implement IEquatable&lt;CacheKey&gt;, so the dictionary's default
			/// comparer uses these overrides, which delegate to the field check above.
			/// </summary>
			public override bool Equals(object obj) {
				if (!(obj is CacheKey)) {
					return false;
				}
				CacheKey other = (CacheKey)obj;
				return this.Equals(this, other);
			}

			public override int GetHashCode() {
				return GetHashCode(this);
			}
		}

		/// <summary>
		/// Misses are cached as null too, so a resource added later under the same owner, type and
		/// name is not found until ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<CacheKey, AtomAndObject> mCache;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static string[] sTypeNames;

		public Resorcerer() {
            mCache = new Dictionary<CacheKey, AtomAndObject>();
		}

		static Resorcerer() {
			// Indexed by (int)ResourceType, so the enum values must run from 0 to 7 in this order.
			Resorcerer.sTypeNames = new string[8]
			{
				am.bkh( -420759560 ),
				am.bkh( -420759576 ),
				am.bkh( -420758900 ),
				am.bkh( -420759591 ),
				am.bkh( -420770560 ),
				am.bkh( -420770329 ),
				am.bkh( -420782351 ),
				am.bkh( -420782464 )
			};
		}

		/// <summary>
		/// Clear the cache.
		/// </summary>
		public void ClearCache() {
            mCache.Clear();
		}

		/// <summary>
		/// Search for a resource.
		/// </summary>
		public AtomAndObject GetResource( IndirectObject owner, ResourceType type, string name ) {
			return GetResource( owner, null, type, name );
		}

		/// <summary>
		/// Search for a resource.
		/// </summary>
		public AtomAndObject GetResource( IndirectObject owner, Page page, ResourceType type, string name ) {
			// The page is not part of the key: a later call with the same owner, type and name but
			// a different page returns the first result.
			var key = new CacheKey( owner.ID, type, name );
			AtomAndObject exist = null;
			if( mCache.TryGetValue( key, out exist ) ) return exist;
            Atom rez = GetRez( owner, page, type, name );
			// ResolveObj turns the found atom into its object, and the pair is cached together.
			exist = rez != null ? new AtomAndObject( rez, owner.ResolveObj( rez ) ) : null;
			mCache[ key ] = exist;
			return exist;

		}

		internal static Atom GetRez( IndirectObject owner, Page page, ResourceType type, string name ) {
			return GetRez( owner, page, sTypeNames[ (int)type ], name );
		}

		internal static Atom GetRez( IndirectObject owner, Page page, string type, string name ) {
			if( owner == null ) return null;
			Atom atom = GetRez( owner, type, name );
			if( atom != null ) return atom;
			// The fallback page is tried only when it is a different object from owner.
			if( page == null || page.ID == owner.ID ) return null;
			return GetRez( page, type, name );
			}

		internal static Atom GetRez( IndirectObject owner, string type, string name ) {
			IndirectObject initialOwner = owner;
			// Each pass checks one object; a page then moves to the parent found under a fixed
			// key, and the loop ends at a non-page, a missing parent or a return to the starting
			// page.
			while( owner != null ) {
				// Both the resources entry and the per-type dictionary may be references, so each
				// step is resolved.
				DictAtom resources = owner.Resolve( Atom.GetItem( owner.Atom, am.bkh( -420760626 ) ) ) as DictAtom;
				DictAtom dictAtom = owner.Resolve( Atom.GetItem( resources, type ) ) as DictAtom;
				Atom rez = Atom.GetItem( dictAtom, name );
				if( rez != null ) {
					// Only for the type name tested here, a direct dictionary entry is copied into
					// a new object through its text form and replaced by a reference, so the
					// returned atom is that reference.
					if( type == am.bkh( -420770329 ) && rez is DictAtom ) {
						int index = owner.Doc.AddObject( rez.ToString() );
						IndirectObject io = owner.Doc.ObjectSoup[ index ];
						rez = Atom.SetItem( dictAtom, name, new RefAtom( io ) );
					}
					return rez;
				}

				// not on a page, bail
				if( owner is Page == false ) break;

				// check the parent for this resource
				owner = owner.ResolveObj(Atom.GetItem(owner.Atom, am.bkh(-420760770))) as Page;

				// should be unlikely, but just in case
				if( owner == initialOwner ) break;
			}
			// Null means that no object on the chain has the name.
			return null;
		}
	}
}
