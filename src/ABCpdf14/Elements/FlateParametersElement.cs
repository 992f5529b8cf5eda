namespace WebAlvetor.ABCpdf14.Elements
{
	using System;
	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;
	using System.Collections.Generic;

	/// <summary>
	/// Represents a flate filter's parameters.
	/// Corresponds to the PDF LZWDecode/FlateDecode filter dictionary.
	/// This class is not thread safe.
	/// </summary>
	public class FlateParametersElement : ParameterElement
	{
		#region Private Fields

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the FlateParametersElement class.
		/// </summary>
		public FlateParametersElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the FlateParametersElement class
		/// assigning it the specified atom and host.
		/// </summary>
		/// <param name="atom">The Atom representation of this element.</param>
		/// <param name="host">The host IndirectObject for this element.</param>
		/// <exception cref="ArgumentException">
		/// A FlateParametersElement cannot be created from the specified atom and host.
		/// </exception>
		public FlateParametersElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(String.Format(Defaults.Help.ArgCannotCreateAssignFrom, "FlateParametersElement"));
		}

		/// <summary>
		/// Initializes a new instance of the FlateParametersElement class
		/// assigning it the specified indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		/// <exception cref="ArgumentException">
		/// A FlateParametersElement cannot be created from the specified indirect object.
		/// </exception>
		public FlateParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(String.Format(Defaults.Help.ArgCannotCreateAssignFrom, "FlateParametersElement"));
		}

		/// <summary>
		/// Initializes a new instance of the FlateParametersElement class
		/// related to the specified element.
		/// </summary>
		/// <param name="relation">The element to which this element is related.</param>
		/// <param name="options">The creation options.</param>
		public FlateParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Any option other than Indirect or Direct leaves Indirect at the value inherited from
			// the base class.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		
		#endregion

		#region IDualCopy Overrides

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
			return Clone<FlateParametersElement>(this, Indirect);
		}
		#endregion

		#region APK

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// The base result is only refined when it is the generic Dated2008 answer.
			if (version != PDFVersion.Dated2008) return version;
			switch (entry)
			{
				case Keys.EntryPredictor:
					return PDFVersion.PDF10;
				case Keys.EntryColors:
					// A missing Colors counts as 1. Values up to 4 need PDF 1.0, and larger ones
					// need PDF 1.3. For example, Colors 5 gives PDF 1.3.
					return (EntryColors ?? 1) <= 4 ? PDFVersion.PDF10 : PDFVersion.PDF13;
				case Keys.EntryBitsPerComponent:
					// A missing BitsPerComponent counts as 8. Values below 16 need PDF 1.0, and 16
					// or more need PDF 1.5.
					return (EntryBitsPerComponent ?? 8) < 16 ? PDFVersion.PDF10 : PDFVersion.PDF15;
				case Keys.EntryColumns:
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
				validation.Start(Keys.EntryPredictor);
				int? predictor = EntryPredictor;
				if (predictor != null)
				{
					int val = predictor.Value;
					// Accepted predictor values are 1, 2 and 10 to 15. For example, 3, 9 and 16
					// are all reported.
					if (val != 1 && val != 2 && !(val >= 10 && val <= 15))
						validation.ReportIncorrectEntryValue(predictor.ToString());
				}
				validation.Start(Keys.EntryColors);
				// Colors is only read, so that a failure while reading it is reported under its
				// own key.
				var colors = EntryColors;
				validation.Start(Keys.EntryBitsPerComponent);
				int? bitsPerComponent = EntryBitsPerComponent;
				if (bitsPerComponent != null)
				{
					switch (bitsPerComponent)
					{
						case 1:
						case 2:
						case 4:
						case 8:
						case 16:
							// A missing Predictor counts as 0 here, which is below 1.
							if (predictor.GetValueOrDefault() <= 1)
								validation.ReportIncorrectEntryValue(bitsPerComponent.ToString());
							break;
						default:
							// Any depth other than 1, 2, 4, 8 or 16 is always reported.
							validation.ReportIncorrectEntryValue(bitsPerComponent.ToString());
							break;
					}
				}
				validation.Start(Keys.EntryColumns);
				int? columns = EntryColumns;
				// Columns may be 0 or absent. Only negative values are reported.
				if (columns < 0)
					validation.ReportIncorrectEntryValue(columns.ToString());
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
		/// Gets or sets the Predictor entry.
		/// Corresponds to the value of the Predictor key in the dictionary.
		/// </summary>
		public int? EntryPredictor
		{
			get => GetNum(Keys.EntryPredictor);
			set => SetNum(Keys.EntryPredictor, value);
		}

		/// <summary>
		/// Gets or sets the Colors entry.
		/// Corresponds to the value of the Colors key in the dictionary.
		/// </summary>
		public int? EntryColors
		{
			get => GetNum(Keys.EntryColors);
			set => SetNum(Keys.EntryColors, value);
		}

		/// <summary>
		/// Gets or sets the BitsPerComponent entry.
		/// Corresponds to the value of the BitsPerComponent key in the dictionary.
		/// </summary>
		public int? EntryBitsPerComponent
		{
			get => GetNum(Keys.EntryBitsPerComponent);
			set => SetNum(Keys.EntryBitsPerComponent, value);
		}

		/// <summary>
		/// Gets or sets the Columns entry.
		/// Corresponds to the value of the Columns key in the dictionary.
		/// </summary>
		public int? EntryColumns
		{
			get => GetNum(Keys.EntryColumns);
			set => SetNum(Keys.EntryColumns, value);
		}

		#endregion

		#region ClearCache
		/// <summary>
		/// Clears the cache. Generated content is kept.
		/// </summary>
		public override void ClearCache()
		{
			// This class holds no cache of its own, so only the base cache is cleared.
			base.ClearCache();
		}
		#endregion


	}
}
