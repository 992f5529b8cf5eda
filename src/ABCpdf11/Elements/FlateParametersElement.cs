/*
 * Wraps a parameter dictionary that adds four integer entries to those of ParameterElement:
 * predictor, colors, bits per component and columns. Assign is not overridden, so the accepted
 * atom kinds are those of the base class. Version lookup defers to the base first and returns
 * Unknown for keys neither level knows. Validate reads every entry inside one try block and only
 * checks the bits-per-component value against a fixed set; no wrappers are cached, so ClearCache
 * just calls the base.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
public class FlateParametersElement : ParameterElement
{
	/*! <summary>
	/// Creates a Flate parameter dictionary. 
	/// </summary>
	*/
	public FlateParametersElement ()
	{
	}
	public FlateParametersElement (Atom atom, IndirectObject host) : this()
	{
		if (!Assign (atom, host))
			throw new System.ArgumentException (Czc.dj);
	}
	public FlateParametersElement (IndirectObject obj) : this()
	{
		if (!Assign (obj))
			throw new System.ArgumentException (Czc.dw);
	}
	public FlateParametersElement (Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create (relation.Host);
	}
	public override object Clone () 
	{
		return Clone<FlateParametersElement> (this, Indirect);
	}

	public override PDFVersion GetEntryVersion (string entry)
	{
		PDFVersion version = base.GetEntryVersion (entry);
		// A base-class answer wins; only unknown keys reach the four checks below.
		if (version != PDFVersion.Unknown)
			return version;
		if (entry == Czc.mv) return PDFVersion.PDF10; // Predictor
		if (entry == Czc.gy) return PDFVersion.PDF10; // Colors
		if (entry == Czc.eb) return PDFVersion.PDF10; // BitsPerComponent
		if (entry == Czc.ks) return PDFVersion.PDF10; // Columns
		return version;
	}

	// validation
	public override void Validate (Validation validation)
	{
		try
		{
			if (!validation.Start (this)) return;
			base.Validate (validation);
			ValidationContext = validation;

			// Predictor and Colors are only read, not range-checked; ToString forces the read so a
			// getter exception is caught and reported.
			validation.Start (Czc.mv); EntryPredictor.ToString ();

			validation.Start (Czc.gy); EntryColors.ToString ();

			validation.Start (Czc.eb); 
			{
				int? value = EntryBitsPerComponent;
				if (value != null)
				{
					// A present value must be 1, 2, 4, 8 or 16; for example 3 or 12 is reported
					// with its text, and an absent entry passes.
					switch (value.GetValueOrDefault ())
					{
						case 1:
						case 2:
						case 4:
						case 8:
						case 16: break;
						default: validation.ReportIncorrectEntryValue (value.ToString ()); break;
					}
				}
			}


			// Columns, like Predictor and Colors, is read but not range-checked.
			validation.Start (Czc.ks); EntryColumns.ToString ();
		}
		catch (System.Exception ex)
		{
			validation.ReportException (this, ex);
		}
		finally
		{
			// Reset on every exit so later reads outside Validate do not report into this run.
			ValidationContext = null;
			validation.Finish (this);
		}
	}

	/*! <para>
	/// Accesses the Predictor entry.
	/// </para>
	*/
	public int? EntryPredictor
	{
		get { return GetNum (Czc.mv); }
		set { SetNum (Czc.mv, value); }
	}

	/*! <para>
	/// Accesses the Colors entry.
	/// </para>
	*/
	public int? EntryColors
	{
		get { return GetNum (Czc.gy); }
		set { SetNum (Czc.gy, value); }
	}

	/*! <para>
	/// Accesses the BitsPerComponent entry.
	/// </para>
	*/
	public int? EntryBitsPerComponent
	{
		get { return GetNum (Czc.eb); }
		set { SetNum (Czc.eb, value); }
	}

	/*! <para>
	/// Accesses the Columns entry.
	/// </para>
	*/
	public int? EntryColumns
	{
		get { return GetNum (Czc.ks); }
		set { SetNum (Czc.ks, value); }
	}

	/// <summary>
	/// Clears references to associated elements cached from access to entries.
	/// </summary>
	public override void ClearCache ()
	{
		base.ClearCache ();
	}
}

}
