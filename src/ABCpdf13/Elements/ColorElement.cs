/*
 * Wraps a PDF array of numbers that holds color components. It binds only to array atoms and
 * creates an empty array when made from another element. Components is a numeric list view over
 * the element's own array, built on first use. GetColor copies those numbers into a new XColor,
 * and SetColor writes an XColor's components back.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

	// ColorElement
	//
	// Represents a PDF array of numbers.
	public class ColorElement : Element {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		AtomicArrayElement<double> mComponents;
		public ColorElement() {

		}
		public ColorElement(Atom atom, IndirectObject host) : this() {

			if (!Assign(atom, host))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public ColorElement(IndirectObject obj) : this() {

			if (!Assign(obj))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public ColorElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host); 

		}
		protected override void Create(IndirectObject host) {

			// A new ColorElement starts out as an empty array in the given host.
			Assign(new ArrayAtom(), host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}

		// Color
		public IList<double> Components {
			get {
				if (mComponents == null) {
					mComponents = new AtomicArrayElement<double>(Atom, Host);
					if (mComponents != null) {
						mComponents.AtomicTypes = AtomicTypes.Numbers;
					}
				}
				return mComponents;
			}
			set {
				// Reading Components first builds the view if needed. The array is then cleared
				// and refilled, so a null value leaves an empty array.
				if (mComponents == null)
					_ = Components;
				if (mComponents == null)
					return;
				mComponents.Clear();
				if (value != null) {
					foreach (var t in value) {
						mComponents.Add(t);
					}
				}
			}
		}

		public XColor GetColor() {
			var x = Components;
			var	color = new XColor();
			// The color space is always set to ColorOperatorType.ColorSpace, and the components
			// are copied in array order.
			color.ColorSpace = ColorOperatorType.ColorSpace;
			color.Components.Clear();
			foreach (var n in Components) {
				color.Components.Add(n);
			}
			return color;
		}
		public XColor SetColor(XColor color) {
			// The color's components replace the array contents, and the same XColor instance is
			// returned.
			Components = color.Components;
			return color;
		}
	}//ColorElement

}
