using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Matrices;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Interactive;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents the printers mark annotation.
	/// </summary>
	public class PrintersMarkAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PrintersMarkAnnotationElement"/> class.
		/// </summary>
		public PrintersMarkAnnotationElement()
		{
			// Defaults to indirect; CreationOptions.Direct in the relation constructor overrides
			// it.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PrintersMarkAnnotationElement"/> class.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public PrintersMarkAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if ( !Assign(atom, host) ) throw new System.ArgumentException(am.bkh(-420744256));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PrintersMarkAnnotationElement"/> class.
		/// </summary>
		/// <param name="obj">The obj (must be in a GlobalContext).</param>
		public PrintersMarkAnnotationElement(IndirectObject obj) : this()
		{
			// Assign failing for the object throws an ArgumentException instead of leaving an
			// unbound wrapper.
			if ( !Assign(obj) ) throw new System.ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PrintersMarkAnnotationElement"/> class.
		/// </summary>
		/// <param name="relation">The element used to determined the GlobalContext and CreationOptions.</param>
		/// <param name="options">The options.</param>
		public PrintersMarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create(relation.Host);
		}
		#region Runtime
		/// <summary>
		/// Returns a new <see cref="PrintersMarkAnnotationElement"/> that is an copy of the original.
		/// </summary>
		public override object Clone()
		{
			return Clone<PrintersMarkAnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420772616) });
		}

		/// <summary>
		/// Gets the version of a particular dictionary entry used by this element.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The <see cref="PDFVersion"/> the entry was introduced in.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if ( result != PDFVersion.Unknown ) return result;
			// Both entries date from PDF 1.0; base versions are consulted first and win.
			if ( entry == am.bkh(-420772616) ) return PDFVersion.PDF10;
			if ( entry == am.bkh(-420782935) ) return PDFVersion.PDF10;

			return result;
		}

		/// <summary>
		/// Validates the element using the specified validation.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if ( !validation.Start(this) ) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420772616));
				string sSubtype = EntrySubtype;
				if ( sSubtype == null ) validation.ReportMissingRequiredEntry();
				// A missing subtype is reported once above; only a present, different value is
				// reported here.
				if ( sSubtype != am.bkh(-420793401) && sSubtype != null ) validation.ReportIncorrectEntryValue(sSubtype);
				
				validation.Start(am.bkh(-420782935));
				// The value is only read; any name is accepted, and reading it lets a wrong type
				// surface through the getter.
				string sMN = EntryMN;
			}
			catch (System.Exception ex)	{ validation.ReportException(this, ex); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		/// <summary>
		/// Gets or sets the mn.
		/// </summary>
		/// <value>The mn.</value>
		public string EntryMN { get { return GetName(am.bkh(-420782935)); } set { SetName(am.bkh(-420782935), value); } }
		#endregion
		#region Cache
		/// <summary>
		/// Nothing is cached by this class, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
		#endregion
	}
}
