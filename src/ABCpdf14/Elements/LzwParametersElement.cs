using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A PDF LZW Parameters Element.
	/// </summary>

	public class LzwParametersElement : ParameterElement
	{
		#region Constructors

		// Construction

/// <summary>
/// Initializes a new instance of the <see cref="LzwParametersElement"/> class.
/// </summary>

		public LzwParametersElement() {}

/// <summary>
/// Initializes a new instance of the <see cref="LzwParametersElement"/> class.
/// </summary>
/// <param name="atom"><para>An <see cref="Atom"/> containing the element.</para></param>
/// <param name="host"><para>An <see cref="IndirectObject"/> host for the element.</para></param>

		public LzwParametersElement(Atom atom, IndirectObject host) : this() {
			if(!Assign(atom,host)) throw new ArgumentException("atom");
		}

/// <summary>
/// Initializes a new instance of the <see cref="LzwParametersElement"/> class.
/// </summary>
/// <param name="obj"><para>An indirect object containing the element.</para></param>

		public LzwParametersElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException("obj");
		}

/// <summary>
/// Initializes a new instance of the <see cref="LzwParametersElement"/> class.
/// </summary>
/// <param name="relation"><para>An element with the same host as the new element.</para></param>
/// <param name="options"><para>Determines if the element is direct or indirect.</para></param>

		public LzwParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a deep copy of this element.
		/// </summary>
		/// <returns>A new <see cref="LzwParametersElement"/> containing the result.</returns>

		public override object Clone() => Element.Clone<LzwParametersElement>(this,Indirect);

		/// <summary>
		/// Gets the PDF version required for a specific entry.
		/// </summary>
		/// <param name="entry">The entry key.</param>
		/// <returns>Returns the base PDF version required for the entry.</returns>

		public override PDFVersion GetEntryVersion(string entry) {

			PDFVersion ver = base.GetEntryVersion(entry);
			if(ver != PDFVersion.None) return ver;

			switch(entry) {
				case "Predictor": return PDFVersion.PDF10;
				// The version depends on the stored value: more than four colors maps to 8 and
				// otherwise 1, as raw enum values. A missing Colors compares false, so it gives 1.
				case "Colors": return (PDFVersion)(EntryColors > 4 ? 8 : 1);
				// A missing BitsPerComponent counts as 0, giving 1; values of 16 or more give 32.
				case "BitsPerComponent": return (PDFVersion)(EntryBitsPerComponent.GetValueOrDefault() < 16 ? 1 : 32);
				case "Columns": return PDFVersion.PDF10;
				case "EarlyChange": return PDFVersion.PDF10;
			}

			return PDFVersion.None;
		}
		
		/// <summary>
		/// Checks the validity of this element.
		/// </summary>
		/// <param name="validation">A <see cref="Validation"/> recording validation data.</param>

		public override void Validate(Validation validation) {
			try {

				if(!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start("Predictor");
				int? predictor = EntryPredictor;
				// Only predictors 1, 2 and 10 through 15 are accepted; a missing Predictor is not
				// reported.
				if(predictor != null) switch(predictor.GetValueOrDefault()) {
					case 1: break;
					case 2: break;
					case 10: break;
					case 11: break;
					case 12: break;
					case 13: break;
					case 14: break;
					case 15: break;
					default: validation.ReportIncorrectEntryValue(predictor.ToString()); break;
				}

				validation.Start("Colors");
				int? colors = EntryColors;
				// Colors must be at least 1 when present; for example 0 is reported.
				if(colors != null && colors.GetValueOrDefault() < 1) validation.ReportIncorrectEntryValue(colors.ToString());
				
				validation.Start("BitsPerComponent");
				int? bitsPerComponent = EntryBitsPerComponent;
				if(bitsPerComponent != null) switch(bitsPerComponent.GetValueOrDefault()) {
					// Each accepted bit depth is still reported when Predictor is absent or at
					// most 1, since predictor defaults to 0; for example Predictor 12 with 8 bits
					// passes, Predictor 1 with 8 bits is reported.
					case 1: if(predictor.GetValueOrDefault() <= 1) validation.ReportIncorrectEntryValue(bitsPerComponent.ToString()); break;
					case 2: if(predictor.GetValueOrDefault() <= 1) validation.ReportIncorrectEntryValue(bitsPerComponent.ToString()); break;
					case 4: if(predictor.GetValueOrDefault() <= 1) validation.ReportIncorrectEntryValue(bitsPerComponent.ToString()); break;
					case 8: if(predictor.GetValueOrDefault() <= 1) validation.ReportIncorrectEntryValue(bitsPerComponent.ToString()); break;
					case 16: if(predictor.GetValueOrDefault() <= 1) validation.ReportIncorrectEntryValue(bitsPerComponent.ToString()); break;
					// Bit depths other than 1, 2, 4, 8 and 16 are always reported, whatever the
					// predictor.
					default: validation.ReportIncorrectEntryValue(bitsPerComponent.ToString()); break;
				}

				validation.Start("Columns");
				int? columns = EntryColumns;
				// Columns may be zero but not negative.
				if(columns != null && columns.GetValueOrDefault() < 0) validation.ReportIncorrectEntryValue(columns.ToString());
				
				validation.Start("EarlyChange");
				int? earlyChange = EntryEarlyChange;
				// EarlyChange must be 0 or 1 when present; for example 2 or -1 is reported.
				if(earlyChange != null && (earlyChange.GetValueOrDefault() < 0 || earlyChange.GetValueOrDefault() > 1)) validation.ReportIncorrectEntryValue(earlyChange.ToString());
				
			} // try
			catch(Exception ex) {
				validation.ReportException(this,ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
			
		} // Validate
		
		#endregion

		#region Entries

		/// <summary>
		/// Gets or sets a code that selects the predictor algorithm.
		/// </summary>

		public int? EntryPredictor
			{ get { return GetNum("Predictor"); } set { SetNum("Predictor",value); } }

		/// <summary>
		/// Gets or sets the number of interleaved color components per sample.
		/// </summary>

		public int? EntryColors
			{ get { return GetNum("Colors"); } set { SetNum("Colors",value); } }

		/// <summary>
		/// Gets or sets the number of bits used to represent each color component.
		/// </summary>

		public int? EntryBitsPerComponent
			{ get { return GetNum("BitsPerComponent"); } set { SetNum("BitsPerComponent",value); } }

		/// <summary>
		/// Gets or sets the number of samples in each row.
		/// </summary>

		public int? EntryColumns
			{ get { return GetNum("Columns"); } set { SetNum("Columns",value); } }

		/// <summary>
		/// Gets or sets a code that controls the LZW algorithm.
		/// </summary>

		public int? EntryEarlyChange
			{ get { return GetNum("EarlyChange"); } set { SetNum("EarlyChange",value); } }

		#endregion

		#region Internals

		/// <summary>
		/// Clears any internal cache, freeing memory and resource handles.
		/// Data will be loaded again as needed.
		/// </summary>

		override public void ClearCache() {
			// No entries are cached in this class, so only the base cache needs clearing.
			base.ClearCache();
		}
		
		#endregion
		
	}
}
