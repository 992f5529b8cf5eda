using System;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents LZW-specific parameters for use with LZWDecode.
	/// </summary>
	public class LzwParametersElement : ParameterElement
	{
		/// <summary>
		/// Initializes a new instance of the LzwParametersElement class.
		/// </summary>
		public LzwParametersElement() { }
		/// <summary>
		/// Initializes a new instance of the LzwParametersElement class.
		/// </summary>
		public LzwParametersElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		/// <summary>
		/// Initializes a new instance of the LzwParametersElement class.
		/// </summary>
		public LzwParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		/// <summary>
		/// Initializes a new instance of the LzwParametersElement class,
		/// creating in the same document as the relation.
		/// </summary>
		public LzwParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}
		/// <summary>
		/// The Clone() method creates a new element of the same value.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<LzwParametersElement>(this, Indirect);
		}

		#region Framework
		/// <summary>
		/// Returns the required version for the specified entry.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			// All LZW parameter entries date from PDF 1.0. Other names keep the base class's
			// answer or zero.
			switch (entry)
			{
				case "BitsPerComponent":
				case "Colors":
				case "Columns":
				case "EarlyChange":
				case "Predictor":
					version = PDFVersion.PDF10;
					break;
			}

			return version;
		}
		/// <summary>
		/// Validates the element. 
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				//Predictor
				validation.Start("Predictor");
				// Predictor, Columns and EarlyChange are only read, so just their getters' type
				// checks apply and no range is enforced on them.
				var predictor = EntryPredictor;

				//Colors
				validation.Start("Colors");
				var colors = EntryColors;
				// An absent Colors passes. A present value must be at least 1, so 0 and negative
				// counts are reported.
				if (colors != null && colors < 1)
					validation.ReportIncorrectEntryValue(colors.ToString());

				//BitsPerComponent
				validation.Start("BitsPerComponent");
				var bitsPerComponent = EntryBitsPerComponent;
				// An absent value passes, since the default of 8 applies. Present values must be
				// 1, 2, 4, 8 or 16. For example 12 is reported, while 16 is accepted here without
				// checking the document version.
				if (bitsPerComponent != null &&
					bitsPerComponent != 1 &&
					bitsPerComponent != 2 &&
					bitsPerComponent != 4 &&
					bitsPerComponent != 8 &&
					bitsPerComponent != 16)
					validation.ReportIncorrectEntryValue(bitsPerComponent.ToString());

				//Columns
				validation.Start("Columns");
				var columns = EntryColumns;

				//EarlyChange
				validation.Start("EarlyChange");
				var earlyChange = EntryEarlyChange;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Properties
		/// <summary>
		/// Get/Set the optional Predictor entry (Optional) A code that selects the predictor algorithm (see Section 3.3.5, "LZW and Flate Filters," for more information). 
		/// If this entry has a value of 1 (or is absent), no prediction is performed.
		/// </summary>
		public int? EntryPredictor
		{
			get { return GetNum("Predictor"); }
			set { SetNum("Predictor", value); }
		}

		/// <summary>
		/// Get/Set the optional Colors entry (Optional) The number of interleaved color componentsper sampleTwoeight.
		/// </summary>
		public int? EntryColors
		{
			get { return GetNum("Colors"); }
			set { SetNum("Colors", value); }
		}

		/// <summary>
		/// Get/Set the optional BitsPerComponent entry (Optional) The number of bits used to represent each color component in a sample. 
		/// Valid values are 1, 2, 4, 8, and (in PDF 1.5) 16. Default value: 8.
		/// </summary>
		public int? EntryBitsPerComponent
		{
			get { return GetNum("BitsPerComponent"); }
			set { SetNum("BitsPerComponent", value); }
		}

		/// <summary>
		/// Get/Set the optional Columns entry (Optional) The number of samples in each row.Determines the interpretation of PNG filter, but has no ofLZW output.
		/// </summary>
		public int? EntryColumns
		{
			get { return GetNum("Columns"); }
			set { SetNum("Columns", value); }
		}

		/// <summary>
		///  (Optional) An indication of when to increase the code length (see Section 3.3.3, "LZW and Flate Encoding and Decoding"):
		/// If this value is 1 (the default), the code length is increased just before it is necessary; if it is 0, the code length is increased just after it is necessary.
		/// </summary>
		public int? EntryEarlyChange
		{
			get { return GetNum("EarlyChange"); }
			set { SetNum("EarlyChange", value); }
		}
		#endregion

		#region Framework
		/// <summary>
		/// Clears all caches back to the document file.
		/// </summary>
		public override void ClearCache()
		{
			// This element caches no entries of its own, so only the base cache is cleared.
			base.ClearCache();
		}
		#endregion
	}
}
