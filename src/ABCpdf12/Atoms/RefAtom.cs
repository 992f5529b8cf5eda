using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Atoms
{
	/// <summary>
	/// An object representing a PDF reference.
	/// </summary>
	[DebuggerDisplay("{ToString()}")]
	[Category("Component"), Description("An atom which references an IndirectObject.")]
	public sealed class RefAtom : Atom, System.IEquatable<RefAtom>, System.IComparable<RefAtom>
	{
		/// <summary>Wraps a private type (RefAtom)</summary>
		internal RefAtom(WebAlvetor.ABCpdf14.Internal.NAtom inAtom) : base(inAtom) {}

		/// <summary>
		/// Construct an empty reference atom.
		/// </summary>
		[Category("Settings"), Description("Create a reference atom.")]
		public RefAtom()
		{
			mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Ref);
		}
		/// <summary>
		/// Construct a reference atom from the provided IndirectObject.<br />
		/// Caller maintains ownership of the passed-in IndirectObject and must Dispose it themselves.
		/// </summary>
		/// <param name="value">Indirect Object to associate with this atom</param>
		[Category("Settings"), Description("Create a reference atom pointing to a IndirectObject.")]
		public RefAtom(IndirectObject value)
		{
			// A null value leaves the new reference with whatever ID and generation the fresh Ref
			// atom starts with; no exception is raised.
			mAtom = WebAlvetor.ABCpdf14.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf14.Internal.AtomType.Ref);

			if (value != null)
			{
				// Only the ID and generation are copied, so the reference does not hold on to the
				// IndirectObject and the caller still disposes it.
				mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0, value.ID);
				mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0, value.Gen);
			}

			// Keeps this wrapper reachable until the native calls above have finished, so a
			// finalizer cannot release mAtom while it is still in use.
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// The IndirectObject ID.
		/// </summary>
		[Category("Settings"), Description("The ID of the referenced IndirectObject.")]
		public int ID {
			get {
				// KeepAlive returns the native result while holding this wrapper alive until the
				// read completes.
				return System.Convert.ToInt32(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0)));
			}
			set {
				mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0, value);
				System.GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The IndirectObject Generation.
		/// </summary>
		[Category("Settings"), Description("The generation of the referenced IndirectObject.")]
		public int Gen {
			get {
				return System.Convert.ToInt32(WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mAtom.get_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0)));
			}
			set {
				mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0, value);
				System.GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Reference to new object.<br />
		/// Caller maintains ownership of the passed-in IndirectObject and must Dispose it themselves.
		/// </summary>
		/// <param name="value">Indirect Object to associate with this atom</param>
		[Category("Settings"), Description("Set the IndirectObject that the reference should point to.")]
		public void Assign(IndirectObject value)
		{
			// Unlike the constructor there is no null check here, so a null value fails on
			// value.ID before anything is written.
			mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefID, 0, value.ID);
			mAtom.set_PropInt32(WebAlvetor.ABCpdf14.Internal.AtomMethod.RefGen, 0, value.Gen);
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// The caller is passed a new IndirectObject they are responsible for disposing.<br />
		/// Null is returned if no corresponding object could be found.<br />
		/// </summary>
		/// <param name="objects">Indirect Object Soup</param>
		/// <returns>IndirectObject</returns>
		[Category("Settings"), Description("Get the IndirectObject that the reference is pointing to.")]
		public IndirectObject Resolve(ObjectSoup objects)
		{
			// A null soup gives null rather than an exception, the same result as an object that
			// cannot be found.
			return objects != null ? objects.ResolveObject(this) : null;
		}

		/// <summary>
		/// Determine whether another reference atom is equal to this one.
		/// </summary>
		/// <param name="other">Reference atom to compare to.</param>
		/// <returns>true if equal.</returns>
		[Category("Settings"), Description("Test whether the two RefAtoms are the same.")]
		public bool Equals(RefAtom other)
		{
			// Equality and ordering are delegated to the base Atom, so a RefAtom is compared
			// through the underlying atom.
			return base.Equals(other);
		}

		/// <summary>
		/// Compare to this RefAtom.
		/// </summary>
		/// <param name="other">Reference atom to compare to.</param>
		/// <returns>Returns zero if equal, a positive number if this object is greater, or a negative number if this object sorts first.</returns>
		public int CompareTo(RefAtom other)
		{
			return base.CompareTo(other);
		}
	}
}
