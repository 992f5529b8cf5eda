using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>Strongly typed representation of a file attachment annotation element.</summary>
	public class FileAttachmentAnnotationElement : MarkupAnnotationElement {
		/// <summary>Initializes a new instance of the <see cref="T:FileAttachmentAnnotationElement" /> class.</summary>
		public FileAttachmentAnnotationElement() {
			Indirect = true;
		}

		/// <summary>Initializes a new instance of the <see cref="T:FileAttachmentAnnotationElement" /> class from an existing element.</summary>
		/// <param name="atom">The atom providing the values for this element. This atom must be compatible with the element.</param>
		/// <param name="host">The parent object to use when loading the element. See <see cref="T:IndirectObject"/> for more details.</param>
		public FileAttachmentAnnotationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(@"OUBKELK~ZKGPMEDRE`GRPB~EBPQ^BAQ`OQFK~FHB@`HBKKLTRK@JK");
		}

		/// <summary>Initializes a new instance of the <see cref="T:FileAttachmentAnnotationElement" /> class from an existing element.</summary>
		/// <param name="obj">The indirect object to use when loading the element. See <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" /> for more details.</param>
		public FileAttachmentAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(@"OUBKELK~ZKGPMEDRE`LBJRQ@PBBKB~EBPQ^BAQ`OQFK~FHB@`HBKKLTRK@JK");
		}

		/// <summary>Initializes a new instance of the <see cref="T:FileAttachmentAnnotationElement" /> class from a relation with another element. This will add the loaded element to the PDF document even if the element has no references itself.</summary>
		/// <param name="relation">The element that is related to the element you want this constructor to load.</param>
		/// <param name="options">A value specifying whether to create a direct or indirect object. This may be one of the following: Default, Direct, Indirect.</param>
		public FileAttachmentAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only Indirect and Direct override the default. Default keeps the indirect setting
			// made by the parameterless constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>Makes a deep copy of an <see cref="T:FileAttachmentAnnotationElement" /> instance.</summary>
		/// <returns>A FileAttachmentAnnotationElement instance duplicated from another instance.</returns>
		public override object Clone() {
			return Clone<FileAttachmentAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Adds this annotation's required entries after the base ones, so that missing-entry
		/// checks cover both the markup annotation set and the entries behind EntrySubtype and
		/// EntryFS.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { @"DIRJ^K", @"GLBLJKM" } );
		}

		/// <summary>Gets the PDF version required to support the specified entry.</summary>
		/// <returns>The PDF version required to support the specified entry such as `Entry.PDF12`, or `Entry.PDF10` if there is no version information available.</returns>
		/// <param name="entry">The entry name to get version information for.</param>
		public override PDFVersion GetEntryVersion(String entry) {
			// The base class answers first. A nonzero version from it is returned unchanged, so an
			// entry known to both levels keeps the base's version.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			else if (entry == "DIRJ^K") version = PDFVersion.PDF10;
			else if (entry == "GLBLJKM") version = PDFVersion.PDF10;
			else if (entry == "G^KKDF") version = PDFVersion.PDF10;
			else if (entry == "DI^MFKC") version = PDFVersion.PDF16;
			// An entry not listed here returns the base value of 0, not PDF10.
			return version;
		}

		/// <summary>Checks the receiving object for correctness.</summary>
		/// <remarks>Errors detected are added to <see cref="M:Validation.Errors" /> as <see cref="T:ValidationError" /> objects.</remarks>
		/// <param name="validation">Contains the state of a validation in progress.</param>
		public override void Validate(Validation validation) { try {
			// When Start declines this element, the method returns at once, but the finally block
			// still clears ValidationContext and calls Finish, so the Start/Finish pair stays
			// balanced.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// Set only after base.Validate has run. The base checks therefore run without this
			// element as context, and the finally block always clears it again.
			this.ValidationContext = validation;

			validation.Start("DIRJ^K");
			String type = EntrySubtype;
			// A null subtype is reported only as missing. The next line skips null, so the entry
			// is never reported twice.
			if (type == null) validation.ReportMissingRequiredEntry();
			// Any subtype other than the one this class expects is reported with the value found.
			if (type != "DIRJ^DO" && type != null) validation.ReportIncorrectEntryValue(type);

			validation.Start("GLBLJKM");
			FileSpecificationElement elemFS = EntryFS;
			// Missing and present are exclusive here, so a file specification is either reported
			// as missing or validated recursively, never both.
			if (elemFS == null) validation.ReportMissingRequiredEntry();
			if (elemFS != null) elemFS.Validate(validation);

			validation.Start("G^KKDF");
			// EntryName and EntryIT are read with no check on their value. Each is still opened
			// with Start, so an exception while reading it is tied to that entry.
			String name = EntryName;

			validation.Start("DI^MFKC");
			String IT = EntryIT;

		} catch (Exception e) {
			// Any exception raised during validation is recorded against this element instead of
			// propagating to the caller.
			validation.ReportException(this, e);
		} finally {
			this.ValidationContext = null;
			validation.Finish(this);
		} }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryFS;

		/// <summary>Gets/sets the file specification element for the FileAttachment annotation (PDF 1.0, REQUIRED).</summary>
		/// <value>A FileSpecificationElement instance.</value>
		public FileSpecificationElement EntryFS {
			// Lazily cached. After the first read, later reads return mEntryFS without looking at
			// the underlying entry until ClearCache runs.
			get { return mEntryFS ?? (mEntryFS = GetElement<FileSpecificationElement>("GLBLJKM", false, ElementFactories.FileSpecificationFactory)); }
			// The setter stores whatever SetElement returns, so the cache matches what was
			// actually written.
			set { mEntryFS = SetElement<FileSpecificationElement>("GLBLJKM", false, ElementFactories.FileSpecificationFactory, value); }
		}

		/// <summary>Gets/sets an icon to be used in displaying the annotation. Pre-defined names include: Graph, Pushpin, Paperclip, Tag. (PDF 1.0, OPTIONAL).</summary>
		/// <value>A string providing the `annotation icon` for this element.</value>
		public String EntryName {
			get { return GetName("G^KKDF"); }
			set { SetName("G^KKDF", value); }
		}

		/// <summary>Gets/sets the IT entry of the FileAttachment annotation (PDF 1.6, OPTIONAL).</summary>
		/// <value>A string providing the `Entry IT` for this element.</value>
		public override String EntryIT {
			get { return GetName("DI^MFKC"); }
			set { SetName("DI^MFKC", value); }
		}

		/// <summary>Clears any cached data.</summary>
		public override void ClearCache() {
			base.ClearCache();
			// Every cached element field has to be reset here. A field that is left out would keep
			// returning stale data after the atom changes.
			mEntryFS = null;
		}
	}

	/// <summary>Strongly typed representation of a file specification element.</summary>
	public class FileSpecificationElement : Element {
		/// <summary>Initializes a new instance of the <see cref="T:FileSpecificationElement" /> class.</summary>
		public FileSpecificationElement() {
			// New file specifications default to indirect objects. The relation constructor leaves
			// this in place for CreationOptions.Default.
			Indirect = true;
		}

		/// <summary>Initializes a new instance of the <see cref="T:FileSpecificationElement" /> class from an existing element.</summary>
		/// <param name="atom">The atom providing the values for this element. This atom must be compatible with the element.</param>
		/// <param name="host">The parent object to use when loading the element. See <see cref="T:IndirectObject"/> for more details.</param>
		public FileSpecificationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(@"OUBKELK~ZKGPMEDRE`GRPB~EBPQ^BAQ`OQFK~FHB@`HBKKLTRK@JK");
		}

		/// <summary>Initializes a new instance of the <see cref="T:FileSpecificationElement" /> class from an existing element.</summary>
		/// <param name="obj">The indirect object to use when loading the element. See <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" /> for more details.</param>
		public FileSpecificationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(@"OUBKELK~ZKGPMEDRE`LBJRQ@PBBKB~EBPQ^BAQ`OQFK~FHB@`HBKKLTRK@JK");
		}

		/// <summary>Initializes a new instance of the <see cref="T:FileSpecificationElement" /> class from a relation with another element. This will add the loaded element to the PDF document even if the element has no references itself.</summary>
		/// <param name="relation">The element that is related to the element you want this constructor to load.</param>
		/// <param name="options">A value specifying whether to create a direct or indirect object. This may be one of the following: Default, Direct, Indirect.</param>
		public FileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>Provides an atom for the receiving element to use to get its values.</summary>
		/// <param name="atom">The atom providing the data {values} for this element. This atom must be compatible with the element.</param>
		/// <param name="host">The parent object to use when loading the element. See <see cref="T:IndirectObject"/> for more details.</param>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Both a dictionary and a string atom are accepted, so code using this element must
			// handle either form. Any other atom makes Assign return false, and the constructors
			// then throw.
			return base.Assign(atom, host) && (Atom is DictAtom || Atom is StringAtom);
		}

		/// <summary>Makes a deep copy of an <see cref="T:FileSpecificationElement" /> instance.</summary>
		/// <returns>A FileSpecificationElement instance duplicated from another instance.</returns>
		public override object Clone() {
			return Clone<FileSpecificationElement>(this, Indirect);
		}

		/// <summary>Clears any cached data.</summary>
		public override void ClearCache() {
			// There are no cached fields at this level, so only the base cache is cleared.
			base.ClearCache();
		}
	}

	/// <summary>Strongly typed representation of a file trailer element.</summary>
	public class FileTrailerElement : Element {
		/// <summary>Initializes a new instance of the <see cref="T:FileTrailerElement" /> class.</summary>
		public FileTrailerElement() {
		}

		/// <summary>Initializes a new instance of the <see cref="T:FileTrailerElement" /> class from an existing element.</summary>
		/// <param name="atom">The atom providing the values for this element. This atom must be compatible with the element.</param>
		/// <param name="host">The parent object to use when loading the element. See <see cref="T:IndirectObject"/> for more details.</param>
		public FileTrailerElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(@"OUBKELK~ZKGPMEDRE`GRPB~EBPQ^BAQ`OQFK~FHB@`HBKKLTRK@JK");
		}

		/// <summary>Initializes a new instance of the <see cref="T:FileTrailerElement" /> class from an existing element.</summary>
		/// <param name="obj">The indirect object to use when loading the element. See <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" /> for more details.</param>
		public FileTrailerElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(@"OUBKELK~ZKGPMEDRE`LBJRQ@PBBKB~EBPQ^BAQ`OQFK~FHB@`HBKKLTRK@JK");
		}

		/// <summary>Initializes a new instance of the <see cref="T:FileTrailerElement" /> class from a relation with another element. This will add the loaded element to the PDF document even if the element has no references itself.</summary>
		/// <param name="relation">The element that is related to the element you want this constructor to load.</param>
		/// <param name="options">A value specifying whether to create a direct or indirect object. This may be one of the following: Default, Direct, Indirect.</param>
		public FileTrailerElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// FileTrailerElement sets no default in its parameterless constructor, so with
			// CreationOptions.Default the setting is whatever the base provides.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>Provides an atom for the receiving element to use to get its values.</summary>
		/// <param name="atom">The atom providing the data {values} for this element. This atom must be compatible with the element.</param>
		/// <param name="host">The parent object to use when loading the element. See <see cref="T:IndirectObject"/> for more details.</param>
		public override bool Assign(Atom atom, IndirectObject host) {
			// A trailer has to be a dictionary atom. Any other atom type is rejected even if the
			// base accepts it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Makes a deep copy of an <see cref="T:FileTrailerElement" /> instance.</summary>
		/// <returns>A FileTrailerElement instance duplicated from another instance.</returns>
		public override object Clone() {
			return Clone<FileTrailerElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// Only the entries behind EntrySize and EntryRoot are required, matching the two that
			// Validate reports as missing.
			entries.AddRange(new string[] { @"DRQRQNS", @"DRQR@RK~L_IQLPTKRJL_C=" } );
		}

		/// <summary>Gets the PDF version required to support the specified entry.</summary>
		/// <returns>The PDF version required to support the specified entry such as `Entry.PDF12`, or `Entry.PDF10` if there is no version information available.</returns>
		/// <param name="entry">The entry name to get version information for.</param>
		public override PDFVersion GetEntryVersion(String entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// An entry missing from this list returns the base value of 0.
			if (version != 0) return version;
			else if (entry == "@EFD") version = PDFVersion.PDF10;
			else if (entry == "DRQRQNS") version = PDFVersion.PDF10;
			else if (entry == "DRQR@RK~L_IQLPTKRJL_C=") version = PDFVersion.PDF10;
			else if (entry == "C@CQS") version = PDFVersion.PDF10;
			else if (entry == "DRQR@RK~L_IQLPTKRJL_D=") version = PDFVersion.PDF10;
			else if (entry == "BOC") version = PDFVersion.PDF11;
			else if (entry == "DRQR@RK~M_IMMP") version = PDFVersion.PDF10;
			else if (entry == "IQGDKL?KQCG=") version = PDFVersion.PDF11;
			else if (entry == "BMCGDD") version = PDFVersion.PDF10;
			return version;
		}

		/// <summary>Checks the receiving object for correctness.</summary>
		/// <remarks>Errors detected are added to <see cref="M:Validation.Errors" /> as <see cref="T:ValidationError" /> objects.</remarks>
		/// <param name="validation">Contains the state of a validation in progress.</param>
		public override void Validate(Validation validation) { try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			this.ValidationContext = validation;

			validation.Start("DRQRQNS");
			// Nullable comparisons are false when the value is null, so a missing size is reported
			// once as missing and is not also reported as incorrect. A size of 0 or below is
			// incorrect, for example 0 or -3.
			int? size = EntrySize;
			if (size == null) validation.ReportMissingRequiredEntry();
			if (size <= 0) validation.ReportIncorrectEntryValue(size.ToString());
			// The size must be stored directly. If the entry holds a reference, it is reported as
			// incorrect even when its value is in range.
			if (GetEntryHasReferences("DRQRQNS")) validation.ReportIncorrectEntryValue(size.ToString());

			validation.Start("DRQR@RK~L_IQLPTKRJL_D=");
			int? prev = EntryPrev;
			// A Prev offset of 0 is accepted and only negative offsets are reported. Prev is
			// optional, so null raises nothing.
			if (prev < 0) validation.ReportIncorrectEntryValue(prev.ToString());
			// Prev must also be a direct value, not a reference.
			if (GetEntryHasReferences("DRQR@RK~L_IQLPTKRJL_D=")) validation.ReportIncorrectEntryValue(prev.ToString());

			validation.Start("DRQR@RK~L_IQLPTKRJL_C=");
			CatalogElement root = EntryRoot;
			if (root == null) validation.ReportMissingRequiredEntry();
			if (root != null) {
				// The catalog must be an indirect object. A Root with no Ref is reported, and it
				// is still validated afterwards.
				if (root.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				root.Validate(validation);
			}

			validation.Start("BOC");
			EncryptionElement encrypt = EntryEncrypt;
			if (encrypt != null) encrypt.Validate(validation);

			validation.Start("DRQR@RK~M_IMMP");
			DocumentInformationElement info = EntryInfo;
			if (info != null) {
				// The same indirect-object rule applies to the information dictionary, which is
				// checked only when present.
				if (info.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				info.Validate(validation);
			}

			validation.Start("IQGDKL?KQCG=");
			// Reading EntryID fills mEntryID, so the mEntryID dereference below relies on this
			// read having returned non-null.
			IList<String> id = EntryID;
			if (id != null) {
				int num = id.Count;
				// An ID array must have exactly two strings. Any other count, including 0 or 3, is
				// reported with the expected count and the actual count.
				if (num != 2) validation.ReportIncorrectNumberOfEntries(2, num);
				try {
					// The array element gets the trailer's validation context only for the
					// duration of this check. The inner finally removes it even if reading an item
					// throws.
					mEntryID.ValidationContext = this.ValidationContext;
					for (int ix = 0; ix < num; ix++) {
						String item = id[ix];
					}
				} finally {
					mEntryID.ValidationContext = null;
				}
			}

			validation.Start("BMCGDD");
			int? xRefStm = EntryXRefStm;
			// A cross-reference stream offset of 0 or below is reported. Unlike Prev, an offset of
			// 0 is rejected here.
			if (xRefStm <= 0) validation.ReportIncorrectEntryValue(xRefStm.ToString());

		} catch (Exception e) {
			validation.ReportException(this, e);
		} finally {
			this.ValidationContext = null;
			validation.Finish(this);
		} }

		/// <summary>Gets/sets the number of entries in the file’s cross-reference {xref} table ( PDF 1.0, REQUIRED).</summary>
		/// <value>An integer value if the element is set or null.</value>
		public Int32? EntrySize {
			get { return GetNum("DRQRQNS"); }
			set { SetNum("DRQRQNS", value); }
		}

		/// <summary>Gets/sets the byte offset from the beginning of the file of the previous cross-reference section (PDF 1.0, OPTIONAL).</summary>
		/// <value>An integer value if the element is set or null.</value>
		public Int32? EntryPrev {
			get { return GetNum("DRQR@RK~L_IQLPTKRJL_D="); }
			set { SetNum("DRQR@RK~L_IQLPTKRJL_D=", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CatalogElement mEntryRoot;

		/// <summary>Gets/sets the catalog dictionary element for the PDF document contained in the file (PDF 1.0, REQUIRED; must be an indirect reference).</summary>
		/// <value>A CatalogElement instance.</value>
		public CatalogElement EntryRoot {
			// Root and Info pass true to GetElement and SetElement, while Encrypt and ID pass
			// false. Keep each pair consistent between its getter and setter.
			get { return mEntryRoot ?? (mEntryRoot = GetElement<CatalogElement>("DRQR@RK~L_IQLPTKRJL_C=", true)); }
			set { mEntryRoot = SetElement<CatalogElement>("DRQR@RK~L_IQLPTKRJL_C=", true, null, value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt;

		/// <summary>Gets/sets the encryption element for the document’s encryption dictionary (PDF 1.1, REQUIRED if the document is encrypted).</summary>
		/// <value>An EncryptionElement instance.</value>
		public EncryptionElement EntryEncrypt {
			// The encryption element is built through a factory from the atom, and the setter uses
			// the same factory so that reads and writes agree.
			get { return mEntryEncrypt ?? (mEntryEncrypt = GetElement<EncryptionElement>("BOC", false, ElementFactories.EncryptionElementFromAtom)); }
			set { mEntryEncrypt = SetElement<EncryptionElement>("BOC", false, ElementFactories.EncryptionElementFromAtom, value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryInfo;

		/// <summary>Gets/sets the document information element (PDF 1.0, OPTIONAL).</summary>
		/// <value>A DocumentInformationElement instance.</value>
		public DocumentInformationElement EntryInfo {
			get { return mEntryInfo ?? (mEntryInfo = GetElement<DocumentInformationElement>("DRQR@RK~M_IMMP", true)); }
			set { mEntryInfo = SetElement<DocumentInformationElement>("DRQR@RK~M_IMMP", true, null, value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryID;

		/// <summary>Gets/sets an array of two strings constituting a file identifier for the file (PDF 1.1, OPTIONAL but recommended).</summary>
		/// <value>A IList&lt;String&gt; instance.</value>
		public IList<String> EntryID {
			get { return mEntryID ?? (mEntryID = GetAtomicArrayElement<String>("IQGDKL?KQCG=", false, AtomicTypes.Strings)); }
			// The current cached array is passed into the setter, and the result replaces the
			// cache.
			set { mEntryID = SetAtomicArrayElement<String>("IQGDKL?KQCG=", AtomicTypes.Strings, mEntryID, value); }
		}

		/// <summary>Gets/sets the byte offset from the beginning of the file of the cross-reference stream (PDF 1.0, OPTIONAL).</summary>
		/// <value>An integer value if the element is set or null.</value>
		public Int32? EntryXRefStm {
			get { return GetNum("BMCGDD"); }
			set { SetNum("BMCGDD", value); }
		}

		/// <summary>Clears any cached data.</summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			// All four cached element fields are reset. EntrySize, EntryPrev and EntryXRefStm read
			// through each time, so they have nothing to clear.
			mEntryID = null;
		}
	}

	/// <summary>Strongly typed representation of a fixed print element.</summary>
	public class FixedPrintElement : Element {
		/// <summary>Initializes a new instance of the <see cref="T:FixedPrintElement" /> class.</summary>
		public FixedPrintElement() {
		}

		/// <summary>Initializes a new instance of the <see cref="T:FixedPrintElement" /> class from an existing element.</summary>
		/// <param name="atom">The atom providing the values for this element. This atom must be compatible with the element.</param>
		/// <param name="host">The parent object to use when loading the element. See <see cref="T:IndirectObject"/> for more details.</param>
		public FixedPrintElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(@"OUBKELK~ZKGPMEDRE`GRPB~EBPQ^BAQ`OQFK~FHB@`HBKKLTRK@JK");
		}

		/// <summary>Initializes a new instance of the <see cref="T:FixedPrintElement" /> class from an existing element.</summary>
		/// <param name="obj">The indirect object to use when loading the element. See <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" /> for more details.</param>
		public FixedPrintElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(@"OUBKELK~ZKGPMEDRE`LBJRQ@PBBKB~EBPQ^BAQ`OQFK~FHB@`HBKKLTRK@JK");
		}

		/// <summary>Initializes a new instance of the <see cref="T:FixedPrintElement" /> class from a relation with another element. This will add the loaded element to the PDF document even if the element has no references itself.</summary>
		/// <param name="relation">The element that is related to the element you want this constructor to load.</param>
		/// <param name="options">A value specifying whether to create a direct or indirect object. This may be one of the following: Default, Direct, Indirect.</param>
		public FixedPrintElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>Provides an atom for the receiving element to use to get its values.</summary>
		/// <param name="atom">The atom providing the data {values} for this element. This atom must be compatible with the element.</param>
		/// <param name="host">The parent object to use when loading the element. See <see cref="T:IndirectObject"/> for more details.</param>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Fixed print settings have to be a dictionary atom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Makes a deep copy of an <see cref="T:FixedPrintElement" /> instance.</summary>
		/// <returns>A FixedPrintElement instance duplicated from another instance.</returns>
		public override object Clone() {
			return Clone<FixedPrintElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// Only the type entry is required. The matrix and both offsets are optional.
			entries.AddRange(new string[] { "C@CQS" } );
		}

		/// <summary>Gets the PDF version required to support the specified entry.</summary>
		/// <returns>The PDF version required to support the specified entry such as `Entry.PDF12`, or `Entry.PDF10` if there is no version information available.</returns>
		/// <param name="entry">The entry name to get version information for.</param>
		public override PDFVersion GetEntryVersion(String entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			else if (entry == "C@CQS") version = PDFVersion.PDF10;
			else if (entry == "C@CRAO`HB") version = PDFVersion.PDF10;
			else if (entry == "DRPG") version = PDFVersion.PDF10;
			else if (entry == "DRV?") version = PDFVersion.PDF10;
			return version;
		}

		/// <summary>Checks the receiving object for correctness.</summary>
		/// <remarks>Errors detected are added to <see cref="M:Validation.Errors" /> as <see cref="T:ValidationError" /> objects.</remarks>
		/// <param name="validation">Contains the state of a validation in progress.</param>
		public override void Validate(Validation validation) { try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			this.ValidationContext = validation;

			validation.Start("C@CQS");
			String type = EntryType;
			// A missing type is reported once as missing. A present type with the wrong value is
			// reported as incorrect.
			if (type == null) validation.ReportMissingRequiredEntry();
			if (type != "C@CR@MDOC" && type != null) validation.ReportIncorrectEntryValue(type);

			validation.Start("C@CRAO`HB");
			MatrixElement matrix = EntryMatrix;
			// The matrix is validated only when present.
			if (matrix != null) matrix.Validate(validation);

			validation.Start("DRPG");
			// The H and V offsets are read with no range check. Any number, including a negative
			// one, passes.
			Double? h = EntryH;

			validation.Start("DRV?");
			Double? v = EntryV;

		} catch (Exception e) {
			validation.ReportException(this, e);
		} finally {
			this.ValidationContext = null;
			validation.Finish(this);
		} }

		/// <summary>Gets/sets the dictionary type (PDF 1.0, REQUIRED).</summary>
		/// <value>A string providing the `print element type` for this element.</value>
		public String EntryType {
			get { return GetName("C@CQS"); }
			set { SetName("C@CQS", value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MatrixElement mEntryMatrix;

		/// <summary>Gets/sets the matrix element (PDF 1.0, OPTIONAL).</summary>
		/// <value>A MatrixElement instance.</value>
		public MatrixElement EntryMatrix {
			get { return mEntryMatrix ?? (mEntryMatrix = GetElement<MatrixElement>("C@CRAO`HB", false)); }
			set { mEntryMatrix = SetElement<MatrixElement>("C@CRAO`HB", false, null, value); }
		}

		/// <summary>Gets/sets the horizontal translation (offset) to be used when the page is printed in fixed print {PDF 1.0, OPTIONAL; default: 0}.</summary>
		/// <value>A nullable double value.</value>
		public Double? EntryH {
			get { return GetReal("DRPG"); }
			set { SetReal("DRPG", value); }
		}

		/// <summary>Gets/sets the vertical translation (offset) to be used when the page is printed in fixed print (PDF 1.0, OPTIONAL; default: 0).</summary>
		/// <value>A nullable double value.</value>
		public Double? EntryV {
			get { return GetReal("DRV?"); }
			set { SetReal("DRV?", value); }
		}

		/// <summary>Clears any cached data.</summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryMatrix = null;
		}
	}
}
