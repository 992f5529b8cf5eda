using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Content;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
  /// <summary>
  /// <see cref="PageTreeNodeElement"/> represents a <c>Page Tree Node</c>.
  /// </summary>
  public class PageTreeNodeElement : Element
  {
    /// <summary>
    /// Create an element.
    /// </summary>
    public PageTreeNodeElement()
      : base()
    {
      // Page tree nodes default to indirect objects, because Parent and Kids link nodes through
      // indirect references.
      Indirect = true;
    }

    /// <summary>
    /// Create an element backed by something.
    /// </summary>
    /// <param name="atom">
    /// The atom to adopt.
    /// </param>
    /// <param name="host">
    /// The host.
    /// </param>
    /// <exception cref="ArgumentException">
    /// The atom was not the correct type.
    /// </exception>
    public PageTreeNodeElement(Atom atom, IndirectObject host)
      : this()
    {
      if (!Assign(atom, host)) {
        throw new ArgumentException("Error_AtomHostError");
      }
    }

    /// <summary>
    /// Create an element backed by something.
    /// </summary>
    /// <param name="obj">
    /// The object to adopt.
    /// </param>
    /// <exception cref="ArgumentException">
    /// The object was not the correct type.
    /// </exception>
    public PageTreeNodeElement(IndirectObject obj)
      : this()
    {
      if (!Assign(obj)) {
        throw new ArgumentException("Error_AtomHostError");
      }
    }

    /// <summary>
    /// Make an element which is empty but has certain properties.
    /// </summary>
    /// <param name="relation">
    /// An element we would like to inherit properties from such as indirectness.
    /// </param>
    /// <param name="options">
    /// Further creation options.
    /// </param>
    public PageTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
      : this()
    {
      if (options == CreationOptions.Indirect) {
        Indirect = true;
      }
      if (options == CreationOptions.Direct) {
        Indirect = false;
      }
      Create(relation.Host);
    }

    /// <summary>
    /// Assign to an existing atom.
    /// </summary>
    /// <param name="atom">The atom to assume.</param>
    /// <param name="host">The host.</param>
    /// <returns>True if successful.</returns>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Anything that is not a dictionary is rejected, so the entry accessors below can always
      // read by key.
      return (base.Assign(atom, host) && Atom is DictAtom);
    }

    /// <summary>
    /// This method overrides <see cref="Element.Clone"/>.
    /// </summary>
    public override object Clone()
    {
      return Clone<PageTreeNodeElement>(this, Indirect);
    }

    /// <summary>
    /// We override the GetRequiredEntries method to add list of required entries to be used by Validate().
    /// As it is Internal we call base implementation first and then AddRange.
    /// </summary>
    /// 
    /// <param name="entries">
    /// A list of required entries to be used by Validate().
    /// </param>
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      entries.AddRange(new string[] {
        "Type",
        "Parent",
        "Kids",
        "Count",
      });
    }

    /// <summary>
    /// This method overrides <see cref="Element.GetEntryVersion"/>.
    /// </summary>
    /// <param name="entry">
    /// An entry name.
    /// </param>
    /// <returns>
    /// The PDF version in which the entry was introduced.
    /// </returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      // A base answer other than PDF10 takes precedence; every entry listed here dates from PDF10.
      var version = base.GetEntryVersion(entry);
      if (version != PDFVersion.PDF10) return version;
      switch (entry) {
        case "Type": return PDFVersion.PDF10;
        case "Parent": return PDFVersion.PDF10;
        case "Kids": return PDFVersion.PDF10;
        case "Count": return PDFVersion.PDF10;
        case "Resources": return PDFVersion.PDF10;
        case "MediaBox": return PDFVersion.PDF10;
        case "CropBox": return PDFVersion.PDF10;
        case "Rotate": return PDFVersion.PDF10;
      }
      return version;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool mValidateAsRoot;

    /// <summary>
    /// When this flag is set, Validate treats the node as the root of the tree, where Parent must
    /// be absent rather than required.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool ValidateAsRoot
    {
      get { return mValidateAsRoot; }
      set { mValidateAsRoot = value; }
    }

    /// <summary>
    /// The standard implementation of Validate().
    /// This method will test the item against ISO rules.
    /// </summary>
    /// <param name="validation">
    /// The validation target.
    /// </param>
    public override void Validate(Validation validation)
    {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;

        /// Type: name | Required | (Required) The type of PDF object that this dictionary describes;
        /// must be Pages for a page tree node.
        validation.Start("Type");
        var entry_Type = EntryType;
        if (null == entry_Type) validation.ReportMissingRequiredEntry();
        // A missing Type has already been reported above, so the value check is skipped for null
        // to avoid reporting it twice.
        if ("Pages" != entry_Type && null != entry_Type) validation.ReportIncorrectEntryValue(entry_Type);

        /// Parent: dictionary | Required | (Warning: must be an indirect reference) The page tree node’s parent node.
        validation.Start("Parent");
        var entry_Parent = EntryParent;
        // A root node must not carry Parent and any other node must carry it; the two branches
        // exclude each other, so at most one of these is reported.
        if (ValidateAsRoot && entry_Parent != null) {
          validation.ReportUnknownEntryName("Parent");
        }
        else if (!ValidateAsRoot && entry_Parent == null) {
          validation.ReportMissingRequiredEntry();
        }
        if (entry_Parent != null) {
          // A Parent with no Ref is held directly rather than by reference, which is reported, but
          // it is still validated.
          if (entry_Parent.Ref == null && ValidationContext != null) {
            ValidationContext.ReportNotIndirectObject();
          }
          // This walks up to the parent; the Start check at the top of Validate stops it from
          // looping back down through Kids.
          entry_Parent.Validate(validation);
        }
        
        /// Kids: array | Required | An array of indirect references to the immediate children of this node.
        /// The children can be used as leaves or internal nodes.
        validation.Start("Kids");
        var entry_Kids = EntryKids;
        if (null == entry_Kids) validation.ReportMissingRequiredEntry();
        if (null != entry_Kids) {
          int entry_Kids_Count = entry_Kids.Count;
          try {
            // The context is handed to the kids array only for the loop and is removed in finally,
            // even when a kid throws.
            mEntryKids.ValidationContext = ValidationContext;
            for (int entry_Kids_Index = 0; entry_Kids_Index < entry_Kids_Count; ++entry_Kids_Index) {
              var item = entry_Kids[entry_Kids_Index];
              // Null slots are skipped and not reported.
              if (null != item) item.Validate(validation);
            }
          }
          finally {
            mEntryKids.ValidationContext = null;
          }
        }

        /// Count: integer | Required | The number of leaf nodes
        /// that are descendants of this node.
        validation.Start("Count");
        // Count is only checked for presence; it is not compared with the actual number of leaves
        // under the node.
        if (null == EntryCount) validation.ReportMissingRequiredEntry();

        /// Resources: dictionary | Inheritable | A
        /// dictionary containing any resources required by the leaf nodes in this subtree.
        validation.Start("Resources");
        var entry_Resources = EntryResources;
        if (entry_Resources != null) entry_Resources.Validate(validation);

        /// MediaBox: rectangle | Inheritable | The boundaries of the media on which the
        /// pages are to be displayed or printed.
        validation.Start("MediaBox");
        var entry_MediaBox = EntryMediaBox;
        if (entry_MediaBox != null) entry_MediaBox.Validate(validation);

        /// CropBox: rectangle | Inheritable |
        /// Default visible region of the pages.
        validation.Start("CropBox");
        var entry_CropBox = EntryCropBox;
        if (entry_CropBox != null) entry_CropBox.Validate(validation);

        /// Rotate: integer | Inheritable | The default page rotation for the subtree.
        validation.Start("Rotate");
        // Rotate is read but its value is not checked.
        var entry_Rotate = EntryRotate;
      }
      catch (Exception e) {
        // An exception is reported against this node and does not escape, so the caller's
        // traversal can continue.
        validation.ReportException(this, e);
      }
      finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Attribute Type.
    /// </summary>
    public string EntryType
    {
      get
      {
        return GetName("Type");
      }
      set
      {
        SetName("Type", value);
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PageTreeNodeElement mEntryParent;

    /// <summary>
    /// Attribute Parent.
    /// </summary>
    public PageTreeNodeElement EntryParent
    {
      get
      {
        if (null == mEntryParent) {
          // The second argument asks for the entry as an indirect object, matching how Parent is
          // checked in Validate.
          mEntryParent = GetElement<PageTreeNodeElement>("Parent", true, null);
        }
        return mEntryParent;
      }
      set
      {
        mEntryParent = SetElement<PageTreeNodeElement>("Parent", true, null,  value);
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryKids;

    /// <summary>
    /// Attribute Kids.
    /// </summary>
    public ArrayElement<Element> EntryKids
    {
      get
      {
        if (null == mEntryKids) {
          // The factory wraps each kid as either a page or another tree node, depending on the
          // kid's own dictionary.
          mEntryKids = GetArrayElement<Element>("Kids", true, true, false, ElementFactories.PageOrPageNodeFactory);
        }
        return mEntryKids;
      }
      set
      {
        // The setter passes different flags from the getter; the cache holds what SetArrayElement
        // returns.
        mEntryKids = SetArrayElement<Element>("Kids", true, false, false, ElementFactories.PageOrPageNodeFactory, value);
      }
    }

    /// <summary>
    /// Attribute Count.
    /// </summary>
    public int? EntryCount
    {
      get
      {
        return GetNum("Count");
      }
      set
      {
        SetNum("Count", value);
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ResourceElement mEntryResources;

    /// <summary>
    /// Attribute Resources.
    /// </summary>
    public ResourceElement EntryResources
    {
      get
      {
        if (null == mEntryResources) {
          mEntryResources = GetElement<ResourceElement>("Resources");
        }
        return mEntryResources;
      }
      set
      {
        mEntryResources = SetElement<ResourceElement>("Resources", false, null, value);
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryMediaBox;

    /// <summary>
    /// Attribute MediaBox.
    /// </summary>
    public RectangleElement EntryMediaBox
    {
      get
      {
        if (null == mEntryMediaBox) {
          mEntryMediaBox = GetElement<RectangleElement>("MediaBox");
        }
        return mEntryMediaBox;
      }
      set
      {
        mEntryMediaBox = SetElement<RectangleElement>("MediaBox", false, null, value);
      }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryCropBox;

    /// <summary>
    /// Attribute CropBox.
    /// </summary>
    public RectangleElement EntryCropBox
    {
      get
      {
        if (null == mEntryCropBox) {
          mEntryCropBox = GetElement<RectangleElement>("CropBox");
        }
        return mEntryCropBox;
      }
      set
      {
        mEntryCropBox = SetElement<RectangleElement>("CropBox", false, null, value);
      }
    }

    /// <summary>
    /// Attribute Rotate.
    /// </summary>
    public int? EntryRotate
    {
      get
      {
        return GetNum("Rotate");
      }
      set
      {
        SetNum("Rotate", value);
      }
    }


    /// <summary>
    /// This is used internally whenever a physical change to the underlying PDF may cause
    /// attribute values to become stale.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      // Every cached wrapper must be cleared here; a stale Kids or Parent wrapper would keep
      // pointing at the old tree.
      mEntryParent = null;
      mEntryKids = null;
      mEntryResources = null;
      mEntryMediaBox = null;
      mEntryCropBox = null;
    }
  }
}
