using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
  ///<summary>
  ///<para>The FolderElement class represents a FolderElement object.</para>
  ///<para><i>PDF Reference version 1.7, Collections (p. 861)</i></para>
  ///</summary>
  public class FolderElement : Element {
    /// <summary>
    /// Cached folder links are filled lazily by their properties and reset by ClearCache.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FolderElement mEntryParent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FolderElement mEntryChild;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FolderElement mEntryNext;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CollectionItemElement mEntryCI;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ImageXObjectElement mEntryThumb;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryFree;

    /// <summary>
    /// Create a new FolderElement from the supplied atom and host. 
    /// </summary>
    /// <param name="atom">ABCpdf Atom</param>
    /// <param name="host">ABCpdf Host</param>
    public FolderElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(T._(@"Cannot Create FolderElement for supplied atom and host.")); } }

    /// <summary>
    /// Create a new FolderElement from the supplied indirect object.
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public FolderElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(T._(@"Cannot Create FolderElement for supplied indirect object.")); } }

    /// <summary>
    /// Create a new FolderElement from the supplied element.
    /// </summary>
    /// <param name="relation">Element</param>
    /// <param name="options">Creation options</param>
    public FolderElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

    /// <summary>
    /// FolderElement constructor, use this to create a new object. Call <see cref="Element.Assign"/> 
    /// </summary>
    public FolderElement() { Indirect = true; }

    /// <summary>
    /// Assign the element to the supplied atom and host.
    /// </summary>
    /// <param name="atom">ABCpdf Atom</param>
    /// <param name="host">ABCpdf Host</param>
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }

    /// <summary>
    /// Create a deep copy of the original <see cref="FolderElement"/> element.
    /// </summary>
    /// <returns>A cloned <see cref="FolderElement"/></returns>
    public override object Clone() { return Element.Clone<FolderElement>(this, Indirect); }

    internal override void GetRequiredEntries(List<string> entries) {
      base.GetRequiredEntries(entries);
      // Parent, Child and Next are listed as required, yet Validate reports none of them when
      // absent.
      entries.AddRange(new string[] {"ID", "Name", "Parent", "Child", "Next"});
    }

    /// <summary>
    /// Every entry known here needs the PDF 1.7 extension level 3.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) {
      PDFVersion v = base.GetEntryVersion(entry);
      if (v != 0) return v;
      if (entry != null) switch (entry.Length) {
        case 2:
          switch (entry[0]) {
            case 'I': if (entry == "ID") v = PDFVersion.PDF17Extension3; break;
            case 'C': if (entry == "CI") v = PDFVersion.PDF17Extension3; break;
          }
          break;
        case 4:
          // Each four-letter name has a different third character, "Free" 'e', "Name" 'm', "Type"
          // 'p', "Desc" 's' and "Next" 'x', so switching on entry[2] picks one candidate before
          // the exact compare.
          switch (entry[2]) {
            case 'e': if (entry == "Free") v = PDFVersion.PDF17Extension3; break;
            case 'm': if (entry == "Name") v = PDFVersion.PDF17Extension3; break;
            case 'p': if (entry == "Type") v = PDFVersion.PDF17Extension3; break;
            case 's': if (entry == "Desc") v = PDFVersion.PDF17Extension3; break;
            case 'x': if (entry == "Next") v = PDFVersion.PDF17Extension3; break;
          }
          break;
        case 5:
          switch (entry[0]) {
            case 'C': if (entry == "Child") v = PDFVersion.PDF17Extension3; break;
            case 'T': if (entry == "Thumb") v = PDFVersion.PDF17Extension3; break;
          }
          break;
        case 6: if (entry == "Parent") v = PDFVersion.PDF17Extension3; break;
        case 7: if (entry == "ModDate") v = PDFVersion.PDF17Extension3; break;
        case 12: if (entry == "CreationDate") v = PDFVersion.PDF17Extension3; break;
      }
      return v;
    }

    /// <summary>
    /// Confirm that this <see cref="Element"/> fully complies with the PDF specification, and optionally fix errors.
    /// </summary>
    /// <param name="validation"><see cref="Validation"/></param>
    public override void Validate(Validation validation) {
      try {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start("Type");
        string t = EntryType;
        // Type is documented as required, but a missing value is not reported; only a value other
        // than "Folder" is.
        if (t != "Folder" && t != null) validation.ReportIncorrectEntryValue(t);
        validation.Start("ID");
        {int? id = EntryID;
        // The ID is required. A negative number is reported as incorrect.
        if (id == null) validation.ReportMissingRequiredEntry();
        // A null id compares false here, so a missing ID gives only the missing-entry report and
        // not a second incorrect-value report.
        if (id < 0) validation.ReportIncorrectEntryValue(id.ToString());}
        validation.Start("Name");
        {string name = EntryName;
        if (name == null) validation.ReportMissingRequiredEntry();}
        validation.Start("Parent");
        FolderElement parent = EntryParent;
        if (parent != null) {
          // Folder links must be indirect references, and a direct one is reported.
          if (parent.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          // The parent is validated recursively. This relies on validation.Start(this) returning
          // false for an element it has already seen, because parent and child links form a cycle.
          parent.Validate(validation);
        }
        validation.Start("Child");
        FolderElement child = EntryChild;
        if (child != null) {
          if (child.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          // The child is validated the same way as the parent, which walks the subtree depth
          // first.
          child.Validate(validation);
        }
        validation.Start("Next");
        FolderElement next = EntryNext;
        if (next != null) {
          if (next.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          // Siblings are reached through Next, so the whole level is validated through this chain.
          next.Validate(validation);
        }
        validation.Start("CI");
        CollectionItemElement ci = EntryCI;
        // CI may be direct, so unlike the folder links there is no indirect-object check.
        if (ci != null) ci.Validate(validation);
        validation.Start("Desc");
        {string dummy = EntryDesc;}
        validation.Start("CreationDate");
        {string dummy = EntryCreationDate;}
        validation.Start("ModDate");
        {string dummy = EntryModDate;}
        validation.Start("Thumb");
        ImageXObjectElement thumb = EntryThumb;
        if (thumb != null) {
          // Thumbnails are image streams, so they must be indirect.
          if (thumb.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          thumb.Validate(validation);
        }
        validation.Start("Free");
        IList<double> free = EntryFree;
        if (free != null) {
          int free_l = free.Count;
          try {
            // Free items are read only for type checking; no range rule is applied to the
            // estimated sizes.
            mEntryFree.ValidationContext = ValidationContext;
            for (int i = 0; i < free_l; i++) {
              double x = free[i];
            }
          } finally {
            mEntryFree.ValidationContext = null;
          }
        }
      } catch ( Exception exception ) {
        validation.ReportException(this, exception);
      } finally {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// Type, must be “Folder” (<b>Required</b>)
    /// </summary>
    public string EntryType {
      get { return GetName("Type"); }
      set { SetName("Type", value); }
    }

    /// <summary>
    /// Unique identifier for indicating a folder association for collection items (<b>Required</b>)
    /// </summary>
    public int? EntryID {
      get { return GetNum("ID"); }
      set { SetNum("ID", value); }
    }

    /// <summary>
    /// Name to display for the folder in a navigation view. If the name is more than three characters and U+FE0F is found after the first three characters, then the thumbnail and description are not displayed in Continuous Folder mode (see Section 3.6.5, “Portfolios,” for more information about modes). This feature allows thumbnails to be omitted on a per-folder basis. (<b>Required</b>)
    /// </summary>
    public string EntryName {
      get { return GetString("Name"); }
      set { SetString("Name", value); }
    }

    /// <summary>
    /// Reference to the parent folder in the folder hierarchy (<b>Required</b>)
    /// </summary>
    public FolderElement EntryParent {
      get {
        // GetElement is called with true for the folder links and the thumbnail, matching their
        // indirect-object checks in Validate.
        if (mEntryParent == null) mEntryParent = GetElement<FolderElement>("Parent", true);
        return mEntryParent;
      }
      set { mEntryParent = SetElement<FolderElement>("Parent", true, null, value); }
    }

    /// <summary>
    /// Reference to the folder's child folder (<b>Required</b>)
    /// </summary>
    public FolderElement EntryChild {
      get {
        if (mEntryChild == null) mEntryChild = GetElement<FolderElement>("Child", true);
        return mEntryChild;
      }
      set { mEntryChild = SetElement<FolderElement>("Child", true, null, value); }
    }

    /// <summary>
    /// Reference to the folder’s next folder at the current level (<b>Required</b>)
    /// </summary>
    public FolderElement EntryNext {
      get {
        if (mEntryNext == null) mEntryNext = GetElement<FolderElement>("Next", true);
        return mEntryNext;
      }
      set { mEntryNext = SetElement<FolderElement>("Next", true, null, value); }
    }

    /// <summary>
    /// An optional collection item dictionary that defines in the PDF document how to customize the navigation view by connecting folders to schema data of collection items (<b>Optional</b>)
    /// </summary>
    public CollectionItemElement EntryCI {
      get {
        if (mEntryCI == null) mEntryCI = GetElement<CollectionItemElement>("CI", false);
        return mEntryCI;
      }
      set { mEntryCI = SetElement<CollectionItemElement>("CI", false, null, value); }
    }

    /// <summary>
    /// Detailed description of the folder (<b>Optional</b>)
    /// </summary>
    public string EntryDesc {
      get { return GetString("Desc"); }
      set { SetString("Desc", value); }
    }

    /// <summary>
    /// Creation date of the folder (<b>Optional</b>; PDF 1.7)
    /// </summary>
    public string EntryCreationDate {
      get { return GetString("CreationDate"); }
      set { SetString("CreationDate", value); }
    }

    /// <summary>
    /// Modification date of the folder (<b>Optional</b>; PDF 1.7)
    /// </summary>
    public string EntryModDate {
      get { return GetString("ModDate"); }
      set { SetString("ModDate", value); }
    }

    /// <summary>
    /// Thumbnail image for the folder (<b>Optional</b>)
    /// </summary>
    public ImageXObjectElement EntryThumb {
      get {
        if (mEntryThumb == null) mEntryThumb = GetElement<ImageXObjectElement>("Thumb", true);
        return mEntryThumb;
      }
      set { mEntryThumb = SetElement<ImageXObjectElement>("Thumb", true, null, value); }
    }

    /// <summary>
    /// Estimated size in bytes of sum of the collection items in this folder (<b>Optional</b>)
    /// </summary>
    public IList<double> EntryFree {
      get {
        if (mEntryFree == null) mEntryFree = GetAtomicArrayElement<double>("Free", false, AtomicTypes.Numbers);
        return mEntryFree;
      }
      set { mEntryFree = SetAtomicArrayElement("Free", AtomicTypes.Numbers, mEntryFree, value); }
    }

    /// <inheritdoc/>
    public override void ClearCache() {
      base.ClearCache();
      // Every cached linked element is dropped so the next read rebuilds it from the current
      // dictionary.
      mEntryParent = null;
      mEntryChild = null;
      mEntryNext = null;
      mEntryCI = null;
      mEntryThumb = null;
      mEntryFree = null;
    }
  }
}
