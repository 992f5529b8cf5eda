/*
 * Binds a dictionary atom with a required Lang text entry and an optional Preferred name entry,
 * and exposes both as strings. Lang is listed through GetRequiredEntries and is reported as
 * missing during validation when it reads null. Preferred must be ON, OFF or absent. Assign
 * accepts only dictionary atoms, and the binding constructors throw ArgumentException when binding
 * fails.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
public class OptionalContentUsageLanguageElement:Element
{
public OptionalContentUsageLanguageElement()
{
}
public OptionalContentUsageLanguageElement(Atom atom,IndirectObject host):this()
{
if(! this.Assign(atom,host))
{
throw new ArgumentException("You can only assign atoms of a matching type.  For instance, an Atom with a value of type Ink can only be assgined to an Element of type InkElement.");
}
}
public OptionalContentUsageLanguageElement(IndirectObject obj):this()
{
if(! this.Assign(obj))
{
throw new ArgumentException("The element could not be assigned to the underlying Object.  This is usually because the Object is the wrong type or is uninitialized (no Atom value.)");
}
}
public OptionalContentUsageLanguageElement(Element relation, CreationOptions options=CreationOptions.Default):this()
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
return Element.Clone<OptionalContentUsageLanguageElement>(this,this.Indirect);
}
internal override void GetRequiredEntries(List<string> entries)
{
base.GetRequiredEntries(entries);
// Appends to the list the base filled rather than replacing it, so callers also see the inherited
// required entries.
entries.AddRange(new[]{"Lang"});
}
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion version=base.GetEntryVersion(entry);
if(version!=default(PDFVersion))
{
return version;
}
// Both entries map to PDF10, but only when the base returns default(PDFVersion).
if(entry=="Lang" || entry=="Preferred")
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
// ReportMissingRequiredEntry takes no entry name, so this Start call is what ties the report to
// Lang.
validation.Start("Lang");
if(this.EntryLang==null)
{
validation.ReportMissingRequiredEntry();
}
validation.Start("Preferred");
string pref=this.EntryPreferred;
if((pref!="ON") && (pref!="OFF") && (pref!=null))
{
validation.ReportIncorrectEntryValue(pref);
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
public string EntryLang{
get {
return this.GetString("Lang");}
set {
this.SetString("Lang",value);
}
}
public string EntryPreferred{
get {
return this.GetName("Preferred");}
set {
this.SetName("Preferred",value);
}
}
public override void ClearCache()
{
base.ClearCache();
}
}
}
