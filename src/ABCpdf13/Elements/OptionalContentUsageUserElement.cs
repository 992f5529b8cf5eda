/*
 * Binds a dictionary atom with a required Type name, which must be Ind, Ttl or Org, and a required
 * Name entry read as an array of strings. The Name array is fetched lazily into mEntryName and
 * reused until ClearCache drops it, so the property, its setter and Validate share one cached
 * wrapper. Validate reports a missing or unexpected Type and a missing Name. It then walks the
 * Name items while the array carries this element's validation context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class OptionalContentUsageUserElement:Element
{
/// <summary>
/// Cache behind EntryName. Null means it has not been fetched yet or was cleared by ClearCache.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<string> mEntryName;
public OptionalContentUsageUserElement()
{
}
public OptionalContentUsageUserElement(Atom atom,IndirectObject host):this()
{
if(! this.Assign(atom,host))
{
throw new ArgumentException("You can only assign atoms of a matching type.  For instance, an Atom with a value of type Ink can only be assgined to an Element of type InkElement.");
}
}
public OptionalContentUsageUserElement(IndirectObject obj):this()
{
if(! this.Assign(obj))
{
throw new ArgumentException("The element could not be assigned to the underlying Object.  This is usually because the Object is the wrong type or is uninitialized (no Atom value.)");
}
}
public OptionalContentUsageUserElement(Element relation, CreationOptions options=CreationOptions.Default):this()
{
if(options==CreationOptions.Indirect)
{
this.Indirect=true;
}
if(options==CreationOptions.Direct)
{
this.Indirect=false;
}
this.Create(relation.Host);
}
public override bool Assign(Atom atom,IndirectObject host)
{
return base.Assign(atom,host) && (this.Atom is DictAtom);
}
public override object Clone()
{
return Element.Clone<OptionalContentUsageUserElement>(this,this.Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
base.GetRequiredEntries(entries);
entries.AddRange(new[]{"Type","Name"});
}
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion version=base.GetEntryVersion(entry);
if(version!=default(PDFVersion))
{
return version;
}
if(entry=="Type" || entry=="Name")
{
version=PDFVersion.PDF10;
}
return version;
}
public override void Validate(Validation validation)
{
try
{
if(!validation.Start(this))
{
return;
}
base.Validate(validation);
this.ValidationContext=validation;
validation.Start("Type");
string user_type=this.EntryType;
if(user_type==null)
{
validation.ReportMissingRequiredEntry();
}
if(user_type!="Ind" && user_type!="Ttl" && user_type!="Org" && (user_type!=null))
{
validation.ReportIncorrectEntryValue(user_type);
}
validation.Start("Name");
IList<string> tmp=this.EntryName;
if(tmp==null)
{
validation.ReportMissingRequiredEntry();
}
if(tmp!=null)
{
int count=tmp.Count;
try
{
// EntryName returns this same field, so when tmp is not null, mEntryName is set and can take the
// context.
this.mEntryName.ValidationContext=this.ValidationContext;
for(int i=0;i<count;i++)
{
string tmpi=tmp[i];
}
}
finally
{
// Runs even if reading an item throws, so the array does not keep pointing at this validation once
// the outer catch reports the error.
this.mEntryName.ValidationContext=null;
}
}
return;
}
catch(Exception ex)
{
validation.ReportException(this,ex);
}
finally
{
this.ValidationContext=null;
validation.Finish(this);
}
}
public string EntryType{
get {
return this.GetName("Type");}
set {
this.SetName("Type",value);
}
}
public IList<string> EntryName{
get {
if(this.mEntryName==null)
{
this.mEntryName=this.GetAtomicArrayElement<string>("Name",true,AtomicTypes.Strings);
}
return this.mEntryName;
}
set {
// Stores whatever SetAtomicArrayElement returns, passing in the old cached wrapper, so the cache
// follows the new value.
this.mEntryName=this.SetAtomicArrayElement<string>("Name",AtomicTypes.Strings,this.mEntryName,value);
}
}
public override void ClearCache()
{
base.ClearCache();
this.mEntryName=null;
}
}
}
