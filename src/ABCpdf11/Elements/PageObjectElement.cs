using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Object that describes a single page in a PDF document, and contains most of its content.
	/// </summary>
	public class PageObjectElement : Element {
		#region Constructors
		/// <summary>
		/// Construct a new, empty <see cref="PageObjectElement"/>.
		/// </summary>
		public PageObjectElement() {
			// Pages default to indirect, because the Parent tree and other objects refer to them
			// by reference.
			Indirect = true;
		}

		/// <summary>
		/// Contruct a <see cref="PageObjectElement"/> from an <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom"></param> 
		/// <param name="host"></param>
		public PageObjectElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this() {
			// A failed assignment throws rather than leaving a page bound to an unusable atom.
			if (!Assign(atom, host)) {
				throw new ArgumentException("atom");
			}
		}

		/// <summary>
		///  Contruct a <see cref="PageObjectElement"/> from an <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj"></param>
		public PageObjectElement(Objects.IndirectObject obj)
			: this() {
			// Same rule as the atom constructor: an object whose atom is not a dictionary is
			// rejected with an exception.
			if (!Assign(obj)) {
				throw new ArgumentException("obj");
			}
		}

		/// <summary>
		/// Construct a new <see cref="PageObjectElement"/> in the specified <see cref="Doc"/>.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options"></param>
		public PageObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Default leaves the indirect setting from the parameterless constructor untouched.
			// Only an explicit Indirect or Direct option overrides it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the same host as the relation element, so both
			// belong to one document.
			Create(relation.Host);
		}
		#endregion

		#region Assign & Clone
		/// <summary>
		/// Assigns an <see cref="Atom"/> to this object, enabling it to be populated with information.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
			// Assignment succeeds only when the base accepts the atom and the atom is a
			// dictionary. Any other atom kind makes this return false, and the constructors then
			// throw.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		/// <summary>
		/// Creates a copy of this object.
		///</summary>
		///<returns></returns> 
		public override object Clone() {
			// The clone keeps this element's indirect setting.
			return Element.Clone<PageObjectElement>(this, Indirect);
		}
		#endregion

		#region Methods
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These names are added after the base class's required entries, so the list holds
			// both. Resources and MediaBox are listed even though Validate accepts them when they
			// are inherited from an ancestor node.
			entries.AddRange(new string[] { "Type", "Parent", "LastModified", "Resources", "MediaBox", "StructParents", "TemplateInstantiated", "DPart" });
		}

		/// <summary>
		/// Gets the <see cref="PDFVersion"/> the specified entry was introduced in.<br/>
		///</summary>
		///<param name="entry">The name of the entry.</param>
		///<returns>The <see cref="PDFVersion"/> the entry was introduced in.</returns> 
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to the base class take precedence. This switch is consulted only when
			// the base returns None.
			PDFVersion rv = base.GetEntryVersion(entry);
			if (rv != PDFVersion.None) return rv;

			switch (entry) {
			case "Type": return PDFVersion.PDF10;
			case "Parent": return PDFVersion.PDF10;
			case "LastModified": return PDFVersion.PDF13;
			case "Resources": return PDFVersion.PDF10;
			case "MediaBox": return PDFVersion.PDF10;
			case "CropBox": return PDFVersion.PDF10;
			case "BleedBox": return PDFVersion.PDF13;
			case "TrimBox": return PDFVersion.PDF13;
			case "ArtBox": return PDFVersion.PDF13;
			case "BoxColorInfo": return PDFVersion.PDF14;
			case "Contents": return PDFVersion.PDF10;
			case "Rotate": return PDFVersion.PDF10;
			case "Group": return PDFVersion.PDF14;
			case "Thumb": return PDFVersion.PDF10;
			case "B": return PDFVersion.PDF11;
			case "Dur": return PDFVersion.PDF11;
			case "Trans": return PDFVersion.PDF11;
			case "Annots": return PDFVersion.PDF10;
			case "AA": return PDFVersion.PDF12;
			case "Metadata": return PDFVersion.PDF14;
			case "PieceInfo": return PDFVersion.PDF13;
			case "StructParents": return PDFVersion.PDF13;
			case "ID": return PDFVersion.PDF13;
			case "PZ": return PDFVersion.PDF13;
			case "SeparationInfo": return PDFVersion.PDF13;
			case "Tabs": return PDFVersion.PDF15;
			case "TemplateInstantiated": return PDFVersion.PDF15;
			case "PresSteps": return PDFVersion.PDF15;
			case "UserUnit": return PDFVersion.PDF16;
			case "VP": return PDFVersion.PDF16;
			case "AF": return PDFVersion.PDF20;
			case "OutputIntents": return PDFVersion.PDF20;
			case "DPart": return PDFVersion.PDF20;
			}
			// Names this class does not recognise report None, and callers can treat that as
			// "unknown entry".
			return PDFVersion.None;
		}

		/// <summary>
		/// Validate this element against a PDF specification.<br/>
		///</summary>
		///<param name="validation"><see cref="Validation"/> </param> 
		public override void Validate(Validation validation) {
			try {
				// When Start returns false this element is skipped entirely. Because the return
				// sits inside the try, the finally block still calls Finish for it.
				if (!validation.Start(this)) return;

				base.Validate(validation);
				// Stored on the element so that the entry arrays and the indirect-object checks
				// can report against this same validation run. It is cleared in the finally block.
				ValidationContext = validation;
				validation.Start("Type");
				{
					string required = EntryType;
					if (required == null) validation.ReportMissingRequiredEntry();
					// A null Type has already been reported as missing, so it is excluded here to
					// avoid a second report. Any other non-null name than "Page" is reported with
					// its actual value.
					if (required != "Page" && required != null) validation.ReportIncorrectEntryValue(required);
				}
				validation.Start("Parent");
				{
					PageTreeNodeElement required = EntryParent;
					if (required == null) validation.ReportMissingRequiredEntry();
					if (required != null) {
						// Parent must be an indirect object. A null Ref means it is stored inline.
						// This check sits apart from the parent's own validation, which still runs
						// afterwards.
						if (required.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						required.Validate(validation);
					}
				}
				validation.Start("LastModified");
				{
					string optional = EntryLastModified;
				}
				validation.Start("Resources");
				validation.Start("Resources");
				{
					ResourceElement inherited1 = EntryResources;
					if (inherited1 == null) {
						PageTreeNodeElement onn = EntryParent;
						var seen = new HashSet<int>();
						// Walks up the page tree looking for an inherited Resources dictionary
						// when the page has none of its own. The set of object IDs stops the walk
						// if a Parent chain loops back on itself, so a cyclic tree ends the search
						// instead of spinning forever.
						while (onn != null && onn.Object != null) {
							int id = onn.Object.ID;
							// A repeated ID means the chain has cycled. The walk stops with
							// whatever has been found so far, which is null at this point.
							if (seen.Contains(id)) break;
							seen.Add(id);
							inherited1 = onn.EntryResources;
							// The nearest ancestor that carries the entry wins, so the search
							// stops at the first non-null value.
							if (inherited1 != null) break;
							onn = onn.EntryParent;
						}
						// The entry is reported missing only when neither the page nor any
						// ancestor reached before the chain ended or cycled supplies it.
						if (inherited1 == null) validation.ReportMissingRequiredEntry();
						inherited1 = null;
					}
					if (inherited1 != null) inherited1.Validate(validation);

				}
				validation.Start("MediaBox");
				validation.Start("MediaBox");
				{
					RectangleElement inherited1 = EntryMediaBox;
					if (inherited1 == null) {
						// The MediaBox search works the same way as the Resources search above: it
						// climbs Parent links, and the set of IDs breaks any cycle.
						PageTreeNodeElement onn = EntryParent;
						var seen = new HashSet<int>();
						while (onn != null && onn.Object != null) {
							int id = onn.Object.ID;
							// Stops on a revisited node so that a looping Parent chain cannot keep
							// the validator running.
							if (seen.Contains(id)) break;
							seen.Add(id);
							inherited1 = onn.EntryMediaBox;
							if (inherited1 != null) break;
							onn = onn.EntryParent;
						}
						// Reported missing only if no reachable ancestor carries a MediaBox
						// either.
						if (inherited1 == null) validation.ReportMissingRequiredEntry();
						inherited1 = null;
					}
					if (inherited1 != null) inherited1.Validate(validation);

				}
				validation.Start("CropBox");
				{
					RectangleElement optional = EntryCropBox;
					if (optional != null) optional.Validate(validation);

				}
				validation.Start("BleedBox");
				{
					RectangleElement optional = EntryBleedBox;
					if (optional != null) optional.Validate(validation);

				}
				validation.Start("TrimBox");
				{
					RectangleElement optional = EntryTrimBox;
					if (optional != null) optional.Validate(validation);

				}
				validation.Start("ArtBox");
				{
					RectangleElement optional = EntryArtBox;
					if (optional != null) optional.Validate(validation);

				}
				validation.Start("BoxColorInfo");
				{
					BoxColorInformationElement optional = EntryBoxColorInfo;
					if (optional != null) optional.Validate(validation);

				}
				validation.Start("Contents");
				{
					ArrayElement<StreamElement> optional = EntryContents;
					if (optional != null) {
						int count = optional.Count;
						try {
							// The array's ValidationContext is set only for the length of the item
							// loop. The finally block clears it even if an item throws, so a stale
							// context never leaks into later use of the cached array.
							mEntryContents.ValidationContext = ValidationContext;
							for (int n = 0; n < count; ++n) {
								StreamElement item = optional[n];
								if (item != null) item.Validate(validation);
							}
						} finally {
							// This runs whether or not validation of an item failed, so
							// mEntryContents never keeps a reference to this Validation object.
							mEntryContents.ValidationContext = null;
						}
					}
				}
				validation.Start("Rotate");
				{
					int? inherited1 = EntryRotate;
				}
				validation.Start("Group");
				{
					GroupAttributesElement optional = EntryGroup;
					if (optional != null) optional.Validate(validation);

				}
				validation.Start("Thumb");
				{
					ImageXObjectElement optional = EntryThumb;
					if (optional != null) {
						// Thumb is expected to be indirect. A direct thumbnail is reported, but it
						// is still validated.
						if (optional.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						optional.Validate(validation);
					}
				}
				validation.Start("B");
				{
					ArrayElement<BeadElement> optional = EntryB;
					if (optional != null) {
						int count = optional.Count;
						try {
							mEntryB.ValidationContext = ValidationContext;
							for (int n = 0; n < count; ++n) {
								BeadElement item = optional[n];
								if (item != null) item.Validate(validation);
							}
						} finally {
							mEntryB.ValidationContext = null;
						}
					}
				}
				validation.Start("Dur");
				{
					double? optional = EntryDur;
				}
				validation.Start("Trans");
				{
					TransitionElement optional = EntryTrans;
					if (optional != null) optional.Validate(validation);

				}
				validation.Start("Annots");
				{
					ArrayElement<AnnotationElement> optional = EntryAnnots;
					if (optional != null) {
						int count = optional.Count;
						try {
							mEntryAnnots.ValidationContext = ValidationContext;
							for (int n = 0; n < count; ++n) {
								AnnotationElement item = optional[n];
								if (item != null) item.Validate(validation);
							}
						} finally {
							mEntryAnnots.ValidationContext = null;
						}
					}
				}
				validation.Start("AA");
				{
					PageObjectAdditionalActionsElement optional = EntryAA;
					if (optional != null) optional.Validate(validation);

				}
				validation.Start("Metadata");
				{
					MetadataStreamElement optional = EntryMetadata;
					if (optional != null) {
						// Metadata is expected to be an indirect stream. The check and the
						// validation run independently of each other.
						if (optional.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						optional.Validate(validation);
					}
				}
				validation.Start("PieceInfo");
				{
					DictElement<PagePieceDataElement> optional = EntryPieceInfo;
					if (optional != null) {
						// Null dictionary values are skipped rather than validated. Entries are
						// visited in the dictionary's own enumeration order.
						foreach (var item in optional) if (item.Value != null) item.Value.Validate(validation);
					}
				}
				validation.Start("StructParents");
				{
					int? optional = EntryStructParents;
				}
				validation.Start("ID");
				{
					string optional = EntryID;
				}
				validation.Start("PZ");
				{
					double? optional = EntryPZ;
				}
				validation.Start("SeparationInfo");
				{
					SeparationElement optional = EntrySeparationInfo;
					if (optional != null) optional.Validate(validation);

				}
				validation.Start("Tabs");
				{
					string optional = EntryTabs;
					// Tabs is optional. A null value passes, and any name other than R, C, S, A or
					// W is reported as incorrect.
					if (optional != "R" && optional != "C" && optional != "S" && optional != "A" && optional != "W" && optional != null) validation.ReportIncorrectEntryValue(optional);
				}
				validation.Start("TemplateInstantiated");
				{
					string optional = EntryTemplateInstantiated;
				}
				validation.Start("PresSteps");
				{
					NavigationNodeElement optional = EntryPresSteps;
					if (optional != null) optional.Validate(validation);

				}
				validation.Start("UserUnit");
				{
					double? optional = EntryUserUnit;
					// A lifted comparison on a null double? yields false, so an absent UserUnit is
					// never reported. Only a present value of zero or less is flagged. For
					// example, 0 and -1.5 are reported, while 0.5 and null are not.
					if (optional <= 0) validation.ReportIncorrectEntryValue(optional.ToString());
				}
				validation.Start("VP");
				{
					ArrayElement<ViewportElement> optional = EntryVP;
					if (optional != null) {
						int count = optional.Count;
						try {
							mEntryVP.ValidationContext = ValidationContext;
							for (int n = 0; n < count; ++n) {
								ViewportElement item = optional[n];
								if (item != null) item.Validate(validation);
							}
						} finally {
							mEntryVP.ValidationContext = null;
						}
					}
				}
				validation.Start("AF");
				{
					ArrayElement<FileSpecificationElement> optional = EntryAF;
					if (optional != null) {
						int count = optional.Count;
						try {
							mEntryAF.ValidationContext = ValidationContext;
							for (int n = 0; n < count; ++n) {
								FileSpecificationElement item = optional[n];
								if (item != null) item.Validate(validation);
							}
						} finally {
							mEntryAF.ValidationContext = null;
						}
					}
				}
				validation.Start("OutputIntents");
				{
					ArrayElement<OutputIntentElement> optional = EntryOutputIntents;
					if (optional != null) {
						int count = optional.Count;
						try {
							mEntryOutputIntents.ValidationContext = ValidationContext;
							for (int n = 0; n < count; ++n) {
								OutputIntentElement item = optional[n];
								if (item != null) item.Validate(validation);
							}
						} finally {
							mEntryOutputIntents.ValidationContext = null;
						}
					}
				}
				validation.Start("DPart");
				{
					DocumentPartElement optional = EntryDPart;
					if (optional != null) {
						// DPart is expected to be indirect. A direct value is reported, and
						// validation of its contents still continues.
						if (optional.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						optional.Validate(validation);
					}
				}

			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				// The context is always cleared and Finish always called, on success, on an early
				// return and on an exception alike, so Start and Finish stay paired.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties

		#region Documented

		#region Type

		/// <summary>
		/// Gets or sets the value of the pdf entry "Type" as a System.String.<br/>
		/// This entry identifies the type of PDF object that this dictionary describes. The value must be "Page".
		/// </summary>
		public string EntryType {
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		#endregion

		#region Parent

		/// <summary>
		/// The internal value for the Parent property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryParent;

		/// <summary>
		/// Gets or sets the value of the pdf entry "Parent" as a <see cref="PageTreeNodeElement"/>.<br/>
		/// The page tree node that is the immediate parent of this page object.
		/// </summary>
		public PageTreeNodeElement EntryParent {
			// The first read caches the wrapper in mEntryParent, and later reads return the cache
			// until a set or ClearCache replaces it. The true argument matches the indirect
			// requirement that Validate checks for Parent.
			get { return mEntryParent != null ? mEntryParent : (mEntryParent = GetElement<PageTreeNodeElement>("Parent", true, null)); }
			// The cache is replaced with whatever SetElement returns, so cache and dictionary stay
			// in step after a write.
			set { mEntryParent = SetElement<PageTreeNodeElement>("Parent", true, null, value); }
		}
		#endregion

		#region LastModified

		/// <summary>
		/// Gets or sets the value of the pdf entry "LastModified" as a System.String.<br/>
		/// The date  and time the page contents were most recently modified. If this entry is absent, the page contents have never been modified.
		/// </summary>
		public string EntryLastModified {
			get { return GetString("LastModified"); }
			set { SetString("LastModified", value); }
		}
		#endregion

		#region Resources

		/// <summary>
		/// The internal value for the Resources property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;

		/// <summary>
		/// Gets or sets the value of the pdf entry "Resources" as a <see cref="ResourceElement"/>.<br/>
		/// A dictionary name resources required by the page content, as described in “Resource Dictionaries.” If the page requires no resources, the value of this entry should be  an empty dictionary. Omitting the entry entirely indicates that the resources are to be inherited from an ancestor of  the page tree node.
		/// </summary>
		public ResourceElement EntryResources {
			// Reads only this page's own entry. Inheritance from ancestors is handled in Validate,
			// not here, so a null result does not mean the page has no resources.
			get { return mEntryResources != null ? mEntryResources : (mEntryResources = GetElement<ResourceElement>("Resources", false, null)); }
			set { mEntryResources = SetElement<ResourceElement>("Resources", false, null, value); }
		}
		#endregion

		#region MediaBox

		/// <summary>
		/// The internal value for the MediaBox property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryMediaBox;

		/// <summary>
		/// Gets or sets the value of the pdf entry "MediaBox" as a <see cref="RectangleElement"/>.<br/>
		/// A rectangle, expressed in default user space units, that  defines the boundaries of the physical medium on which the page is intended to be displayed or printed.
		/// Must be inheritable 
		/// </summary>
		public RectangleElement EntryMediaBox {
			// Like Resources, this reads only the page's own MediaBox and never an inherited one.
			get { return mEntryMediaBox != null ? mEntryMediaBox : (mEntryMediaBox = GetElement<RectangleElement>("MediaBox", false, null)); }
			set { mEntryMediaBox = SetElement<RectangleElement>("MediaBox", false, null, value); }
		}
		#endregion

		#region CropBox

		/// <summary>
		/// The internal value for the CropBox property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropBox;

		/// <summary>
		/// Gets or sets the value of the pdf entry "CropBox" as a <see cref="RectangleElement"/>.<br/>
		/// A rectangle, expressed in default user space units, that defines the visible region of default user space. When the page is displayed or printed, its contents  are to be clipped (cropped) to this rectangle and then imposed on the output medium in some implementation-defined  manner. The default value is the page’s MediaBox.
		/// This entry is primarily of interest to PDF proces-ing applications that prepare PDF files for physical  printing; such applications can use it to indicate the area of  interest on the page. It may also be used by  document writers to indicate how they wish the imported  page to be cropped and margins when it is imported into  another PDF file. Page motifs such as incidental journalistic markings or colour  control bars may lie outside the crop region and can therefore be discarded during preparation of the final print  pages.
		/// </summary>
		public RectangleElement EntryCropBox {
			get { return mEntryCropBox != null ? mEntryCropBox : (mEntryCropBox = GetElement<RectangleElement>("CropBox", false, null)); }
			set { mEntryCropBox = SetElement<RectangleElement>("CropBox", false, null, value); }
		}
		#endregion

		#region BleedBox

		/// <summary>
		/// The internal value for the BleedBox property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBleedBox;

		/// <summary>
		/// Gets or sets the value of the pdf entry "BleedBox" as a <see cref="RectangleElement"/>.<br/>
		/// A rectangle, expressed in default user space units, defining the region to which the contents of  the page should be clipped when output in a production environment. This may include any extra bleed area needed to  accommodate  the  physical  limitations  of  cutting,  folding, and trimming equipment. The actual printed page  may include printer’s marks that fall outside the bleed box.  The  default  value  is  the  page’s  CropBox.
		/// </summary>
		public RectangleElement EntryBleedBox {
			get { return mEntryBleedBox != null ? mEntryBleedBox : (mEntryBleedBox = GetElement<RectangleElement>("BleedBox", false, null)); }
			set { mEntryBleedBox = SetElement<RectangleElement>("BleedBox", false, null, value); }
		}
		#endregion

		#region TrimBox

		/// <summary>
		/// The internal value for the TrimBox property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryTrimBox;

		/// <summary>
		/// Gets or sets the value of the pdf entry "TrimBox" as a <see cref="RectangleElement"/>.<br/>
		/// A rectangle, expressed in default user space units, defining the intended dimensions of the finished  page after trimming.
		/// The default value is the page’s CropBox.
		/// </summary>
		public RectangleElement EntryTrimBox {
			get { return mEntryTrimBox != null ? mEntryTrimBox : (mEntryTrimBox = GetElement<RectangleElement>("TrimBox", false, null)); }
			set { mEntryTrimBox = SetElement<RectangleElement>("TrimBox", false, null, value); }
		}
		#endregion

		#region ArtBox

		/// <summary>
		/// The internal value for the ArtBox property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryArtBox;

		/// <summary>
		/// Gets or sets the value of the pdf entry "ArtBox" as a <see cref="RectangleElement"/>.<br/>
		/// A rectangle, expressed in default user space units, defining the extent of the page’s meaningful content  (including potential white space) as intended by the page’s creator.
		/// The default value is the page’s CropBox.
		/// </summary>
		public RectangleElement EntryArtBox {
			get { return mEntryArtBox != null ? mEntryArtBox : (mEntryArtBox = GetElement<RectangleElement>("ArtBox", false, null)); }
			set { mEntryArtBox = SetElement<RectangleElement>("ArtBox", false, null, value); }
		}
		#endregion

		#region BoxColorInfo

		/// <summary>
		/// The internal value for the BoxColorInfo property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BoxColorInformationElement mEntryBoxColorInfo;

		/// <summary>
		/// Gets or sets the value of the pdf entry "BoxColorInfo" as a <see cref="BoxColorInformationElement"/>.<br/>
		/// A box colour information dictionary specifying the colours and other visual characteristics to be used in displaying guidelines on the screen for the various page boundaries
		/// This entry has no direct effect on the printed page.
		/// </summary>
		public BoxColorInformationElement EntryBoxColorInfo {
			get { return mEntryBoxColorInfo != null ? mEntryBoxColorInfo : (mEntryBoxColorInfo = GetElement<BoxColorInformationElement>("BoxColorInfo", false, null)); }
			set { mEntryBoxColorInfo = SetElement<BoxColorInformationElement>("BoxColorInfo", false, null, value); }
		}
		#endregion

		#region Contents

		/// <summary>
		/// The internal value for the Contents property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryContents;

		/// <summary>
		/// Gets or sets the value of the pdf entry "Contents" as a <see cref="ArrayElement{StreamElement}"/> of <see cref="StreamElement"/>.<br/>
		/// A content stream describing the contents of this  page.
		/// If this entry is absent, the page is empty.
		/// The value may be either a single stream or an array of streams. If the value is an array, ABCpdf  concatenates the streams in the order they appear in the PDF file. The division between streams may occur only at the ends of operators or at white-space characters, but not within tokens, strings, or the stream data of an inline image.
		/// </summary>
		public ArrayElement<StreamElement> EntryContents {
			// Contents may be stored as a single stream or as an array. This accessor presents
			// both forms as an array, so callers always index it.
			get { return mEntryContents != null ? mEntryContents : (mEntryContents = GetArrayElement<StreamElement>("Contents", true, true, false, null)); }
			set { mEntryContents = SetArrayElement<StreamElement>("Contents", true, true, false, null, value); }
		}
		#endregion

		#region Rotate

		/// <summary>
		/// Gets or sets the value of the pdf entry "Rotate" as a <see cref="System.Nullable&lt;int&gt;"/>.<br/>
		/// The number of degrees by which the page should be  rotated clockwise when displayed or printed. The value must be a multiple of 90. Default value: 0.
		/// Must be inheritable 
		/// </summary>
		public int? EntryRotate {
			// Rotate is read as stored on this page only. A null result may still mean a value is
			// inherited from an ancestor.
			get { return GetNum("Rotate"); }
			set { SetNum("Rotate", value); }
		}
		#endregion

		#region Group

		/// <summary>
		/// The internal value for the Group property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected GroupAttributesElement mEntryGroup;

		/// <summary>
		/// Gets or sets the value of the pdf entry "Group" as a <see cref="GroupAttributesElement"/>.<br/>
		/// A group attributes dictionary indicating that the  page belongs to a group that is composited with the  backdrop before the page is imposed on the output device.
		/// </summary>
		public GroupAttributesElement EntryGroup {
			get { return mEntryGroup != null ? mEntryGroup : (mEntryGroup = GetElement<GroupAttributesElement>("Group", false, null)); }
			set { mEntryGroup = SetElement<GroupAttributesElement>("Group", false, null, value); }
		}
		#endregion

		#region Thumb

		/// <summary>
		/// The internal value for the Thumb property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntryThumb;

		/// <summary>
		/// Gets or sets the value of the pdf entry "Thumb" as a <see cref="ImageXObjectElement"/>.<br/>
		/// A stream object defining the page’s thumbnail image.
		/// </summary>
		public ImageXObjectElement EntryThumb {
			get { return mEntryThumb != null ? mEntryThumb : (mEntryThumb = GetElement<ImageXObjectElement>("Thumb", true, null)); }
			set { mEntryThumb = SetElement<ImageXObjectElement>("Thumb", true, null, value); }
		}
		#endregion

		#region B

		/// <summary>
		/// The internal value for the B property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<BeadElement> mEntryB;

		/// <summary>
		/// Gets or sets the value of the pdf entry "B" as a <see cref="ArrayElement{BeadElement}"/> of <see cref="BeadElement"/>.<br/>
		/// An array of indirect references to article beads  appearing on the page.
		/// </summary>
		public ArrayElement<BeadElement> EntryB {
			get { return mEntryB != null ? mEntryB : (mEntryB = GetArrayElement<BeadElement>("B", true, false, false, null)); }
			set { mEntryB = SetArrayElement<BeadElement>("B", true, false, false, null, value); }
		}
		#endregion

		#region Dur

		/// <summary>
		/// Gets or sets the value of the pdf entry "Dur" as a <see cref="System.Nullable&lt;double&gt;"/>.<br/>
		/// The page’s display duration (also called its advance  timing): the maximum length of time, in seconds, that the page is displayed during presentations before the viewer application automatically advances to the next page. By  default, the viewer does not advance automatically.
		/// </summary>
		public double? EntryDur {
			get { return GetReal("Dur"); }
			set { SetReal("Dur", value); }
		}
		#endregion

		#region Trans

		/// <summary>
		/// The internal value for the Trans property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TransitionElement mEntryTrans;

		/// <summary>
		/// Gets or sets the value of the pdf entry "Trans" as a <see cref="TransitionElement"/>.<br/>
		/// A transition dictionary describing the transition effect to be used when displaying the page during  presentations.
		/// </summary>
		public TransitionElement EntryTrans {
			get { return mEntryTrans != null ? mEntryTrans : (mEntryTrans = GetElement<TransitionElement>("Trans", false, null)); }
			set { mEntryTrans = SetElement<TransitionElement>("Trans", false, null, value); }
		}
		#endregion

		#region Annots

		/// <summary>
		/// The internal value for the Annots property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<AnnotationElement> mEntryAnnots;

		/// <summary>
		/// Gets or sets the value of the pdf entry "Annots" as a <see cref="ArrayElement{AnnotationElement}"/> of <see cref="AnnotationElement"/>.<br/>
		/// An array of annotation dictionaries representing annotations associated with the page.
		/// </summary>
		public ArrayElement<AnnotationElement> EntryAnnots {
			// The autodetect factory picks the concrete annotation element for each item, so items
			// of this array may be subclasses of AnnotationElement.
			get { return mEntryAnnots != null ? mEntryAnnots : (mEntryAnnots = GetArrayElement<AnnotationElement>("Annots", true, false, false, ElementFactories.AutodetectFactory)); }
			set { mEntryAnnots = SetArrayElement<AnnotationElement>("Annots", true, false, false, ElementFactories.AutodetectFactory, value); }
		}
		#endregion

		#region AA

		/// <summary>
		/// The internal value for the AA property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectAdditionalActionsElement mEntryAA;

		/// <summary>
		/// Gets or sets the value of the pdf entry "AA" as a <see cref="PageObjectAdditionalActionsElement"/>.<br/>
		/// An <see cref="AdditionalActionsElement"/> defining actions to be performed when the page is opened or  closed.
		/// </summary>
		public PageObjectAdditionalActionsElement EntryAA {
			get { return mEntryAA != null ? mEntryAA : (mEntryAA = GetElement<PageObjectAdditionalActionsElement>("AA", false, null)); }
			set { mEntryAA = SetElement<PageObjectAdditionalActionsElement>("AA", false, null, value); }
		}
		#endregion

		#region Metadata

		/// <summary>
		/// The internal value for the Metadata property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MetadataStreamElement mEntryMetadata;

		/// <summary>
		/// Gets or sets the value of the pdf entry "Metadata" as a <see cref="MetadataStreamElement"/>.<br/>
		/// A metadata stream that contains descriptive information about the page.
		/// </summary>
		public MetadataStreamElement EntryMetadata {
			get { return mEntryMetadata != null ? mEntryMetadata : (mEntryMetadata = GetElement<MetadataStreamElement>("Metadata", true, null)); }
			set { mEntryMetadata = SetElement<MetadataStreamElement>("Metadata", true, null, value); }
		}
		#endregion

		#region PieceInfo

		/// <summary>
		/// The internal value for the PieceInfo property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<PagePieceDataElement> mEntryPieceInfo;

		/// <summary>
		/// Gets or sets the value of the pdf entry "PieceInfo" as a <see cref="DictElement{PagePieceDataElement}"/> of <see cref="PagePieceDataElement"/>.<br/>
		/// A page-piece dictionary associated with the page.
		/// </summary>
		public DictElement<PagePieceDataElement> EntryPieceInfo {
			get { return mEntryPieceInfo != null ? mEntryPieceInfo : (mEntryPieceInfo = GetDictElement<PagePieceDataElement>("PieceInfo", false, null)); }
			set { mEntryPieceInfo = SetDictElement<PagePieceDataElement>("PieceInfo", false, null, value); }
		}
		#endregion

		#region StructParents

		/// <summary>
		/// Gets or sets the value of the pdf entry "StructParents" as a <see cref="System.Nullable&lt;int&gt;"/>.<br/>
		/// The integer key of the page’s entry in the structural parent tree.
		/// This entry is required if the page contains structural content items (such as marked-content sequences representing article elements).
		/// </summary>
		public int? EntryStructParents {
			get { return GetNum("StructParents"); }
			set { SetNum("StructParents", value); }
		}
		#endregion

		#region ID

		/// <summary>
		/// Gets or sets the value of the pdf entry "ID" as a System.String.<br/>
		/// The digital identifier of the page’s parent Web Capture content set.
		/// </summary>
		public string EntryID {
			get { return GetString("ID"); }
			set { SetString("ID", value); }
		}
		#endregion

		#region PZ

		/// <summary>
		/// Gets or sets the value of the pdf entry "PZ" as a <see cref="System.Nullable&lt;double&gt;"/>.<br/>
		/// The page’s preferred zoom (magnification) factor: the factor by which it should be scaled for optimum viewing when enlarged. A value of 1.0 indicates 100% zoom;  2.0 indicates 200% zoom, and so on.
		/// </summary>
		public double? EntryPZ {
			get { return GetReal("PZ"); }
			set { SetReal("PZ", value); }
		}
		#endregion

		#region SeparationInfo

		/// <summary>
		/// The internal value for the SeparationInfo property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SeparationElement mEntrySeparationInfo;

		/// <summary>
		/// Gets or sets the value of the pdf entry "SeparationInfo" as a <see cref="SeparationElement"/>.<br/>
		/// A separation dictionary that includes information about the separations used on this page.
		/// </summary>
		public SeparationElement EntrySeparationInfo {
			get { return mEntrySeparationInfo != null ? mEntrySeparationInfo : (mEntrySeparationInfo = GetElement<SeparationElement>("SeparationInfo", false, null)); }
			set { mEntrySeparationInfo = SetElement<SeparationElement>("SeparationInfo", false, null, value); }
		}
		#endregion

		#region Tabs

		/// <summary>
		/// Gets or sets the value of the pdf entry "Tabs" as a System.String.<br/>
		/// The tab order that shall be used for annotations on the page.
		/// </summary>
		public string EntryTabs {
			get { return GetName("Tabs"); }
			set { SetName("Tabs", value); }
		}
		#endregion

		#region TemplateInstantiated

		/// <summary>
		/// Gets or sets the value of the pdf entry "TemplateInstantiated" as a System.String.<br/>
		/// The name of the page pagetemplate that was used to create this page.
		/// </summary>
		public string EntryTemplateInstantiated {
			get { return GetName("TemplateInstantiated"); }
			set { SetName("TemplateInstantiated", value); }
		}
		#endregion

		#region PresSteps

		/// <summary>
		/// The internal value for the PresSteps property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NavigationNodeElement mEntryPresSteps;

		/// <summary>
		/// Gets or sets the value of the pdf entry "PresSteps" as a <see cref="NavigationNodeElement"/>.<br/>
		/// A navigation node dictionary representing the first node on the page.
		/// </summary>
		public NavigationNodeElement EntryPresSteps {
			get { return mEntryPresSteps != null ? mEntryPresSteps : (mEntryPresSteps = GetElement<NavigationNodeElement>("PresSteps", false, null)); }
			set { mEntryPresSteps = SetElement<NavigationNodeElement>("PresSteps", false, null, value); }
		}
		#endregion

		#region UserUnit

		/// <summary>
		/// Gets or sets the value of the pdf entry "UserUnit" as a <see cref="System.Nullable&lt;double&gt;"/>.<br/>
		/// A positive number giving the size of default user space units, in multiples of 1/72 inch. The  range of supported values is implementation-dependent.
		/// Default value: 1.0 (user space unit is 1/72 inch).
		/// </summary>
		public double? EntryUserUnit {
			get { return GetReal("UserUnit"); }
			set { SetReal("UserUnit", value); }
		}
		#endregion

		#region VP

		/// <summary>
		/// The internal value for the VP property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ViewportElement> mEntryVP;

		/// <summary>
		/// Gets or sets the value of the pdf entry "VP" as a <see cref="ArrayElement{ViewportElement}"/> of <see cref="ViewportElement"/>.<br/>
		/// An array of viewport dictionaries specifying  rectangular regions of the page.
		/// </summary>
		public ArrayElement<ViewportElement> EntryVP {
			get { return mEntryVP != null ? mEntryVP : (mEntryVP = GetArrayElement<ViewportElement>("VP", false, false, false, null)); }
			set { mEntryVP = SetArrayElement<ViewportElement>("VP", false, false, false, null, value); }
		}
		#endregion

		#region AF

		/// <summary>
		/// The internal value for the AF property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;

		/// <summary>
		/// Gets or sets the value of the pdf entry "AF" as a <see cref="ArrayElement{FileSpecificationElement}"/> of <see cref="FileSpecificationElement"/>.<br/>
		/// An array specifying  the page’s associated files for this page. The AF key at this page level takes a different form but occurs in  the same place in the document hierarchy as the Names’ associated-file entry, which associates file specifications  with the document as a whole. APage associated file shows up as a paperclip attachment on the viewer. This  storage mechanism enables a document to include multiple page-associated files. The file specifications are all  of the Source Type.
		/// </summary>
		public ArrayElement<FileSpecificationElement> EntryAF {
			// Items are built through the file specification factory, which allows more than one
			// representation of a file specification.
			get { return mEntryAF != null ? mEntryAF : (mEntryAF = GetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory)); }
			set { mEntryAF = SetArrayElement<FileSpecificationElement>("AF", false, false, false, ElementFactories.FileSpecificationFactory, value); }
		}
		#endregion

		#region OutputIntents

		/// <summary>
		/// The internal value for the OutputIntents property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OutputIntentElement> mEntryOutputIntents;

		/// <summary>
		/// Gets or sets the value of the pdf entry "OutputIntents" as a <see cref="ArrayElement{OutputIntentElement}"/> of <see cref="OutputIntentElement"/>.<br/>
		/// An array of output intent dictionaries describing  the output conditions for any page appearances device-dependent  graphics colour. Entries for different output intent profiles are to be  present so that each page appearance may be colour converted for different target devices and conditions
		/// </summary>
		public ArrayElement<OutputIntentElement> EntryOutputIntents {
			get { return mEntryOutputIntents != null ? mEntryOutputIntents : (mEntryOutputIntents = GetArrayElement<OutputIntentElement>("OutputIntents", false, false, false, null)); }
			set { mEntryOutputIntents = SetArrayElement<OutputIntentElement>("OutputIntents", false, false, false, null, value); }
		}
		#endregion

		#region DPart

		/// <summary>
		/// The internal value for the DPart property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDPart;

		/// <summary>
		/// Gets or sets the value of the pdf entry "DPart" as a <see cref="DocumentPartElement"/>.<br/>
		/// A document part element within the structure tree that contains the function.
		/// </summary>
		public DocumentPartElement EntryDPart {
			get { return mEntryDPart != null ? mEntryDPart : (mEntryDPart = GetElement<DocumentPartElement>("DPart", true, null)); }
			set { mEntryDPart = SetElement<DocumentPartElement>("DPart", true, null, value); }
		}
		#endregion
		#endregion
		#endregion

		#region ClearCache
		///<inheritdoc cref="Element.ClearCache"/>
		public override void ClearCache() {
			// Every cached wrapper field must be reset here. A field missed here would keep
			// returning a stale wrapper after the underlying atom changes. Entries with no cache
			// field are read directly on each access and need no reset.
			base.ClearCache();
			mEntryParent = null;
			mEntryResources = null;
			mEntryMediaBox = null;
			mEntryCropBox = null;
			mEntryBleedBox = null;
			mEntryTrimBox = null;
			mEntryArtBox = null;
			mEntryBoxColorInfo = null;
			mEntryContents = null;
			mEntryGroup = null;
			mEntryThumb = null;
			mEntryB = null;
			mEntryTrans = null;
			mEntryAnnots = null;
			mEntryAA = null;
			mEntryMetadata = null;
			mEntryPieceInfo = null;
			mEntrySeparationInfo = null;
			mEntryPresSteps = null;
			mEntryVP = null;
			mEntryAF = null;
			mEntryOutputIntents = null;
			// Any new cached entry field should also be cleared in this method.
			mEntryDPart = null;
		}
		#endregion
	}
}
