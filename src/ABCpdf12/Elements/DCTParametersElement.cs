/*
 * Wraps a parameter dictionary with one integer entry, ColorTransform, which is read and written
 * on each access without caching. Validate and GetEntryVersion each defer to ParameterElement
 * before handling that entry.
 */
namespace WebAlvetor.ABCpdf12.Elements
{using System;using System.Collections;using System.Diagnostics;using System.IO;using System.Xml;using System.Text;using System.Drawing;using System.Collections.Generic;using System.ComponentModel;using System.Security.Cryptography;using WebAlvetor.ABCpdf12;using WebAlvetor.ABCpdf12.Operator;using WebAlvetor.ABCpdf12.Atoms;using WebAlvetor.ABCpdf12.AtomNodes;using WebAlvetor.ABCpdf12.Objects;using WebAlvetor.ABCpdf12.Internal;using WebAlvetor.ABCpdf12.Gdiplus;using WebAlvetor.ABCpdf12.Handlers;using WebAlvetor.ABCpdf12.Delegates;
public class DctParametersElement : ParameterElement
{
/// <summary>
/// Sets no Indirect value, so with CreationOptions.Default the inherited setting stays.
/// </summary>
public DctParametersElement()
{
}
public DctParametersElement(Atom atom,IndirectObject host)
: this()
{
if(Assign(atom,host)==false) throw new ArgumentException(am.bkh(-420744256));
}
public DctParametersElement(IndirectObject obj)
: this()
{
if(Assign(obj)==false) throw new ArgumentException(am.bkh(-420744436));
}
public DctParametersElement(Element relation,CreationOptions options=CreationOptions.Default)
: this()
{
if(options==CreationOptions.Indirect) this.Indirect=true;
if(options==CreationOptions.Direct) this.Indirect=false;
Create(relation.Host);
}
public override object Clone()
{
return Element.Clone<DctParametersElement>(this,this.Indirect);
}
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion v=base.GetEntryVersion(entry);
if(v!=PDFVersion.None) return v;
if(entry==am.bkh(-420792055)) v=PDFVersion.PDF10;
return v;
}
public override void Validate(Validation validation)
{
try
{
if(validation.Start(this)==false) return;
base.Validate(validation);
ValidationContext=validation;
// Only 0 and 1 pass, and a value of 2 is reported; an absent entry gives null, which makes both
// lifted comparisons false, so nothing is reported.
validation.Start(am.bkh(-420792055));
{int? value=EntryColorTransform;if(value<0 || value>1) validation.ReportIncorrectEntryValue(value.ToString());}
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
// ColorTransform
public int? EntryColorTransform
{
get
{
return this.GetNum(am.bkh(-420792055));
}
set
{
this.SetNum(am.bkh(-420792055),value);
}
}
public override void ClearCache()
{
// No entries are cached here, so only the base cache is cleared.
base.ClearCache();
}
}}
