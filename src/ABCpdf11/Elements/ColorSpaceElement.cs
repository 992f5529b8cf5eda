/*
 * Accepts a colour space given either as a bare name or as an array whose first item names the
 * family, and maps it to a ColorSpaceType. The public ColorSpace property resolves the element's
 * atom through its host and dispatches to the array overload or the name overload. Anything
 * unrecognised, including an empty array, maps to None.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
public class ColorSpaceElement : Element

{

// constructors

	public ColorSpaceElement() : base() {}

	public ColorSpaceElement(Atom atom, IndirectObject host) : this()

	{

		if (!this.Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));

	}

	public ColorSpaceElement(IndirectObject obj) : this()

	{

		if (!this.Assign(obj)) throw new ArgumentException(am.bkh(-420744436));

	}

	public ColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()

	{

		if (options == CreationOptions.Indirect) this.Indirect = true;

		if (options == CreationOptions.Direct)   this.Indirect = false;

		this.Create(relation.Host);

	}

// element creation

	protected override void Create(IndirectObject host)

	{

		// A new element starts as an empty array, for which ColorSpace returns None until a family
		// name is added.
		this.Assign(new ArrayAtom(), host);

	}

// element assignment

	public override bool Assign(Atom atom, IndirectObject host)

	{

		// Both array and name atoms are accepted, matching the two forms the overloads below
		// classify.
		return base.Assign(atom, host) && (this.Atom is ArrayAtom || this.Atom is NameAtom);

	}

// color space

	/// <summary>

	/// Identify color space type.

	/// </summary>

	public ColorSpaceType ColorSpace { get { return GetColorSpaceType(this.Host, this.Atom); } }

	internal static ColorSpaceType GetColorSpaceType(IndirectObject host, Atom atom)

	{

		// Resolving first lets an indirect reference to an array or a name be classified by its
		// target.
		atom = host.Resolve(atom);

		if (atom is ArrayAtom) return GetColorSpaceType(host, (ArrayAtom)atom);

		if (atom is NameAtom ) return GetColorSpaceType(host, (NameAtom )atom);

		return ColorSpaceType.None;

	}

	internal static ColorSpaceType GetColorSpaceType(IndirectObject host, ArrayAtom array)

	{

		// Only the first item is inspected, after it is resolved; an empty array passes null,
		// which ends as None.
		string op = Atom.GetName(array.Count > 0 ? host.Resolve(array[0]) : null);

		if (!string.IsNullOrEmpty(op))

		{

			     if (op == am.bkh(-420758989)) return ColorSpaceType.DeviceGray;

			else if (op == am.bkh(-420759008)) return ColorSpaceType.DeviceRGB;

			else if (op == am.bkh(-420759024)) return ColorSpaceType.DeviceCMYK;

			else if (op == am.bkh(-420758880)) return ColorSpaceType.CalGray;

			else if (op == am.bkh(-420758808)) return ColorSpaceType.CalRGB;

			else if (op == am.bkh(-420758811)) return ColorSpaceType.ICCBased;

			else if (op == am.bkh(-420758828)) return ColorSpaceType.Lab;

			else if (op == am.bkh(-420758894)) return ColorSpaceType.Indexed;

			else if (op == am.bkh(-420758900)) return ColorSpaceType.Pattern;

			else if (op == am.bkh(-420758846)) return ColorSpaceType.Separation;

			else if (op == am.bkh(-420758786)) return ColorSpaceType.DeviceN;

		}

		return ColorSpaceType.None;

	}

	internal static ColorSpaceType GetColorSpaceType(IndirectObject host, NameAtom atom)

	{

		string op = Atom.GetName(atom);

		if (!string.IsNullOrEmpty(op))

		{

			     // A bare name is matched against only four of the eleven array cases, so any
			     // other name gives None even when the array form would recognise it.
			     if (op == am.bkh(-420758989)) return ColorSpaceType.DeviceGray;

			else if (op == am.bkh(-420759008)) return ColorSpaceType.DeviceRGB;

			else if (op == am.bkh(-420759024)) return ColorSpaceType.DeviceCMYK;

			else if (op == am.bkh(-420758900)) return ColorSpaceType.Pattern;

		}

		return ColorSpaceType.None;

	}

}

}
