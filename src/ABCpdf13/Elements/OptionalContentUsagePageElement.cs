/*
 * Binds a dictionary atom whose Subtype name entry is required and must be one of V, P, T or Any.
 * GetRequiredEntries adds Subtype to the base list, and GetEntryVersion reports PDF10 for it.
 * Validate reports a missing or out-of-range value to the validation object passed in.
 * Constructors either bind to an existing atom or object, throwing ArgumentException on failure,
 * or create a new dictionary in a related element's host.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class OptionalContentUsagePageElement:Element
{
public OptionalContentUsagePageElement()
{
}
public OptionalContentUsagePageElement(Atom atom,IndirectObject host):this()
{
if(! this.Assign(atom,host))
{
throw new ArgumentException("You can only assign atoms of a matching type.  For instance, an Atom with a value of type Ink can only be assgined to an Element of type InkElement.");
}
}
public OptionalContentUsagePageElement(IndirectObject obj):this()
{
if(! this.Assign(obj))
{
throw new ArgumentException("The element could not be assigned to the underlying Object.  This is usually because the Object is the wrong type or is uninitialized (no Atom value.)");
}
}
public OptionalContentUsagePageElement(Element relation, CreationOptions options=CreationOptions.Default):this()
{
if(options==CreationOptions.Indirect)
{
this.Indirect=true;
}
if(options==CreationOptions.Direct)
{
this.Indirect=false;
}
// A null relation throws NullReferenceException here. With CreationOptions.Default, Indirect keeps
// the value the parameterless constructor gave it.
this.Create(relation.Host);
}
public override bool Assign(Atom atom,IndirectObject host)
{
return base.Assign(atom,host) && (this.Atom is DictAtom);
}
public override object Clone()
{
return Element.Clone<OptionalContentUsagePageElement>(this,this.Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
base.GetRequiredEntries(entries);
entries.AddRange(new[]{"Subtype"});
}
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion version=base.GetEntryVersion(entry);
if(version!=default(PDFVersion))
{
return version;
}
if(entry=="Subtype")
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
validation.Start("Subtype");
string sub_type=this.EntrySubtype;
if(sub_type==null)
{
validation.ReportMissingRequiredEntry();
}
// The trailing null test stops a missing Subtype from being reported twice, since it was already
// reported as missing above. Matching is case-sensitive, so "v" is reported as incorrect.
if(sub_type!="V" && sub_type!="P" && sub_type!="T" && sub_type!="Any" && (sub_type!=null))
{
validation.ReportIncorrectEntryValue(sub_type);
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
public string EntrySubtype{
get {
return this.GetName("Subtype");}
set {
this.SetName("Subtype",value);
}
}
public override void ClearCache()
{
base.ClearCache();
}
}
}
