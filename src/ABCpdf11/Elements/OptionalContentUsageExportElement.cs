using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Optional content usage dictionary holding the export state.
	/// </summary>
	public class OptionalContentUsageExportElement: Element
	{

		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageExportElement class.
		/// </summary>
		
		public OptionalContentUsageExportElement()
		{
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageExportElement class with the specified atom.
		/// </summary>
		/// <param name="atom">Wrapped atom.</param>
		/// <param name="host">Atom's host.</param>
		/// <exception cref="System.ArgumentException">atom cannot be inserted into specified Host.</exception>
		
		public OptionalContentUsageExportElement(Atom atom, IndirectObject host) : this()
		{
			// Assign rejects any atom that is not a dictionary, so a wrong atom type surfaces here
			// as an ArgumentException instead of a wrapper with no usable entries.
			if (!Assign(atom, host))
				throw new ArgumentException(XRef.CantAddAtom);
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageExportElement class with the specified indirect object.
		/// </summary>
		/// <param name="obj">Indirect object wrapped.</param>
		/// <exception cref="System.ArgumentException">obj cannot be inserted into its Host.</exception>
		
		public OptionalContentUsageExportElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(XRef.CantAddObject);
		}


		/// <summary>
		/// Initializes a new instance of the OptionalContentUsageExportElement class.
		/// </summary>
		/// <param name="relation">relation's host receives the new element.</param>
		/// <param name="options">Options controlling the relocation.</param>
		
		public OptionalContentUsageExportElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default keeps
			// whatever the parameterless constructor set.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary is created in the relation's host, not linked to the relation;
			// the caller still has to store it in an entry.
			Create(relation.Host);
		}


		/// <summary>
		/// Associates OptionalContentUsageExportElement with matching atom.
		/// </summary>
		/// <param name="atom">Atom to take.</param>
		/// <param name="host">IndirectObject in which atom is contained.</param>
		/// <returns>True if atom could be assigned, False otherwise.</returns>
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first so Atom is set before its type is tested; both must
			// hold for the result to be true.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates the same kind of element as this one.
		/// </summary>
		/// <returns>New element with data copied from this one.</returns>
		
		public override object Clone()
		{
			return Clone<OptionalContentUsageExportElement>(this, Indirect);
		}

		
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Versions known to the base class win; only entries it reports as Unknown are
			// resolved here.
			var v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown)
				return v;
			if (entry == "ExportState")
				v = PDFVersion.PDF10;
			return v;
		}


		/// <summary>
		/// Validates the integrity of this element.
		/// </summary>
		/// <param name="validation">Used to manage validation context, and report results.</param>
		
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false this element is skipped, so it is not validated or
				// reported twice in one pass.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so entry reports are made through this element's
				// context; the finally block clears it even when an exception is caught.
				ValidationContext = validation;
				validation.Start("ExportState");
				var v_ExportState = EntryExportState;
				// A missing ExportState is accepted; only a present value other than ON or OFF is
				// reported.
				if (v_ExportState != "ON" && v_ExportState != "OFF" && v_ExportState != null)
					validation.ReportIncorrectEntryValue(v_ExportState);
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}


		/// <summary>
		/// ExportState entry, a name that is ON or OFF.
		/// </summary>

		
		public string EntryExportState
		{
			get
			{
				return GetName("ExportState");
			}
			set
			{
				SetName("ExportState", value);
			}
		}


		/// <summary>
		/// Clears state to reflect the underlying dictionary.
		/// </summary>
		
		public override void ClearCache()
		{
			base.ClearCache();
		}
		
	}
}
