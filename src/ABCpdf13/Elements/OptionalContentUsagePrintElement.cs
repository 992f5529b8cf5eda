/*
 * Binds a dictionary atom with two name entries, Subtype and PrintState, and exposes both as
 * strings. Each is reported as PDF10 when the base has no version for it. Validation reports a
 * PrintState other than ON, OFF or absent. Constructors either bind to an existing atom or object,
 * throwing ArgumentException on failure, or create a new dictionary in a related element's host.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class OptionalContentUsagePrintElement:Element
{
public OptionalContentUsagePrintElement()
{
}
public OptionalContentUsagePrintElement(Atom atom,IndirectObject host):this()
{
if(! this.Assign(atom,host))
{
throw new ArgumentException("You can only assign atoms of a matching type.  For instance, an Atom with a value of type Ink can only be assgined to an Element of type InkElement.");
}
}
public OptionalContentUsagePrintElement(IndirectObject obj):this()
{
if(! this.Assign(obj))
{
throw new ArgumentException("The element could not be assigned to the underlying Object.  This is usually because the Object is the wrong type or is uninitialized (no Atom value.)");
}
}
public OptionalContentUsagePrintElement(Element relation, CreationOptions options=CreationOptions.Default):this()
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
// The DictAtom check runs only after the base binding succeeds, so an atom of any other kind makes
// both the constructors and callers see false.
return base.Assign(atom,host) && (this.Atom is DictAtom);
}
public override object Clone()
{
return Element.Clone<OptionalContentUsagePrintElement>(this,this.Indirect);
}
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion version=base.GetEntryVersion(entry);
if(version!=default(PDFVersion))
{
return version;
}
if(entry=="Subtype" || entry=="PrintState")
{
version=PDFVersion.PDF10;
}
return version;
}
public override void Validate(Validation validation)
{
try
{
// The return still runs the finally block, so Finish is called for this element even when Start
// declines and nothing is checked.
if(!validation.Start(this))
{
return;
}
base.Validate(validation);
this.ValidationContext=validation;
validation.Start("Subtype");
string tmp=this.EntrySubtype;
validation.Start("PrintState");
string print_state=this.EntryPrintState;
if((print_state!="ON") && (print_state!="OFF") && (print_state!=null))
{
validation.ReportIncorrectEntryValue(print_state);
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
public string EntryPrintState{
get {
return this.GetName("PrintState");}
set {
this.SetName("PrintState",value);
}
}
public override void ClearCache()
{
base.ClearCache();
}
}
}
