using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Delegates;
using WebAlvetor.ABCpdf11.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents an optional content usage dictionary
	/// </summary>
	public class OptionalContentUsageElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageCreatorElement mEntryCreatorInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageLanguageElement mEntryLanguage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageExportElement mEntryExport;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageZoomElement mEntryZoom;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsagePrintElement mEntryPrint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageViewElement mEntryView;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageUserElement mEntryUser;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsagePageElement mEntryPageElement;

		/// <summary>
		/// Default constructor
		/// </summary>
		public OptionalContentUsageElement() :
			base()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="atom">internal, do not use</param>
		/// <param name="host">internal, do not use</param>
		/// <exception cref="ArgumentException">internal, do not use</exception>
		public OptionalContentUsageElement(Atom atom, IndirectObject host) :
			this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(-420744256));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="obj">internal, do not use</param>
		/// <exception cref="ArgumentException">internal, do not use</exception>
		public OptionalContentUsageElement(IndirectObject obj) :
			this()
		{
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(-420744436));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="relation">internal, do not use</param>
		/// <param name="options">internal, do not use</param>
		public OptionalContentUsageElement(Element relation, CreationOptions options = CreationOptions.Default) :
			this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// This element clones itself. This override is used internally by other elements.
		/// </summary>
		/// <returns>a clone of the element</returns>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.PDF10)
				return ret;
			// A null key returns early with PDF10 instead of being compared against each entry
			// name.
			if (entry == null)
				return ret;
			if (entry == StringTable.Get(-420796557))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420796585))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420796602))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420783949))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420783963))
				return PDFVersion.PDF10;
			// This key shares its table entry with an accepted Intent value in the group
			// dictionary.
			if (entry == StringTable.Get(-420745245))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420783954))
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(-420796575))
				return PDFVersion.PDF10;
			return PDFVersion.PDF10;
		}

		/// <summary>
		/// This element validates itself.
		/// </summary>
		/// <param name="validation">element for reporting</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					// Each sub-dictionary below is optional; absent ones are skipped and present
					// ones validate with the same validation run.
					ValidationContext = validation;
					validation.Start(StringTable.Get(-420796557));
					OptionalContentUsageCreatorElement entryCreatorInfo = EntryCreatorInfo;
					if (entryCreatorInfo != null)
						entryCreatorInfo.Validate(validation);
					validation.Start(StringTable.Get(-420796585));
					OptionalContentUsageLanguageElement entryLanguage = EntryLanguage;
					if (entryLanguage != null)
						entryLanguage.Validate(validation);
					validation.Start(StringTable.Get(-420796602));
					OptionalContentUsageExportElement entryExport = EntryExport;
					if (entryExport != null)
						entryExport.Validate(validation);
					validation.Start(StringTable.Get(-420783949));
					OptionalContentUsageZoomElement entryZoom = EntryZoom;
					if (entryZoom != null)
						entryZoom.Validate(validation);
					validation.Start(StringTable.Get(-420783963));
					OptionalContentUsagePrintElement entryPrint = EntryPrint;
					if (entryPrint != null)
						entryPrint.Validate(validation);
					validation.Start(StringTable.Get(-420745245));
					OptionalContentUsageViewElement entryView = EntryView;
					if (entryView != null)
						entryView.Validate(validation);
					validation.Start(StringTable.Get(-420783954));
					OptionalContentUsageUserElement entryUser = EntryUser;
					if (entryUser != null)
						entryUser.Validate(validation);
					validation.Start(StringTable.Get(-420796575));
					OptionalContentUsagePageElement entryPageElement = EntryPageElement;
					if (entryPageElement != null)
						entryPageElement.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				// An exception in any sub-dictionary is reported and stops the remaining checks of
				// this element only.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "CreatorInfo" entry value. An optional context group element used for application data consisting of information regarding the creator of the PDF content.
		/// </summary>
		/// <remarks>PDF2.0, Optional, dictionary</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public OptionalContentUsageCreatorElement EntryCreatorInfo
		{
			get
			{
				if (mEntryCreatorInfo == null)
					mEntryCreatorInfo = GetElement<OptionalContentUsageCreatorElement>(StringTable.Get(-420796557), false, null);
				return mEntryCreatorInfo;
			}
			set
			{
				mEntryCreatorInfo = SetElement<OptionalContentUsageCreatorElement>(StringTable.Get(-420796557), false, null, value);
			}
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "Language" entry value. Specifies the language to which the content belongs.
		/// </summary>
		/// <remarks>PDF2.0, Optional, dictionary</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public OptionalContentUsageLanguageElement EntryLanguage
		{
			get
			{
				if (mEntryLanguage == null)
					mEntryLanguage = GetElement<OptionalContentUsageLanguageElement>(StringTable.Get(-420796585), false, null);
				return mEntryLanguage;
			}
			set
			{
				mEntryLanguage = SetElement<OptionalContentUsageLanguageElement>(StringTable.Get(-420796585), false, null, value);
			}
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "Export" entry value. Used when exporting or converting a PDF document to another format.
		/// </summary>
		/// <remarks>PDF2.0, Optional, dictionary</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public OptionalContentUsageExportElement EntryExport
		{
			get
			{
				if (mEntryExport == null)
					mEntryExport = GetElement<OptionalContentUsageExportElement>(StringTable.Get(-420796602), false, null);
				return mEntryExport;
			}
			set
			{
				mEntryExport = SetElement<OptionalContentUsageExportElement>(StringTable.Get(-420796602), false, null, value);
			}
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "Zoom" entry value. Used when an optional content element is displayed at very high or very low zoom factors (magnifications).
		/// </summary>
		/// <remarks>PDF2.0, Optional, dictionary</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public OptionalContentUsageZoomElement EntryZoom
		{
			get
			{
				if (mEntryZoom == null)
					mEntryZoom = GetElement<OptionalContentUsageZoomElement>(StringTable.Get(-420783949), false, null);
				return mEntryZoom;
			}
			set
			{
				mEntryZoom = SetElement<OptionalContentUsageZoomElement>(StringTable.Get(-420783949), false, null, value);
			}
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "Print" entry value. Used when printing PDF documents. It is often useful to include print shop instructions, or to suppress unwanted content such as views inspection aids.
		/// </summary>
		/// <remarks>PDF2.0, Optional, dictionary</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public OptionalContentUsagePrintElement EntryPrint
		{
			get
			{
				if (mEntryPrint == null)
					mEntryPrint = GetElement<OptionalContentUsagePrintElement>(StringTable.Get(-420783963), false, null);
				return mEntryPrint;
			}
			set
			{
				mEntryPrint = SetElement<OptionalContentUsagePrintElement>(StringTable.Get(-420783963), false, null, value);
			}
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "View" entry value. Used when viewing or printing the document. For example, an engineering drawing may include certain layers containing information needed only during construction.
		/// </summary>
		/// <remarks>PDF2.0, Optional, dictionary</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public OptionalContentUsageViewElement EntryView
		{
			get
			{
				if (mEntryView == null)
					mEntryView = GetElement<OptionalContentUsageViewElement>(StringTable.Get(-420745245), false, null);
				return mEntryView;
			}
			set
			{
				mEntryView = SetElement<OptionalContentUsageViewElement>(StringTable.Get(-420745245), false, null, value);
			}
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "User" entry value. Used in cases where the application itself has enough information to restrict content based on the current environment.
		/// </summary>
		/// <remarks>PDF2.0, Optional, dictionary</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public OptionalContentUsageUserElement EntryUser
		{
			get
			{
				if (mEntryUser == null)
					mEntryUser = GetElement<OptionalContentUsageUserElement>(StringTable.Get(-420783954), false, null);
				return mEntryUser;
			}
			set
			{
				mEntryUser = SetElement<OptionalContentUsageUserElement>(StringTable.Get(-420783954), false, null, value);
			}
		}
#pragma warning restore CS1570

#pragma warning disable CS1570
		/// <summary>
		/// Gets or sets the "PageElement" entry value. Used when appropriate for the content's natural environment that is based on positional information.
		/// </summary>
		/// <remarks>PDF2.0, Optional, dictionary</remarks>
		/// <exception cref="AbcException">internal, do not use</exception>
		public OptionalContentUsagePageElement EntryPageElement
		{
			get
			{
				if (mEntryPageElement == null)
					mEntryPageElement = GetElement<OptionalContentUsagePageElement>(StringTable.Get(-420796575), false, null);
				return mEntryPageElement;
			}
			set
			{
				mEntryPageElement = SetElement<OptionalContentUsagePageElement>(StringTable.Get(-420796575), false, null, value);
			}
		}
#pragma warning restore CS1570

		/// <summary>
		/// Clears the cached entry elements.
		/// </summary>
		public override void ClearCache()
		{
			// All eight cached sub-dictionary wrappers are dropped so getters reread the
			// dictionary.
			base.ClearCache();
			mEntryCreatorInfo = null;
			mEntryLanguage = null;
			mEntryExport = null;
			mEntryZoom = null;
			mEntryPrint = null;
			mEntryView = null;
			mEntryUser = null;
			mEntryPageElement = null;
		}
	}
}
