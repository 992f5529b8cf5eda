using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Wrapper element for ImportDataAction.
	/// </summary>
	public class ImportDataActionElement : ActionElement
	{
		#region Construction methods.

		/// <summary>
		/// Initializes a new instance of ImportDataActionElement.
		/// </summary>
		public ImportDataActionElement()
		{
		}
		/// <summary>
		/// Initializes a new instance of ImportDataActionElement.
		/// <para>
		/// The constructor provided to initialise an element directly from an
		/// atom. This allows a direct resolution of indirected objects.
		/// </para>
		/// </summary>
		/// <param name="atom">Atom to initialise from.</param>
		/// <param name="host">Host which owns the dictionary atom from which this element was derived.</param>
		/// <exception cref="System.ArgumentException">Occurs if the element cannot be initialized from type.</exception>
		public ImportDataActionElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false when the atom cannot back this action type, and the constructor
			// turns that into an exception.
			if (!this.Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// Initializes a new instance of ImportDataActionElement
		/// <para>
		/// The constructor provided to initialise an element directly from an indirect object.
		/// </para>
		/// </summary>
		/// <param name="obj">Object to initialise from.</param>
		/// <exception cref="System.ArgumentException">Occurs if the element cannot be initialized from type.</exception>
		public ImportDataActionElement(IndirectObject obj)
			: this()
		{
			if (!this.Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// Initializes a new instance of ImportDataActionElement.
		/// <para>
		/// The constructor provided to initialise an element that can be inserted into a given relation
		/// object. Ultimately, either direct or indirect, all elements must be bound to an indirect
		/// object hook. This hook is provided here by the relation.
		/// </para>
		/// </summary>
		/// <param name="relation">Relation to bind to.</param>
		/// <param name="options">Optional creation options for element.</param>
		/// <exception cref="System.ArgumentException">Occurs if the element cannot be initialized from relational binding.</exception>
		public ImportDataActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default keeps the
			// base class setting.
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;

			this.Create(relation.Host);
		}
		/// <summary>
		/// Create a copy of the element.
		/// </summary>
		/// <returns>Clone of the element.</returns>
		public override object Clone()
		{
			return (ImportDataActionElement)Clone((ImportDataActionElement)this, Indirect);
		}
		#endregion

		#region Validation

		/// <summary>
		/// Gets the required entries in dictionary.
		/// </summary>
		/// <param name="entries">List of entries to populate.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The action's S entry and its file specification are both added as required entries
			// on top of those of the base action.
			entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420757864) });
		}

		/// <summary>
		/// Gets the PDF version of a specific required or optional entry.
		/// </summary>
		/// <param name="entry">Name of entry.</param>
		/// <returns>PDF version that entry complies to.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// A non-zero base version takes precedence; keys unknown here and in the base return
			// zero.
			if (result != 0)
				return result;
			if (entry == am.bkh(-420750033)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420757864)) result = PDFVersion.PDF10;
			return result;
		}

		/// <summary>
		/// Identifies issues with an element's structure.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines, the method returns early but finally still calls Finish,
				// keeping Start and Finish paired.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(am.bkh(-420750033));
				string __EntryS = this.EntryS;
				// S must be present and equal one fixed action name; any other value is reported
				// as incorrect.
				if (__EntryS == null)
					validation.ReportMissingRequiredEntry();

				else if (__EntryS != am.bkh(-420744181))
					validation.ReportIncorrectEntryValue(__EntryS);

				validation.Start(am.bkh(-420757864));
				FileSpecificationElement __EntryF = this.EntryF;
				// A missing file specification is reported, and only a present one is validated
				// further.
				if (__EntryF == null)
					validation.ReportMissingRequiredEntry();

				if (__EntryF != null) __EntryF.Validate(validation);

			}
			catch (Exception ex)
			{
				// Exceptions raised while reading entries become validation reports rather than
				// propagating.
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared before Finish so no later read reports into a closed
				// validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Attribute Schema

		/// <summary>
		/// Access wrapped PDF object's /F value (type=required).
		/// <para>
		///  Required for PDF 1.0 and onwards.
		///  The file containing the data to be imported.
		/// </para>
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get
			{
				// The file specification is cached until ClearCache, so changes to the dictionary
				// made elsewhere need that call.
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set { mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); }
		}

		#endregion
		#region Attribute Binding

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryF;

		/// <summary>
		/// Clears any cached element attributes.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// Resetting the cache forces the next read of EntryF to rebuild its wrapper from the
			// dictionary.
			mEntryF = null;
		}
		#endregion
	}
}
