using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents the PDF DocumentCatalog dictionary.
	/// </summary>
	/// <remarks>
	/// <para>All <see cref="Document"/> usage of these <see cref="Element">Elements</see> remains.
	/// This class is important for low level access to the PDF structure.</para>
	/// <para>
	/// Please see the PDF Reference and ISO 32000-1:2008 for details of the entries.</para>
	/// </remarks>
	/// <seealso cref="Element"/>
	public class CatalogElement : Element
	{
		/// <summary>
		/// Instance for EntryExtensions storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ExtensionsElement mEntryExtensions;

		/// <summary>
		/// Instance for EntryPages storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryPages;

		/// <summary>
		/// Instance for EntryPageLabels storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NumberTreeNodeElement<PageLabelElement> mEntryPageLabels;

		/// <summary>
		/// Instance for EntryNames storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameDictionaryElement mEntryNames;

		/// <summary>
		/// Instance for EntryDests storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<Element> mEntryDests;

		/// <summary>
		/// Instance for EntryViewerPreferences storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ViewerPreferencesElement mEntryViewerPreferences;

		/// <summary>
		/// Instance for EntryOutlines storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineElement mEntryOutlines;

		/// <summary>
		/// Instance for EntryThreads storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ThreadElement> mEntryThreads;

		/// <summary>
		/// Instance for EntryOpenAction storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryOpenAction;

		/// <summary>
		/// Instance for EntryAA storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentCatalogAdditionalActionsElement mEntryAA;

		/// <summary>
		/// Instance for EntryURI storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CatalogUriElement mEntryURI;

		/// <summary>
		/// Instance for EntryAcroForm storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected InteractiveFormElement mEntryAcroForm;

		/// <summary>
		/// Instance for EntryStructTreeRoot storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StructureTreeRootElement mEntryStructTreeRoot;

		/// <summary>
		/// Instance for EntryMarkInfo storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MarkInformationElement mEntryMarkInfo;

		/// <summary>
		/// Instance for EntrySpiderInfo storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebCaptureInformationElement mEntrySpiderInfo;

		/// <summary>
		/// Instance for EntryOutputIntents storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OutputIntentElement> mEntryOutputIntents;

		/// <summary>
		/// Instance for EntryPieceInfo storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPieceInfo;

		/// <summary>
		/// Instance for EntryOCProperties storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentPropertiesElement mEntryOCProperties;

		/// <summary>
		/// Instance for EntryPerms storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PermissionsElement mEntryPerms;

		/// <summary>
		/// Instance for EntryLegal storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryLegal;

		/// <summary>
		/// Instance for EntryRequirements storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RequirementElement> mEntryRequirements;

		/// <summary>
		/// Instance for EntryCollection storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionElement mEntryCollection;

		/// <summary>
		/// Instance for EntryDSS storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentSecurityStoreElement mEntryDSS;

		/// <summary>
		/// Instance for EntryAF storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;

		/// <summary>
		/// Instance for EntryDPartRoot storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartRootElement mEntryDPartRoot;

		/// <summary>
		/// Instance for EntryFDF storage.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FDFElement mEntryFDF;

		/// <summary>
		/// Creates an empty instance of <see cref="CatalogElement" />.
		/// </summary>
		/// <remarks>The purpose of this constructor is to create a new instance
		/// in preparation for initialization from an archive.</remarks>
		public CatalogElement()
		{
			// Catalogs are created indirect by default; the other constructors chain here first,
			// so any direct or indirect choice they make overrides this default.
			Indirect = true;
		}

		/// <summary>
		/// Creates an instance of <see cref="CatalogElement" /> using the specified <see cref="Atom" />
		/// and <see cref="IndirectObject">host</see> object.
		/// </summary>
		/// <param name="atom">The <see cref="Atom" /> parameter can be either <see cref="DictAtom"/> or
		/// a <see cref="RefAtom">reference</see> to one.</param>
		/// <param name="host">The <see cref="IndirectObject" /> object where the atom is to be attached.</param>
		/// <exception cref="ArgumentException">Thrown if the supplied atom is not valid.</exception>
		public CatalogElement(Atom atom, IndirectObject host) : this()
		{
			// Assign failing means the atom is not a catalog dictionary; the exception carries
			// only the method name, not the cause.
			if (!Assign(atom, host))
				throw new ArgumentException(MethodInfo.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Creates an instance of <see cref="CatalogElement" /> using the specified
		/// <see cref="IndirectObject" />.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject" /> object
		/// where the element is to be attached.</param>
		/// <remarks><para>The atom and the host are obtained from the <see cref="IndirectObject" /> object.
		/// The name of the element type is either assumed from the element class used in the call, or
		/// where it is not directly available from the Type entry of the atom's dictionary.</para></remarks>
		/// <exception cref="ArgumentException">Thrown if the supplied atom is not valid.</exception>
		public CatalogElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(MethodInfo.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Creates an instance of <see cref="CatalogElement" /> based on an already existing <see cref="Element" />.
		/// </summary>
		/// <param name="relation">An element, which will provide the host document to contain the new element.</param>
		/// <param name="options">Options to control early life creation options.</param>
		/// <remarks>It is not usually necessary to call this directly using the new operator.
		/// It is more usual to Create instances of new elements from elements obtained from elements
		/// already in the document.</remarks>
		public CatalogElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the parameterless constructor set it, which is true; only
			// the explicit Direct option makes the catalog direct.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Create must run after Indirect is settled so the new object is made direct or
			// indirect as requested.
			Create(relation.Host);
		}

		/// <summary>
		/// Attaches the element to an atom and an indirect object ("host").
		/// </summary>
		/// <param name="atom">The <see cref="Atom" /> parameter can be either <see cref="DictAtom"/> or a
		/// <see cref="RefAtom">reference</see> to one.</param>
		/// <param name="host">The <see cref="IndirectObject" /> object where the atom is to be attached.</param>
		/// <returns>Returns true if successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			if (!base.Assign(atom, host))
				return false;
			// The base assignment may accept any atom, but a catalog must be a dictionary; a
			// reference is taken as acceptable only when it resolves to one.
			if (!(Atom is DictAtom))
				return false;
			return true;
		}

		/// <summary>
		/// Creates a copy of the <see cref="CatalogElement" />.
		/// </summary>
		/// <returns>The created copy.</returns>
		public override object Clone()
		{
			// Indirect is passed through so the copy keeps the same direct or indirect form as the
			// source.
			return Clone<CatalogElement>(this, Indirect);
		}

		/// <summary>
		/// Adds the required entries to a list.
		/// </summary>
		/// <param name="entries">The list to which the required entry names are added.</param>
		/// <remarks><para>Subclasses must override this method in order to provide an enumeration of
		/// required entries for this object.</para></remarks>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Type and Pages are appended after the base entries; validation reports each one as a
			// missing required entry when it is absent.
			entries.AddRange(new string[] {
				"Type",
				"Pages"
			});
		}

		/// <summary>
		/// Returns the minimum PDF version this element can legally exist in.
		/// </summary>
		/// <param name="entry">The entry to check.</param>
		/// <returns>Returns the minimum PDF version number.</returns>
		/// <remarks>The primary purpose of this method, is to detect when an element
		/// exists that is not permitted in the document version, and when
		/// entry values are used that are not permitted in the document version.
		/// This primarily caters for the possibility of situations such as
		/// annotation types that didn't exist or were not released publically
		/// until a later PDF version than the one specified in the file.</remarks>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A non-zero version from the base class wins, so entries the base already knows keep
			// its version and this switch only covers catalog entries.
			if (version != 0) return version;
			switch (entry)
			{
				case "OpenAction":
					return PDFVersion.PDF11;
				case "Threads":
					return PDFVersion.PDF11;
				case "PageLayout":
					return PDFVersion.PDF10;
				case "StructTreeRoot":
					return PDFVersion.PDF13;
				case "Extensions":
					return PDFVersion.PDF10;
				case "Requirements":
					return PDFVersion.PDF17;
				case "DPartRoot":
					return PDFVersion.PDF20;
				case "Version":
					return PDFVersion.PDF14;
				case "PageLabels":
					return PDFVersion.PDF13;
				case "Outlines":
					return PDFVersion.PDF10;
				case "PageMode":
					return PDFVersion.PDF10;
				case "Names":
					return PDFVersion.PDF12;
				case "URI":
					return PDFVersion.PDF11;
				case "Legal":
					return PDFVersion.PDF15;
				case "Collection":
					return PDFVersion.PDF17;
				case "AcroForm":
					return PDFVersion.PDF12;
				case "Type":
					return PDFVersion.PDF10;
				case "SpiderInfo":
					return PDFVersion.PDF13;
				case "ViewerPreferences":
					return PDFVersion.PDF12;
				case "AA":
					return PDFVersion.PDF14;
				case "MarkInfo":
					return PDFVersion.PDF14;
				case "OutputIntents":
					return PDFVersion.PDF14;
				case "OCProperties":
					return PDFVersion.PDF15;
				case "Dests":
					return PDFVersion.PDF11;
				case "Perms":
					return PDFVersion.PDF15;
				case "Metadata":
					return PDFVersion.PDF14;
				case "Pages":
					return PDFVersion.PDF10;
				case "PieceInfo":
					return PDFVersion.PDF14;
				case "Lang":
					return PDFVersion.PDF14;
				case "NeedsRendering":
					// The value is a combined flag: the entry is allowed from 1.7 and is also
					// marked deprecated in 2.0, so callers must test bits rather than compare it
					// as a single version number.
					return PDFVersion.PDF17 | PDFVersion.PDF20Deprecated;
				case "DSS":
					return PDFVersion.PDF20;
				case "AF":
					return PDFVersion.PDF20;
				case "FDF":
					return PDFVersion.PDF10;
			}
			// Unknown entries fall through with the base result, which is zero here, so callers
			// see zero for any entry not listed.
			return version;
		}

		/// <summary>
		/// Performs element validation at this level and all levels below.
		/// </summary>
		/// <param name="validation">The <see cref="Validation"/> object.</param>
		/// <remarks>
		/// Called by top level Validation object only.</remarks>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start refuses this element, returning inside try still runs the finally
				// block, so Finish is called even for a catalog that was skipped.
				if (!validation.Start(this))
					return;

				// The base checks run before ValidationContext is set, so they see the context as
				// it stood on entry.
				base.Validate(validation);

				// set the validation context
				ValidationContext = validation;

				validation.Start("Type");

				// get the object
				// check if type is missing or incorrect
				string type = EntryType;
				// A missing Type is reported only as missing; the second check excludes null so
				// the same entry is not also reported as an incorrect value.
				if (type == null)
					validation.ReportMissingRequiredEntry();
				if (type != XName.Catalog && type != null)
					validation.ReportIncorrectEntryValue(type);

				validation.Start("Version");

				// get the object(s)
				string _entryVersion = EntryVersion;

				validation.Start("Extensions");

				// get the object(s)
				ExtensionsElement _entryExtensions = EntryExtensions;
				if (_entryExtensions != null) _entryExtensions.Validate(validation);

				validation.Start("Pages");

				// get the object(s)
				PageTreeNodeElement _entryPages = EntryPages;
				// check if a required entry is missing
				if (_entryPages == null)
					validation.ReportMissingRequiredEntry();

				// exec _entryPages
				if (_entryPages != null)
				{
					// check for non-indirect
					if (_entryPages.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					// Pages must be an indirect object; a direct page tree is reported but still
					// validated so errors below it are also found.
					_entryPages.Validate(validation);
				}

				validation.Start("PageLabels");

				// get the object(s)
				NumberTreeNodeElement<PageLabelElement> _entryPageLabels = EntryPageLabels;
				if (_entryPageLabels != null) _entryPageLabels.Validate(validation);

				validation.Start("Names");

				// get the object(s)
				NameDictionaryElement _entryNames = EntryNames;
				if (_entryNames != null) _entryNames.Validate(validation);

				validation.Start("Dests");

				// get the list
				DictElement<Element> _entryDests = EntryDests;
				// exec _entryDests
				if (_entryDests != null)
				{
					// enumerate the list
					foreach (KeyValuePair<string, Element> _entryDests_item in _entryDests)
					{
						// Dests is a dictionary of named destinations; each non-null value is
						// validated and null values are skipped.
						if (_entryDests_item.Value != null) _entryDests_item.Value.Validate(validation);
					}
				}

				validation.Start("ViewerPreferences");

				// get the object(s)
				ViewerPreferencesElement _entryViewerPreferences = EntryViewerPreferences;
				if (_entryViewerPreferences != null) _entryViewerPreferences.Validate(validation);

				validation.Start("PageLayout");

				// get the entry (a name in an allowed set)
				string _entryPageLayout = EntryPageLayout;
				// check for valid values for the given entry
				if (
					_entryPageLayout != XName.SinglePage &&
					_entryPageLayout != XName.OneColumn &&
					_entryPageLayout != XName.TwoColumnLeft &&
					_entryPageLayout != XName.TwoColumnRight &&
					_entryPageLayout != XName.TwoPageLeft &&
					_entryPageLayout != XName.TwoPageRight &&
					_entryPageLayout != null)
					validation.ReportIncorrectEntryValue(_entryPageLayout);

				validation.Start("PageMode");

				// get the entry (a name in an allowed set)
				string _entryPageMode = EntryPageMode;
				// check for valid values for the given entry
				if (
					_entryPageMode != XName.UseNone &&
					_entryPageMode != XName.UseOutlines &&
					_entryPageMode != XName.UseThumbs &&
					_entryPageMode != XName.FullScreen &&
					_entryPageMode != XName.UseAttachments &&
					_entryPageMode != XName.UseOC &&
					_entryPageMode != null)
					validation.ReportIncorrectEntryValue(_entryPageMode);

				validation.Start("Outlines");

				// get the object(s)
				OutlineElement _entryOutlines = EntryOutlines;
				// exec _entryOutlines
				if (_entryOutlines != null)
				{
					// check for non-indirect
					if (_entryOutlines.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					_entryOutlines.Validate(validation);
				}

				validation.Start("Threads");

				// get the list
				ArrayElement<ThreadElement> _entryThreads = EntryThreads;
				// exec _entryThreads
				if (_entryThreads != null)
				{
					// enumerate the list
					int _entryThreads_count = _entryThreads.Count;
					try
					{
						// The field is used here, not the local, which works because the getter
						// above has just filled the field. The array gets the catalog's context
						// for the loop and the finally clears it even when an item throws.
						mEntryThreads.ValidationContext = this.ValidationContext;
						// The count is read once before the loop, so items added while validating
						// are not visited.
						for (int _entryThreads_index = 0; _entryThreads_index < _entryThreads_count; _entryThreads_index++)
						{
							ThreadElement _entryThreads_item = _entryThreads[_entryThreads_index];
							// Null items are skipped rather than reported, so a hole in the array
							// does not stop the loop.
							if (_entryThreads_item != null) _entryThreads_item.Validate(validation);
						}
					}
					finally
					{
						mEntryThreads.ValidationContext = null;
					}
				}

				validation.Start("OpenAction");

				// get the object(s)
				Element _entryOpenAction = EntryOpenAction;
				if (_entryOpenAction != null) _entryOpenAction.Validate(validation);

				validation.Start("AA");

				// get the object(s)
				DocumentCatalogAdditionalActionsElement _entryAA = EntryAA;
				if (_entryAA != null) _entryAA.Validate(validation);

				validation.Start("URI");

				// get the object(s)
				CatalogUriElement _entryURI = EntryURI;
				if (_entryURI != null) _entryURI.Validate(validation);

				validation.Start("AcroForm");

				// get the object(s)
				InteractiveFormElement _entryAcroForm = EntryAcroForm;
				if (_entryAcroForm != null) _entryAcroForm.Validate(validation);

				validation.Start("Metadata");

				// get the object(s)
				MetadataStreamElement _entryMetadata = EntryMetadata;
				// exec _entryMetadata
				if (_entryMetadata != null)
				{
					// check for non-indirect
					if (_entryMetadata.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					_entryMetadata.Validate(validation);
				}

				validation.Start("StructTreeRoot");

				// get the object(s)
				StructureTreeRootElement _entryStructTreeRoot = EntryStructTreeRoot;
				if (_entryStructTreeRoot != null) _entryStructTreeRoot.Validate(validation);

				validation.Start("MarkInfo");

				// get the object(s)
				MarkInformationElement _entryMarkInfo = EntryMarkInfo;
				if (_entryMarkInfo != null) _entryMarkInfo.Validate(validation);

				validation.Start("Lang");

				// get the object(s)
				string _entryLang = EntryLang;

				validation.Start("SpiderInfo");

				// get the object(s)
				WebCaptureInformationElement _entrySpiderInfo = EntrySpiderInfo;
				if (_entrySpiderInfo != null) _entrySpiderInfo.Validate(validation);

				validation.Start("OutputIntents");

				// get the list
				ArrayElement<OutputIntentElement> _entryOutputIntents = EntryOutputIntents;
				// exec _entryOutputIntents
				if (_entryOutputIntents != null)
				{
					// enumerate the list
					int _entryOutputIntents_count = _entryOutputIntents.Count;
					try
					{
						mEntryOutputIntents.ValidationContext = this.ValidationContext;
						for (int _entryOutputIntents_index = 0; _entryOutputIntents_index < _entryOutputIntents_count; _entryOutputIntents_index++)
						{
							OutputIntentElement _entryOutputIntents_item = _entryOutputIntents[_entryOutputIntents_index];
							if (_entryOutputIntents_item != null) _entryOutputIntents_item.Validate(validation);
						}
					}
					finally
					{
						mEntryOutputIntents.ValidationContext = null;
					}
				}

				validation.Start("PieceInfo");

				// get the object(s)
				Element _entryPieceInfo = EntryPieceInfo;
				if (_entryPieceInfo != null) _entryPieceInfo.Validate(validation);

				validation.Start("OCProperties");

				// get the object(s)
				OptionalContentPropertiesElement _entryOCProperties = EntryOCProperties;
				if (_entryOCProperties != null) _entryOCProperties.Validate(validation);

				validation.Start("Perms");

				// get the object(s)
				PermissionsElement _entryPerms = EntryPerms;
				if (_entryPerms != null) _entryPerms.Validate(validation);

				validation.Start("Legal");

				// get the object(s)
				Element _entryLegal = EntryLegal;
				if (_entryLegal != null) _entryLegal.Validate(validation);

				validation.Start("Requirements");

				// get the list
				ArrayElement<RequirementElement> _entryRequirements = EntryRequirements;
				// exec _entryRequirements
				if (_entryRequirements != null)
				{
					// enumerate the list
					int _entryRequirements_count = _entryRequirements.Count;
					try
					{
						mEntryRequirements.ValidationContext = this.ValidationContext;
						for (int _entryRequirements_index = 0; _entryRequirements_index < _entryRequirements_count; _entryRequirements_index++)
						{
							RequirementElement _entryRequirements_item = _entryRequirements[_entryRequirements_index];
							if (_entryRequirements_item != null) _entryRequirements_item.Validate(validation);
						}
					}
					finally
					{
						mEntryRequirements.ValidationContext = null;
					}
				}

				validation.Start("Collection");

				// get the object(s)
				CollectionElement _entryCollection = EntryCollection;
				if (_entryCollection != null) _entryCollection.Validate(validation);

				validation.Start("NeedsRendering");

				// get the object(s)
				bool? _entryNeedsRendering = EntryNeedsRendering;

				validation.Start("DSS");

				// get the object(s)
				DocumentSecurityStoreElement _entryDSS = EntryDSS;
				if (_entryDSS != null) _entryDSS.Validate(validation);

				validation.Start("AF");

				// get the list
				ArrayElement<FileSpecificationElement> _entryAF = EntryAF;
				// exec _entryAF
				if (_entryAF != null)
				{
					// enumerate the list
					int _entryAF_count = _entryAF.Count;
					try
					{
						mEntryAF.ValidationContext = this.ValidationContext;
						for (int _entryAF_index = 0; _entryAF_index < _entryAF_count; _entryAF_index++)
						{
							FileSpecificationElement _entryAF_item = _entryAF[_entryAF_index];
							if (_entryAF_item != null) _entryAF_item.Validate(validation);
						}
					}
					finally
					{
						mEntryAF.ValidationContext = null;
					}
				}

				validation.Start("DPartRoot");

				// get the object(s)
				DocumentPartRootElement _entryDPartRoot = EntryDPartRoot;
				if (_entryDPartRoot != null) _entryDPartRoot.Validate(validation);

				validation.Start("FDF");

				// get the object(s)
				FDFElement _entryFDF = EntryFDF;
				if (_entryFDF != null) _entryFDF.Validate(validation);
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// The context is cleared before Finish so no later access sees this run's
				// Validation object, whichever way the try ended.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Type">Type</a> entry.<br/>
		/// The <see cref="string" /> value should be the valid Name <see cref="XName.Catalog" />.
		/// It is nevertheless permissible to specify invalid values, however these may not
		/// appear in archives (an exception will be thrown).
		/// </summary>
		/// <value>A <see cref="string" />. Valid Name is <see cref="XName.Catalog" />.
		/// May also be any invalid string value, but invalid values cannot be saved to an archive.</value>
		public string EntryType
		{
			get
			{
				// Type is read and written as a name; any string can be set, and validation
				// reports a value other than Catalog.
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Version">Version</a> entry.<br/>
		/// The <see cref="string"/> value should be a Name.
		/// </summary>
		/// <value>A <see cref="string"/>.</value>
		public string EntryVersion
		{
			get
			{
				return GetName("Version");
			}
			set
			{
				SetName("Version", value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Extensions">Extensions</a> entry.
		/// </summary>
		/// <value>An <see cref="ExtensionsElement"/>.</value>
		public ExtensionsElement EntryExtensions
		{
			get
			{
				if (mEntryExtensions == null)
					mEntryExtensions = GetElement<ExtensionsElement>("Extensions", false, null);
				return mEntryExtensions;
			}
			set
			{
				// The setter stores what SetElement returns, so the cache holds the element as
				// attached to the dictionary, which is not necessarily the object passed in.
				mEntryExtensions = SetElement<ExtensionsElement>("Extensions", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Pages">Pages</a> entry.<br/>
		/// This is a required value.
		/// </summary>
		/// <value>A <see cref="PageTreeNodeElement"/>.</value>
		public PageTreeNodeElement EntryPages
		{
			get
			{
				if (mEntryPages == null)
					mEntryPages = GetElement<PageTreeNodeElement>("Pages", true, null);
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetElement<PageTreeNodeElement>("Pages", true, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:PageLabels">PageLabels</a> entry.
		/// </summary>
		/// <value>A <see cref="NumberTreeNodeElement{PageLabelElement}"/>.</value>
		public NumberTreeNodeElement<PageLabelElement> EntryPageLabels
		{
			get
			{
				if (mEntryPageLabels == null)
				{
					// The factory is cleared only when the tree exists, since the getter may
					// return null; with no PageLabels entry the cache stays null and the lookup
					// runs again on the next read.
					if ((mEntryPageLabels = GetElement<NumberTreeNodeElement<PageLabelElement>>("PageLabels", false, null)) != null)
						mEntryPageLabels.ElementFactory = null;
				}
				return mEntryPageLabels;
			}
			set
			{
				mEntryPageLabels = SetElement<NumberTreeNodeElement<PageLabelElement>>("PageLabels", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Names">Names</a> entry.
		/// </summary>
		/// <value>A <see cref="NameDictionaryElement"/>.</value>
		public NameDictionaryElement EntryNames
		{
			get
			{
				if (mEntryNames == null)
					mEntryNames = GetElement<NameDictionaryElement>("Names", false, null);
				return mEntryNames;
			}
			set
			{
				mEntryNames = SetElement<NameDictionaryElement>("Names", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Dests">Dests</a> entry.
		/// </summary>
		/// <value>A <see cref="DictElement{Element}"/>.
		/// A key-value list where the keys are strings and the values are <see cref="Element"/>.</value>
		public DictElement<Element> EntryDests
		{
			get
			{
				if (mEntryDests == null)
					mEntryDests = GetDictElement<Element>("Dests", false, ElementFactories.NamedDestinationFactory);
				return mEntryDests;
			}
			set
			{
				mEntryDests = SetDictElement<Element>("Dests", false, ElementFactories.NamedDestinationFactory, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:ViewerPreferences">ViewerPreferences</a> entry.
		/// </summary>
		/// <value>A <see cref="ViewerPreferencesElement"/>.</value>
		public ViewerPreferencesElement EntryViewerPreferences
		{
			get
			{
				if (mEntryViewerPreferences == null)
					mEntryViewerPreferences = GetElement<ViewerPreferencesElement>("ViewerPreferences", false, null);
				return mEntryViewerPreferences;
			}
			set
			{
				mEntryViewerPreferences = SetElement<ViewerPreferencesElement>("ViewerPreferences", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:PageLayout">PageLayout</a> entry.<br/>
		/// The <see cref="string"/> value should be one of the following Names: <see cref="XName.SinglePage"/>,
		/// <see cref="XName.OneColumn"/>, <see cref="XName.TwoColumnLeft"/>, <see cref="XName.TwoColumnRight"/>,
		/// <see cref="XName.TwoPageLeft"/>, or <see cref="XName.TwoPageRight"/>.
		/// </summary>
		/// <value>A <see cref="string"/>. Valid Name must be one of:
		/// <see cref="XName.SinglePage"/>, <see cref="XName.OneColumn"/>,
		/// <see cref="XName.TwoColumnLeft"/>, <see cref="XName.TwoColumnRight"/>,
		/// <see cref="XName.TwoPageLeft"/>, or <see cref="XName.TwoPageRight"/>.</value>
		public string EntryPageLayout
		{
			get
			{
				return GetName("PageLayout");
			}
			set
			{
				SetName("PageLayout", value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:PageMode">PageMode</a> entry.<br/>
		/// The <see cref="string"/> value should be one of the following Names: <see cref="XName.UseNone"/>,
		/// <see cref="XName.UseOutlines"/>, <see cref="XName.UseThumbs"/>, <see cref="XName.FullScreen"/>,
		/// <see cref="XName.UseAttachments"/>, or <see cref="XName.UseOC"/>.
		/// </summary>
		/// <value>A <see cref="string"/>. Valid Name must be one of:
		/// <see cref="XName.UseNone"/>, <see cref="XName.UseOutlines"/>, <see cref="XName.UseThumbs"/>,
		/// <see cref="XName.FullScreen"/>, <see cref="XName.UseAttachments"/>, or <see cref="XName.UseOC"/>.</value>
		public string EntryPageMode
		{
			get
			{
				return GetName("PageMode");
			}
			set
			{
				SetName("PageMode", value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Outlines">Outlines</a> entry.
		/// </summary>
		/// <value>A <see cref="OutlineElement"/>.</value>
		public OutlineElement EntryOutlines
		{
			get
			{
				if (mEntryOutlines == null)
					mEntryOutlines = GetElement<OutlineElement>("Outlines", true, null);
				return mEntryOutlines;
			}
			set
			{
				mEntryOutlines = SetElement<OutlineElement>("Outlines", true, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Threads">Threads</a> entry.
		/// </summary>
		/// <value>A <see cref="ArrayElement{ThreadElement}"/>.</value>
		public ArrayElement<ThreadElement> EntryThreads
		{
			get
			{
				if (mEntryThreads == null)
					mEntryThreads = GetArrayElement<ThreadElement>("Threads", true, false, false, null);
				return mEntryThreads;
			}
			set
			{
				mEntryThreads = SetArrayElement<ThreadElement>("Threads", true, false, false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:OpenAction">OpenAction</a> entry.
		/// </summary>
		/// <value>A concrete <see cref="Element"/>.</value>
		public Element EntryOpenAction
		{
			get
			{
				if (mEntryOpenAction == null)
				{
					Atom atom = DictAtom["OpenAction"];
					// Resolving before the type test lets a reference and an inline value take the
					// same path; when the entry is absent or resolves to null the cache stays null
					// and the next read tries again.
					Atom resolved = Host.Resolve(atom);
					if (resolved != null)
					{
						// A dictionary is read as an action and anything else as a destination.
						// The check runs on the resolved atom so an OpenAction
						// given by reference is judged by what it points to.
						if (resolved is DictAtom)
							mEntryOpenAction = GetElement<ActionElement>("OpenAction", false, ElementFactories.AutodetectFactory);
						else
							mEntryOpenAction = GetElement<DestinationElement>("OpenAction", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryOpenAction;
			}
			set
			{
				// The setter picks the generic type from the runtime class of the value so that it
				// is stored under the same element type the getter would produce; any other
				// non-null Element is stored as a plain Element.
				if (value is ActionElement)
					mEntryOpenAction = SetElement<ActionElement>("OpenAction", false, ElementFactories.AutodetectFactory, value as ActionElement);
				else if (value is DestinationElement)
					mEntryOpenAction = SetElement<DestinationElement>("OpenAction", false, ElementFactories.AutodetectFactory, value as DestinationElement);
				else if (value != null)
					mEntryOpenAction = SetElement<Element>("OpenAction", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryOpenAction = SetElement<Element>("OpenAction", false, null, (Element)null);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:AA">AA</a> entry.
		/// </summary>
		/// <value>A <see cref="DocumentCatalogAdditionalActionsElement"/>.</value>
		public DocumentCatalogAdditionalActionsElement EntryAA
		{
			get
			{
				if (mEntryAA == null)
					mEntryAA = GetElement<DocumentCatalogAdditionalActionsElement>("AA", false, null);
				return mEntryAA;
			}
			set
			{
				mEntryAA = SetElement<DocumentCatalogAdditionalActionsElement>("AA", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:URI">URI</a> entry.
		/// </summary>
		/// <value>A <see cref="CatalogUriElement"/>.</value>
		public CatalogUriElement EntryURI
		{
			get
			{
				if (mEntryURI == null)
					mEntryURI = GetElement<CatalogUriElement>("URI", false, null);
				return mEntryURI;
			}
			set
			{
				mEntryURI = SetElement<CatalogUriElement>("URI", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:AcroForm">AcroForm</a> entry.
		/// </summary>
		/// <value>A <see cref="InteractiveFormElement"/>.</value>
		public InteractiveFormElement EntryAcroForm
		{
			get
			{
				if (mEntryAcroForm == null)
					mEntryAcroForm = GetElement<InteractiveFormElement>("AcroForm", false, null);
				return mEntryAcroForm;
			}
			set
			{
				mEntryAcroForm = SetElement<InteractiveFormElement>("AcroForm", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:StructTreeRoot">StructTreeRoot</a> entry.
		/// </summary>
		/// <value>A <see cref="StructureTreeRootElement"/>.</value>
		public StructureTreeRootElement EntryStructTreeRoot
		{
			get
			{
				if (mEntryStructTreeRoot == null)
					mEntryStructTreeRoot = GetElement<StructureTreeRootElement>("StructTreeRoot", false, null);
				return mEntryStructTreeRoot;
			}
			set
			{
				mEntryStructTreeRoot = SetElement<StructureTreeRootElement>("StructTreeRoot", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:MarkInfo">MarkInfo</a> entry.
		/// </summary>
		/// <value>A <see cref="MarkInformationElement"/>.</value>
		public MarkInformationElement EntryMarkInfo
		{
			get
			{
				if (mEntryMarkInfo == null)
					mEntryMarkInfo = GetElement<MarkInformationElement>("MarkInfo", false, null);
				return mEntryMarkInfo;
			}
			set
			{
				mEntryMarkInfo = SetElement<MarkInformationElement>("MarkInfo", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Lang">Lang</a> entry.
		/// </summary>
		/// <value>A <see cref="string"/>.</value>
		public string EntryLang
		{
			get
			{
				// Lang is stored as a string, while Type, Version, PageLayout and PageMode are
				// stored as names; mixing them up would write the wrong kind of PDF object.
				return GetString("Lang");
			}
			set
			{
				SetString("Lang", value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:SpiderInfo">SpiderInfo</a> entry.
		/// </summary>
		/// <value>A <see cref="WebCaptureInformationElement"/>.</value>
		public WebCaptureInformationElement EntrySpiderInfo
		{
			get
			{
				if (mEntrySpiderInfo == null)
					mEntrySpiderInfo = GetElement<WebCaptureInformationElement>("SpiderInfo", false, null);
				return mEntrySpiderInfo;
			}
			set
			{
				mEntrySpiderInfo = SetElement<WebCaptureInformationElement>("SpiderInfo", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:OutputIntents">OutputIntents</a> entry.
		/// </summary>
		/// <value>A <see cref="ArrayElement{OutputIntentElement}"/>.</value>
		public ArrayElement<OutputIntentElement> EntryOutputIntents
		{
			get
			{
				if (mEntryOutputIntents == null)
					mEntryOutputIntents = GetArrayElement<OutputIntentElement>("OutputIntents", false, false, false, null);
				return mEntryOutputIntents;
			}
			set
			{
				mEntryOutputIntents = SetArrayElement<OutputIntentElement>("OutputIntents", false, false, false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:PieceInfo">PieceInfo</a> entry.
		/// </summary>
		/// <value>A concrete <see cref="Element"/>.</value>
		public Element EntryPieceInfo
		{
			get
			{
				if (mEntryPieceInfo == null)
					mEntryPieceInfo = GetElement<Element>("PieceInfo", false, null);
				return mEntryPieceInfo;
			}
			set
			{
				mEntryPieceInfo = SetElement<Element>("PieceInfo", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:OCProperties">OCProperties</a> entry.
		/// </summary>
		/// <value>A <see cref="OptionalContentPropertiesElement"/>.</value>
		public OptionalContentPropertiesElement EntryOCProperties
		{
			get
			{
				if (mEntryOCProperties == null)
					mEntryOCProperties = GetElement<OptionalContentPropertiesElement>("OCProperties", false, null);
				return mEntryOCProperties;
			}
			set
			{
				mEntryOCProperties = SetElement<OptionalContentPropertiesElement>("OCProperties", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Perms">Perms</a> entry.
		/// </summary>
		/// <value>A <see cref="PermissionsElement"/>.</value>
		public PermissionsElement EntryPerms
		{
			get
			{
				if (mEntryPerms == null)
					mEntryPerms = GetElement<PermissionsElement>("Perms", false, null);
				return mEntryPerms;
			}
			set
			{
				mEntryPerms = SetElement<PermissionsElement>("Perms", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Legal">Legal</a> entry.
		/// </summary>
		/// <value>A concrete <see cref="Element"/>.</value>
		public Element EntryLegal
		{
			get
			{
				if (mEntryLegal == null)
					mEntryLegal = GetElement<Element>("Legal", false, null);
				return mEntryLegal;
			}
			set
			{
				mEntryLegal = SetElement<Element>("Legal", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Requirements">Requirements</a> entry.
		/// </summary>
		/// <value>A <see cref="ArrayElement{RequirementElement}"/>.</value>
		public ArrayElement<RequirementElement> EntryRequirements
		{
			get
			{
				if (mEntryRequirements == null)
					mEntryRequirements = GetArrayElement<RequirementElement>("Requirements", false, false, false, null);
				return mEntryRequirements;
			}
			set
			{
				mEntryRequirements = SetArrayElement<RequirementElement>("Requirements", false, false, false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:Collection">Collection</a> entry.
		/// </summary>
		/// <value>A <see cref="CollectionElement"/>.</value>
		public CollectionElement EntryCollection
		{
			get
			{
				if (mEntryCollection == null)
					mEntryCollection = GetElement<CollectionElement>("Collection", false, null);
				return mEntryCollection;
			}
			set
			{
				mEntryCollection = SetElement<CollectionElement>("Collection", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:NeedsRendering">NeedsRendering</a> entry.
		/// </summary>
		/// <value>A <see cref="Nullable{Boolean}"/> (<see cref="bool"/>).</value>
		public bool? EntryNeedsRendering
		{
			get
			{
				// Null means the entry is absent; setting null is passed to SetBool as it is.
				return GetBool("NeedsRendering");
			}
			set
			{
				SetBool("NeedsRendering", value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:DSS">DSS</a> entry.
		/// </summary>
		/// <value>A <see cref="DocumentSecurityStoreElement"/>.</value>
		public DocumentSecurityStoreElement EntryDSS
		{
			get
			{
				if (mEntryDSS == null)
					mEntryDSS = GetElement<DocumentSecurityStoreElement>("DSS", false, null);
				return mEntryDSS;
			}
			set
			{
				mEntryDSS = SetElement<DocumentSecurityStoreElement>("DSS", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:AF">AF</a> entry.
		/// </summary>
		/// <value>A <see cref="ArrayElement{FileSpecificationElement}"/>.</value>
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (mEntryAF == null)
					mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set
			{
				mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:DPartRoot">DPartRoot</a> entry.
		/// </summary>
		/// <value>A <see cref="DocumentPartRootElement"/>.</value>
		public DocumentPartRootElement EntryDPartRoot
		{
			get
			{
				if (mEntryDPartRoot == null)
					mEntryDPartRoot = GetElement<DocumentPartRootElement>("DPartRoot", false, null);
				return mEntryDPartRoot;
			}
			set
			{
				mEntryDPartRoot = SetElement<DocumentPartRootElement>("DPartRoot", false, null, value);
			}
		}

		/// <summary>
		/// Gets and sets the <a href="pdfname:FDF">FDF</a> entry.
		/// </summary>
		/// <value>A <see cref="FDFElement"/>.</value>
		public FDFElement EntryFDF
		{
			get
			{
				if (mEntryFDF == null)
					mEntryFDF = GetElement<FDFElement>("FDF", false, null);
				return mEntryFDF;
			}
			set
			{
				mEntryFDF = SetElement<FDFElement>("FDF", false, null, value);
			}
		}

		/// <summary>
		/// Clears <see cref="Element">Element</see> entry caches.
		/// </summary>
		public override void ClearCache()
		{
			// Every cached entry field is dropped so the next read rebuilds it from the
			// dictionary; a new cached field must be cleared here as well or it will keep
			// returning stale data.
			base.ClearCache();
			mEntryExtensions = null;
			mEntryPages = null;
			mEntryPageLabels = null;
			mEntryNames = null;
			mEntryDests = null;
			mEntryViewerPreferences = null;
			mEntryOutlines = null;
			mEntryThreads = null;
			mEntryOpenAction = null;
			mEntryAA = null;
			mEntryURI = null;
			mEntryAcroForm = null;
			mEntryStructTreeRoot = null;
			mEntryMarkInfo = null;
			mEntrySpiderInfo = null;
			mEntryOutputIntents = null;
			mEntryPieceInfo = null;
			mEntryOCProperties = null;
			mEntryPerms = null;
			mEntryLegal = null;
			mEntryRequirements = null;
			mEntryCollection = null;
			mEntryDSS = null;
			mEntryAF = null;
			mEntryDPartRoot = null;
			mEntryFDF = null;
		}
	}
}
