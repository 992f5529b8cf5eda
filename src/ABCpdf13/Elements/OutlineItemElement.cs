using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Tables;
using WebAlvetor.ABCpdf13.Graphics;
using WebAlvetor.ABCpdf13.Encryptions;
using WebAlvetor.ABCpdf13.Datas;
using WebAlvetor.ABCpdf13.Texts;
namespace WebAlvetor.ABCpdf13.Elements
{
  // A specialized Element type for the OutlineItem dictionary type.
  // Use this class when you are retrieving an element that is typed "OutlineItem"
  // from the document. If you are creating an element, rather than retrieving one, you 
  // can use either OutlineItemElement or Element.
  // <p/>
  // This class provides properties and methods that can be used to retrieve
  // data about the element.
  // <p/>
  // This class does minimal error-checking. If you are not sure that this element
  // conforms to the published standards for a OutlineItem type element,
  // you give the Validate method a try.
  // <p/>
  // It is PDF specification version 14, section 8.2.3 that defines the OutlineItem type.
  // This class contains public and private fields, properties and methods used
  // to manipulate this element.
  public class OutlineItemElement : Element
  {

    /// <summary>
    /// The cached fields below hold typed wrappers resolved from the dictionary on first read. Each
    /// setter replaces its cache with the value SetElement returns, and ClearCache drops all of
    /// them so the next read resolves the entry again.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryParent;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected OutlineItemElement mEntryPrev;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected OutlineItemElement mEntryNext;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected OutlineItemElement mEntryFirst;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected OutlineItemElement mEntryLast;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryDest;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ActionElement mEntryA;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntrySE;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> mEntryC;

