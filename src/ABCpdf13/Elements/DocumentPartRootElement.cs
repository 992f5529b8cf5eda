using System;
using System.Collections.Generic;
using x=WebAlvetor.ABCpdf13.Atoms;
namespace WebAlvetor.ABCpdf13.Elements{///<summary>Root element for a document part.</summary>
/// <summary>
/// Wraps a dictionary atom. It is created indirect by default, and its entry properties cache their
/// wrappers until ClearCache runs.
/// </summary>
public class DocumentPartRootElement:Element{///<summary>Create a new DocumentPartRootElement.</summary>
public DocumentPartRootElement():base(){Indirect=true;}///<summary>Create an element with an Atom and Host Document.</summary>
///<param name="atom">Atom to wrap.</param>
///<param name="host">Host document.</param>
public DocumentPartRootElement(WebAlvetor.ABCpdf13.Atoms.Atom atom,WebAlvetor.ABCpdf13.Objects.IndirectObject host):this(){if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));}///<summary>Create an element with an IndirectObject.</summary>
///<param name="obj">IndirectObject to wrap.</param>
public DocumentPartRootElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj):this(){if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));}///<summary>Create an element, that is a child of another.</summary>
///<param name="relation">Parent relation.</param>
///<param name="options">Creation options.</param>
/// <example>var child=new DocumentPartRootElement(parent);</example>
public DocumentPartRootElement(Element relation,CreationOptions options=Element.CreationOptions.Default):this(){if(options==CreationOptions.Indirect)Indirect=true;if(options==CreationOptions.Direct)Indirect=false;Create(relation.Host);}///<inheritdoc />
/// <summary>
/// Succeeds only when the base accepts the atom and the atom is a dictionary. The wrapping
/// constructors throw ArgumentException on false.
/// </summary>
public override bool Assign(x.Atom atom,WebAlvetor.ABCpdf13.Objects.IndirectObject host){return base.Assign(atom,host)&&Atom is x.DictAtom;}///<inheritdoc />
public override object Clone(){return Clone<DocumentPartRootElement>(this,Indirect);}///<inheritdoc />
/// <summary>
/// The root node entry is required. It uses the same key that EntryDPartRootNode reads, so a
/// missing node is reported twice in different ways: here and in Validate.
/// </summary>
internal override void GetRequiredEntries(List<string> entries){base.GetRequiredEntries(entries);entries.AddRange(new string[]{am.bkh(-420790889)});}///<inheritdoc />
/// <summary>
/// A version known to the base class wins. Keys not listed here fall through as PDFVersion.Unknown.
/// </summary>
public override PDFVersion GetEntryVersion(string entry){var ret=base.GetEntryVersion(entry);if(ret!=PDFVersion.Unknown)return ret;
if(entry==am.bkh(-420760090)){ret=PDFVersion.PDF20;}
else if(entry==am.bkh(-420790889)){ret=PDFVersion.PDF20;}
else if(entry==am.bkh(-420790789)){ret=PDFVersion.PDF20;}
else if(entry==am.bkh(-420790807)){ret=PDFVersion.PDF20;}
return ret;}///<inheritdoc />
/// <summary>
/// The early return still runs the finally block, so Finish is called and ValidationContext is
/// cleared even when Start refuses. Exceptions are reported rather than rethrown.
/// </summary>
public override void Validate(Validation validation){try{if(!validation.Start(this))return;base.Validate(validation);
ValidationContext=validation;
validation.Start(am.bkh(-420760090));
{var val=EntryType;if(val!=am.bkh(-420746052)&&val!=null)validation.ReportIncorrectEntryValue(val);}
validation.Start(am.bkh(-420790889));
{var val=EntryDPartRootNode;
if(val==null)validation.ReportMissingRequiredEntry();
// The root node must be stored as an indirect object. A direct one (no Ref) is reported but is
// still validated below.
if(val!=null){if(val.Ref==null&&ValidationContext!=null)ValidationContext.ReportNotIndirectObject();
val.Validate(validation);}}
validation.Start(am.bkh(-420790789));
{var val=EntryRecordLevel;}
validation.Start(am.bkh(-420790807));
{var val=EntryNodeNameList;
// Reading EntryNodeNameList above fills mEntryNodeNameList, so the field is non-null here. The
// context is attached only for this loop and detached in finally.
if(val!=null){int asz=val.Count;try{mEntryNodeNameList.ValidationContext=ValidationContext;
for(int ii=0;ii<asz;ii++){var val2=val[ii];}}
finally{mEntryNodeNameList.ValidationContext=null;}}}
}catch(Exception ex){validation.ReportException(this,ex);}
finally{ValidationContext=null;validation.Finish(this);}
}///<summary>This element must have the Type value 'DPartRoot'</summary>
public string EntryType{get=>GetName(am.bkh(-420760090));set=>SetName(am.bkh(-420760090),value);}///<summary>Root node.</summary>
/// <summary>
/// The first read caches the wrapper. The setter replaces the cache with whatever SetElement
/// returns, so both stay in step.
/// </summary>
public DocumentPartElement EntryDPartRootNode{get=>mEntryDPartRootNode=mEntryDPartRootNode??GetElement<DocumentPartElement>(am.bkh(-420790889),true,null);set=>mEntryDPartRootNode=SetElement(am.bkh(-420790889),true,null,value);}
[System.Diagnostics.DebuggerBrowsableAttribute
(System.Diagnostics.DebuggerBrowsableState.Never)]
protected DocumentPartElement mEntryDPartRootNode;///<summary>Optional nesting depth of DPart structure records.</summary>
public int? EntryRecordLevel{get=>GetNum(am.bkh(-420790789));set=>SetNum(am.bkh(-420790789),value);}///<summary>Optional ordered array of unique names that allocate node or attribute values.</summary>
/// <summary>
/// The setter passes the current cached array so it can be reused or replaced. The result becomes
/// the new cache.
/// </summary>
public IList<string> EntryNodeNameList{get=>mEntryNodeNameList=mEntryNodeNameList??GetAtomicArrayElement<string>(am.bkh(-420790807),false,AtomicTypes.Names);set=>mEntryNodeNameList=SetAtomicArrayElement(am.bkh(-420790807),AtomicTypes.Names,mEntryNodeNameList,value);}
[System.Diagnostics.DebuggerBrowsableAttribute
(System.Diagnostics.DebuggerBrowsableState.Never)]
protected AtomicArrayElement<string> mEntryNodeNameList;///<inheritdoc />
/// <summary>
/// Drops every cached wrapper so the next property read rebuilds it from the underlying atom. Any
/// new cached field must be reset here too.
/// </summary>
public override void ClearCache(){base.ClearCache();
mEntryDPartRootNode=null;
mEntryNodeNameList=null;}}}
