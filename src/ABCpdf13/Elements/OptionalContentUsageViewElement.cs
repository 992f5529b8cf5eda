/*
 * Binds a dictionary atom whose ViewState name entry is required and must be ON or OFF.
 * GetRequiredEntries adds ViewState to the inherited list, and GetEntryVersion reports PDF10 for
 * it when the base has no version. Validate reports the entry as missing when it reads null and as
 * incorrect for any other value. Constructors bind to an existing atom or object, throwing
 * ArgumentException on failure, or create a new dictionary in a related element's host.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class OptionalContentUsageViewElement:Element
{
public OptionalContentUsageViewElement()
{
}
public OptionalContentUsageViewElement(Atom atom,IndirectObject host):this()
{
if(! this.Assign(atom,host))
{
throw new ArgumentException("You can only assign atoms of a matching type.  For instance, an Atom with a value of type Ink can only be assgined to an Element of type InkElement.");
}
}
public OptionalContentUsageViewElement(IndirectObject obj):this()
{
if(! this.Assign(obj))
{
throw new ArgumentException("The element could not be assigned to the underlying Object.  This is usually because the Object is the wrong type or is uninitialized (no Atom value.)");
}
}
public OptionalContentUsageViewElement(Element relation, CreationOptions options=CreationOptions.Default):this()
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
return Element.Clone<OptionalContentUsageViewElement>(this,this.Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
base.GetRequiredEntries(entries);
entries.AddRange(new[]{"ViewState"});
}
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion version=base.GetEntryVersion(entry);
if(version!=default(PDFVersion))
{
return version;
}
if(entry=="ViewState")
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
// Start names the entry before the checks, because the report calls below take no entry name.
validation.Start("ViewState");
string view_state=this.EntryViewState;
if(view_state==null)
{
validation.ReportMissingRequiredEntry();
}
// Skipping null here means a missing ViewState gets one report, not two. A lower-case "on" is
// reported as incorrect.
if(view_state!="ON" && view_state!="OFF" && (view_state!=null))
{
validation.ReportIncorrectEntryValue(view_state);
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
public string EntryViewState{
get {
return this.GetName("ViewState");}
set {
this.SetName("ViewState",value);
}
}
public override void ClearCache()
{
base.ClearCache();
}
}
}