    // Initialize a new, empty instance of the OutlineItemElement class. This can be used
    // to create a new element, when used in conjunction with Add.
    public OutlineItemElement()
    {
      // Outline items are created as indirect objects by default, because Prev, Next, First, Last
      // and Parent link to them by reference.
      Indirect = true;
    }
    // Cast an Element to an OutlineItemElement given the Element's Atom and the Atom's host.
    // This constructor should not typically be used. It will throw an ArgumentException, if the
    // Element is not the correct type.
    // <p/>
    // The atom may be retrieved using document.GetAtom(), and then cast as an element using this
    // constructor.
    // <p/>
    // Typically, GetInfo() or GetNamedElement() would be used to retrieve arbitrary elements.
    // This constructor is useful when retrieving an element defined in a third party specification.
    public OutlineItemElement(Atom atom, IndirectObject host) : this()
    {
      // Assign only accepts a dictionary atom, so anything else makes this constructor throw.
      if (!Assign(atom, host))
        throw new ArgumentException("Element is not the required type");
    }
    // Cast an Element to a OutlineItemElement, given a PDF reference string.
    // This constructor should not typically be used. It will throw an ArgumentException, if the
    // Element is not the correct type.
    // <p/>
    // The atom may be retrieved using document.GetAtom(), and then cast as an element using this
    // constructor.
    // <p/>
    // Typically, GetInfo() or GetNamedElement() would be used to retrieve arbitrary elements.
    // This constructor is useful when retrieving an element defined in a third party specification.
    public OutlineItemElement(IndirectObject obj) : this()
    {
      if (!Assign(obj))
        throw new ArgumentException("Element is not the required type");
    }
    // Create a new OutlineItemElement in the document that hosts the related element.
    // The options determine whether the new element is an indirect or a direct object.
    public OutlineItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      // Under CreationOptions.Default the Indirect value set by the parameterless constructor is
      // kept, so the new item is indirect.
      if (options == CreationOptions.Indirect)
        Indirect = true;
      if (options == CreationOptions.Direct)
        Indirect = false;
      Create(relation.Host);
    }
    // Overwrites an element with an OutlineItemElement, given its Atom and the Atom's host.
    // This can be used to change the type of an element, in conjunction with asssign, to create new
    // elements.
    // <p/>
    // This is a untyped method. It is included for completeness.
    // OutlineItemElement's strong typing makes the assignment method somewhat redundant. The alternative
    // constructor can be used instead.
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // The base assignment runs first, and the element is accepted only if the resulting atom is
      // a dictionary.
      return base.Assign(atom, host) && (Atom is DictAtom);
    }
    public override object Clone()
    {
      return Element.Clone<OutlineItemElement>(this, Indirect);
    }
    // Define all required entries in the dictionary for constuction.
    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // These keys are added on construction in the order listed. Prev, Next, First, Last, Count,
      // Dest, A, SE, C and F are optional and are left out.
      entries.AddRange(new string[] { PDFName.Title, PDFName.Parent });
    }

    public override PDFVersion GetEntryVersion(string entry)
    {
      var pdfVersion = base.GetEntryVersion(entry);
      // An entry known to the base class keeps the version reported there. Only unknown keys fall
      // through to the outline-specific table below.
      if (pdfVersion != PDFVersion.None) return pdfVersion;
      switch (entry) 
      {
      case PDFName.Title:
      case PDFName.Parent:
      case PDFName.Prev:
      case PDFName.Next:
      case PDFName.First:
      case PDFName.Last:
      case PDFName.Count:
      case PDFName.Dest:
        return PDFVersion.PDF10;
      case PDFName.A:
        return PDFVersion.PDF11;
      case PDFName.SE:
        return PDFVersion.PDF13;
      case PDFName.C:
        return PDFVersion.PDF14;
      case PDFName.F:
        return PDFVersion.PDF14;
      }
      // An entry not listed here returns PDFVersion.None, as it came from the base class.
      return pdfVersion;
    }

    // Check that the element conforms to standards.
    // This method is not complete and will not provide a full standards validation. The intention
    // is to check that the most basic and critical standards are met. It can be used for debugging your
    // application in conjunction with ABCpdfPro.
    public override void Validate(Validation validation)
    {
      try
      {
        // If Start returns false, this element is skipped, and the finally block still calls
        // Finish.
        if (!validation.Start(this))
          return;

        base.Validate(validation);

        // ValidationContext is set so the ReportNotIndirectObject calls below have a target. The
        // finally block clears it on every exit path, including exceptions.
        ValidationContext = validation;

        // Entry specific validation.
        validation.Start(PDFName.Title);
        if (EntryTitle == null)
          validation.ReportMissingRequiredEntry();

        validation.Start(PDFName.Parent);
        // Parent may resolve to the outline root or to another item. Its own Validate checks its
        // contents.
        if (EntryParent != null)
          EntryParent.Validate(validation);

        validation.Start(PDFName.Prev);
        if (EntryPrev != null)
        {
          // Sibling and child links must be indirect references. A direct dictionary here has no
          // Ref and is reported.
          if (EntryPrev.Ref == null) ValidationContext?.ReportNotIndirectObject();
          EntryPrev.Validate(validation);
        }

        validation.Start(PDFName.Next);
        if (EntryNext != null)
        {
          if (EntryNext.Ref == null) ValidationContext?.ReportNotIndirectObject();
          EntryNext.Validate(validation);
        }

        validation.Start(PDFName.First);
        if (EntryFirst != null)
        {
          if (EntryFirst.Ref == null) ValidationContext?.ReportNotIndirectObject();
          EntryFirst.Validate(validation);
        }

        validation.Start(PDFName.Last);
        if (EntryLast != null)
        {
          if (EntryLast.Ref == null) ValidationContext?.ReportNotIndirectObject();
          EntryLast.Validate(validation);
        }

        validation.Start(PDFName.Count);
        // Count and F are only read here. This makes sure their values can be parsed without
        // checking their range.
        var count = EntryCount;

        validation.Start(PDFName.Dest);
        var dest = EntryDest;
        // A named or string destination is read as text but is not checked against any name tree.
        if (dest != null && dest.Atom is NameAtom)
        {
          var destName = ((NameAtom)dest.Atom).Text;
        }
        if (dest != null && dest.Atom is StringAtom)
        {
          var destString = ((StringAtom)dest.Atom).Text;
        }
        if (dest != null)
          dest.Validate(validation);

        validation.Start(PDFName.A);
        if (EntryA != null)
          EntryA.Validate(validation);

        validation.Start(PDFName.SE);
        var se = EntrySE;
        if (se != null)
        {
          if (EntrySE.Ref == null) ValidationContext?.ReportNotIndirectObject();
          EntrySE.Validate(validation);
        }

        // C must hold exactly three numbers, each from 0 to 1 inclusive. For example, [1 0.5 2]
        // reports 2 and [0 1] reports a count of 2 instead of 3.
        validation.Start(PDFName.C);
        var c = EntryC;
        if (c != null)
        {
          var count_c = c.Count;
          if (count_c != 3)
            validation.ReportIncorrectNumberOfEntries(3, count_c);
          try
          {
            // The array is given the same context during the loop so its own reports go to this
            // validation. The finally block clears it afterwards, even if indexing throws.
            mEntryC.ValidationContext = ValidationContext;
            for (int i = 0; i < count_c; i++)
            {
              var c_val = c[i];
              if (c_val < 0) validation.ReportIncorrectEntryValue(c_val.ToString());
              if (c_val > 1) validation.ReportIncorrectEntryValue(c_val.ToString());
            }
          }
          finally
          {
            mEntryC.ValidationContext = null;
          }
        }

        validation.Start(PDFName.F);
        var f = EntryF;
      }
      catch (Exception x)
      {
        // Any exception is turned into a report against this element, so validating one bad item
        // does not stop validation of the rest of the document.
        validation.ReportException(this, x);
      }
      finally 
      {
        this.ValidationContext = null;
        validation.Finish(this);
      }
    }

    // Get or set the value of the Title entry in the dictionary.
    // As the Title entry is required, it should always have a value. It can be empty.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - Title - 1 - text string - Required - 1.0
    public string EntryTitle
    {
      get { return GetString(PDFName.Title); }
      set { SetString(PDFName.Title, value); }
    }
    // Get or set the value of the Parent entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - Parent - 2 - dictionary - Required - 1.0
    public Element EntryParent
    {
      get
      {
        if (mEntryParent == null)
        {
          // The entry is resolved through the host so that an indirect reference is followed to
          // its dictionary.
          Atom atom = DictAtom[PDFName.Parent], indObj = Host.Resolve(atom);
          if (indObj != null)
            if (indObj is DictAtom && ((DictAtom)indObj)[PDFName.Parent] == null)
              mEntryParent = GetElement<OutlineElement>(PDFName.Parent, true);
            else
              mEntryParent = GetElement<OutlineItemElement>(PDFName.Parent, true);
        }
        return mEntryParent;
      }
      set
      {
        // Known types are stored with their own wrapper. Any other non-null element goes through
        // the autodetect factory. Null removes the entry.
        if (value is OutlineElement)
          mEntryParent = SetElement<OutlineElement>(PDFName.Parent, true, null, value as OutlineElement);
        else if (value is OutlineItemElement)
          mEntryParent = SetElement<OutlineItemElement>(PDFName.Parent, true, null, value as OutlineItemElement);
        else if (value != null)
          mEntryParent = SetElement<Element>(PDFName.Parent, true, ElementFactories.AutodetectFactory, value);
        else
          mEntryParent = SetElement<Element>(PDFName.Parent, false, null, null);
      }
    }
    // Get or set the value of the Prev entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - Prev - 3 - dictionary - Optional - 1.0
    public OutlineItemElement EntryPrev
    {
      get
      {
        // The cache is filled only on a non-null result, so a missing entry is looked up again on
        // every read.
        if (mEntryPrev == null)
          mEntryPrev = GetElement<OutlineItemElement>(PDFName.Prev, true);
        return mEntryPrev;
      }
      set
      {
        mEntryPrev = SetElement<OutlineItemElement>(PDFName.Prev, true, null, value);
      }
    }
    // Get or set the value of the Next entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - Next - 4 - dictionary - Optional - 1.0
    public OutlineItemElement EntryNext
    {
      get
      {
        if (mEntryNext == null)
          mEntryNext = GetElement<OutlineItemElement>(PDFName.Next, true);
        return mEntryNext;
      }
      set
      {
        mEntryNext = SetElement<OutlineItemElement>(PDFName.Next, true, null, value);
      }
    }
    // Get or set the value of the First entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - First - 5 - dictionary - Optional - 1.0
    public OutlineItemElement EntryFirst
    {
      get
      {
        if (mEntryFirst == null)
          mEntryFirst = GetElement<OutlineItemElement>(PDFName.First, true);
        return mEntryFirst;
      }
      set
      {
        mEntryFirst = SetElement<OutlineItemElement>(PDFName.First, true, null, value);
      }
    }
    // Get or set the value of the Last entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - Last - 6 - dictionary - Optional - 1.0
    public OutlineItemElement EntryLast
    {
      get
      {
        if (mEntryLast == null)
          mEntryLast = GetElement<OutlineItemElement>(PDFName.Last, true);
        return mEntryLast;
      }
      set
      {
        mEntryLast = SetElement<OutlineItemElement>(PDFName.Last, true, null, value);
      }
    }
    // Get or set the value of the Count entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - Count - 7 - integer - Optional - 1.0
    public int? EntryCount
    {
      get { return GetNum(PDFName.Count); }
      set { SetNum(PDFName.Count, value); }
    }
    // Get or set the value of the Dest entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - Dest - 8 - array or name - Optional - 1.0
    public Element EntryDest
    {
      get
      {
        if (mEntryDest == null)
        {
          // The resolved atom decides the wrapper. Names and strings are kept as plain elements
          // over the unresolved atom, and anything else is built as a destination by
          // autodetection.
          Atom atom = DictAtom[PDFName.Dest], indObj = Host.Resolve(atom);
          if (indObj != null)
            if (indObj is NameAtom)
              mEntryDest = new Element(atom, Host);
            else if (indObj is StringAtom)
              mEntryDest = new Element(atom, Host);
            else
              mEntryDest = GetElement<DestinationElement>(PDFName.Dest, false, ElementFactories.AutodetectFactory);
        }
        return mEntryDest;
      }
      set
      {
        // Name and string values are checked before DestinationElement, so a named destination is
        // always stored as a plain element.
        if (value != null && value.Atom is NameAtom)
          mEntryDest = SetElement<Element>(PDFName.Dest, false, ElementFactories.AutodetectFactory, value);
        else if (value != null && value.Atom is StringAtom)
          mEntryDest = SetElement<Element>(PDFName.Dest, false, ElementFactories.AutodetectFactory, value);
        else if (value is DestinationElement)
          mEntryDest = SetElement<DestinationElement>(PDFName.Dest, false, ElementFactories.AutodetectFactory, value as DestinationElement);
        else if (value != null)
          mEntryDest = SetElement<Element>(PDFName.Dest, false, ElementFactories.AutodetectFactory, value);
        else
          mEntryDest = SetElement<Element>(PDFName.Dest, false, null, null);
      }
    }
    // Get or set the value of the A entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - A - 9 - dictionary - Optional - 1.1
    public ActionElement EntryA
    {
      get
      {
        if (mEntryA == null)
          mEntryA = GetElement<ActionElement>(PDFName.A, false, ElementFactories.AutodetectFactory);
        return mEntryA;
      }
      set
      {
        mEntryA = SetElement<ActionElement>(PDFName.A, false, ElementFactories.AutodetectFactory, value);
      }
    }
    // Get or set the value of the SE entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - SE - 10 - dictionary - Optional - 1.3
    public Element EntrySE
    {
      get
      {
        if (mEntrySE == null)
        {
          Atom atom = DictAtom[PDFName.SE], indObj = Host.Resolve(atom);
          // A dictionary whose Type is StructElem is wrapped as a structure element. Any other
          // value, including a dictionary with no Type, is wrapped as the structure tree root.
          if (indObj != null)
            if (indObj is DictAtom && ((DictAtom)indObj)[PDFName.Type] is NameAtom && ((NameAtom)((DictAtom)indObj)[PDFName.Type]).Text == PDFName.StructElem)
              mEntrySE = GetElement<StructureElementElement>(PDFName.SE, true);
            else
              mEntrySE = GetElement<StructureTreeRootElement>(PDFName.SE, true);
        }
        return mEntrySE;
      }
      set
      {
        if (value is StructureElementElement)
          mEntrySE = SetElement<StructureElementElement>(PDFName.SE, true, null, value as StructureElementElement);
        else if (value is StructureTreeRootElement)
          mEntrySE = SetElement<StructureTreeRootElement>(PDFName.SE, true, null, value as StructureTreeRootElement);
        else if (value != null)
          mEntrySE = SetElement<Element>(PDFName.SE, true, ElementFactories.AutodetectFactory, value);
        else
          mEntrySE = SetElement<Element>(PDFName.SE, false, null, null);
      }
    }
    // Get or set the value of the C entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - C - 11 - array - Optional - 1.4
    public IList<double> EntryC
    {
      get
      {
        if (mEntryC == null)
          mEntryC = GetAtomicArrayElement<double>(PDFName.C, false, AtomicTypes.Numbers);
        return mEntryC;
      }
      set
      {
        // The current cached array is passed in so the setter can update or replace it. The
        // returned array becomes the new cache.
        mEntryC = SetAtomicArrayElement<double>(PDFName.C, AtomicTypes.Numbers, mEntryC, value);
      }
    }
    // Get or set the value of the F entry in the dictionary.
    // <p/>
    // Name - Entry(Index) - Type - Required - Version(Since)
    // - F - 12 - integer - Optional - 1.4
    public int? EntryF
    {
      get { return GetNum(PDFName.F); }
      set { SetNum(PDFName.F, value); }
    }

    /// <summary>
    /// After the dictionary is changed directly, ClearCache must be called so the typed properties
    /// stop returning stale wrappers. Title, Count and F are read live and are not cached.
    /// </summary>
    public override void ClearCache()
    {
      base.ClearCache();
      mEntryParent = null;
      mEntryPrev = null;
      mEntryNext = null;
      mEntryFirst = null;
      mEntryLast = null;
      mEntryDest = null;
      mEntryA = null;
      mEntrySE = null;
      mEntryC = null;
    }

    /// <summary>
    /// These constants hold the dictionary key names, plus StructElem as a Type value, and are
    /// shared by the getters, setters and validation.
    /// </summary>
    static class PDFName
    {
      public const string Title = "Title";
      public const string Parent = "Parent";
      public const string Prev = "Prev";
      public const string Next = "Next";
      public const string First = "First";
      public const string Last = "Last";
      public const string Count = "Count";
      public const string Dest = "Dest";
      public const string A = "A";
      public const string SE = "SE";
      public const string C = "C";
      public const string F = "F";
      public const string Type = "Type";
      public const string StructElem = "StructElem";
    }
  }
}
