using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// OptionalContentUsageElement is a PDF Optional Content Usage element. 
	/// </summary>
	public partial class OptionalContentUsageElement : Element
	{
		#region Constructors + Dispose

		/// <summary>
		/// Constructs the OptionalContentUsageElement.
		/// </summary>
		public OptionalContentUsageElement()
		{
		}

		/// <summary>
		/// Constructs the OptionalContentUsageElement based on a previously existing Atom in the PDF.
		/// </summary>
		/// <param name="atom">The atom containing the element data.</param>
		/// <param name="host">The host PDF's ObjectSoup.</param>
		/// <seealso cref="WebAlvetor.ABCpdf14.Atoms.Atom"/>
		public OptionalContentUsageElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Exceptions.BadDataToCreateObject);
		}

		/// <summary>
		/// Constructs the OptionalContentUsageElement from an existing indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public OptionalContentUsageElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Exceptions.BadDataToCreateObject);
		}

		/// <summary>
		/// Constructs the OptionalContentUsageElement.
		/// </summary>
		/// <param name="relation">Any existing element.</param>
		/// <param name="options">Whether or not to make the element indirect.</param>
		public OptionalContentUsageElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Public Methods

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			 return Element.Clone<OptionalContentUsageElement>(this, Indirect);
		}
		#endregion

		#region Element Management

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			
			// Every usage sub-entry is reported as needing PDF 1.0 unless the base class already
			// gives a version.
			switch (entry)
			{
				case "CreatorInfo" : version = PDFVersion.PDF10; break;
				case "Language" : version = PDFVersion.PDF10; break;
				case "Export" : version = PDFVersion.PDF10; break;
				case "Zoom" : version = PDFVersion.PDF10; break;
				case "Print" : version = PDFVersion.PDF10; break;
				case "View" : version = PDFVersion.PDF10; break;
				case "User" : version = PDFVersion.PDF10; break;
				case "PageElement" : version = PDFVersion.PDF10; break;
			}
			return version;
		}

		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// All entries of a usage dictionary are optional, so each one is validated only
				// when present and an absent entry is never reported.
				ValidationContext = validation;

				// Each Start call names the entry being checked, so anything reported by the
				// nested validation below is tied to that entry.
				validation.Start( "CreatorInfo" );
				EntryCreatorInfo?.Validate(validation);
				validation.Start( "Language" );
				EntryLanguage?.Validate(validation);
				validation.Start( "Export" );
				EntryExport?.Validate(validation);
				validation.Start( "Zoom" );
				EntryZoom?.Validate(validation);
				validation.Start( "Print" );
				EntryPrint?.Validate(validation);
				validation.Start( "View" );
				EntryView?.Validate(validation);
				validation.Start( "User" );
				EntryUser?.Validate(validation);
				validation.Start( "PageElement" );
				EntryPageElement?.Validate(validation);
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

		#region Entries

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageCreatorElement mEntryCreatorInfo;
		/// <summary>
		/// PDF dictionary entry: CreatorInfo.
		/// </summary>
		/// <seealso cref="EntryCreatorInfo"/>
		public OptionalContentUsageCreatorElement EntryCreatorInfo
		{
			get
			{
				// Each sub-dictionary is read once and cached; ClearCache must reset every one of
				// these fields, or stale wrappers survive after the underlying atoms change.
				return mEntryCreatorInfo ??= GetElement<OptionalContentUsageCreatorElement>("CreatorInfo", false);
			}
			set
			{
				// The setter stores what SetElement returns, which keeps the cached wrapper and
				// the dictionary entry in step.
				mEntryCreatorInfo = SetElement("CreatorInfo", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageLanguageElement mEntryLanguage;
		/// <summary>
		/// PDF dictionary entry: Language.
		/// </summary>
		/// <seealso cref="EntryLanguage"/>
		public OptionalContentUsageLanguageElement EntryLanguage
		{
			get
			{
				return mEntryLanguage ??= GetElement<OptionalContentUsageLanguageElement>("Language", false);
			}
			set
			{
				mEntryLanguage = SetElement("Language", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageExportElement mEntryExport;
		/// <summary>
		/// PDF dictionary entry: Export.
		/// </summary>
		/// <seealso cref="EntryExport"/>
		public OptionalContentUsageExportElement EntryExport
		{
			get
			{
				return mEntryExport ??= GetElement<OptionalContentUsageExportElement>("Export", false);
			}
			set
			{
				mEntryExport = SetElement("Export", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageZoomElement mEntryZoom;
		/// <summary>
		/// PDF dictionary entry: Zoom.
		/// </summary>
		/// <seealso cref="EntryZoom"/>
		public OptionalContentUsageZoomElement EntryZoom
		{
			get
			{
				return mEntryZoom ??= GetElement<OptionalContentUsageZoomElement>("Zoom", false);
			}
			set
			{
				mEntryZoom = SetElement("Zoom", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsagePrintElement mEntryPrint;
		/// <summary>
		/// PDF dictionary entry: Print.
		/// </summary>
		/// <seealso cref="EntryPrint"/>
		public OptionalContentUsagePrintElement EntryPrint
		{
			get
			{
				return mEntryPrint ??= GetElement<OptionalContentUsagePrintElement>("Print", false);
			}
			set
			{
				mEntryPrint = SetElement("Print", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageViewElement mEntryView;
		/// <summary>
		/// PDF dictionary entry: View.
		/// </summary>
		/// <seealso cref="EntryView"/>
		public OptionalContentUsageViewElement EntryView
		{
			get
			{
				return mEntryView ??= GetElement<OptionalContentUsageViewElement>("View", false);
			}
			set
			{
				mEntryView = SetElement("View", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageUserElement mEntryUser;
		/// <summary>
		/// PDF dictionary entry: User.
		/// </summary>
		/// <seealso cref="EntryUser"/>
		public OptionalContentUsageUserElement EntryUser
		{
			get
			{
				return mEntryUser ??= GetElement<OptionalContentUsageUserElement>("User", false);
			}
			set
			{
				mEntryUser = SetElement("User", false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsagePageElement mEntryPageElement;
		/// <summary>
		/// PDF dictionary entry: PageElement.
		/// </summary>
		/// <seealso cref="EntryPageElement"/>
		public OptionalContentUsagePageElement EntryPageElement
		{
			get
			{
				return mEntryPageElement ??= GetElement<OptionalContentUsagePageElement>("PageElement", false);
			}
			set
			{
				mEntryPageElement = SetElement("PageElement", false, null, value);
			}
		}
		#endregion

		#region Private

		/// <inheritdoc />
		public override void ClearCache()
		{
			// A field added to this class must also be reset here, or its getter keeps returning
			// the old wrapper.
			base.ClearCache();
			// All eight cached sub-elements are cleared together so that no entry keeps a wrapper
			// from an earlier state.
			mEntryCreatorInfo = null;
			mEntryLanguage = null;
			mEntryExport = null;
			mEntryZoom = null;
			mEntryPrint = null;
			mEntryView = null;
			mEntryUser = null;
			mEntryPageElement = null;
		}
		#endregion
	}
}
