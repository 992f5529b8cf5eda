/*
 * Wraps a dictionary atom as a typed element with a type name, a dictionary of related-information
 * elements and three arrays of stream elements, each read and written under its own key. The
 * dictionary and array properties are built on first read and cached in protected fields, which
 * ClearCache drops so the next read rebuilds them from the atom. Validate walks the five keys in
 * order, checking the type value and then each non-null dictionary value and array item.
 * GetEntryVersion maps each of those keys to PDF 2.0 when the base class returns Unknown.
 */
using System;
using x=WebAlvetor.ABCpdf13.Atoms;
namespace WebAlvetor.ABCpdf13.Elements{///<summary>A document security store (DSS) stream. Used for revocation (OCSP, CRL) data and certificates.</summary>
public class DocumentSecurityStoreElement:Element{///<summary>Create a new DocumentSecurityStoreElement.</summary>
public DocumentSecurityStoreElement():base(){Indirect=true;}///<summary>Create an element with an Atom and Host Document.</summary>
///<param name="atom">Atom to wrap.</param>
///<param name="host">Host document.</param>
public DocumentSecurityStoreElement(WebAlvetor.ABCpdf13.Atoms.Atom atom,WebAlvetor.ABCpdf13.Objects.IndirectObject host):this(){if(!Assign(atom,host)) throw new ArgumentException(am.bkh(-420744256));}///<summary>Create an element with an IndirectObject.</summary>
///<param name="obj">IndirectObject to wrap.</param>
public DocumentSecurityStoreElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj):this(){if(!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));}///<summary>Create an element, that is a child of another.</summary>
///<param name="relation">Parent relation.</param>
///<param name="options">Creation options.</param>
/// <example>var child=new DocumentSecurityStoreElement(parent);</example>
public DocumentSecurityStoreElement(Element relation,CreationOptions options=Element.CreationOptions.Default):this(){if(options==CreationOptions.Indirect)Indirect=true;if(options==CreationOptions.Direct)Indirect=false;Create(relation.Host);}///<inheritdoc />
/// <summary>
/// Accepts only a dictionary atom, and only if the base assignment also succeeds, so the
/// atom-and-host constructor throws ArgumentException for any other atom kind.
/// </summary>
public override bool Assign(x.Atom atom,WebAlvetor.ABCpdf13.Objects.IndirectObject host){return base.Assign(atom,host)&&Atom is x.DictAtom;}///<inheritdoc />
public override object Clone(){return Clone<DocumentSecurityStoreElement>(this,Indirect);}///<inheritdoc />
/// <summary>
/// A version from the base class wins; only when it is Unknown are this element's keys checked, and
/// any other key stays Unknown.
/// </summary>
public override PDFVersion GetEntryVersion(string entry){var ret=base.GetEntryVersion(entry);if(ret!=PDFVersion.Unknown)return ret;
if(entry==am.bkh(-420760090)){ret=PDFVersion.PDF20;}
else if(entry==am.bkh(-420790820)){ret=PDFVersion.PDF20;}
else if(entry==am.bkh(-420790838)){ret=PDFVersion.PDF20;}
else if(entry==am.bkh(-420790842)){ret=PDFVersion.PDF20;}
else if(entry==am.bkh(-420790990)){ret=PDFVersion.PDF20;}
return ret;}///<inheritdoc />
/// <summary>
/// If Start returns false the method returns at once, but the finally block still clears
/// ValidationContext and calls Finish. Exceptions are passed to ReportException rather than thrown
/// to the caller.
/// </summary>
public override void Validate(Validation validation){try{if(!validation.Start(this))return;base.Validate(validation);
ValidationContext=validation;
validation.Start(am.bkh(-420760090));
{var val=EntryType;if(val!=am.bkh(-420746466)&&val!=null)validation.ReportIncorrectEntryValue(val);}
validation.Start(am.bkh(-420790820));
{var val=EntryVRI;
// Null dictionary values are skipped rather than reported.
if(val!=null)foreach(var kvp in val){if(kvp.Value!=null)kvp.Value.Validate(validation);}}
validation.Start(am.bkh(-420790838));
{var val=EntryCerts;
// Reading EntryCerts has just filled mEntryCerts with the same object, so the field is non-null
// here, and the finally block removes the context even if an item throws.
if(val!=null){int asz=val.Count;try{mEntryCerts.ValidationContext=ValidationContext;
for(int ii=0;ii<asz;ii++){var val2=val[ii];if(val2!=null)val2.Validate(validation);}}
finally{mEntryCerts.ValidationContext=null;}}}
validation.Start(am.bkh(-420790842));
{var val=EntryOCSPs;
if(val!=null){int asz=val.Count;try{mEntryOCSPs.ValidationContext=ValidationContext;
for(int ii=0;ii<asz;ii++){var val2=val[ii];if(val2!=null)val2.Validate(validation);}}
finally{mEntryOCSPs.ValidationContext=null;}}}
validation.Start(am.bkh(-420790990));
{var val=EntryCRLs;
if(val!=null){int asz=val.Count;try{mEntryCRLs.ValidationContext=ValidationContext;
for(int ii=0;ii<asz;ii++){var val2=val[ii];if(val2!=null)val2.Validate(validation);}}
finally{mEntryCRLs.ValidationContext=null;}}}
}catch(Exception ex){validation.ReportException(this,ex);}
finally{ValidationContext=null;validation.Finish(this);}
}///<summary>This element must have the Type value 'DSS'</summary>
public string EntryType{get=>GetName(am.bkh(-420760090));set=>SetName(am.bkh(-420760090),value);}///<summary>Optional dictionary containing VRI information.</summary>
/// <summary>
/// The null-coalescing assignment caches only a non-null result, so a missing entry is looked up
/// again on every read. The setter caches whatever SetDictElement returns.
/// </summary>
public DictElement<SignatureValidationRelatedInformationElement> EntryVRI{get=>mEntryVRI=mEntryVRI??GetDictElement<SignatureValidationRelatedInformationElement>(am.bkh(-420790820),false,null);set=>mEntryVRI=SetDictElement(am.bkh(-420790820),false,null,value);}
[System.Diagnostics.DebuggerBrowsableAttribute
(System.Diagnostics.DebuggerBrowsableState.Never)]
protected DictElement<SignatureValidationRelatedInformationElement> mEntryVRI;///<summary>Optional array of streams that contain certificate data.</summary>
/// <summary>
/// Cached the same way as EntryVRI, and likewise for the OCSP and CRL arrays below.
/// </summary>
public ArrayElement<StreamElement> EntryCerts{get=>mEntryCerts=mEntryCerts??GetArrayElement<StreamElement>(am.bkh(-420790838),false,false,false,null);set=>mEntryCerts=SetArrayElement(am.bkh(-420790838),false,false,false,null,value);}
[System.Diagnostics.DebuggerBrowsableAttribute
(System.Diagnostics.DebuggerBrowsableState.Never)]
protected ArrayElement<StreamElement> mEntryCerts;///<summary>Optional array of streams that contain OCSP data.</summary>
public ArrayElement<StreamElement> EntryOCSPs{get=>mEntryOCSPs=mEntryOCSPs??GetArrayElement<StreamElement>(am.bkh(-420790842),false,false,false,null);set=>mEntryOCSPs=SetArrayElement(am.bkh(-420790842),false,false,false,null,value);}
[System.Diagnostics.DebuggerBrowsableAttribute
(System.Diagnostics.DebuggerBrowsableState.Never)]
protected ArrayElement<StreamElement> mEntryOCSPs;///<summary>Optional array of streams that contain CRL data.</summary>
public ArrayElement<StreamElement> EntryCRLs{get=>mEntryCRLs=mEntryCRLs??GetArrayElement<StreamElement>(am.bkh(-420790990),false,false,false,null);set=>mEntryCRLs=SetArrayElement(am.bkh(-420790990),false,false,false,null,value);}
[System.Diagnostics.DebuggerBrowsableAttribute
(System.Diagnostics.DebuggerBrowsableState.Never)]
protected ArrayElement<StreamElement> mEntryCRLs;///<inheritdoc />
/// <summary>
/// EntryType reads the atom directly and has no cache, so these four fields are the only ones to
/// reset.
/// </summary>
public override void ClearCache(){base.ClearCache();
mEntryVRI=null;
mEntryCerts=null;
mEntryOCSPs=null;
mEntryCRLs=null;}}}
