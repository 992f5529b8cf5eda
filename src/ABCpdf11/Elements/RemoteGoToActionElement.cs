namespace WebAlvetor.ABCpdf11.Elements {

using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

///<summary>
///Remote go to actions
///</summary>
public class RemoteGoToActionElement : ActionElement {
  //............................................................
  //Cons / Destructors
 
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected FileSpecificationElement mEntryF;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element mEntryD;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected DestinationElement mEntrySD;

  ///<summary>
  ///Constructs an uninitialized RemoteGoToActionElement.
  ///</summary>
  ///
  ///<remarks>
  ///An uninitialized RemoteGoToActionElement.
  ///</remarks>
  ///
  ///<seealso cref="RemoteGoToActionElement(Atom,IndirectObject) " />
  ///<seealso cref="RemoteGoToActionElement(IndirectObject) " />
  ///<seealso cref="RemoteGoToActionElement(Element,CreationOptions) " />
  public RemoteGoToActionElement() {}

  ///<summary>
  ///Constructs a RemoteGoToActionElement from an atom and a parent document.
  ///</summary>
  ///
  ///<remarks>
  ///An initialized RemoteGoToActionElement.
  ///</remarks>
  ///
  ///<param name="atom">
  ///An atom.
  ///</param>
  ///
  ///<param name="host">
  ///A parent document.
  ///</param>
  ///
  ///<seealso cref="RemoteGoToActionElement() " />
  ///<seealso cref="RemoteGoToActionElement(IndirectObject) " />
  ///<seealso cref="RemoteGoToActionElement(Element,CreationOptions) " />
  public RemoteGoToActionElement(Atom atom, IndirectObject host) : this() {
    // Throws when Assign rejects the atom and host.
    if (!Assign(atom, host)) throw new ArgumentException(Helpers.GetString(-420744256));
  }

  ///<summary>
  ///Constructs a RemoteGoToActionElement from an object.
  ///</summary>
  ///
  ///<remarks>
  ///An initialized RemoteGoToActionElement.
  ///</remarks>
  ///
  ///<param name="obj">
  ///An object that resolves to a RemoteGoToActionElement.
  ///</param>
  ///
  ///<seealso cref="RemoteGoToActionElement() " />
  ///<seealso cref="RemoteGoToActionElement(Atom,IndirectObject) " />
  ///<seealso cref="RemoteGoToActionElement(Element,CreationOptions) " />
  public RemoteGoToActionElement(IndirectObject obj) : this() {
    // Throws when Assign rejects the object.
    if (!Assign(obj)) throw new ArgumentException(Helpers.GetString(-420744436));
  }

  ///<summary>
  ///Constructs a RemoteGoToActionElement from a relation.
  ///</summary>
  ///
  ///<remarks>
  ///An initialized RemoteGoToActionElement.
  ///</remarks>
  ///
  ///<param name="relation">
  ///A relation.
  ///</param>
  ///
  ///<param name="options">
  ///To specify if the element should be direct or indirect.
  ///</param>
  ///
  ///<seealso cref="RemoteGoToActionElement() " />
  ///<seealso cref="RemoteGoToActionElement(Atom,IndirectObject) " />
  ///<seealso cref="RemoteGoToActionElement(IndirectObject) " />
  public RemoteGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
    // Default keeps the current Indirect setting.
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
    // Needs a non-null relation that has a Host.
    Create(relation.Host);
  }

  //............................................................
  //Interface IClonable

  ///<summary>
  ///Clones a RemoteGoToActionElement, the new element will be simple.
  ///</summary>
  ///
  ///<returns>
  ///The new dictionary.
  ///</returns>
  ///
  ///<seealso cref="Clone() " />
  public override object Clone() {
    return Clone<RemoteGoToActionElement>(this, Indirect);
  }

  //............................................................
  //Internal instance methods

  internal override void GetRequiredEntries(List<string> entries) {
    base.GetRequiredEntries(entries);
    // Three keys are required on top of whatever the base class requires; Validate reports two of
    // them as missing when absent.
    entries.AddRange(new string[] {Helpers.GetString(-420750033),Helpers.GetString(-420757864),Helpers.GetString(-420743909)});
  }
      
  public override PDFVersion GetEntryVersion(string entry) {
    var v = base.GetEntryVersion(entry);
    if (v != PDFVersion.Unknown) return v;

    // Checked only when the base class gives Unknown for the entry.
    if (entry == Helpers.GetString(-420750033)) v = PDFVersion.PDF10;
    else if (entry == Helpers.GetString(-420757864)) v = PDFVersion.PDF10;
    else if (entry == Helpers.GetString(-420743909)) v = PDFVersion.PDF10;
    else if (entry == Helpers.GetString(-420793000)) v = PDFVersion.PDF12;
    else if (entry == Helpers.GetString(-420795153)) v = PDFVersion.PDF20;
    return v;
  }

  public override void Validate(Validation validation) {
    try {
      if (!validation.Start(this)) return;
      base.Validate(validation);
      ValidationContext = validation;

      // The first key must be present and equal one fixed value; any other value is reported as
      // incorrect.
      validation.Start(Helpers.GetString(-420750033)); //EntryS
      {
        var v = EntryS;
        if (v == null) validation.ReportMissingRequiredEntry();
        // The null check stops a missing entry from being reported twice, once as missing and
        // again as incorrect.
        if (v != Helpers.GetString(-420744035) && v != null) validation.ReportIncorrectEntryValue(v);
      }
      validation.Start(Helpers.GetString(-420757864)); //EntryF
      {
        var v = EntryF;
        if (v == null) validation.ReportMissingRequiredEntry();
        if (v != null) v.Validate(validation);
      }
      validation.Start(Helpers.GetString(-420743909)); //EntryD
      {
        // The entry can be a name, a string or a destination element, and any of these forms
        // passes on to Validate.
        var v = EntryD;
        if (v != null && v.Atom is NameAtom) { var s = ((NameAtom) v.Atom).Text; }
        if (v != null && v.Atom is StringAtom) { var s = ((StringAtom) v.Atom).Text; }
        if (v != null && v != null) v.Validate(validation);
      }
      validation.Start(Helpers.GetString(-420793000)); //EntryNewWindow
      {
        // The value is read but never checked; only the key is registered with the validation.
        var v = EntryNewWindow;
      }
      validation.Start(Helpers.GetString(-420795153)); //EntrySD
      {
        var v = EntrySD;
        if (v != null) v.Validate(validation);
      }
    }
    catch (System.Exception err) {
      validation.ReportException(this, err);
    }
    finally {
      ValidationContext = null; validation.Finish(this);
    }
  }

  //............................................................
  //Properties 

  ///<summary>
  ///Gets and sets the EntryF key.
  ///</summary>
  public FileSpecificationElement EntryF {
    get {
      // Cached lazily and built through the file specification factory.
      mEntryF ??= GetElement<FileSpecificationElement>(Helpers.GetString(-420757864), false, ElementFactories.FileSpecificationFactory);
      return mEntryF;
    }
    set => mEntryF = SetElement(Helpers.GetString(-420757864), false, ElementFactories.FileSpecificationFactory, value);
  }

  ///<summary>
  ///Gets and sets the EntryD key.
  ///</summary>
  public Element EntryD {
    get {
      // The result is cached only when the key resolves to a value, so a missing key is looked up
      // again on every read.
      if (mEntryD == null) {
        Atom fac = DictAtom[Helpers.GetString(-420743909)];
        // Resolving follows an indirect reference, but the Element is built on the unresolved atom
        // fac, so the stored reference is kept.
        Atom at = Host.Resolve(fac);
        if (at != null) {
          // Name and string values are wrapped as plain Elements; any other value is read as a
          // destination through the autodetect factory.
          if (at is NameAtom) mEntryD = new Element(fac, Host);
          else if (at is StringAtom) mEntryD = new Element(fac, Host); 
          else mEntryD = GetElement<DestinationElement>(Helpers.GetString(-420743909), false, ElementFactories.AutodetectFactory); //EntryD
        }
      }
      return mEntryD;
    }
    set {
      // Name and string values are written as they are; a null value writes through SetElement
      // with no factory, and the cache takes whatever comes back.
      if (value != null && value.Atom is NameAtom) mEntryD = SetElement(Helpers.GetString(-420743909), false, ElementFactories.AutodetectFactory, value);
      else if (value != null && value.Atom is StringAtom) mEntryD = SetElement(Helpers.GetString(-420743909), false, ElementFactories.AutodetectFactory, value);
      else if (value is DestinationElement) mEntryD = SetElement(Helpers.GetString(-420743909), false, ElementFactories.AutodetectFactory, value as DestinationElement); //EntryD
      else if (value != null) mEntryD = SetElement(Helpers.GetString(-420743909), false, ElementFactories.AutodetectFactory, value);
      else mEntryD = SetElement(Helpers.GetString(-420743909), false, null, null);
    }
  }

  ///<summary>
  ///Gets and sets the EntryNewWindow key.
  ///</summary>
  public bool? EntryNewWindow {
    // Null means the key is absent or not a boolean.
    get => GetBool(Helpers.GetString(-420793000)); //EntryNewWindow
    set => SetBool(Helpers.GetString(-420793000), value);
  }

  ///<summary>
  ///Gets and sets the EntrySD key.
  ///</summary>
  public DestinationElement EntrySD {
    get {
      // A null factory is passed, so no element factory is supplied when this destination is read.
      mEntrySD ??= GetElement<DestinationElement>(Helpers.GetString(-420795153), false, null);
      return mEntrySD;
    }
    set => mEntrySD = SetElement(Helpers.GetString(-420795153), false, null, value);
  }

  //............................................................
  //Internal instance methods
      
  public override void ClearCache() {
    // Drops every cached element field so later reads go back to the dictionary.
    base.ClearCache();
    mEntryF = null;
    mEntryD = null;
    mEntrySD = null;
  }

}
}
