/*
 * Wraps a PDF dictionary and exposes each of its entries as a typed property. Scalar entries
 * (names, strings, numbers, booleans) go straight to the dictionary on every access. Array and
 * sub-dictionary entries are wrapped once and cached in the protected mEntry fields until
 * ClearCache drops them. Validate walks the entries in a fixed order, calls validation.Start with
 * each key before checking it, and recurses into child elements. GetEntryVersion and
 * GetRequiredEntries supply per-key version and requirement data.
 */
namespace WebAlvetor.ABCpdf12.Elements
{using System;using System.Collections;using System.Diagnostics;using System.IO;using System.Xml;using System.Text;using System.Drawing;using System.Collections.Generic;using System.ComponentModel;using System.Security.Cryptography;using WebAlvetor.ABCpdf12;using WebAlvetor.ABCpdf12.Operator;using WebAlvetor.ABCpdf12.Atoms;using WebAlvetor.ABCpdf12.AtomNodes;using WebAlvetor.ABCpdf12.Objects;using WebAlvetor.ABCpdf12.Internal;using WebAlvetor.ABCpdf12.Gdiplus;using WebAlvetor.ABCpdf12.Handlers;using WebAlvetor.ABCpdf12.Delegates;
/// <summary>
/// <para>
/// The <b>D3DViewElement</b> element describes a view of a 3D
/// model defined by a 3DD or 3DM stream (§8.8) or external file reference (§8.6.4.4.3, File Specification
/// Dictionaries). It allows for the saving of additional data, such as an opaque bounding box,
/// initial camera position, background color, lighting scheme, and cross section parameters, that is 
/// optimized for a particular rendering application.
/// </para><para>
/// Please refer to the official PDF Reference for a detailed description of the <b>D3DView</b> dictionary and its entries.
/// </para>
/// </summary>
public class D3DViewElement : Element
{
/// <summary>
/// Each mEntry field caches the wrapper that its Entry property fetched or stored, so repeated
/// reads return the same object; null means not yet fetched, and ClearCache nulls all of them.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<double> mEntryC2W;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<string> mEntryU3DPath;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ProjectionElement mEntryP;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected FormXObjectElement mEntryO;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected D3DBackgroundElement mEntryBG;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected RenderModeElement mEntryRM;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected D3DLightingSchemeElement mEntryLS;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<D3DCrossSectionElement> mEntrySA;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<D3DNodeElement> mEntryNA;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<D3DMeasurementElement> mEntryMA;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ImageXObjectElement mEntrySnapshot;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<ViewParamsElement> mEntryParams;
public D3DViewElement()
{
// Instances start indirect; the relation constructor only changes this when given
// CreationOptions.Direct.
this.Indirect=true;
}
public D3DViewElement(Atom atom,IndirectObject host)
: this()
{
// Assign fails when the atom is not a dictionary, and the constructor turns that failure into an
// ArgumentException.
if(Assign(atom,host)==false) throw new ArgumentException(am.bkh(-420744256));
}
public D3DViewElement(IndirectObject obj)
: this()
{
if(Assign(obj)==false) throw new ArgumentException(am.bkh(-420744436));
}
public D3DViewElement(Element relation,CreationOptions options=CreationOptions.Default)
: this()
{
// With CreationOptions.Default neither branch runs, so the element stays indirect; it is then
// created in the same host as relation.
if(options==CreationOptions.Indirect) this.Indirect=true;
if(options==CreationOptions.Direct) this.Indirect=false;
Create(relation.Host);
}
public override bool Assign(Atom atom,IndirectObject host)
{
// Both conditions must hold, and because && short-circuits, the DictAtom test only runs after a
// successful base Assign.
return base.Assign(atom,host) && Atom is DictAtom;
}
public override object Clone()
{
return Element.Clone<D3DViewElement>(this,this.Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
base.GetRequiredEntries(entries);
// These keys are the ones read by EntryXN, EntryC2W and EntryU3DPath, so those three entries are
// added to the required list.
entries.AddRange(new string[]{am.bkh(-420791909),am.bkh(-420791920),am.bkh(-420791922)});
}
public override PDFVersion GetEntryVersion(string entry)
{
// A version known to the base class wins; the chain below only runs when the base returns None,
// and a key matched by none of its tests also comes back as None.
PDFVersion v=base.GetEntryVersion(entry);
if(v!=PDFVersion.None) return v;
if(entry==am.bkh(-420760090)) v=PDFVersion.PDF10;
else if(entry==am.bkh(-420791909)) v=PDFVersion.PDF10;
else if(entry==am.bkh(-420791816)) v=PDFVersion.PDF10;
else if(entry==am.bkh(-420791920)) v=PDFVersion.PDF10;
else if(entry==am.bkh(-420791922)) v=PDFVersion.PDF10;
else if(entry==am.bkh(-420791823)) v=PDFVersion.PDF10;
else if(entry==am.bkh(-420773322)) v=PDFVersion.PDF10;
else if(entry==am.bkh(-420747089)) v=PDFVersion.PDF10;
else if(entry==am.bkh(-420743361)) v=PDFVersion.PDF10;
else if(entry==am.bkh(-420792180)) v=PDFVersion.PDF17;
else if(entry==am.bkh(-420791826)) v=PDFVersion.PDF17;
else if(entry==am.bkh(-420791833)) v=PDFVersion.PDF17;
else if(entry==am.bkh(-420791844)) v=PDFVersion.PDF17;
else if(entry==am.bkh(-420791851)) v=PDFVersion.PDF17;
else if(entry==am.bkh(-420791870)) v=PDFVersion.PDF10;
else if(entry==am.bkh(-420792005)) v=PDFVersion.PDF17Extension3;
else if(entry==am.bkh(-420792016)) v=PDFVersion.PDF17Extension3;
else if(entry==am.bkh(-420792029)) v=PDFVersion.PDF17Extension3;
return v;
}
public override void Validate(Validation validation)
{
try
{
// The early return still runs the finally block, so Finish is called even when Start declines this
// element.
if(validation.Start(this)==false) return;
base.Validate(validation);
ValidationContext=validation;
// Each validation.Start names the key that the following checks report against. Type may be
// absent, but when present it must equal one exact name.
validation.Start(am.bkh(-420760090));{string value=EntryType;if(value!=am.bkh(-420792036) && value!=null) validation.ReportIncorrectEntryValue(value);}
// Only this entry is reported as missing here; absent C2W or U3DPath arrays are skipped without a
// report.
validation.Start(am.bkh(-420791909));if(EntryXN==null) validation.ReportMissingRequiredEntry();
// EntryIN, and later EntryNR, are only read; an exception from such a read is caught below and
// reported against this element.
validation.Start(am.bkh(-420791816));string EntryIN_ignored__=EntryIN;
validation.Start(am.bkh(-420791920));
IList<double> C2WA=EntryC2W;int C2WAs=0;
if(C2WA!=null)
{
C2WAs=C2WA.Count;
// The array must hold exactly 12 numbers; a 9-element array is reported as (12, 9), and checking
// carries on with the items present.
if(C2WAs!=12) validation.ReportIncorrectNumberOfEntries(12,C2WAs);
try
{
// The array borrows the validation context only for the loop; the finally block clears it even if
// the loop throws.
mEntryC2W.ValidationContext=ValidationContext;
for(int i=0;i<C2WAs;i++)
{
double C2W__item=C2WA[i];
}
}
finally
{
mEntryC2W.ValidationContext=null;
}
}
validation.Start(am.bkh(-420791922));
IList<string> U3DPathA=EntryU3DPath;int U3DPathAs=0;
if(U3DPathA!=null)
{
U3DPathAs=U3DPathA.Count;
try
{
mEntryU3DPath.ValidationContext=ValidationContext;
for(int i=0;i<U3DPathAs;i++)
{
string U3DPath__item=U3DPathA[i];
}
}
finally
{
mEntryU3DPath.ValidationContext=null;
}
}
validation.Start(am.bkh(-420791823));
double? CO=EntryCO;
// CO is nullable, so an absent entry makes CO<0 false and nothing is reported; only a present
// negative value such as -1 is flagged.
if(CO<0) validation.ReportIncorrectEntryValue(CO.ToString());
validation.Start(am.bkh(-420773322));ProjectionElement P=EntryP;
if(P!=null) P.Validate(validation);
validation.Start(am.bkh(-420747089));FormXObjectElement O=EntryO;
if(O!=null)
{
// A form object held directly, with a null Ref, is reported as not indirect but is still
// validated.
if(O.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
O.Validate(validation);
}
validation.Start(am.bkh(-420743361));D3DBackgroundElement BG=EntryBG;
if(BG!=null) BG.Validate(validation);
validation.Start(am.bkh(-420792180));RenderModeElement RM=EntryRM;
if(RM!=null) RM.Validate(validation);
validation.Start(am.bkh(-420791826));D3DLightingSchemeElement LS=EntryLS;
if(LS!=null) LS.Validate(validation);
validation.Start(am.bkh(-420791833));
// Null slots are skipped, and each non-null item runs its own Validate under the same validation
// object.
ArrayElement<D3DCrossSectionElement> SAA=EntrySA;int SAAs=0;
if(SAA!=null)
{
SAAs=SAA.Count;
try
{
mEntrySA.ValidationContext=ValidationContext;
for(int i=0;i<SAAs;i++)
{
D3DCrossSectionElement SA=SAA[i];
if(SA!=null) SA.Validate(validation);
}
}
finally
{
mEntrySA.ValidationContext=null;
}
}
validation.Start(am.bkh(-420791844));
ArrayElement<D3DNodeElement> NAA=EntryNA;int NAAs=0;
if(NAA!=null)
{
NAAs=NAA.Count;
try
{
mEntryNA.ValidationContext=ValidationContext;
for(int i=0;i<NAAs;i++)
{
D3DNodeElement NA=NAA[i];
if(NA!=null) NA.Validate(validation);
}
}
finally
{
mEntryNA.ValidationContext=null;
}
}
validation.Start(am.bkh(-420791851));bool? NR_ignored__=EntryNR;
// MS may be absent or one of exactly two names; any other name is reported.
validation.Start(am.bkh(-420791870));{string value=EntryMS;if(value!=am.bkh(-420743540) && value!=am.bkh(-420792308) && value!=null) validation.ReportIncorrectEntryValue(value);}
validation.Start(am.bkh(-420792005));
ArrayElement<D3DMeasurementElement> MAA=EntryMA;int MAAs=0;
if(MAA!=null)
{
MAAs=MAA.Count;
try
{
mEntryMA.ValidationContext=ValidationContext;
for(int i=0;i<MAAs;i++)
{
D3DMeasurementElement MA=MAA[i];
if(MA!=null) MA.Validate(validation);
}
}
finally
{
mEntryMA.ValidationContext=null;
}
}
validation.Start(am.bkh(-420792016));ImageXObjectElement Snapshot=EntrySnapshot;
if(Snapshot!=null)
{
// As with O, a direct snapshot image is reported and then validated anyway.
if(Snapshot.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
Snapshot.Validate(validation);
}
validation.Start(am.bkh(-420792029));
ArrayElement<ViewParamsElement> ParamsA=EntryParams;int ParamsAs=0;
if(ParamsA!=null)
{
ParamsAs=ParamsA.Count;
try
{
mEntryParams.ValidationContext=ValidationContext;
for(int i=0;i<ParamsAs;i++)
{
ViewParamsElement Params=ParamsA[i];
if(Params!=null) Params.Validate(validation);
}
}
finally
{
mEntryParams.ValidationContext=null;
}
}
}
catch(Exception ex)
{
// Any exception stops the remaining entry checks and is recorded against this element instead of
// reaching the caller.
validation.ReportException(this,ex);
}
finally
{
// Runs on success, failure or early return: the context is dropped and Finish closes the
// Start(this) made at the top.
ValidationContext=null;
validation.Finish(this);
}
}
// Type
public string EntryType
{
get
{
// Scalar entries are not cached, so each get and set reaches the dictionary directly, and
// ClearCache has nothing to reset for them.
return this.GetName(am.bkh(-420760090));
}
set
{
this.SetName(am.bkh(-420760090),value);
}
}
// XN
public string EntryXN
{
get
{
return this.GetString(am.bkh(-420791909));
}
set
{
this.SetString(am.bkh(-420791909),value);
}
}
// IN
public string EntryIN
{
get
{
return this.GetString(am.bkh(-420791816));
}
set
{
this.SetString(am.bkh(-420791816),value);
}
}
// C2W
public IList<double> EntryC2W
{
get
{
// The wrapper is fetched on first read and reused afterwards; the setter stores whatever
// SetAtomicArrayElement returns, so later reads see the new value.
if(this.mEntryC2W==null) this.mEntryC2W=this.GetAtomicArrayElement<double>(am.bkh(-420791920),false,AtomicTypes.Numbers);
return this.mEntryC2W;
}
set
{
this.mEntryC2W=this.SetAtomicArrayElement<double>(am.bkh(-420791920),AtomicTypes.Numbers,this.mEntryC2W,value);
}
}
// U3DPath
public IList<string> EntryU3DPath
{
get
{
if(this.mEntryU3DPath==null) this.mEntryU3DPath=this.GetAtomicArrayElement<string>(am.bkh(-420791922),true,AtomicTypes.Strings);
return this.mEntryU3DPath;
}
set
{
this.mEntryU3DPath=this.SetAtomicArrayElement<string>(am.bkh(-420791922),AtomicTypes.Strings,this.mEntryU3DPath,value);
}
}
// CO
public double? EntryCO
{
get
{
return this.GetReal(am.bkh(-420791823));
}
set
{
this.SetReal(am.bkh(-420791823),value);
}
}
// P
public ProjectionElement EntryP
{
get
{
if(this.mEntryP==null) this.mEntryP=this.GetElement<ProjectionElement>(am.bkh(-420773322),false,null);
return this.mEntryP;
}
set
{
this.mEntryP=this.SetElement<ProjectionElement>(am.bkh(-420773322),false,null,value);
}
}
// O
public FormXObjectElement EntryO
{
get
{
if(this.mEntryO==null) this.mEntryO=this.GetElement<FormXObjectElement>(am.bkh(-420747089),true,null);
return this.mEntryO;
}
set
{
this.mEntryO=this.SetElement<FormXObjectElement>(am.bkh(-420747089),true,null,value);
}
}
// BG
public D3DBackgroundElement EntryBG
{
get
{
if(this.mEntryBG==null) this.mEntryBG=this.GetElement<D3DBackgroundElement>(am.bkh(-420743361),false,null);
return this.mEntryBG;
}
set
{
this.mEntryBG=this.SetElement<D3DBackgroundElement>(am.bkh(-420743361),false,null,value);
}
}
// RM
public RenderModeElement EntryRM
{
get
{
if(this.mEntryRM==null) this.mEntryRM=this.GetElement<RenderModeElement>(am.bkh(-420792180),false,null);
return this.mEntryRM;
}
set
{
this.mEntryRM=this.SetElement<RenderModeElement>(am.bkh(-420792180),false,null,value);
}
}
// LS
public D3DLightingSchemeElement EntryLS
{
get
{
if(this.mEntryLS==null) this.mEntryLS=this.GetElement<D3DLightingSchemeElement>(am.bkh(-420791826),false,null);
return this.mEntryLS;
}
set
{
this.mEntryLS=this.SetElement<D3DLightingSchemeElement>(am.bkh(-420791826),false,null,value);
}
}
// SA
public ArrayElement<D3DCrossSectionElement> EntrySA
{
get
{
if(this.mEntrySA==null) this.mEntrySA=this.GetArrayElement<D3DCrossSectionElement>(am.bkh(-420791833),false,false,false,null);
return this.mEntrySA;
}
set
{
this.mEntrySA=this.SetArrayElement<D3DCrossSectionElement>(am.bkh(-420791833),false,false,false,null,value);
}
}
// NA
public ArrayElement<D3DNodeElement> EntryNA
{
get
{
if(this.mEntryNA==null) this.mEntryNA=this.GetArrayElement<D3DNodeElement>(am.bkh(-420791844),false,false,false,null);
return this.mEntryNA;
}
set
{
this.mEntryNA=this.SetArrayElement<D3DNodeElement>(am.bkh(-420791844),false,false,false,null,value);
}
}
// NR
public bool? EntryNR
{
get
{
return this.GetBool(am.bkh(-420791851));
}
set
{
this.SetBool(am.bkh(-420791851),value);
}
}
// MS
public string EntryMS
{
get
{
return this.GetName(am.bkh(-420791870));
}
set
{
this.SetName(am.bkh(-420791870),value);
}
}
// MA
public ArrayElement<D3DMeasurementElement> EntryMA
{
get
{
if(this.mEntryMA==null) this.mEntryMA=this.GetArrayElement<D3DMeasurementElement>(am.bkh(-420792005),false,false,false,ElementFactories.AutodetectFactory);
return this.mEntryMA;
}
set
{
this.mEntryMA=this.SetArrayElement<D3DMeasurementElement>(am.bkh(-420792005),false,false,false,ElementFactories.AutodetectFactory,value);
}
}
// Snapshot
public ImageXObjectElement EntrySnapshot
{
get
{
if(this.mEntrySnapshot==null) this.mEntrySnapshot=this.GetElement<ImageXObjectElement>(am.bkh(-420792016),true,null);
return this.mEntrySnapshot;
}
set
{
this.mEntrySnapshot=this.SetElement<ImageXObjectElement>(am.bkh(-420792016),true,null,value);
}
}
// Params
public ArrayElement<ViewParamsElement> EntryParams
{
get
{
if(this.mEntryParams==null) this.mEntryParams=this.GetArrayElement<ViewParamsElement>(am.bkh(-420792029),false,false,false,null);
return this.mEntryParams;
}
set
{
this.mEntryParams=this.SetArrayElement<ViewParamsElement>(am.bkh(-420792029),false,false,false,null,value);
}
}
// Clear cached entry fields
public override void ClearCache()
{
// Drops every cached wrapper, so the next getter call re-reads its entry from the dictionary.
base.ClearCache();
this.mEntryC2W=null;
this.mEntryU3DPath=null;
this.mEntryP=null;
this.mEntryO=null;
this.mEntryBG=null;
this.mEntryRM=null;
this.mEntryLS=null;
this.mEntrySA=null;
this.mEntryNA=null;
this.mEntryMA=null;
this.mEntrySnapshot=null;
this.mEntryParams=null;
}
}}
