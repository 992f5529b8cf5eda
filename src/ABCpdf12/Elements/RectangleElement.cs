/*
 * Treats the element's own atom as an array of numbers, exposed as a list of doubles and as an
 * XRect in left, bottom, right, top order. A new instance gets an empty array from Create, and
 * Assign accepts only array atoms, so construction otherwise throws ArgumentException. Validate
 * reports an absent list or any count other than four, and GetRect and SetRect rely on those four
 * positions.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	/************************************************************************/
	public class RectangleElement : Element
	{
		#region " Constructors "
		/********************************************************************/
		public RectangleElement() : base() { }
		/********************************************************************/
		public RectangleElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256)); }
		/********************************************************************/
		public RectangleElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436)); }
		/********************************************************************/
		public RectangleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region " Protected methods "
		/********************************************************************/
		protected override void Create(WebAlvetor.ABCpdf12.Objects.IndirectObject host) { Assign(new Atoms.ArrayAtom(), host); }
		#endregion
		#region " Public methods "
		/********************************************************************/
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) { return base.Assign(atom, host) && Atom is Atoms.ArrayAtom; }
		#endregion
		#region " Validation "
		/********************************************************************/
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420743925));
				IList<double> elements = Elements;
				// The count must be exactly four; for example, five numbers give
				// ReportIncorrectNumberOfEntries(4, 5).
				if (elements == null) validation.ReportMissingRequiredEntry();
				else if (elements.Count != 4) validation.ReportIncorrectNumberOfEntries(4, elements.Count);
			}
			catch (System.Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		#region " Entry accessors "
		/********************************************************************/
		public IList<double> Elements
		{
			get
			{
				// The wrapper sits over this element's own atom rather than over a dictionary
				// entry, and it is created once and reused.
				if (mElements == null) { mElements = new AtomicArrayElement<double>(Atom, Host); if (mElements != null) mElements.AtomicTypes = AtomicTypes.Numbers; }
				return mElements;
			}
			set
			{
				// Reading the getter forces the wrapper into existence; if it is still null, the
				// assignment is ignored.
				if (mElements == null) { IList<double> elements = Elements; }
				if (mElements == null) return;
				// Contents are replaced, not merged: setting {10, 20, 110, 220} over a five-item
				// array leaves exactly those four, and null leaves it empty.
				mElements.Clear();
				if (value != null)
				{
					foreach (double element in value)
					{
						mElements.Add(element);
					}
				}
			}
		}
		/********************************************************************/
		public XRect GetRect()
		{
			// Reads positions 0 to 3, so the array must already hold at least four numbers.
			IList<double> elements = Elements;
			return new XRect()
			{
				Left = elements[0],
				Bottom = elements[1],
				Right = elements[2],
				Top = elements[3]
			};
		}
		/********************************************************************/
		public XRect SetRect(XRect rect)
		{
			// Overwrites the four existing positions without resizing the array, and returns the
			// argument unchanged.
			IList<double> elements = Elements;
			elements[0] = rect.Left;
			elements[1] = rect.Bottom;
			elements[2] = rect.Right;
			elements[3] = rect.Top;
			return rect;
		}
		#endregion
		#region " Internals "
		/// <summary>
		/// Cached wrapper behind Elements, hidden from the debugger view.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mElements;
		#endregion
	}
}
