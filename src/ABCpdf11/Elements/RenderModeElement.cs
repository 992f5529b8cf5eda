namespace WebAlvetor.ABCpdf11.Elements {

using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

///<summary>
///Render modes
///</summary>
public class RenderModeElement : Element {
  //............................................................
  //Cons / Destructors
 
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<Element> mEntryAC;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element mEntryFC;

  ///<summary>
  ///Constructs an uninitialized RenderModeElement.
  ///</summary>
  ///
  ///<remarks>
  ///An uninitialized RenderModeElement.
  ///</remarks>
  ///
  ///<seealso cref="RenderModeElement(Atom,IndirectObject) " />
  ///<seealso cref="RenderModeElement(IndirectObject) " />
  ///<seealso cref="RenderModeElement(Element,CreationOptions) " />
  public RenderModeElement() {}

  ///<summary>
  ///Constructs a RenderModeElement from an atom and a parent document.
  ///</summary>
  ///
  ///<remarks>
  ///An initialized RenderModeElement.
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
  ///<seealso cref="RenderModeElement() " />
  ///<seealso cref="RenderModeElement(IndirectObject) " />
  ///<seealso cref="RenderModeElement(Element,CreationOptions) " />
  public RenderModeElement(Atom atom, IndirectObject host) : this() {
    // Throws when Assign rejects the atom, including any atom that is not a dictionary.
    if (!Assign(atom, host)) throw new ArgumentException(Helpers.GetString(-420744256));
  }

  ///<summary>
  ///Constructs a RenderModeElement from an object.
  ///</summary>
  ///
  ///<remarks>
  ///An initialized RenderModeElement.
  ///</remarks>
  ///
  ///<param name="obj">
  ///An object that resolves to a RenderModeElement.
  ///</param>
  ///
  ///<seealso cref="RenderModeElement() " />
  ///<seealso cref="RenderModeElement(Atom,IndirectObject) " />
  ///<seealso cref="RenderModeElement(Element,CreationOptions) " />
  public RenderModeElement(IndirectObject obj) : this() {
    // Throws when Assign rejects the object.
    if (!Assign(obj)) throw new ArgumentException(Helpers.GetString(-420744436));
  }

  ///<summary>
  ///Constructs a RenderModeElement from a relation.
  ///</summary>
  ///
  ///<remarks>
  ///An initialized RenderModeElement.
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
  ///<seealso cref="RenderModeElement() " />
  ///<seealso cref="RenderModeElement(Atom,IndirectObject) " />
  ///<seealso cref="RenderModeElement(IndirectObject) " />
  public RenderModeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
    // Default keeps the current Indirect setting.
    if (options == CreationOptions.Indirect) Indirect = true;
    if (options == CreationOptions.Direct) Indirect = false;
    // Needs a non-null relation that has a Host.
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
    // Accepts the element only when its atom is a dictionary.
    return base.Assign(atom, host) && Atom is DictAtom;
  }

  //............................................................
  //Interface IClonable

  ///<summary>
  ///Clones a RenderModeElement, the new element will be simple.
  ///</summary>
  ///
  ///<returns>
  ///The new dictionary.
  ///</returns>
  ///
  ///<seealso cref="Clone() " />
  public override object Clone() {
    return Clone<RenderModeElement>(this, Indirect);
  }

  //............................................................
  //Internal instance methods
      
  internal override void GetRequiredEntries(List<string> entries) {
    base.GetRequiredEntries(entries);
    // Only the subtype key is required here; Validate reports it as missing when absent.
    entries.AddRange(new string[] {Helpers.GetString(-420772616)});
  }
      
  public override PDFVersion GetEntryVersion(string entry) {
    var v = base.GetEntryVersion(entry);
    if (v != PDFVersion.Unknown) return v;

    // All six keys come from PDF 1.0, and they are checked only when the base class gives Unknown.
    if (entry == Helpers.GetString(-420760090)) v = PDFVersion.PDF10;
    else if (entry == Helpers.GetString(-420772616)) v = PDFVersion.PDF10;
    else if (entry == Helpers.GetString(-420743226)) v = PDFVersion.PDF10;
    else if (entry == Helpers.GetString(-420782985)) v = PDFVersion.PDF10;
    else if (entry == Helpers.GetString(-420747089)) v = PDFVersion.PDF10;
    else if (entry == Helpers.GetString(-420782996)) v = PDFVersion.PDF10;
    return v;
  }

  public override void Validate(Validation validation) {
    try {
      if (!validation.Start(this)) return;
      base.Validate(validation);
      ValidationContext = validation;

      validation.Start(Helpers.GetString(-420760090)); //EntryType
      {
        var v = EntryType;
        // The type key is optional, but when present it must equal one fixed value.
        if (v != Helpers.GetString(-420794221) && v != null) validation.ReportIncorrectEntryValue(v);
      }
      validation.Start(Helpers.GetString(-420772616)); //EntrySubtype
      {
        var v = EntrySubtype;
        if (v == null) validation.ReportMissingRequiredEntry();
        var matched = false;
        // Dispatches first on the length and then on one character, so each value is compared with
        // at most one constant string. Adding a new valid subtype means adding it under its own
        // length, and under its distinguishing character when that length is shared.
        if (v != null) switch (v.Length) {
          // Both 14-character values share their first letter, so the second character tells them
          // apart.
          case 14: switch (v[1]) {
              case 'h': matched = v == Helpers.GetString(-420782662); break;
              case 'o': matched = v == Helpers.GetString(-420783023); break;
            } break;
          case 11: switch (v[0]) {
              case 'B': matched = v == Helpers.GetString(-420782673); break;
              case 'T': matched = v == Helpers.GetString(-420805370); break;
            } break;
          case 15: switch (v[0]) {
              case 'H': matched = v == Helpers.GetString(-420782829); break;
              case 'S': matched = v == Helpers.GetString(-420782807); break;
            } break;
          case 12: switch (v[0]) {
              case 'I': matched = v == Helpers.GetString(-420782843); break;
              case 'S': matched = v == Helpers.GetString(-420782744); break;
            } break;
          case 5: matched = v == Helpers.GetString(-420783003); break;
          case 20: matched = v == Helpers.GetString(-420782691); break;
          case 22: matched = v == Helpers.GetString(-420782600); break;
          case 29: matched = v == Helpers.GetString(-420782619); break;
          case 9: matched = v == Helpers.GetString(-420782791); break;
          case 8: matched = v == Helpers.GetString(-420783345); break;
          case 18: matched = v == Helpers.GetString(-420782753); break;
        }
        // A missing subtype was already reported above, so an unmatched value is reported only
        // when one is present.
        if (!matched && v != null) validation.ReportIncorrectEntryValue(v);
      }
      validation.Start(Helpers.GetString(-420743226)); //EntryAC
      {
        var array = EntryAC;
        if (array != null) {
          var n = array.Count; 
          try {
            // The context is lent to the array only for the loop and cleared in finally even when
            // an item throws.
            mEntryAC.ValidationContext = ValidationContext;
            for (var i = 0; i < n; i++) { var item = array[i]; if (item != null) item.Validate(validation); }
          } finally {
            mEntryAC.ValidationContext = null;
          }
        }
      }
      validation.Start(Helpers.GetString(-420782985)); //EntryFC
      {
        var v = EntryFC;
        // A name value must equal one fixed name; any other name is reported.
        if (v != null && v.Atom is NameAtom) { var s = ((NameAtom) v.Atom).Text;
          if (s != Helpers.GetString(-420743361) && s != null) validation.ReportIncorrectEntryValue(s);
        }
        // The array branch is taken only when the element is exactly an ArrayElement of some type,
        // as the getter creates for an array atom.
        if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
          var array = ((System.Collections.Generic.IList<Element>) v);
          if (array != null) {
            var n = array.Count; 
            for (var i = 0; i < n; i++) { var item = array[i]; if (item != null) item.Validate(validation); }
          }
        }
      }
      validation.Start(Helpers.GetString(-420747089)); //EntryO
      {
        // The two real values are read but not range-checked.
        var v = EntryO;
      }
      validation.Start(Helpers.GetString(-420782996)); //EntryCV
      {
        var v = EntryCV;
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
  ///Gets and sets the EntryType key.
  ///</summary>
  public string EntryType {
    get => GetName(Helpers.GetString(-420760090));
    set => SetName(Helpers.GetString(-420760090), value);
  }

  ///<summary>
  ///Gets and sets the EntrySubtype key.
  ///</summary>
  public string EntrySubtype {
    get => GetName(Helpers.GetString(-420772616));
    set => SetName(Helpers.GetString(-420772616), value);
  }

  ///<summary>
  ///Gets and sets the EntryAC key.
  ///</summary>
  public ArrayElement<Element> EntryAC {
    get {
      mEntryAC ??= GetArrayElement<Element>(Helpers.GetString(-420743226), false, false, false, ElementFactories.AutodetectFactory);
      return mEntryAC;
    }
    set => mEntryAC = SetArrayElement(Helpers.GetString(-420743226), false, false, false, ElementFactories.AutodetectFactory, value);
  }

  ///<summary>
  ///Gets and sets the EntryFC key.
  ///</summary>
  public Element EntryFC {
    get {
      if (mEntryFC == null) {
        // Like EntryD, the cache is left null when the key is absent, and only a name or an array
        // becomes an element. A value of any other type also reads back as null.
        Atom fac = DictAtom[Helpers.GetString(-420782985)];
        Atom at = Host.Resolve(fac);
        if (at != null) {
          if (at is NameAtom) mEntryFC = new Element(fac, Host);
          else if (at is ArrayAtom) mEntryFC = GetArrayElement<Element>(Helpers.GetString(-420782985), false, false, false, ElementFactories.AutodetectFactory); //EntryFC
        }
      }
      return mEntryFC;
    }
    set {
      // A non-name value that is not an ArrayElement<Element> is cast to null by the as operator
      // before it is passed to SetArrayElement.
      if (value != null && value.Atom is NameAtom) mEntryFC = SetElement(Helpers.GetString(-420782985), false, ElementFactories.AutodetectFactory, value);
      else if (value != null) mEntryFC = SetArrayElement(Helpers.GetString(-420782985), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>); //EntryFC
      else mEntryFC = SetElement(Helpers.GetString(-420782985), false, null, null);
    }
  }

  ///<summary>
  ///Gets and sets the EntryO key.
  ///</summary>
  public double? EntryO {
    // Null means the key is absent or not a number.
    get => GetReal(Helpers.GetString(-420747089)); //EntryO
    set => SetReal(Helpers.GetString(-420747089), value);
  }

  ///<summary>
  ///Gets and sets the EntryCV key.
  ///</summary>
  public double? EntryCV {
    get => GetReal(Helpers.GetString(-420782996)); //EntryCV
    set => SetReal(Helpers.GetString(-420782996), value);
  }

  //............................................................
  //Internal instance methods
      
  public override void ClearCache() {
    // Both cached fields are cleared so that the next read goes back to the dictionary.
    base.ClearCache();
    mEntryAC = null;
    mEntryFC = null;
  }

}
}
