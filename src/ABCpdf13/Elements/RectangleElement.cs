using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// A lightweight rectangle implementation with helper properties for dealing with rectangles containing four <see cref="RectangleElement.Elements"/>: Left, Bottom, Right and Top.
	/// </summary>
	public partial class RectangleElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RectangleElement" />  class.
		/// </summary>
		public RectangleElement()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RectangleElement" />  class with the specified <paramref name="atom"/> and <paramref name="host"/>.
		/// </summary>
		/// <param name="atom">The <see cref="Atoms.Atom"/> for this <see cref="Element"/>.  Note that the atom is used directly rather than as a copy.</param>
		/// <param name="host">The <see cref="IndirectObject" /> to which this <see cref="Element" /> belongs.</param> 
		public RectangleElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Cannot create RectangleElement from atom.");;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RectangleElement" />  class with the specified <paramref name="obj"/>.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject" /> from which to initialize this <see cref="Element" />.</param>
		/// <remarks>If there is an indirection, the indirect object will be used.</remarks>
		public RectangleElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Cannot create RectangleElement from atom.");;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RectangleElement" />  class from the specified <paramref name="relation"/> with CreationOptions <paramref name="options"/>.  By default, the object is created using the same direct-indirect representation as the <paramref name="relation"/>.
		/// </summary>
		/// <param name="relation">The <see cref="Element"/> constraining the new class.</param>
		/// <param name="options">The <see cref="CreationOptions"/> to use when creating the <see cref="Element" />.</param>
		/// <remarks>The <see cref="Atom"/> of the is created within the <paramref name="relation"/> Host.  If the host <see cref="Doc"/> restricts the creation of additional indirect objects, the relation cannot be used.  </remarks>
		public RectangleElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Create this <see cref="RectangleElement"/> from an <paramref name="host"/>.
		/// </summary>
		/// <param name="host">The <see cref="IndirectObject"/> host to which this Atomic belongs.</param>.
		protected override void Create(IndirectObject host)
		{
			// The rectangle is created as an empty array; it holds no values until Elements or
			// SetRect fill it, and validation flags it until it has four.
			Assign(new ArrayAtom(), host);
		}

		/// <summary>
		/// Assigns <paramref name="atom"/> to the <see cref="Element.Host" /> <see cref="IndirectObject" />.
		/// </summary>
		/// <param name="atom">The <see cref="Atoms.Atom" /> for this <see cref="Element" />.</param>
		/// <param name="host">The <see cref="IndirectObject" /> to which this <see cref="Element" /> belongs.</param>
		/// <returns>True if the <see cref="Atom" /> is successfully assigned to the <see cref="IndirectObject" />.</returns>
		/// <remarks>This <see cref="Element" /> must be compatible with the types of <see cref="Atoms.Atom" /> it could aggregate.</remarks>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only an array atom is accepted, because the four coordinates are read positionally
			// from it.
			return base.Assign(atom, host) && (Atom is ArrayAtom);
		}

		/// <summary>
		/// Validates this <see cref="Element"/> with the specified <paramref name="validation"/>.  A <see cref="Document"/> can be validated against each PDF specification using <see cref="Document.Validate" />.
		/// </summary>
        /// <param name="validation"><see cref="Validation"/> reporting configuration options.</param>
		/// <remarks>By default, references in this Element are followed.  The exception is <see cref="Preview" />.</remarks>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(kRectangleEntryElements);
				IList<double> _Elements = this.Elements;
				// The count check below runs only when the array is present, so a missing array is
				// reported once rather than twice.
				if (_Elements == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				else if (_Elements.Count != 4)
				{
					// Any count other than four is reported; for example a three-value array
					// yields expected 4, found 3.
					validation.ReportIncorrectNumberOfEntries(4, _Elements.Count);
				}
			}
			catch (Exception xc)
			{
				validation.ReportException(this, xc);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets a list of <see cref="Elements.Real" />s.
		/// </summary>
		/// <remarks>The Elements array of the <see cref="RectangleElement" />.</remarks>
		public IList<double> Elements 
		{
			get
			{
				if (mElements == null)
				{
					// The wrapper shares this element's own array atom, so edits through Elements
					// change the rectangle directly.
					mElements = new AtomicArrayElement<double>(Atom, Host);
					if (mElements != null)
					{
						mElements.AtomicTypes = AtomicTypes.Numbers;
					}
				}
				return mElements;
			}
			set 
			{
				if (mElements == null)
				{
					// The getter is forced first so the setter always writes through the same
					// wrapper that reads use.
					_ = Elements;
				}
				if (mElements == null)
				{
					return;
				}
				// The existing values are replaced rather than merged; a null value leaves the
				// array empty.
				mElements.Clear();
				if (value != null)
				{
					foreach (double v in value)
					{
						mElements.Add(v);
					}
				}
			}
		}

		/// <summary>
		/// Returns this <see cref="RectangleElement"/> as an <see cref="XRect" />.
		/// </summary>
		/// <returns>An <see cref="XRect" /> that represents this <see cref="RectangleElement" />.</returns>
		public XRect GetRect()
		{
			IList<double> values = Elements;
			// The order is Left, Bottom, Right, Top; for example [0 0 612 792] gives Left 0,
			// Bottom 0, Right 612 and Top 792. Fewer than four values makes this indexer throw.
			return new XRect { Left = values[0], Bottom = values[1], Right = values[2], Top = values[3] };
		}

		/// <summary>
		/// Sets this <see cref="RectangleElement"/> from an <see cref="XRect" />.
		/// </summary>
		/// <param name="rect">An <see cref="XRect" /> to set this <see cref="RectangleElement" /> from.</param>
		/// <returns>The <see cref="XRect" /> specified by <paramref name="rect" />.</returns>
		public XRect SetRect(XRect rect)
		{
			IList<double> values = Elements;
			// Values are assigned by index when the array already holds four numbers; a shorter
			// array, such as a newly created empty rectangle, is filled with the four values.
			if (values.Count < 4)
			{
				Elements = new double[] { rect.Left, rect.Bottom, rect.Right, rect.Top };
				return rect;
			}
			values[0] = rect.Left;
			values[1] = rect.Bottom;
			values[2] = rect.Right;
			values[3] = rect.Top;
			return rect;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mElements;
	}
}
