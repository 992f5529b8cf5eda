/*
 * A PDF array of numbers is presented as a colour. The element binds only to an ArrayAtom, and
 * Components exposes that same array as a live IList<double>. GetColor copies the numbers out into
 * a standalone XColor, and SetColor copies an XColor's numbers back in through Components.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System;
using System.Diagnostics.CodeAnalysis;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class ColorElement: Element
	{
		//
		// plain array of numbers, very useful in PDF
		//
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mComponents = null;

		public ColorElement() : base()
		{

		}

		public ColorElement(Atom atom, IndirectObject host) : this()
		{
			if(Assign(atom, host) == false)
				throw new ArgumentException(am.bkh(-420744256));
		}

		public ColorElement(IndirectObject obj) : this()
		{
			if(Assign(obj) == false)
				throw new ArgumentException(am.bkh(-420744436));
		}

		public ColorElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Unlike the dictionary-based elements, a new ColorElement starts as an empty ArrayAtom in
		/// the given host.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new ArrayAtom(), host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return(
				(base.Assign(atom, host) &&
				Atom is ArrayAtom));
		}

		public IList<double> Components {
			get {
				if(mComponents == null)
				{
					// The wrapper shares this element's own Atom, so edits through Components
					// change the array in place. AtomicTypes is set to numbers before the wrapper
					// is handed out.
					mComponents = new AtomicArrayElement<double>(Atom, Host);
					mComponents.AtomicTypes = AtomicTypes.Numbers;
				}
				return mComponents;
			}
			set {
				if(mComponents == null)
					_ = Components;
				// Clearing and then adding replaces the content in place; a null value leaves an
				// empty array.
				mComponents.Clear();
				if(value != null)
					foreach(double v in value)
						mComponents.Add(v);
			}
		}

		/// <summary>
		/// Get a simple XColor object containing this color. This object
		/// is NOT linked to this element.
		/// </summary>
		public XColor GetColor()
		{
			_ = Components;
			XColor color = new XColor();
			color.ColorSpace = ColorOperatorType.ColorSpace;
			// Clearing first makes the result hold exactly this array's numbers, in the same
			// order.
			color.Components.Clear();
			foreach(double key in Components)
				color.Components.Add(key);
			return color;
		}

		/// <summary>
		/// Set this colors using an XColor object.
		/// </summary>
		public XColor SetColor(XColor color)
		{
			// The values are copied in through the Components setter, and the same XColor object
			// passed in is returned, not a copy.
			Components = color.Components;
			return color;
		}
	}
}
