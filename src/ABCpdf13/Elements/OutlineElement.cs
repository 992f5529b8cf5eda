/*
 * Binds the dictionary at the root of a document outline. It holds a Type name that must be
 * Outlines when present, First and Last entries held as outline item elements, and a Count number.
 * Unlike the other elements it is indirect by default, because the parameterless constructor sets
 * Indirect and every other constructor chains to it. First and Last are fetched lazily into cached
 * fields that ClearCache resets. Validation checks Type, reports First or Last when they are not
 * indirect, and validates each item recursively with the same validation object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class OutlineElement:Element
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected OutlineItemElement mEntryFirst;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected OutlineItemElement mEntryLast;
public OutlineElement():base()
{
// Set here so every chained constructor starts indirect. Only CreationOptions.Direct in the
// relation constructor turns it off.
this.Indirect=true;
}
public OutlineElement(Atom atom,IndirectObject host):this()
{
if(! this.Assign(atom,host))
{
throw new ArgumentException("You can only assign atoms of a matching type.  For instance, an Atom with a value of type Ink can only be assgined to an Element of type InkElement.");
}
}
public OutlineElement(IndirectObject obj):this()
{
if(! this.Assign(obj))
{
throw new ArgumentException("The element could not be assigned to the underlying Object.  This is usually because the Object is the wrong type or is uninitialized (no Atom value.)");
}
}
public OutlineElement(Element relation, CreationOptions options=CreationOptions.Default):this()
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
return Element.Clone<OutlineElement>(this,this.Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
base.GetRequiredEntries(entries);
// First, Last and Count are added to whatever the base already lists.
entries.AddRange(new[]{"First","Last","Count"});
}
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion version=base.GetEntryVersion(entry);
if(version!=default(PDFVersion))
{
return version;
}
if(entry=="Type" || entry=="First" || entry=="Last" || entry=="Count")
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
string type=this.EntryType;
if(type!="Outlines" && (type!=null))
{
validation.ReportIncorrectEntryValue(type);
}
validation.Start("First");
OutlineItemElement first_el=this.EntryFirst;
if(first_el!=null)
{
// A null Ref marks an item held without an indirect reference. That is reported before the item
// itself is validated.
if(first_el.Ref==null && (this.ValidationContext!=null))
{
this.ValidationContext.ReportNotIndirectObject();
}
// Passing the same validation object lets the item's own reports collect alongside this element's.
first_el.Validate(validation);
}
validation.Start("Last");
OutlineItemElement last_el=this.EntryLast;
if(last_el!=null)
{
if(last_el.Ref==null && (this.ValidationContext!=null))
{
this.ValidationContext.ReportNotIndirectObject();
}
last_el.Validate(validation);
}
validation.Start("Count");
int? tmp=this.EntryCount;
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
public OutlineItemElement EntryFirst{
get {
if(this.mEntryFirst==null)
{
this.mEntryFirst=this.GetElement<OutlineItemElement>("First",true,null);
}
return this.mEntryFirst;
}
set {
// SetElement's result is cached, so a later EntryFirst read returns it without looking the entry
// up again.
this.mEntryFirst=this.SetElement<OutlineItemElement>("First",true,null,value);
}
}
public OutlineItemElement EntryLast{
get {
if(this.mEntryLast==null)
{
this.mEntryLast=this.GetElement<OutlineItemElement>("Last",true,null);
}
return this.mEntryLast;
}
set {
this.mEntryLast=this.SetElement<OutlineItemElement>("Last",true,null,value);
}
}
public int? EntryCount{
get {
return this.GetNum("Count");}
set {
this.SetNum("Count",value);
}
}
public override void ClearCache()
{
base.ClearCache();
this.mEntryFirst=null;
this.mEntryLast=null;
}
}
}
