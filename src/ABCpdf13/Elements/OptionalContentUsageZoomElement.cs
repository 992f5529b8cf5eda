/*
 * Binds a dictionary atom with two real entries, min and max, and exposes them as nullable
 * doubles. Both report PDF10 when the base gives no version. Validation reads each value under its
 * own Start call. Any exception thrown along the way goes to ReportException instead of escaping
 * to the caller.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class OptionalContentUsageZoomElement:Element
{
public OptionalContentUsageZoomElement()
{
}
public OptionalContentUsageZoomElement(Atom atom,IndirectObject host):this()
{
if(! this.Assign(atom,host))
{
throw new ArgumentException("You can only assign atoms of a matching type.  For instance, an Atom with a value of type Ink can only be assgined to an Element of type InkElement.");
}
}
public OptionalContentUsageZoomElement(IndirectObject obj):this()
{
if(! this.Assign(obj))
{
throw new ArgumentException("The element could not be assigned to the underlying Object.  This is usually because the Object is the wrong type or is uninitialized (no Atom value.)");
}
}
public OptionalContentUsageZoomElement(Element relation, CreationOptions options=CreationOptions.Default):this()
{
if(options==CreationOptions.Indirect)
{
this.Indirect=true;
}
if(options==CreationOptions.Direct)
{
this.Indirect=false;
}
// Create uses the relation's host, so the new dictionary belongs to the same host as the related
// element. CreationOptions.Default leaves Indirect unchanged.
this.Create(relation.Host);
}
public override bool Assign(Atom atom,IndirectObject host)
{
return base.Assign(atom,host) && (this.Atom is DictAtom);
}
public override object Clone()
{
return Element.Clone<OptionalContentUsageZoomElement>(this,this.Indirect);
}
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion version=base.GetEntryVersion(entry);
if(version!=default(PDFVersion))
{
return version;
}
if(entry=="min" || entry=="max")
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
validation.Start("min");
double? tmp_min=this.EntryMin;
validation.Start("max");
double? tmp_max=this.EntryMax;
return;
}
catch(Exception ex)
{
validation.ReportException(this,ex);
}
finally
{
// Cleared before Finish on every exit path, so the element does not keep a reference to this
// validation after it ends.
this.ValidationContext=null;
validation.Finish(this);
}
}
public double? EntryMin{
get {
return this.GetReal("min");}
set {
this.SetReal("min",value);
}
}
public double? EntryMax{
get {
return this.GetReal("max");}
set {
this.SetReal("max",value);
}
}
public override void ClearCache()
{
base.ClearCache();
}
}
}
