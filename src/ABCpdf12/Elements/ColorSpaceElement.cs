/*
 * A colour space can be given either as a name or as an array whose first item names the family,
 * and it is classified into a ColorSpaceType. The static GetColorSpaceType overloads do the work,
 * so callers holding only a host and an atom can classify without building an element. The
 * ColorSpace property passes this element's Host and Atom to them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class ColorSpaceElement: Element
	{
		public ColorSpaceElement() : base()
		{

		}

		public ColorSpaceElement(Atom atom, IndirectObject host) : this()
		{
			if(Assign(atom, host) == false)
				throw new ArgumentException(am.bkh(-420744256));
		}

		public ColorSpaceElement(IndirectObject obj) : this()
		{
			if(Assign(obj) == false)
				throw new ArgumentException(am.bkh(-420744436));
		}

		public ColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host)
		{
			// A new element starts as an empty array, and its first item has to be added before it
			// names a family.
			Assign(new ArrayAtom(), host);
		}

		/// <summary>
		/// Both array and name forms are accepted, matching the two branches of GetColorSpaceType.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return(
				(base.Assign(atom, host) &&
				(Atom is ArrayAtom || Atom is NameAtom)));
		}

		public ColorSpaceType ColorSpace {
			get {
				return GetColorSpaceType(Host, Atom);
			}
		}

		[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
		internal static ColorSpaceType GetColorSpaceType(IndirectObject host, Atom atom)
		{
			// Resolving first means an indirect reference is classified by its target; anything
			// that is neither an array nor a name gives None.
			atom = host.Resolve(atom);
			if(atom is ArrayAtom)
				return GetColorSpaceType(host, (ArrayAtom)atom);
			if(atom is NameAtom)
				return GetColorSpaceType(host, (NameAtom)atom);
			return ColorSpaceType.None;
		}

		internal static ColorSpaceType GetColorSpaceType(IndirectObject host, ArrayAtom array)
		{
			// An empty array passes null to Atom.GetName. The first item is resolved, so a
			// referenced name also counts.
			string type = Atom.GetName(array.Count > 0 ? host.Resolve(array[0]) : null);
			if(!string.IsNullOrEmpty(type))
			{
				// Switching on length, and for some lengths on one character, narrows the
				// candidates so that usually one full comparison is made. For example, a
				// 7-character name starting with 'P' is compared only with the constant that
				// yields Pattern.
				switch(type.Length)
				{
					// Three families share this length and are told apart by the character at
					// index 6 before the full comparison.
					case 10:
						if(type[6] == 'G' && type == am.bkh(-420758989))
							return ColorSpaceType.DeviceGray;
						if(type[6] == 'C' && type == am.bkh(-420759024))
							return ColorSpaceType.DeviceCMYK;
						if(type[6] == 't' && type == am.bkh(-420758846))
							return ColorSpaceType.Separation;
						break;
					case 7:
						switch(type[0])
						{
							case 'C':
								if(type == am.bkh(-420758880))
									return ColorSpaceType.CalGray;
								break;
							case 'I':
								if(type == am.bkh(-420758894))
									return ColorSpaceType.Indexed;
								break;
							case 'P':
								if(type == am.bkh(-420758900))
									return ColorSpaceType.Pattern;
								break;
							case 'D':
								if(type == am.bkh(-420758786))
									return ColorSpaceType.DeviceN;
								break;
						}
						break;
					case 9:
						if(type == am.bkh(-420759008))
							return ColorSpaceType.DeviceRGB;
						break;
					case 6:
						if(type == am.bkh(-420758808))
							return ColorSpaceType.CalRGB;
						break;
					case 8:
						if(type == am.bkh(-420758811))
							return ColorSpaceType.ICCBased;
						break;
					case 3:
						if(type == am.bkh(-420758828))
							return ColorSpaceType.Lab;
						break;
				}
			}
			return ColorSpaceType.None;
		}

		internal static ColorSpaceType GetColorSpaceType(IndirectObject host, NameAtom atom)
		{
			// The bare-name form recognises only four families. Any other name, including ones the
			// array form knows, returns None.
			string type = Atom.GetName(atom);
			if(!string.IsNullOrEmpty(type))
			{
				if(type == am.bkh(-420758989))
					return ColorSpaceType.DeviceGray;
				if(type == am.bkh(-420759008))
					return ColorSpaceType.DeviceRGB;
				if(type == am.bkh(-420759024))
					return ColorSpaceType.DeviceCMYK;
				if(type == am.bkh(-420758900))
					return ColorSpaceType.Pattern;
			}
			return ColorSpaceType.None;
		}
	}
}
