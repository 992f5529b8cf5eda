/*
 * Wraps an action dictionary whose one typed entry, D, is a destination element that is read
 * lazily and cached. Validate requires D and recurses into it. GetEntryVersion dates D at PDF11.
 */
namespace WebAlvetor.ABCpdf12.Elements
{using System;using System.Collections;using System.Diagnostics;using System.IO;using System.Xml;using System.Text;using System.Drawing;using System.Collections.Generic;using System.ComponentModel;using System.Security.Cryptography;using WebAlvetor.ABCpdf12;using WebAlvetor.ABCpdf12.Operator;using WebAlvetor.ABCpdf12.Atoms;using WebAlvetor.ABCpdf12.AtomNodes;using WebAlvetor.ABCpdf12.Objects;using WebAlvetor.ABCpdf12.Internal;using WebAlvetor.ABCpdf12.Gdiplus;using WebAlvetor.ABCpdf12.Handlers;using WebAlvetor.ABCpdf12.Delegates;
public class DestinationActionElement : Element
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected DestinationElement mEntryD;
public DestinationActionElement()
{
// Set in the parameterless constructor, so every other constructor gets it through this().
this.AnyEntryOK=true;
}
public DestinationActionElement(Atom atom,IndirectObject host)
: this()
{
if(Assign(atom,host)==false) throw new ArgumentException(am.bkh(-420744256));
}
public DestinationActionElement(IndirectObject obj)
: this()
{
if(Assign(obj)==false) throw new ArgumentException(am.bkh(-420744436));
}
public DestinationActionElement(Element relation,CreationOptions options=CreationOptions.Default)
: this()
{
if(options==CreationOptions.Indirect) this.Indirect=true;
if(options==CreationOptions.Direct) this.Indirect=false;
Create(relation.Host);
}
public override bool Assign(Atom atom,IndirectObject host)
{
// Rejects any non-dictionary atom, which makes the Atom and IndirectObject constructors throw.
return base.Assign(atom,host) && Atom is DictAtom;
}
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion v=base.GetEntryVersion(entry);
if(v!=PDFVersion.None) return v;
// Only D's key gets a version here; any other key unknown to the base returns None.
if(entry==am.bkh(-420743909)) return PDFVersion.PDF11;
return PDFVersion.None;
}
public override void Validate(Validation validation)
{
try
{
if(validation.Start(this)==false) return;
base.Validate(validation);
ValidationContext=validation;
validation.Start(am.bkh(-420743909));DestinationElement e=EntryD;
// A missing D is reported and not validated further; a present D validates itself under the same
// validation object.
if(e==null) validation.ReportMissingRequiredEntry();
if(e!=null) e.Validate(validation);
}
catch(Exception ex)
{
validation.ReportException(this,ex);
}
finally
{
ValidationContext=null;
validation.Finish(this);
}
}
// D
public DestinationElement EntryD
{
get
{
// The same AutodetectFactory is used on read and write; the wrapper is cached after the first read
// until the setter replaces it.
if(this.mEntryD==null) this.mEntryD=this.GetElement<DestinationElement>(am.bkh(-420743909),false,ElementFactories.AutodetectFactory);
return this.mEntryD;
}
set
{
this.mEntryD=this.SetElement<DestinationElement>(am.bkh(-420743909),false,ElementFactories.AutodetectFactory,value);
}
}
}}
