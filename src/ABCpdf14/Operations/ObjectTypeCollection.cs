using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// A set of object types, given as ObjectType flags.
	/// </summary>
	[Category("Settings"), Description("A set of object types.")]
	public sealed class ObjectTypeCollection
	{
		/// <summary>
		/// The set of the types whose flags are given.
		/// </summary>
		public ObjectTypeCollection(ObjectType types)
		{
			Types = types;
		}

		/// <summary>The flags of the types in the set.</summary>
		public ObjectType Types { get; private set; }

		/// <summary>Whether every type of the flags given is in the set.</summary>
		public bool Contains(ObjectType type)
		{
			return (Types & type) == type;
		}
	}
}
