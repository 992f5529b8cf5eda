using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wraps a PDF array that must hold exactly six numbers, such as the array 1 0 0 1 0 0.
    /// </summary>
    public class MatrixElement : Element
	{
        #region private
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mElements = null;
		#endregion

        #region public
		/// <summary>
		/// Initialize a new instance of the MatrixElement class.
		/// </summary>
		public MatrixElement()
        {
        }
        /// <summary>
        /// Initialize a new instance of the MatrixElement class.  The MatrixElement will be forced to assume an atom and host.
        /// </summary>
        /// <param name="atom">An atom that is to form the basis of this MatrixElement.</param>
        /// <param name="host">The host that sits under the element.</param>
        public MatrixElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new ArgumentException(ABCException.FormatInstance.GetMessage(ABCErrorCode.GenericInvalidClass, "MatrixElement"));
        }
        /// <summary>
        /// Initialize a new instance of the MatrixElement class from an indirect object.
        /// </summary>
        /// <param name="obj">An indirect object that is to form the basis of this MatrixElement.</param>
        public MatrixElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(ABCException.FormatInstance.GetMessage(ABCErrorCode.GenericInvalidClass, "MatrixElement"));
        }
		/// <summary>
		/// Initialize a new instance of the MatrixElement class from a relative element.
		/// </summary>
		/// <param name="relation">An element that is to form the basis of this MatrixElement.</param>
		/// <param name="options">Options for the creation.</param>
		public MatrixElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Create an element.
		/// </summary>
		/// <param name="host">The host that sits under the element.</param>
		protected override void Create(IndirectObject host) { Assign(new ArrayAtom(), host); }
		/// <summary>
		/// Assign an atom and host to this element. Regular element assignment rules apply.
		/// </summary>
		/// <param name="atom">An atom that is to be assigned to this MatrixElement.</param>
		/// <param name="host">The host that sits under the element.</param>
		/// <returns>true if the assignment can be successfully made, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only array atoms are accepted, unlike the dictionary-based elements.
			return (base.Assign(atom, host) && Atom is ArrayAtom);
		}
		/// <summary>
		/// Validates this element.
		/// </summary>
		/// <param name="validation">The validation object.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Elements");
                {
					IList<double> cs = Elements;
					// The count must be exactly 6; five values are reported as expected 6, found
					// 5.
					if (cs == null) validation.ReportMissingRequiredEntry(); else if (cs.Count != 6) validation.ReportIncorrectNumberOfEntries(6, cs.Count);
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
        #endregion

		#region Elements
		/// <summary>
		/// Elements
		/// </summary>
		public IList<double> Elements
		{
			get
			{
				// The numeric view is created once over the same atom, so edits through it change
				// the array itself.
				if (mElements == null) mElements = new AtomicArrayElement<double>(Atom, Host)
				{
					AtomicTypes = AtomicTypes.Numbers
				};
				return mElements;
			}
			set
			{
				// The getter is called only for its side effect of creating the view.
				if (mElements == null) { var cs = Elements; };
				// If the view still could not be built, assignment is silently ignored.
				if (mElements == null) return;
				// Existing values are cleared first, so assigning null leaves an empty array
				// rather than removing it.
				mElements.Clear();
				if (value != null) foreach (var f in value) mElements.Add(f);
			}
		}
		#endregion
	}
}
