/*
 * Wraps an array atom as a matrix whose numbers are exposed as a list of doubles over the same
 * atom. Create builds an empty array in the host, and Assign rejects any other atom type, so the
 * assigning constructors throw for it. The list is built on first read and cached until
 * ClearCache. Validate reports a missing list or any count other than six.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class MatrixElement : Element
	{
		public MatrixElement()
		{
		}
		public MatrixElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public MatrixElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public MatrixElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		/// <summary>
		/// New matrices start as an empty array, so they fail the six-number check until they are
		/// filled.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
			Assign(new ArrayAtom(), host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}
		public override void ClearCache()
		{
			// Assign clears the cache too, so the list never wraps an atom the element has left.
			base.ClearCache();
			this.mElements = null;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760978));
				System.Collections.Generic.IList<double> elements = Elements;
				if (elements == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				else if (elements.Count != 6)
				{
					validation.ReportIncorrectNumberOfEntries(6, elements.Count);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public System.Collections.Generic.IList<double> Elements
		{
			get
			{
				if (this.mElements == null)
				{
					// The wrapper is built over the current Atom and Host and restricted to
					// numeric atoms.
					this.mElements = new AtomicArrayElement<double>(Atom, Host);
					if (this.mElements != null)
					{
						this.mElements.AtomicTypes = AtomicTypes.Numbers;
					}
				}
				return this.mElements;
			}
			set
			{
				// Reading Elements first makes sure the wrapper exists; if it is still null, the
				// assignment is dropped.
				if (this.mElements == null)
				{
					System.Collections.Generic.IList<double> elements = Elements;
				}
				if (this.mElements == null)
				{
					return;
				}
				// Clears the existing numbers and then appends the new ones in order, so a null
				// value leaves an empty array.
				this.mElements.Clear();
				if (value != null)
				{
					foreach (double num in value)
					{
						this.mElements.Add(num);
					}
				}
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mElements;
	}
}
