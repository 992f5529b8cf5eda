namespace WebAlvetor.ABCpdf14.Elements
{
	#region Usings

	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	#endregion

	/// <summary>
	/// Represents a fixed print element.
	/// Corresponds to the PDF FixedPrint entry of the Print Page Info Dictionary.
	/// This class is not thread safe.
	/// </summary>
	public class FixedPrintElement : Element
	{
		#region Private Fields

		#endregion

		#region Private Cache

		/// <summary>
		/// Private cache of <see cref="EntryMatrix"/>.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MatrixElement mEntryMatrix;
		
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FixedPrintElement class.
		/// </summary>
		public FixedPrintElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the FixedPrintElement class
		/// assigning it the specified atom and host.
		/// </summary>
		/// <param name="atom">The Atom representation of this element.</param>
		/// <param name="host">The host IndirectObject for this element.</param>
		/// <exception cref="ArgumentException">
		/// A FixedPrintElement cannot be created from the specified atom and host.
		/// </exception>
		public FixedPrintElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(String.Format(Defaults.Help.ArgCannotCreateAssignFrom, "FixedPrintElement"));
		}

		/// <summary>
		/// Initializes a new instance of the FixedPrintElement class
		/// assigning it the specified indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		/// <exception cref="ArgumentException">
		/// A FixedPrintElement cannot be created from the specified indirect object.
		/// </exception>
		public FixedPrintElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(String.Format(Defaults.Help.ArgCannotCreateAssignFrom, "FixedPrintElement"));
		}

		/// <summary>
		/// Initializes a new instance of the FixedPrintElement class
		/// related to the specified element.
		/// </summary>
		/// <param name="relation">The element to which this element is related.</param>
		/// <param name="options">The creation options.</param>
		public FixedPrintElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Any option other than Indirect or Direct keeps the default Indirect value.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		
		#endregion

		#region IDualCopy Overrides

		/// <summary>
		/// Assigns an atom and host to this element.
		/// </summary>
		/// <param name="atom">The Atom representation of this element.</param>
		/// <param name="host">The host IndirectObject for this element.</param>
		/// <returns>True if successful, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// FixedPrint must be a dictionary. Any other atom makes Assign fail.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}

		/// <summary>
		/// Clones the element. Indirectly linked elements are linked to,
		/// directly linked elements are cloned, atoms are cloned. For other
		/// element types, no changes are made. If the Indirect property
		/// of the element is different from the cloned element then an
		/// appropriate object is created to wrap the cloned element.
		/// </summary>
		/// <returns>A clone of the element.</returns>
		public override object Clone()
		{
			// Passing the current Indirect value keeps the clone linked in the same way as this
			// element.
			return Clone<FixedPrintElement>(this, Indirect);
		}

		#endregion

		#region APK

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Type is the only entry this element adds to the required list.
			entries.AddRange(new string[] { Keys.EntryType, });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// The base result is only refined when it is the generic Dated2008 answer. All four
			// entries here need only PDF 1.0.
			if (version != PDFVersion.Dated2008) return version;
			switch (entry)
			{
				case Keys.EntryType:
				case Keys.EntryMatrix:
				case Keys.EntryH:
				case Keys.EntryV:
					return PDFVersion.PDF10;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the finally block still calls Finish, which keeps
				// Start and Finish paired.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set after base.Validate and cleared in finally, so reads below
				// report into this run.
				ValidationContext = validation;
				validation.Start(Keys.EntryType);
				string type = EntryType;
				if (type == null)
					validation.ReportMissingRequiredEntry();
				// The null test keeps a missing Type from being reported a second time as a wrong
				// value.
				if (type != Defaults.FixedPrintTypes.EntryTypeFixedPrint && type != null)
					validation.ReportIncorrectEntryValue(type);
				validation.Start(Keys.EntryMatrix);
				var entryMatrix = EntryMatrix;
				// The matrix is validated recursively under the Matrix key.
				if (entryMatrix != null)
					entryMatrix.Validate(validation);
				validation.Start(Keys.EntryH);
				// H and V are only read, so that a failure while reading them is reported under
				// their own keys through ValidationContext.
				var entryH = EntryH;
				validation.Start(Keys.EntryV);
				var entryV = EntryV;
			}
			catch (Exception ex)
			{
				// Exceptions are turned into validation reports instead of propagating.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Accessor Properties

		/// <summary>
		/// Gets or sets the Type entry.
		/// Corresponds to the value of the Type key in the dictionary.
		/// </summary>
		public string EntryType
		{
			get => GetName(Keys.EntryType);
			set => SetName(Keys.EntryType, value);
		}

		/// <summary>
		/// Gets or sets the Matrix entry.
		/// Corresponds to the value of the Matrix key in the dictionary.
		/// </summary>
		public MatrixElement EntryMatrix
		{
			get
			{
				// The matrix wrapper is built lazily and cached until ClearCache runs.
				if (mEntryMatrix == null)
					mEntryMatrix = GetElement<MatrixElement>(Keys.EntryMatrix, false, null);
				return mEntryMatrix;
			}
			set => mEntryMatrix = SetElement<MatrixElement>(Keys.EntryMatrix, false, null, value);
		}

		/// <summary>
		/// Gets or sets the H entry.
		/// Corresponds to the value of the H key in the dictionary.
		/// </summary>
		public double? EntryH
		{
			get => GetReal(Keys.EntryH);
			set => SetReal(Keys.EntryH, value);
		}

		/// <summary>
		/// Gets or sets the V entry.
		/// Corresponds to the value of the V key in the dictionary.
		/// </summary>
		public double? EntryV
		{
			get => GetReal(Keys.EntryV);
			set => SetReal(Keys.EntryV, value);
		}

		#endregion

		#region ClearCache
		/// <summary>
		/// Clears the cache. Generated content is kept.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Drops the cached matrix so the next read rebuilds it from the dictionary.
			mEntryMatrix = null;
		}
		
		#endregion

	}
}
