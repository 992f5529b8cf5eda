/*
 * Binds a dictionary atom that holds one name entry, ExportState, and exposes it as a string. It
 * reports PDF10 as that entry's version. During validation it flags any ExportState value other
 * than ON or OFF, and it accepts the entry being absent. An element is either bound to an existing
 * atom or object, which throws ArgumentException on failure, or created new in a related element's
 * host.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class OptionalContentUsageExportElement:Element
{
public OptionalContentUsageExportElement()
{
}
public OptionalContentUsageExportElement(Atom atom,IndirectObject host):this()
{
if(! this.Assign(atom,host))
{
throw new ArgumentException("You can only assign atoms of a matching type.  For instance, an Atom with a value of type Ink can only be assgined to an Element of type InkElement.");
}
}
public OptionalContentUsageExportElement(IndirectObject obj):this()
{
if(! this.Assign(obj))
{
throw new ArgumentException("The element could not be assigned to the underlying Object.  This is usually because the Object is the wrong type or is uninitialized (no Atom value.)");
}
}
public OptionalContentUsageExportElement(Element relation, CreationOptions options=CreationOptions.Default):this()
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
// The DictAtom test reads this.Atom only after base.Assign succeeds, so binding a non-dictionary
// atom still makes the result false.
return base.Assign(atom,host) && (this.Atom is DictAtom);
}
public override object Clone()
{
return Element.Clone<OptionalContentUsageExportElement>(this,this.Indirect);
}
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion version=base.GetEntryVersion(entry);
// A non-default answer from the base wins. Otherwise ExportState maps to PDF10, and any other name
// falls through to default(PDFVersion).
if(version!=default(PDFVersion))
{
return version;
}
if(entry=="ExportState")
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
validation.Start("ExportState");
string export_state=this.EntryExportState;
// Null means the entry is absent, which is allowed. The comparison is case-sensitive, so "On" is
// reported as incorrect.
if((export_state!="ON") && (export_state!="OFF") && (export_state!=null))
{
validation.ReportIncorrectEntryValue(export_state);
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
public string EntryExportState{
get {
return this.GetName("ExportState");}
set {
this.SetName("ExportState",value);
}
}
public override void ClearCache()
{
base.ClearCache();
}
}
}
