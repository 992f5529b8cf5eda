using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// An array of six values representing a transformation matrix.
	/// </summary>
	public class MatrixElement : Element
	{
		#region Constructors

		/// <summary>
		/// Create a default Matrix.
		/// </summary>
		public MatrixElement() : base() { }

		/// <summary>
		/// Constructs an element using a valid <see cref="WebAlvetor.ABCpdf11.Atoms.Atom"/> and Host.
		/// </summary>
		/// <param name="atom">Atom containing Ref.</param>
		/// <param name="host">Owner of the Atom.</param>
		public MatrixElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw(new System.ArgumentException(Errors.InvalidAtomType));
		}

		/// <summary>
		/// Constructs an element using an IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject.</param>
		public MatrixElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw(new System.ArgumentException(Errors.InvalidAtomType));
		}

		/// <summary>
		/// Constructs a new element using another element for context.
		/// </summary>
		/// <param name="relation">Source element.</param>
		/// <param name="options">Creation options.</param>
		public MatrixElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Create

		/// <summary>
		/// A matrix is backed by an array atom; a newly created one starts empty and has zero of
		/// the six values.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new ArrayAtom(), host);
		}

		#endregion

		#region Clone

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both the base assignment and an array atom are needed, since Elements reads the atom
			// as a list of numbers.
			return base.Assign(atom, host) && (this.Atom is ArrayAtom);
		}		

		#endregion

		#region Validate

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start(EntryNames.Matrix);
				// Exactly six numbers are required, for example [1 0 0 1 0 0]; any other count is
				// reported with both the expected and the actual length.
				IList<double> arr = this.Elements;
				if (arr == null)
					validation.ReportMissingRequiredEntry(); // required
				else if (arr.Count != 6)
					validation.ReportIncorrectNumberOfEntries(6, arr.Count); // required
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Array

		/// <summary>
		/// Collection of double values stored within the element.
		/// </summary>
		public IList<double> Elements
		{
			get
			{
				if (this.mvElements == null)
				{
					// The number view is created lazily over the current atom and restricted to
					// numeric atoms.
					this.mvElements = new AtomicArrayElement<double>(this.Atom, this.Host);
					if (this.mvElements != null)
						this.mvElements.AtomicTypes = AtomicTypes.Numbers;
				}
				return this.mvElements;
			}
			set
			{
				// Reading Elements builds the view if needed; if it still cannot be built, the
				// assignment is ignored.
				if (this.mvElements == null) { var t = this.Elements; }
				if (this.mvElements == null) return;
				// Assignment replaces the contents rather than appending; a null value leaves an
				// empty array.
				this.mvElements.Clear();
				if (value != null) foreach (var v in value) this.mvElements.Add(v);
			}
		}

		#endregion

		#region mvElements

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mvElements;

		#endregion
	}
}
