using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  #region FormXObjectElement

  /// <summary>
  /// Represents an XObject element of type Form as defined in the PDF specification. Form XObjects contain either
  /// vector drawing instructions or may contain references to external data [pdfref17 4.9].
  /// It is a <see cref="DictAtom"/> based object that shares
  /// the same underlying structure as an <see cref="IndirectObject"/> when assigned. The possible states of a <see cref="FormXObjectElement"/>
  /// are in <see cref="Element.Assigned"/> and <see cref="Element.Unassigned"/>.
  /// </summary>
  /// <remarks>
  /// <para>A <see cref="FormXObjectElement"/> is a <see cref="DictAtom"/> based object that shares
  /// the same underlying structure as an <see cref="IndirectObject"/> when assigned.</para>
  /// <para>
  /// <list type="ul">
  /// <listheader>Info</listheader>
  /// <item><description>Namespace: <see cref="WebAlvetor.ABCpdf12.Elements" /></description></item>
  /// <item><description>Isolation: In-Process</description></item>
  /// <item><description>Thread Safety: Unsafe</description></item>
  /// <item><description>Threading: It is important to only use a given ABCpdf object on a single thread.</description></item>
  /// </list>
  /// </para>
  /// <para>Properties in <see cref="FormXObjectElement"/> may be accessed without the need to call
  /// assign and [applicable] create. Accessing optional properties that
  /// are not currently present in the underlying PDF will not create a dictionary entry. Once the entry
  /// has been created by setting the corresponding property, it will persist in the underlying PDF.
  /// Two helper methods <see cref="object.Equals(object)"/> and <see cref="object.GetHashCode()" />,
  /// are also provided. Rather than overriding the standard comparison semantics which are based on identity,
  /// these methods can be used to alter the default behaviour.</para>
  /// <para>Additionally, <see cref="Element"/> exposes an event API that can be used to track changes to the object
  /// including changes made by its parent or any of its children. It also provides an expressive API that can be used
  /// to implement more advanced validation logic, it also forms the foundation of the current <see cref="Element.Validate(Validation)"/> implementation..</para>
  /// </remarks>
  /// <seealso cref="Element"/>
  /// <seealso cref="XObjectElement"/>
  /// <seealso cref="IndirectObject"/>
  public class FormXObjectElement : XObjectElement
  {
    #region fields

    /// <summary>
    /// Each mEntry field caches the wrapper built on first read of its entry; the field stays null
    /// until then, and ClearCache resets it so the next read rebuilds from the dictionary.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryBBox;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryMatrix;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ResourceElement mEntryResources;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupAttributesElement mEntryGroup;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ReferenceElement mEntryRef;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<PagePieceDataElement> mEntryPieceInfo;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected OpiVersionElement mEntryOPI;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryOC;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MeasureElement mEntryMeasure;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PointDataElement mEntryPtData;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<ColorSpaceElement> mEntryColorants;

    #endregion

    #region constructors

    /// <summary>
    /// An uninitialized instance.
    /// </summary>
    public FormXObjectElement()
    {
      // Form XObjects are built as indirect objects unless a constructor chosen later overrides
      // this; the relation constructor may switch it to direct.
      Indirect = true;
    }

    /// <summary>
    /// Creates an element wrapper around an existing <see cref="Atom"/>.
    /// Alternatively, use <see cref="Element.Assign(Atoms.Atom, IWrapper)"/> or the properties such as
    /// <see cref="IndirectObject.Resources"/> where possible. A <see cref="FormXObjectElement"/> can also be created directly
    /// from an <see cref="IndirectObject"/>, see <see cref="Element.FormXObjectIndirectFactory"/>.
    /// </summary>
    /// <param name="atom">A valid <see cref="Atom"/>, see <see cref="Atom"/> and it's utility methods for
    /// help with determining whether this can be used sucessfully.</param>
    /// <param name="host">The <see cref="IndirectObject"/> to identify with. If provided, it is necessary for
    /// some operations on the wrapper.</param>
    /// <exception cref="System.ArgumentException">Thrown when the <see cref="Atom"/> cannot be successfully assigned.</exception>
    public FormXObjectElement(Atom atom, IndirectObject host)
      : this()
    {
      // Assign reports failure by returning false, so an atom that cannot back this type throws
      // here rather than leaving a half-built wrapper.
      if (!Assign(atom, host))
        throw new ArgumentException(InvalidAssignmentExceptionMessage);
    }

    /// <summary>
    /// Creates a <see cref="FormXObjectElement"/> from an existing <see cref="IndirectObject"/>.
    /// Alternatively, either use <see cref="Element.Assign(Atom, IWrapper)"/>,
    /// set the host property to assign the underlying atom to the parameter or the factory variant
    /// <see cref="Element.FormXObjectIndirectFactory"/> can also be used.
    /// </summary>
    /// <param name="obj">A valid <see cref="IndirectObject"/>, see <see cref="IndirectObject"/> and it's utility methods for
    /// help with determining whether this can be used sucessfully.</param>
    /// <exception cref="ArgumentException">Thrown when the <see cref="IndirectObject"/> cannot be successfully assigned.</exception>
    public FormXObjectElement(IndirectObject obj)
      : this()
    {
      // Same rule as the atom constructor: a failed assignment throws instead of returning an
      // unassigned element.
      if (!Assign(obj))
        throw new ArgumentException(InvalidAssignmentExceptionMessage);
    }

    /// <summary>
    /// Creates an element wrapper around a <see cref="Atom"/> that is returned
    /// by referencing a key directly from the provided <see cref="Element"/>.
    /// </summary>
    /// <param name="relation">An <see cref="Element"/> from which the <see cref="Element.Host"/>
    /// and other values are retrived. For example, where this is an optional key, use
    /// <see cref="Element.Exists"/> to determine whether this key exists before use.</param>
    /// <param name="options">Control whether the created object is direct or indirect. The default
    /// is to implicity create indirect object's for any nested indirect object references.</param>
    /// <exception cref="InvalidOperationException">Thrown when a non-optional value that the method attempts to read, does not exist.</exception>
    public FormXObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      // Only the explicit Indirect and Direct options change the flag; Default keeps the indirect
      // setting made by the parameterless constructor.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      // The new dictionary is created in the relation's host document, so relation must already
      // have a Host.
      Create(relation.Host);
    }

    #endregion

    #region methods
    public override object Clone()
    {
      // The clone keeps this element's direct or indirect setting.
      return Clone<FormXObjectElement>(this, Indirect);
    }

    /// <inheritdoc />
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // Base entries come first and this type appends its own, so the list can hold a key the base
      // also named.
      entries.AddRange(new string[] { Keys2.Subtype, Keys2.BBox, Keys2.Resources, Keys2.LastModified, Keys2.StructParent, Keys2.StructParents, Keys2.Name });
    }

    /// <inheritdoc />
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A nonzero version from the base class wins, so an entry the base already dates is never
      // redated by the switch below.
      PDFVersion baseVersion = base.GetEntryVersion(entry);
      if (baseVersion != 0)
        return baseVersion;
      switch (entry)
      {
        case Keys2.Subtype: return PDFVersion.PDF10;
        case Keys2.FormType: return PDFVersion.PDF10;
        case Keys2.BBox: return PDFVersion.PDF10;
        case Keys2.Matrix: return PDFVersion.PDF10;
        case Keys2.Resources: return PDFVersion.PDF12;
        case Keys2.Group: return PDFVersion.PDF14;
        case Keys2.Ref: return PDFVersion.PDF14;
        case Keys2.Metadata: return PDFVersion.PDF14;
        case Keys2.PieceInfo: return PDFVersion.PDF13;
        case Keys2.LastModified: return PDFVersion.PDF13;
        case Keys2.StructParent: return PDFVersion.PDF13;
        case Keys2.StructParents: return PDFVersion.PDF13;
        // The flags combine with bitwise OR: this entry dates from PDF 1.2 and also carries the
        // PDF 2.0 deprecation mark.
        case Keys2.OPI: return PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
        case Keys2.OC: return PDFVersion.PDF15;
        // Three flags combine here: introduced in 1.0, obsolescent in 1.7 and deprecated in 2.0.
        case Keys2.Name: return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
        case Keys2.Measure: return PDFVersion.PDF17Extension3;
        case Keys2.PtData: return PDFVersion.PDF17Extension3;
        case Keys2.MarkStyle: return PDFVersion.PDF14;
        case Keys2.Colorants: return PDFVersion.PDF14;
      }
      // Reached only for keys neither the base nor this switch knows, and baseVersion is zero at
      // that point.
      return baseVersion;
    }

    /// <summary>
    /// Each entry is checked in turn under its own validation.Start key, so reports are attached to
    /// that key; an exception is reported against this element instead of escaping.
    /// </summary>
    public override void Validate(Validation validation)
    {
      try
      {
        // A false return from Start ends validation of this element at once; the finally block
        // still calls Finish.
        if (!validation.Start(this))
          return;
        base.Validate(validation);
        // Set after base validation so the base does not see this context; cleared in finally so a
        // throw cannot leave it set.
        ValidationContext = validation;

        validation.Start(Keys2.Subtype);
        string EntrySubtype = this.EntrySubtype;
        // A missing Subtype is reported once; the null check in the switch default keeps it from
        // also being reported as a wrong value.
        if (EntrySubtype == null)
          validation.ReportMissingRequiredEntry();
        switch (EntrySubtype)
        {
          case SubtypeValues.Form: break;
          // Any Subtype other than Form is reported by its value.
          default: if (EntrySubtype != null) validation.ReportIncorrectEntryValue(EntrySubtype); break;
        }

        validation.Start(Keys2.FormType);
        int? EntryFormType = this.EntryFormType;
        switch (EntryFormType)
        {
          case 1: break;
          // FormType is optional, so null passes; any value other than 1 is reported.
          default: if (EntryFormType != null) validation.ReportIncorrectEntryValue(EntryFormType.ToString()); break;
        }

        validation.Start(Keys2.BBox);
        RectangleElement EntryBBox = this.EntryBBox;
        if (EntryBBox == null)
          validation.ReportMissingRequiredEntry();
        if (EntryBBox != null)
          EntryBBox.Validate(validation);

        validation.Start(Keys2.Matrix);
        IList<double> EntryMatrix = this.EntryMatrix;
        if (EntryMatrix != null)
        {
          int countEntryMatrix = EntryMatrix.Count;
          // A matrix must hold exactly six numbers; for example, a four-item array reports
          // expected 6, found 4.
          if (countEntryMatrix != 6)
            validation.ReportIncorrectNumberOfEntries(6, countEntryMatrix);
          try
          {
            // Reading each item with the context attached lets the array wrapper report items that
            // are not numbers; the finally block detaches the context even if a read throws.
            mEntryMatrix.ValidationContext = ValidationContext;
            for (int i = 0; i < countEntryMatrix; i++)
              _ = EntryMatrix[i];
          }
          finally
          {
            mEntryMatrix.ValidationContext = null;
          }
        }

        validation.Start(Keys2.Resources);
        ResourceElement EntryResources = this.EntryResources;
        if (EntryResources != null)
          EntryResources.Validate(validation);

        validation.Start(Keys2.Group);
        GroupAttributesElement EntryGroup = this.EntryGroup;
        if (EntryGroup != null)
          EntryGroup.Validate(validation);

        validation.Start(Keys2.Ref);
        ReferenceElement EntryRef = this.EntryRef;
        if (EntryRef != null)
          EntryRef.Validate(validation);

        validation.Start(Keys2.Metadata);
        MetadataStreamElement EntryMetadata = this.EntryMetadata;
        if (EntryMetadata != null)
        {
          // Metadata must be an indirect object; a null Ref means it is stored inline.
          if ((EntryMetadata.Ref == null) && (ValidationContext != null))
            ValidationContext.ReportNotIndirectObject();
          EntryMetadata.Validate(validation);
        }

        validation.Start(Keys2.PieceInfo);
        DictElement<PagePieceDataElement> EntryPieceInfo = this.EntryPieceInfo;
        // Null values in the PieceInfo dictionary are skipped, not reported.
        if (EntryPieceInfo != null)
          foreach (KeyValuePair<string, PagePieceDataElement> item in EntryPieceInfo)
            if (item.Value != null)
              item.Value.Validate(validation);

        validation.Start(Keys2.LastModified);
        // LastModified, StructParent, StructParents, Name and MarkStyle are read only so that
        // Start has opened their keys; their values get no further check.
        string EntryLastModified = this.EntryLastModified;

        validation.Start(Keys2.StructParent);
        int? EntryStructParent = this.EntryStructParent;

        validation.Start(Keys2.StructParents);
        int? EntryStructParents = this.EntryStructParents;

        validation.Start(Keys2.OPI);
        OpiVersionElement EntryOPI = this.EntryOPI;
        if (EntryOPI != null)
          EntryOPI.Validate(validation);

        validation.Start(Keys2.OC);
        Element EntryOC = this.EntryOC;
        if ((EntryOC != null) && (EntryOC != null))
          EntryOC.Validate(validation);

        validation.Start(Keys2.Name);
        string EntryName = this.EntryName;

        validation.Start(Keys2.Measure);
        MeasureElement EntryMeasure = this.EntryMeasure;
        if (EntryMeasure != null)
          EntryMeasure.Validate(validation);

        validation.Start(Keys2.PtData);
        PointDataElement EntryPtData = this.EntryPtData;
        if (EntryPtData != null)
          EntryPtData.Validate(validation);

        validation.Start(Keys2.MarkStyle);
        string EntryMarkStyle = this.EntryMarkStyle;

        validation.Start(Keys2.Colorants);
        DictElement<ColorSpaceElement> EntryColorants = this.EntryColorants;
        // Colorant entries with null values are skipped, not reported.
        if (EntryColorants != null)
          foreach (KeyValuePair<string, ColorSpaceElement> item in EntryColorants)
            if (item.Value != null)
              item.Value.Validate(validation);
      }
      catch (Exception e)
      {
        validation.ReportException(this, e);
      }
      finally
      {
        // Cleared before Finish so later property reads made outside validation report nothing.
        ValidationContext = null;
        validation.Finish(this);
      }
    }
    #endregion

    #region properties

    /// <summary>
    /// The type of XObject that this dictionary describes; must be Form for a form XObject.
    /// </summary>
    public string EntrySubtype
    {
      get { return GetName(Keys2.Subtype); }
      set { SetName(Keys2.Subtype, value); }
    }

    /// <summary>
    /// A code identifying the type of form XObject that this dictionary describes. If present <strong>MUST</strong> be 1.
    /// </summary>
    public int? EntryFormType
    {
      get { return GetNum(Keys2.FormType); }
      set { SetNum(Keys2.FormType, value); }
    }

    /// <summary>
    /// An array of four numbers in form space, [pdfref17 4.8.2 Path Construction], giving the coordinates of the left, bottom, right, and top edges, respectively,
    /// of the form XObject’s bounding box. These boundaries are used to clip the form XObject and to determine
    /// its size for caching.
    /// </summary>
    public RectangleElement EntryBBox
    {
      get
      {
        // Looked up only while the cache is empty, so a missing entry is looked up again on each
        // read.
        if (mEntryBBox == null)
          mEntryBBox = GetElement<RectangleElement>(Keys2.BBox, false, null);
        return mEntryBBox;
      }
      set { mEntryBBox = SetElement<RectangleElement>(Keys2.BBox, false, null, value); }
    }

    /// <summary>
    /// An array of six numbers specifying the form matrix, which maps form space into user space [pdfref17 8.3.3 Common Transformations].
    /// </summary>
    public IList<double> EntryMatrix
    {
      get
      {
        if (mEntryMatrix == null)
          mEntryMatrix = GetAtomicArrayElement<double>(Keys2.Matrix, false, AtomicTypes.Numbers);
        return mEntryMatrix;
      }
      // The cached wrapper is passed in so the setter can reuse or replace it; its result becomes
      // the new cache.
      set { mEntryMatrix = SetAtomicArrayElement<double>(Keys2.Matrix, AtomicTypes.Numbers, mEntryMatrix, value); }
    }

    /// <summary>
    /// A dictionary specifying any resources (such as fonts and images) required by
    /// the form XObject. <para>PDF 1.2</para>
    /// </summary>
    public ResourceElement EntryResources
    {
      get
      {
        if (mEntryResources == null)
          mEntryResources = GetElement<ResourceElement>(Keys2.Resources, false, null);
        return mEntryResources;
      }
      set { mEntryResources = SetElement<ResourceElement>(Keys2.Resources, false, null, value); }
    }

    /// <summary>
    /// A group attributes dictionary indicating that the contents of the form XObject <strong>MUST</strong> be treated as a group and
    /// specifying the attributes of that group (see "Group XObjects" on page 333). If a Ref
    /// entry (see below) is present, the group attributes also apply to the destination page of
    /// the reference. <para>PDF 1.4</para>
    /// </summary>
    public GroupAttributesElement EntryGroup
    {
      get
      {
        if (mEntryGroup == null)
          mEntryGroup = GetElement<GroupAttributesElement>(Keys2.Group, false, null);
        return mEntryGroup;
      }
      set { mEntryGroup = SetElement<GroupAttributesElement>(Keys2.Group, false, null, value); }
    }

    /// <summary>
    /// A reference dictionary identifying a page to be imported from another PDF file and
    /// treated as a form XObject. <para>PDF 1.4</para>
    /// </summary>
    public ReferenceElement EntryRef
    {
      get
      {
        if (mEntryRef == null)
          mEntryRef = GetElement<ReferenceElement>(Keys2.Ref, false, null);
        return mEntryRef;
      }
      set { mEntryRef = SetElement<ReferenceElement>(Keys2.Ref, false, null, value); }
    }

    /// <summary>
    /// A page-piece dictionary associated with the form XObject (see "Page-Piece Dictionaries"
    /// on page 528). <para>PDF 1.3</para>
    /// </summary>
    public DictElement<PagePieceDataElement> EntryPieceInfo
    {
      get
      {
        if (mEntryPieceInfo == null)
          mEntryPieceInfo = GetDictElement<PagePieceDataElement>(Keys2.PieceInfo, false, null);
        return mEntryPieceInfo;
      }
      set { mEntryPieceInfo = SetDictElement<PagePieceDataElement>(Keys2.PieceInfo, false, null, value); }
    }

    /// <summary>
    /// The date and time when the form XObject’s contents were most recently modified.
    /// If a page-piece dictionary (PieceInfo) is present, the modification date is used to
    /// determine which of the application data dictionaries it contains correspond to the current content of the form [pdfref17 10.4 Page-Piece Dictionaries]; see
    /// "Metadata Streams" on page 495. <para>PDF 1.3</para>
    /// </summary>
    public string EntryLastModified
    {
      get { return GetString(Keys2.LastModified); }
      set { SetString(Keys2.LastModified, value); }
    }

    /// <summary>
    /// An integer defining the form’s key in the structural parent tree; see "Finding Structure
    /// Elements from Content Items" on page 830. <para>PDF 1.3</para>
    /// </summary>
    public int? EntryStructParent
    {
      get { return GetNum(Keys2.StructParent); }
      set { SetNum(Keys2.StructParent, value); }
    }

    /// <summary>
    /// An integer defining the form’s key in the structural parent tree when the XObject
    /// contains marked content and has a structural parent; see "Finding Structure Elements
    /// from Content Items" on page 830. <para>PDF 1.3</para>
    /// </summary>
    public int? EntryStructParents
    {
      get { return GetNum(Keys2.StructParents); }
      set { SetNum(Keys2.StructParents, value); }
    }

    /// <summary>
    /// An OPI version dictionary for the form; see Section 9.10.6, "Open Prepress Interface
    /// (OPI)." <para>PDF 1.2. Deprecated in PDF 2.0.</para>
    /// </summary>
    public OpiVersionElement EntryOPI
    {
      get
      {
        if (mEntryOPI == null)
          mEntryOPI = GetElement<OpiVersionElement>(Keys2.OPI, false, null);
        return mEntryOPI;
      }
      set { mEntryOPI = SetElement<OpiVersionElement>(Keys2.OPI, false, null, value); }
    }

    /// <summary>
    /// An optional content group or optional content membership dictionary specifying the
    /// optional content properties for this form XObject (see "Optional Content" on page 438).
    /// Before the form is processed, its visibility <strong>MUST</strong> be determined based on this entry. If
    /// it is determined to be invisible, the entire form <strong>MUST</strong> be skipped, as if there were no
    /// Do operator to invoke it. <para>PDF 1.5</para>
    /// </summary>
    public Element EntryOC
    {
      get
      {
        if (mEntryOC == null)
        {
          // The raw entry is resolved through the host so an indirect reference is followed before
          // its type is tested.
          Atom atomEntryOC = DictAtom[Keys2.OC];
          Atom tAtomEntryOC = Host.Resolve(atomEntryOC);
          if (tAtomEntryOC != null)
          {
            // Only a dictionary whose Type is the name OCG is wrapped as a group; any other
            // resolved value, including a dictionary without Type, is wrapped as a membership
            // dictionary.
            if ((tAtomEntryOC is DictAtom)
              && (((DictAtom)tAtomEntryOC)[Keys2.Type] is NameAtom)
              && (((NameAtom)((DictAtom)tAtomEntryOC)[Keys2.Type]).Text == TypeValues.OCG))
              mEntryOC = GetElement<OptionalContentGroupElement>(Keys2.OC, false, null);
            else
              mEntryOC = GetElement<OptionalContentMembershipElement>(Keys2.OC, false, null);
          }
        }
        return mEntryOC;
      }
      set
      {
        // Known wrapper types are stored with their own type; any other element goes through the
        // autodetect factory, and null clears the entry.
        if (value is OptionalContentGroupElement)
          mEntryOC = SetElement<OptionalContentGroupElement>(Keys2.OC, false, null, value as OptionalContentGroupElement);
        else if (value is OptionalContentMembershipElement)
          mEntryOC = SetElement<OptionalContentMembershipElement>(Keys2.OC, false, null, value as OptionalContentMembershipElement);
        else if (value != null)
          mEntryOC = SetElement<Element>(Keys2.OC, false, ElementFactories.AutodetectFactory, value);
        else
          mEntryOC = SetElement<Element>(Keys2.OC, false, null, (Element)null);
      }
    }

    /// <summary>
    /// The name by which this form XObject <strong>MAY</strong> be referenced by operators other than the
    /// Do operator. <para>PDF 1.0. Deprecated in PDF 1.7.</para>
    /// </summary>
    public string EntryName
    {
      get { return GetName(Keys2.Name); }
      set { SetName(Keys2.Name, value); }
    }

    /// <summary>
    /// A measure dictionary that specifies the scale and units that apply to the drawing and
    /// writing contained within the form <para>Extension level 3. Optional in PDF 2.0</para>
    /// </summary>
    public MeasureElement EntryMeasure
    {
      get
      {
        // Measure uses a factory, so a subtype of MeasureElement can be chosen from the stored
        // dictionary.
        if (mEntryMeasure == null)
          mEntryMeasure = GetElement<MeasureElement>(Keys2.Measure, false, ElementFactories.MeasureElementFactory);
        return mEntryMeasure;
      }
      set { mEntryMeasure = SetElement<MeasureElement>(Keys2.Measure, false, ElementFactories.MeasureElementFactory, value); }
    }

    /// <summary>
    /// A point data dictionary that specifies the geospatial feature targeted for measurement
    /// that is referenced by the points within the content stream. If the point data dictionary does not exist in a measured form, then the form is
    /// associated with only one feature. However, if the point data dictionary exists, then the
    /// form is associated with as many features as there are elements within this array. The
    /// position of elements within this array is also the position of the feature within the
    /// /GeoPDF/FeatureReport.xml that generated this PDF. <para>Extension level 3. Optional in PDF 2.0</para>
    /// </summary>
    public PointDataElement EntryPtData
    {
      get
      {
        if (mEntryPtData == null)
          mEntryPtData = GetElement<PointDataElement>(Keys2.PtData, false, null);
        return mEntryPtData;
      }
      set { mEntryPtData = SetElement<PointDataElement>(Keys2.PtData, false, null, value); }
    }

    /// <summary>
    /// The name of an author-designated icon to be used in conjunction with Geospatial PDF
    /// data. <para>Extension level 3. Optional in PDF 2.0</para>
    /// </summary>
    public string EntryMarkStyle
    {
      get { return GetString(Keys2.MarkStyle); }
      set { SetString(Keys2.MarkStyle, value); }
    }

    /// <summary>
    /// The colorant name, for example, PANTONE 123 CVU, spot colorant separations. <para>PDF 1.4. Optional in PDF 2.0</para>
    /// </summary>
    public DictElement<ColorSpaceElement> EntryColorants
    {
      get
      {
        // Each colorant value is built through the color space factory, which picks the wrapper
        // for that color space.
        if (mEntryColorants == null)
          mEntryColorants = GetDictElement<ColorSpaceElement>(Keys2.Colorants, false, ElementFactories.ColorSpaceFactory);
        return mEntryColorants;
      }
      set { mEntryColorants = SetDictElement<ColorSpaceElement>(Keys2.Colorants, false, ElementFactories.ColorSpaceFactory, value); }
    }

    #endregion

    /// <summary>
    /// Base state is cleared first, then every cached wrapper, so the next reads rebuild from the
    /// current dictionary.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();

      // A new cached entry field must also be reset here, or reads after ClearCache could return a
      // wrapper for stale data.
      mEntryBBox = null;
      mEntryMatrix = null;
      mEntryResources = null;
      mEntryGroup = null;
      mEntryRef = null;
      mEntryPieceInfo = null;
      mEntryOPI = null;
      mEntryOC = null;
      mEntryMeasure = null;
      mEntryPtData = null;
      mEntryColorants = null;
    }
  }
  #endregion

}
