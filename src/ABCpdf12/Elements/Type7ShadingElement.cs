using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Targets;
using WebAlvetor.ABCpdf12.Text;
namespace WebAlvetor.ABCpdf12.Elements{
/// <summary>
/// Represents a Type7 shading dictionary.  
/// See <i>PDF 32000-1:2008, 8.7.4.5.8 Type 7&#160;Tensor-Product&#160;Patch&#160;Meshes on page 349</i> for more details.
/// </summary>
public class Type7ShadingElement : ShadingElement{
  /// <summary>
  /// The factory is kept in a nested static class, so it is set up only when first used.
  /// </summary>
  static class FactoryCache{
  public static Element.Factory Instance;
  } // static
/// <summary>
/// Create an empty Type7ShadingElement.  
/// See <i>PDF 32000-1:2008, 8.7.4.5.8 Type 7&#160;Tensor-Product&#160;Patch&#160;Meshes on page 349</i> for more details.
/// </summary>
public Type7ShadingElement() {
  // Type 7 shadings are also stored indirectly by default. The relation constructor may override
  // this.
  Indirect=true;
} // Type7ShadingElement
/// <summary>
/// Wrap a Type7ShadingElement around an atom.  
/// </summary>
/// <param name="atom">The atom.  It must be a dictionary.  Can be null if one is needed automatically.</param>
/// <param name="host">The owning soup.  Every atom belongs to soup.  This is specified at construction time, is used in all reference lookups, and can never be null.</param>
/// <exception cref="ArgumentException">If the atom isn't a dictionary, or if the atom is already associated with a different element type.</exception>
public Type7ShadingElement(Atom atom,IndirectObject host):this() {
  // Assign returns false instead of throwing, so the constructor converts that into an
  // ArgumentException.
  if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));
} // Type7ShadingElement
/// <summary>
/// Wrap a Type7ShadingElement around a dictionary inside an indirect object.
/// See <i>PDF 32000-1:2008, 8.7.4.5.8 Type 7&#160;Tensor-Product&#160;Patch&#160;Meshes on page 349</i> for more details.
/// </summary>
/// <param name="obj">An indirect object.  Its value should be a dictionary.</param>
/// <exception cref="ArgumentException">If the object's value isn't a dictionary, or if the value/atom is already associated with an another object.</exception>
public Type7ShadingElement(IndirectObject obj):this() {
  // This is the same conversion for the indirect-object constructor.
  if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
} // Type7ShadingElement
/// <summary>
/// Create a new Type7ShadingElement.  
/// new <see cref="Type7ShadingElement.Type7ShadingElement">Type7ShadingElement</see>(relation, options) is the same as:
/// new <see cref="Type7ShadingElement.Type7ShadingElement()">Type7ShadingElement</see>()
/// added to <paramref name="relation"/>, using <paramref name="options"/> to interpret the additional parameters.
/// </summary>
/// <param name="relation">The element to add to.</param>
/// <param name="options">A value to indicate if this object definition should be stored <see cref="CreationOptions.Indirect">indirectly</see> using a 'pointer' to an indirect object, or <see cref="CreationOptions.Direct">directly</see> where the new element's definition is placed directly within its parent.</param>
public Type7ShadingElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
  // Only an explicit Indirect or Direct changes the flag. Default leaves it true.
  if(options==CreationOptions.Indirect) Indirect=true;
  if(options==CreationOptions.Direct) Indirect=false;
  // Only the Host of relation is used, and it must not be null.
  Create(relation.Host);
} // Type7ShadingElement
/// <summary>
/// Create a new Type7ShadingElement and add it to the host soup.  
/// </summary>
protected override void Create(IndirectObject host) {
  // The patch data lives in a stream, so a stream object is created. Assign accepts only a stream.
  Assign(new StreamObject(host.Soup));
} // Create
/// <summary>
/// Associate this element with an Atom.  
/// </summary>
/// <param name="atom">The atom.  It must be a dictionary.  Can be null if one is needed automatically.</param>
/// <param name="host">The owning soup.  Every atom belongs to soup.  This is specified at construction time, is used in all reference lookups, and can never be null.</param>
/// <returns>true if successful.</returns>
public override bool Assign(Atom atom,IndirectObject host) {
  // This fails when the wrapped object is not a stream, even if the base accepted the atom.
  return base.Assign(atom,host) && Object is StreamObject;
} // Assign
/// <summary>
/// Create a deep copy clone of this element.  
/// </summary>
/// <returns>An object containing a clone of this element.</returns>
public override object Clone() {
  // The clone keeps this element's Indirect setting.
  return Element.Clone<Type7ShadingElement>(this,Indirect);
} // Clone
/// <summary>
/// These required keys match the ones Validate checks for presence. The optional Function key is
/// not added.
/// </summary>
internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries){
  base.GetRequiredEntries(entries);
  entries.AddRange(new string[]{am.bkh(-420793120),
am.bkh(-420786749),
am.bkh(-420763143),
am.bkh(-420795135),
am.bkh(-420786901)});
} // GetRequiredEntries
/// <summary>
/// Get the required version of a specific entry.  
/// </summary>
/// <returns>The required version, or PDFVersion.Unknown if the entry is not known.</returns>
public override PDFVersion GetEntryVersion(string entry) {
  // Lookup goes through base, then stream, then own keys, and the first known version is returned.
  // Without a stream, stream keys end as Unknown.
  PDFVersion ver=base.GetEntryVersion(entry);
  if(ver!=PDFVersion.Unknown) return ver;
  StreamElement stream=StreamElement;
  if(stream!=null) {
    ver=stream.GetEntryVersion(entry);
    if(ver!=PDFVersion.Unknown) return ver;
  }
  // All of this type's own keys, Function included, need PDF 1.0.
  if(am.bkh(-420793120)==entry ||
    am.bkh(-420786749)==entry ||
    am.bkh(-420763143)==entry ||
    am.bkh(-420795135)==entry ||
    am.bkh(-420786761)==entry ||
    am.bkh(-420786901)==entry) return PDFVersion.PDF10;
  return PDFVersion.Unknown;
} // GetEntryVersion
/// <summary>
/// Validate this element according to the rules specified in the PDF 32000-1:2008 specification.  
/// </summary>
public override void Validate(Validation validation) {
  try {
    // When Start declines the element, nothing is checked, but Finish still runs in the finally
    // block.
    if(!validation.Start(this)) return;
    base.Validate(validation);
    // Set after base.Validate so the cached arrays below report into this validation. It is reset
    // in the finally.
    ValidationContext=validation;
    StreamElement stream=StreamElement;
    if(stream!=null) stream.Validate(validation);
    if(stream==null) validation.ReportMissingRequiredEntry();
    validation.Start(am.bkh(-420793120));
    if(EntryShadingType==null) validation.ReportMissingRequiredEntry();
    // The only accepted value is 7. A missing value is already reported by the line above.
    if(EntryShadingType!=null && EntryShadingType!=7) validation.ReportIncorrectEntryValue(EntryShadingType.ToString());
    validation.Start(am.bkh(-420786749));
    if(EntryBitsPerCoordinate==null) validation.ReportMissingRequiredEntry();
    validation.Start(am.bkh(-420763143));
    if(EntryBitsPerComponent==null) validation.ReportMissingRequiredEntry();
    validation.Start(am.bkh(-420795135));
    // Reading each item with the context attached lets problems with the Decode items be reported.
    // The values are not kept.
    IList<double> entryDecode=EntryDecode; if(entryDecode==null) validation.ReportMissingRequiredEntry(); if(entryDecode!=null) {
      int count=entryDecode.Count;
      try {
        mEntryDecode.ValidationContext=ValidationContext;
        for(int i=0;i<count;++i) { _=entryDecode[i]; }
      }
      finally { mEntryDecode.ValidationContext=null; }
    }
    // Function is optional. Absence is not reported, and null items are skipped.
    validation.Start(am.bkh(-420786761));
    ArrayElement<FunctionElement> entryFunction=EntryFunction;
    if(entryFunction!=null) {
      int count=entryFunction.Count;
      try {
        mEntryFunction.ValidationContext=ValidationContext;
        for(int i=0;i<count;++i) { FunctionElement entry=entryFunction[i]; if(entry!=null) entry.Validate(validation); }
      }
      finally { mEntryFunction.ValidationContext=null; }
    }
    validation.Start(am.bkh(-420786901));
    int? entryBitsPerFlag=EntryBitsPerFlag;
    if(entryBitsPerFlag==null) validation.ReportMissingRequiredEntry();
    // BitsPerFlag must be 2, 4 or 8; a null value is reported only as missing.
    if(entryBitsPerFlag!=null && entryBitsPerFlag!=2 && entryBitsPerFlag!=4 && entryBitsPerFlag!=8) validation.ReportIncorrectEntryValue(entryBitsPerFlag.ToString());
  } catch(Exception ex) { validation.ReportException(this,ex); } finally { ValidationContext=null; validation.Finish(this); }
} // Validate
/// <summary>
/// Entry containing a Stream dictionary describing the shading.  
/// If the stream has a Type entry, it must have the value Shading.
/// </summary>
public StreamElement StreamElement{get{return GetStreamElement();}}
/// <summary>
/// Entry containing the number of bits used to represent each vertex coordinate.  
/// Required. The value must be 1, 2, 4, 8, 12, 16, 24, or 32.  
/// See <i>PDF 32000-1:2008, 8.7.4.5.8 Type 7&#160;Tensor-Product&#160;Patch&#160;Meshes on page 349</i> for more details.
/// </summary>
public int? EntryBitsPerCoordinate{get{return GetNum(am.bkh(-420786749));} set{SetNum(am.bkh(-420786749),value);}}
/// <summary>
/// Entry containing the number of bits used to represent each colour component.  
/// Required. The value must be 1, 2, 4, 8, 12, or 16.  
/// See <i>PDF 32000-1:2008, 8.7.4.5.8 Type 7&#160;Tensor-Product&#160;Patch&#160;Meshes on page 349</i> for more details.
/// </summary>
public int? EntryBitsPerComponent{get{return GetNum(am.bkh(-420763143));} set{SetNum(am.bkh(-420763143),value);}}
/// <summary>
/// Entry containing an array of numbers specifying how to map vertex component values into the range appropriate to the colour space.
/// Required. The value must have 4 + 2 × <i>n</i> elements, where <i>n</i> is the number of colour components in the colour space.  
/// See <i>PDF 32000-1:2008, 8.7.4.5.8 Type 7&#160;Tensor-Product&#160;Patch&#160;Meshes on page 349</i> for more details.
/// </summary>
public IList<double> EntryDecode{get{ if(mEntryDecode==null) mEntryDecode=GetAtomicArrayElement<double>(am.bkh(-420795135),false,AtomicTypes.Numbers); return mEntryDecode; } set{ mEntryDecode=SetAtomicArrayElement<double>(am.bkh(-420795135),AtomicTypes.Numbers,mEntryDecode,value); }}
/// <summary>
/// Entry containing An array of <i>k</i> Function dictionaries (where <i>k</i> is 1 or <i>n</i>), used to translate the input colour values to a form that can be represented by the output colour space. 
/// If this entry is present, the <see cref="T:EntryColorSpace"/> entry is required.
/// </summary>
public ArrayElement<FunctionElement> EntryFunction{get{ if(mEntryFunction==null) mEntryFunction=GetArrayElement<FunctionElement>(am.bkh(-420786761),false,true,false,ElementFactories.AutodetectFactory); return mEntryFunction; } set{ mEntryFunction=SetArrayElement<FunctionElement>(am.bkh(-420786761),false,true,false,ElementFactories.AutodetectFactory,value); }}
/// <summary>
/// Entry containing the number of <b>bits</b> used to represent each patch flag. 
/// Required. The value must be between 0 and 3.  
/// See <i>PDF 32000-1:2008, 8.7.4.5.8 Type 7&#160;Tensor-Product&#160;Patch&#160;Meshes on page 349</i> for more details.
/// </summary>
public int? EntryBitsPerFlag{get{return GetNum(am.bkh(-420786901));} set{SetNum(am.bkh(-420786901),value);}}
/// <summary>
/// Clear any locally cached values.  
/// </summary>
public override void ClearCache() {
  // Dropping the cached wrappers forces a fresh read from the dictionary on the next access.
  base.ClearCache();
  mEntryDecode=null;
  mEntryFunction=null;
} // ClearCache
  /// <summary>
  /// These are lazy caches behind EntryDecode and EntryFunction. Null means not yet read.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> mEntryDecode;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<FunctionElement> mEntryFunction;
} // Type7ShadingElement
} // WebAlvetor.ABCpdf12.Elements
