using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// The root of the document outline (the bookmark tree).
	/// </summary>
	[Description("The root of the document outline.")]
	public class Outline : IndirectObject, IEquatable<Outline>
	{
		internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Test whether the two Outlines are the same.
		/// </summary>
		[Description("Test whether the two Outlines are the same.")]
		public bool Equals(Outline other)
		{
			return base.Equals(other);
		}
	}
}
