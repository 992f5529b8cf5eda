/*
 * Wraps a PDF dictionary whose DocMDP, UR and UR3 entries are each read and written as a
 * SignatureElement through lazily cached properties. An instance either binds an existing atom,
 * where anything other than a dictionary is rejected, or creates a new dictionary in a related
 * element's host. GetEntryVersion supplies each entry's PDF version. Validate checks DocMDP and
 * then UR3 inside a validation session that is always finished.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
namespace WebAlvetor.ABCpdf12.Elements {
public class PermissionsElement : Element
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected SignatureElement mEntryDocMDP;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected SignatureElement mEntryUR;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected SignatureElement mEntryUR3;
public PermissionsElement() : base() {}
public PermissionsElement(Atom atom, IndirectObject host) : this()
	{if (!Assign(atom, host)) throw new ArgumentException("Atom not permitted in this context");}
public PermissionsElement(IndirectObject obj) : this()
	{if (!Assign(obj)) throw new ArgumentException("Atom not permitted in this context");}
/// <summary>
/// Creates a new <b>PermissionsElement</b> from an existing <b>Element</b>.
/// </summary>
/// <param name="relation">Existing <b>Element</b> to host the new <b>PermissionsElement</b>.</param>
/// <param name="options">The <see cref="CreationOptions"/>.</param>
public PermissionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
	// With Default, Indirect keeps the value from the base constructor; only the explicit Indirect
	// or Direct options change it.
	if (options == CreationOptions.Indirect) Indirect = true;
	if (options == CreationOptions.Direct) Indirect = false;
	Create(relation.Host);
	}
public override bool Assign(Atom atom, IndirectObject host) {
	// Base assignment must succeed and the atom must be a dictionary; a false result makes the
	// atom-taking constructors throw ArgumentException.
	return base.Assign(atom, host) && Atom is DictAtom;
	}
public override object Clone() => Clone(this, Indirect);
public override PDFVersion GetEntryVersion(string entry) {
	PDFVersion version = base.GetEntryVersion(entry);
	// A version the base class already knows wins; only AllPDF falls through to this class's
	// entries, and an unlisted name stays AllPDF.
	if (version != PDFVersion.AllPDF) return version;
	switch (entry) {
		case "DocMDP": version=PDFVersion.PDF10; break;
		case "UR": version=PDFVersion.PDF15|PDFVersion.PDF20Deprecated; break;
		case "UR3": version=PDFVersion.PDF16|PDFVersion.PDF20Deprecated; break;
		}
	return version;
	}
/// <summary>
/// The early return on a false Start sits inside the try, so the finally still clears
/// ValidationContext and calls Finish for this element.
/// </summary>
public override void Validate(Validation validation) { try { if(!validation.Start(this)) return; 
base.Validate(validation); ValidationContext = validation;    
validation.Start("DocMDP"); 
	// A DocMDP with a null Ref is not held as an indirect object, which is reported before the
	// signature is validated.
	SignatureElement entryDocMDP = EntryDocMDP; if (entryDocMDP!=null) { if (entryDocMDP.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); entryDocMDP.Validate(validation); }
validation.Start("UR3"); 
	SignatureElement entryUR3 = EntryUR3; if (entryUR3!=null) entryUR3.Validate(validation);
return;
}
catch (Exception exception) { validation.ReportException(this,exception); return;
}
finally { ValidationContext = null; validation.Finish(this);}
}
public SignatureElement EntryDocMDP {
// DocMDP is fetched with the flag true, unlike UR and UR3; the result stays cached until the
// setter replaces it or ClearCache resets it.
get { if (mEntryDocMDP==null) mEntryDocMDP=GetElement<SignatureElement>("DocMDP",true); return mEntryDocMDP; }
set { mEntryDocMDP=SetElement<SignatureElement>("DocMDP",true,value); }
}
public SignatureElement EntryUR {
get { if (mEntryUR==null) mEntryUR=GetElement<SignatureElement>("UR",false); return mEntryUR; }
set { mEntryUR=SetElement<SignatureElement>("UR",false,value); }
}
public SignatureElement EntryUR3 {
get { if (mEntryUR3==null) mEntryUR3=GetElement<SignatureElement>("UR3",false); return mEntryUR3; }
set { mEntryUR3=SetElement<SignatureElement>("UR3",false,value); }
}
public override void ClearCache() {
	base.ClearCache();
	mEntryDocMDP = null;
	mEntryUR3 = null;
	}
}
}
