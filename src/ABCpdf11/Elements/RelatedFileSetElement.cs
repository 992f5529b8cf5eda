namespace WebAlvetor.ABCpdf11.Elements {

using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

///<summary>
///Related file sets
///</summary>
public class RelatedFileSetElement : Element {
  //............................................................
  //Cons / Destructors
 
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<Element> mEntryF;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<Element> mEntryUF;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<Element> mEntryDOS;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<Element> mEntryMac;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<Element> mEntryUnix;

  ///<summary>
  ///Constructs an uninitialized RelatedFileSetElement.
  ///</summary>
  ///
  ///<remarks>
  ///An uninitialized RelatedFileSetElement.
  ///</remarks>
  ///
  ///<seealso cref="RelatedFileSetElement(Atom,IndirectObject) " />
  ///<seealso cref="RelatedFileSetElement(IndirectObject) " />
  ///<seealso cref="RelatedFileSetElement(Element,CreationOptions) " />
  public RelatedFileSetElement() {}

  ///<summary>
  ///Constructs a RelatedFileSetElement from an atom and a parent document.
  ///</summary>
  ///
  ///<remarks>
  ///An initialized RelatedFileSetElement.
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
  ///<seealso cref="RelatedFileSetElement() " />
  ///<seealso cref="RelatedFileSetElement(IndirectObject) " />
  ///<seealso cref="RelatedFileSetElement(Element,CreationOptions) " />
  public RelatedFileSetElement(Atom atom, IndirectObject host) : this() {
    // Throws when Assign rejects the atom, which for this class includes any atom that does not
    // resolve to a dictionary.
    if (!Assign(atom, host)) throw new ArgumentException(Helpers.GetString(-420744256));
  }

  ///<summary>
  ///Constructs a RelatedFileSetElement from an object.
  ///</summary>
  ///
  ///<remarks>
  ///An initialized RelatedFileSetElement.
  ///</remarks>
  ///
  ///<param name="obj">
  ///An object that resolves to a RelatedFileSetElement.
  ///</param>
  ///
  ///<seealso cref="RelatedFileSetElement() " />
  ///<seealso cref="RelatedFileSetElement(Atom,IndirectObject) " />
  ///<seealso cref="RelatedFileSetElement(Element,CreationOptions) " />
  public RelatedFileSetElement(IndirectObject obj) : this() {
    // Throws when Assign rejects the object, so a constructed instance is always bound to
    // something Assign accepted.
    if (!Assign(obj)) throw new ArgumentException(Helpers.GetString(-420744436));
  }

  ///<summary>
  ///Constructs a RelatedFileSetElement from a relation.
  ///</summary>
  ///
  ///<remarks>
  ///An initialized RelatedFileSetElement.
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
  ///<seealso cref="RelatedFileSetElement() " />
  ///<seealso cref="RelatedFileSetElement(Atom,IndirectObject) " />
  ///<seealso cref="RelatedFileSetElement(IndirectObject) " />
  public RelatedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
    // Default leaves Indirect untouched, so only an explicit Indirect or Direct option changes how
    // the element is stored.
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
    // Creates the element in the relation's document, so relation must be non-null and already
    // have a Host.
    Create(relation.Host);
  }

  //............................................................
  //Public instance methods
      
  ///<summary>
  ///Tests if an atom points to a R/W relation with compatible type.
  ///</summary>
  ///
  ///<param name="atom">
  ///The atom.
  ///</param>
  ///
  ///<param name="host">
  ///The parent document.
  ///</param>
  ///
  ///<returns>
  ///True if the atom is valid.
  ///</returns>
  ///
  ///<remarks>
  ///<para>
  ///Subclasses of this class with specific tests can override this
  ///method.
  ///</para>
  ///</remarks>
  public override bool Assign(Atom atom, IndirectObject host) {
    // Base checks run first; the element is then accepted only when its atom is a dictionary, so
    // the typed entries below can be read from it.
    return base.Assign(atom, host) && Atom is DictAtom;
  }

  //............................................................
  //Properties 

  ///<summary>
  ///Gets and sets the EntryF key.
  ///</summary>
  public ArrayElement<Element> EntryF {
    get {
      // Cached on first read and kept until ClearCache, so later changes to the underlying
      // dictionary made elsewhere are not seen until the cache is cleared.
      mEntryF ??= GetArrayElement<Element>(Helpers.GetString(-420757864), false, false, false, ElementFactories.RelatedFileSetFactory);
      return mEntryF;
    }
    // The setter writes the key and replaces the cache with whatever SetArrayElement returns,
    // keeping the cache and the dictionary in step.
    set => mEntryF = SetArrayElement(Helpers.GetString(-420757864), false, false, false, ElementFactories.RelatedFileSetFactory, value);
  }

  ///<summary>
  ///Gets and sets the EntryUF key.
  ///</summary>
  public ArrayElement<Element> EntryUF {
    get {
      // Same lazy caching as EntryF; each array entry is built through the related file set
      // factory.
      mEntryUF ??= GetArrayElement<Element>(Helpers.GetString(-420757853), false, false, false, ElementFactories.RelatedFileSetFactory);
      return mEntryUF;
    }
    set => mEntryUF = SetArrayElement(Helpers.GetString(-420757853), false, false, false, ElementFactories.RelatedFileSetFactory, value);
  }

  ///<summary>
  ///Gets and sets the EntryDOS key.
  ///</summary>
  public ArrayElement<Element> EntryDOS {
    get {
      // Same lazy caching as EntryF.
      mEntryDOS ??= GetArrayElement<Element>(Helpers.GetString(-420757872), false, false, false, ElementFactories.RelatedFileSetFactory);
      return mEntryDOS;
    }
    set => mEntryDOS = SetArrayElement(Helpers.GetString(-420757872), false, false, false, ElementFactories.RelatedFileSetFactory, value);
  }

  ///<summary>
  ///Gets and sets the EntryMac key.
  ///</summary>
  public ArrayElement<Element> EntryMac {
    get {
      // Same lazy caching as EntryF.
      mEntryMac ??= GetArrayElement<Element>(Helpers.GetString(-420757874), false, false, false, ElementFactories.RelatedFileSetFactory);
      return mEntryMac;
    }
    set => mEntryMac = SetArrayElement(Helpers.GetString(-420757874), false, false, false, ElementFactories.RelatedFileSetFactory, value);
  }

  ///<summary>
  ///Gets and sets the EntryUnix key.
  ///</summary>
  public ArrayElement<Element> EntryUnix {
    get {
      // Same lazy caching as EntryF.
      mEntryUnix ??= GetArrayElement<Element>(Helpers.GetString(-420757884), false, false, false, ElementFactories.RelatedFileSetFactory);
      return mEntryUnix;
    }
    set => mEntryUnix = SetArrayElement(Helpers.GetString(-420757884), false, false, false, ElementFactories.RelatedFileSetFactory, value);
  }

  //............................................................
  //Interface IClonable

  ///<summary>
  ///Clones a RelatedFileSetElement, the new element will be simple.
  ///</summary>
  ///
  ///<returns>
  ///The new dictionary.
  ///</returns>
  ///
  ///<seealso cref="Clone() " />
  public override object Clone() {
    // Keeps the current Indirect setting on the copy.
    return Clone<RelatedFileSetElement>(this, Indirect);
  }

  //............................................................
  //Internal instance methods
      
  public override void ClearCache() {
    // Every cached field must be dropped here; a field left out would keep returning stale data
    // after the dictionary changes.
    base.ClearCache();
    mEntryF = null;
    mEntryUF = null;
    mEntryDOS = null;
    mEntryMac = null;
    mEntryUnix = null;
  }
      
  public override PDFVersion GetEntryVersion(string entry) {
    // An entry the base class already knows takes its version from there, and the keys below are
    // checked only when the base returns Unknown.
    var v = base.GetEntryVersion(entry);
    if (v != PDFVersion.Unknown) return v;

    // The version value is a flag set, so one entry can carry its introducing version together
    // with obsolescent and deprecated marks, as the last three keys do.
    if (entry == Helpers.GetString(-420757864)) v = PDFVersion.PDF13;
    else if (entry == Helpers.GetString(-420757853)) v = PDFVersion.PDF17;
    else if (entry == Helpers.GetString(-420757872)) v = (PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated);
    else if (entry == Helpers.GetString(-420757874)) v = (PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated);
    else if (entry == Helpers.GetString(-420757884)) v = (PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated);
    return v;
  }

  public override void Validate(Validation validation) {
    try {
      // Start returning false ends validation early; the finally block still clears the context
      // and calls Finish.
      if (!validation.Start(this)) return;
      base.Validate(validation);
      // Set after base.Validate, so the child arrays below receive this element's context while
      // the base runs without it.
      ValidationContext = validation;

      validation.Start(Helpers.GetString(-420757864)); //EntryF
      {
        // Reading the property fills the cache, which the try block then uses through the field;
        // the field must be non-null whenever the array is.
        var array = EntryF;
        if (array != null) {
          var n = array.Count; 
          try {
            // The context is lent to the array only for the loop, and the finally block clears it
            // even when an item throws.
            mEntryF.ValidationContext = ValidationContext;
            // Count is read once before the loop, and null items are skipped instead of being
            // reported.
            for (var i = 0; i < n; i++) { var item = array[i]; if (item != null) item.Validate(validation); }
          } finally {
            mEntryF.ValidationContext = null;
          }
        }
      }
      validation.Start(Helpers.GetString(-420757853)); //EntryUF
      {
        var array = EntryUF;
        if (array != null) {
          var n = array.Count; 
          try {
            mEntryUF.ValidationContext = ValidationContext;
            for (var i = 0; i < n; i++) { var item = array[i]; if (item != null) item.Validate(validation); }
          } finally {
            mEntryUF.ValidationContext = null;
          }
        }
      }
      validation.Start(Helpers.GetString(-420757872)); //EntryDOS
      {
        var array = EntryDOS;
        if (array != null) {
          var n = array.Count; 
          try {
            mEntryDOS.ValidationContext = ValidationContext;
            for (var i = 0; i < n; i++) { var item = array[i]; if (item != null) item.Validate(validation); }
          } finally {
            mEntryDOS.ValidationContext = null;
          }
        }
      }
      validation.Start(Helpers.GetString(-420757874)); //EntryMac
      {
        var array = EntryMac;
        if (array != null) {
          var n = array.Count; 
          try {
            mEntryMac.ValidationContext = ValidationContext;
            for (var i = 0; i < n; i++) { var item = array[i]; if (item != null) item.Validate(validation); }
          } finally {
            mEntryMac.ValidationContext = null;
          }
        }
      }
      validation.Start(Helpers.GetString(-420757884)); //EntryUnix
      {
        var array = EntryUnix;
        if (array != null) {
          var n = array.Count; 
          try {
            mEntryUnix.ValidationContext = ValidationContext;
            for (var i = 0; i < n; i++) { var item = array[i]; if (item != null) item.Validate(validation); }
          } finally {
            mEntryUnix.ValidationContext = null;
          }
        }
      }
    }
    catch (System.Exception err) {
      // Any exception becomes a validation report rather than leaving the method, so one bad entry
      // does not stop the caller.
      validation.ReportException(this, err);
    }
    finally {
      // Runs on every path, including the early return, so a Finish call always follows the Start
      // call.
      ValidationContext = null; validation.Finish(this);
    }
  }

}
}
