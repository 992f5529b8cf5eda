using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms {
	/// <summary>
	/// An atom which references an IndirectObject.
	/// </summary>
	[Category("Component")]
	[Description("An atom which references an IndirectObject.")]
	[System.Diagnostics.DebuggerDisplayAttribute("{ToString()}")]
	public sealed class RefAtom : Atom, IEquatable<RefAtom>, IComparable<RefAtom> {
		/// <summary>
		/// Wraps an existing native atom rather than allocating a new reference atom.
		/// </summary>
		internal RefAtom(NAtom inAtom) : base(inAtom) { }
		/// <summary>
		/// Create a reference atom.
		/// </summary>
		[Category("Settings")]
		[Description("Create a reference atom.")]
		public RefAtom() : base() {
			mAtom = NAtom.NewFromType(AtomType.Ref);
		}
		/// <summary>
		/// Create a reference atom pointing to a IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("Create a reference atom pointing to a IndirectObject.")]
		public RefAtom(Objects.IndirectObject value) : base() {
			// A null value leaves a reference atom with whatever ID and generation the new native
			// atom starts with.
			mAtom = NAtom.NewFromType(AtomType.Ref);
			if (value != null) {
				mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
				mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
			}
			// Keeps this wrapper reachable until the native calls above finish, so finalization
			// cannot release mAtom while it is still in use.
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The ID of the referenced IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("The ID of the referenced IndirectObject.")]
		public int ID {
			get {
				// KeepAlive returns the value read while holding this wrapper alive until the
				// native read completes.
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.RefID, 0));
			}
			set {
				mAtom.set_PropInt32(AtomMethod.RefID, 0, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The generation of the referenced IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("The generation of the referenced IndirectObject.")]
		public int Gen {
			get {
				return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.RefGen, 0));
			}
			set {
				mAtom.set_PropInt32(AtomMethod.RefGen, 0, value);
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// Set the IndirectObject that the reference should point to.
		/// </summary>
		[Category("Settings")]
		[Description("Set the IndirectObject that the reference should point to.")]
		public void Assign(Objects.IndirectObject value) {
			// Unlike the constructor, a null value is not checked here and throws on the first
			// member access.
			mAtom.set_PropInt32(AtomMethod.RefID, 0, value.ID);
			mAtom.set_PropInt32(AtomMethod.RefGen, 0, value.Gen);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Get the IndirectObject that the reference is pointing to.
		/// </summary>
		[Category("Settings")]
		[Description("Get the IndirectObject that the reference is pointing to.")]
		public Objects.IndirectObject Resolve(Objects.ObjectSoup objects) { 
			// Without an object soup there is nothing to look the ID and generation up in, so null
			// is returned.
			if (objects != null) {
				return objects.ResolveObject(this);
			}
			return null;
		}
		/// <summary>
		/// Test whether the two RefAtoms are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two RefAtoms are the same.")]
		public bool Equals(RefAtom other) {
			// Equality and ordering are delegated to the base atom comparison rather than
			// comparing only ID and generation here.
			return base.Equals(other);
		}
		public int CompareTo(RefAtom other) {
			return base.CompareTo(other);
		}
	}
}
