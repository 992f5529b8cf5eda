/*
 * Treats an array atom as a list of numeric colour components and converts between it and an
 * XColor. Components lazily wraps this element's own array, and its setter replaces that array's
 * contents in place. GetColor and SetColor copy components in each direction through that wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
public class ColorElement : Element

{

// variables

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private AtomicArrayElement<double> values;

// constructors

	public ColorElement() : base() {}

	public ColorElement(Atom atom, IndirectObject host) : this()

	{

		if (!this.Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));

	}

	public ColorElement(IndirectObject obj) : this()

	{

		if (!this.Assign(obj)) throw new ArgumentException(am.bkh(-420744436));

	}

	public ColorElement(Element relation, CreationOptions options = CreationOptions.Default) : this()

	{

		if (options == CreationOptions.Indirect) this.Indirect = true;

		if (options == CreationOptions.Direct)   this.Indirect = false;

		this.Create(relation.Host);

	}

// element creation

	protected override void Create(IndirectObject host)

	{

		// A freshly created element therefore holds an empty array, so Components starts with no
		// items.
		this.Assign(new ArrayAtom(), host);

	}

// element assignment

	public override bool Assign(Atom atom, IndirectObject host)

	{

		return base.Assign(atom, host) && (this.Atom is ArrayAtom);

	}

// element entries

	public IList<double> Components

	{

		get

		{

			if (values == null)

			{

				// The wrapper is built over this element's own atom, not over a dictionary entry.
				values = new AtomicArrayElement<double>(this.Atom, this.Host);

				if (values != null) { values.AtomicTypes = AtomicTypes.Numbers; }

			}

			return values;

		}

		set

		{

			if (values == null) { var x = this.Components; }

			if (values == null) return;

			// Clearing first means the array ends up holding exactly the items of value; a null
			// value leaves it empty.
			values.Clear();

			if (value != null)

			{

				foreach (var x in value)

				{

					values.Add(x);

				}

			}

		}

	}

// get and set current color

	public XColor GetColor()

	{

		var x = this.Components;

		XColor color = new XColor();

		color.ColorSpace = ColorOperatorType.ColorSpace;

		color.Components.Clear();

		foreach (var i in this.Components)

		{

			color.Components.Add(i);

		}

		return color;

	}

	public XColor SetColor(XColor color)

	{

		// Only the components are written back; the colour space on color is not stored, and the
		// same color object is returned.
		this.Components = color.Components;

		return color;

	}

}
}
