/*
 * Wraps two form-field PDF dictionaries as typed elements. One holds the R, BC, BG, CA, RC, AC, I,
 * RI, IX, IF and TP entries; the other holds the N, R and D appearance entries. Each object is
 * either bound to an existing dictionary atom or created new in a related element's host. Assign
 * accepts only a dictionary atom. Properties read entries on demand and cache wrapper objects in
 * protected fields, which ClearCache drops. Validate checks entries in a fixed order, sets
 * ValidationContext only for the duration, and calls Finish from a finally block.
 */
using System;
using System.Collections;
namespace WebAlvetor.ABCpdf13.Elements
{
	public class AppearanceCharacteristicsElement : Element
	{
		/// <summary>
		/// Cached wrapper for the BC number array. EntryBC fills it on first read, ClearCache
		/// resets it, and Validate lends it the current ValidationContext while checking
		/// components.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBC;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBG;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryI;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryRI;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryIX;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected IconFitElement mEntryIF;
public AppearanceCharacteristicsElement()
{
}

/// <summary>
/// Binds to an existing atom inside host. Throws ArgumentException with the resolved
/// "InvalidArgument" text when Assign refuses it, for example when the atom is not a dictionary.
/// </summary>
public AppearanceCharacteristicsElement(global::WebAlvetor.ABCpdf13.Atoms.Atom atom,global::WebAlvetor.ABCpdf13.Objects.IndirectObject host)
:this()
{
if(!Assign(atom,host))
{
throw new System.ArgumentException(global::WebAlvetor.ABCpdf13.Resolve.GetString("InvalidArgument"));
}
}

/// <summary>
/// Binds to an indirect object and throws ArgumentException when Assign rejects it.
/// </summary>
public AppearanceCharacteristicsElement(global::WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
:this()
{
if(!Assign(obj))
{
throw new System.ArgumentException(global::WebAlvetor.ABCpdf13.Resolve.GetString("InvalidArgument"));
}
}

/// <summary>
/// Creates a new dictionary in the same host as relation. Only Indirect or Direct change the
/// Indirect flag, so Default keeps the base setting. A null relation fails when relation.Host is
/// read.
/// </summary>
public AppearanceCharacteristicsElement(global::WebAlvetor.ABCpdf13.Elements.Element relation, global::WebAlvetor.ABCpdf13.Elements.CreationOptions options = CreationOptions.Default)
: this()
{
if (options == CreationOptions.Indirect) Indirect = true;
if (options == CreationOptions.Direct) Indirect = false;
Create(relation.Host);
}

		/// <summary>
		/// Succeeds only if the base assignment succeeds and the resulting Atom is a DictAtom. A
		/// number or array atom therefore yields false.
		/// </summary>
		public override bool Assign(global::WebAlvetor.ABCpdf13.Atoms.Atom atom, global::WebAlvetor.ABCpdf13.Objects.IndirectObject host)
		{
			return (base.Assign(atom, host) && Atom is global::WebAlvetor.ABCpdf13.Atoms.DictAtom);
		}

		/// <summary>
		/// Copies through the shared Element.Clone helper, keeping this element's Indirect setting
		/// for the copy.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}



		/// <summary>
		/// A version other than None from the base class wins outright. Otherwise each key listed
		/// here maps to PDF10, and any other key stays None. For example, "TP" gives PDF10, while
		/// "Q" gives None.
		/// </summary>
		public override global::WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(string entry)
		{
			global::WebAlvetor.ABCpdf13.PDFVersion _v = base.GetEntryVersion(entry);
			
			if (_v != PDFVersion.None)
			    return _v;
		
			if (entry == @"R")
			    _v = PDFVersion.PDF10;
			if (entry == @"BC")
			    _v = PDFVersion.PDF10;
			if (entry == @"BG")
			    _v = PDFVersion.PDF10;
			if (entry == @"CA")
			    _v = PDFVersion.PDF10;
			if (entry == @"RC")
			    _v = PDFVersion.PDF10;
			if (entry == @"AC")
			    _v = PDFVersion.PDF10;
			if (entry == @"I")
			    _v = PDFVersion.PDF10;
			if (entry == @"RI")
			    _v = PDFVersion.PDF10;
			if (entry == @"IX")
			    _v = PDFVersion.PDF10;
			if (entry == @"IF")
			    _v = PDFVersion.PDF10;
			if (entry == @"TP")
			    _v = PDFVersion.PDF10;

			return _v;
		}



/// <summary>
/// Checks BC and BG components and the indirectness of I, RI and IX, and recurses into I, RI, IX
/// and IF. Any exception is reported against this element rather than thrown.
/// </summary>
public override void Validate(global::WebAlvetor.ABCpdf13.Elements.Validation validation)
{
try
{
// A false Start ends validation of this element at once. The finally block still clears
// ValidationContext and calls Finish.
if (!validation.Start(this)) return;
base.Validate(validation);
// Set only after base.Validate has run, so reports from the checks below go to this validation.
// The finally block clears it again.
ValidationContext = validation;
validation.Start(@"R");
System.Nullable<int> valueR = this.EntryR;
validation.Start(@"BC");
System.Collections.Generic.IList<double> valueBC = this.EntryBC;
// valueBC is the cached mEntryBC returned by the getter, so when it is non-null, mEntryBC is
// non-null too.
if(valueBC!=null)
{
int countof_BC = (int)valueBC.Count;
try
{
// The array wrapper shares the context while its items are read. The inner finally detaches it
// even if a report throws.
mEntryBC.ValidationContext = this.ValidationContext;
for(int indexBC = 0 ; indexBC<countof_BC ; ++indexBC)
{
double valueBC_element = valueBC[indexBC];
if(valueBC_element<0) validation.ReportIncorrectEntryValue(valueBC_element.ToString());
if(valueBC_element>1) validation.ReportIncorrectEntryValue(valueBC_element.ToString());
}
}
finally
{
mEntryBC.ValidationContext = null;
}
}
validation.Start(@"BG");
System.Collections.Generic.IList<double> valueBG = this.EntryBG;
if(valueBG!=null)
{
int countof_BG = (int)valueBG.Count;
try
{
// Same range check and context handling as BC.
mEntryBG.ValidationContext = this.ValidationContext;
for(int indexBG = 0 ; indexBG<countof_BG ; ++indexBG)
{
double valueBG_element = valueBG[indexBG];
if(valueBG_element<0) validation.ReportIncorrectEntryValue(valueBG_element.ToString());
if(valueBG_element>1) validation.ReportIncorrectEntryValue(valueBG_element.ToString());
}
}
finally
{
mEntryBG.ValidationContext = null;
}
}
validation.Start(@"CA");
string valueCA = this.EntryCA;
validation.Start(@"RC");
string valueRC = this.EntryRC;
validation.Start(@"AC");
string valueAC = this.EntryAC;
validation.Start(@"I");
global::WebAlvetor.ABCpdf13.Elements.FormXObjectElement valueI = this.EntryI;
if(valueI!=null)
{
if (valueI.Ref == null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
valueI.Validate(validation);
}
validation.Start(@"RI");
global::WebAlvetor.ABCpdf13.Elements.FormXObjectElement valueRI = this.EntryRI;
if(valueRI!=null)
{
if (valueRI.Ref == null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
valueRI.Validate(validation);
}
validation.Start(@"IX");
global::WebAlvetor.ABCpdf13.Elements.FormXObjectElement valueIX = this.EntryIX;
if(valueIX!=null)
{
if (valueIX.Ref == null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
valueIX.Validate(validation);
}
validation.Start(@"IF");
global::WebAlvetor.ABCpdf13.Elements.IconFitElement valueIF = this.EntryIF;
// IF is stored directly, so it gets no indirect-object check, only its own validation.
if(valueIF!=null)
{
valueIF.Validate(validation);
}
validation.Start(@"TP");
System.Nullable<int> valueTP = this.EntryTP;
return;
}
catch(System.Exception e)
{
validation.ReportException(this, e);
return;
}
finally
{
ValidationContext = null;
validation.Finish(this);
}
}
/// <summary>
/// Numeric entries are read and written straight through GetNum and SetNum, so they have no cache
/// field.
/// </summary>
public System.Nullable<int> EntryR
{
get 
{ 
 return GetNum(@"R");
}
set 
{ 
 SetNum(@"R",value);
}
}
public System.Collections.Generic.IList<double> EntryBC
{
get 
{ 
 // The wrapper is built once and reused. The setter stores whatever wrapper SetAtomicArrayElement
 // returns, keeping the cache in step with the dictionary.
 if (mEntryBC == null) mEntryBC = GetAtomicArrayElement<double>(@"BC", false, AtomicTypes.Numbers); return mEntryBC; 
}
set 
{ 
 mEntryBC = SetAtomicArrayElement<double>(@"BC", AtomicTypes.Numbers, mEntryBC, value);
}
}
public System.Collections.Generic.IList<double> EntryBG
{
get 
{ 
 if (mEntryBG == null) mEntryBG = GetAtomicArrayElement<double>(@"BG", false, AtomicTypes.Numbers); return mEntryBG; 
}
set 
{ 
 mEntryBG = SetAtomicArrayElement<double>(@"BG", AtomicTypes.Numbers, mEntryBG, value);
}
}
/// <summary>
/// String entries go straight to the dictionary with nothing cached.
/// </summary>
public string EntryCA
{
get 
{ 
 return GetString(@"CA");
}
set 
{ 
 SetString(@"CA",value);
}
}
public string EntryRC
{
get 
{ 
 return GetString(@"RC");
}
set 
{ 
 SetString(@"RC",value);
}
}
public string EntryAC
{
get 
{ 
 return GetString(@"AC");
}
set 
{ 
 SetString(@"AC",value);
}
}
public FormXObjectElement EntryI
{
get 
{ 
 // I, RI and IX pass true where IF passes false, and the setter uses the same argument as the
 // getter for each key.
 if (mEntryI == null) mEntryI = GetElement<FormXObjectElement>(@"I", true, null); return mEntryI; 
}
set 
{ 
 mEntryI = SetElement<FormXObjectElement>(@"I", true, null, value);
}
}
public FormXObjectElement EntryRI
{
get 
{ 
 if (mEntryRI == null) mEntryRI = GetElement<FormXObjectElement>(@"RI", true, null); return mEntryRI; 
}
set 
{ 
 mEntryRI = SetElement<FormXObjectElement>(@"RI", true, null, value);
}
}
public FormXObjectElement EntryIX
{
get 
{ 
 if (mEntryIX == null) mEntryIX = GetElement<FormXObjectElement>(@"IX", true, null); return mEntryIX; 
}
set 
{ 
 mEntryIX = SetElement<FormXObjectElement>(@"IX", true, null, value);
}
}
public IconFitElement EntryIF
{
get 
{ 
 // IF is fetched with false, matching its direct storage and the missing indirect check in
 // Validate.
 if (mEntryIF == null) mEntryIF = GetElement<IconFitElement>(@"IF", false, null); return mEntryIF; 
}
set 
{ 
 mEntryIF = SetElement<IconFitElement>(@"IF", false, null, value);
}
}
public System.Nullable<int> EntryTP
{
get 
{ 
 return GetNum(@"TP");
}
set 
{ 
 SetNum(@"TP",value);
}
}
		/// <summary>
		/// Only wrapper objects are cached, so only they are reset. The next property read rebuilds
		/// them from the current atoms.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryBC = null;

			mEntryBG = null;

			mEntryI = null;

			mEntryRI = null;

			mEntryIX = null;

			mEntryIF = null;

		}
	}
	/// <summary>
	/// Handles a dictionary whose N, R and D entries each hold either one form XObject or a
	/// dictionary of them. N is reported as required.
	/// </summary>
	public class AppearanceElement : Element
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryN;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryR;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryD;
public AppearanceElement()
{
}

public AppearanceElement(global::WebAlvetor.ABCpdf13.Atoms.Atom atom,global::WebAlvetor.ABCpdf13.Objects.IndirectObject host)
:this()
{
if(!Assign(atom,host))
{
throw new System.ArgumentException(global::WebAlvetor.ABCpdf13.Resolve.GetString("InvalidArgument"));
}
}

public AppearanceElement(global::WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
:this()
{
if(!Assign(obj))
{
throw new System.ArgumentException(global::WebAlvetor.ABCpdf13.Resolve.GetString("InvalidArgument"));
}
}

public AppearanceElement(global::WebAlvetor.ABCpdf13.Elements.Element relation, global::WebAlvetor.ABCpdf13.Elements.CreationOptions options = CreationOptions.Default)
: this()
{
if (options == CreationOptions.Indirect) Indirect = true;
if (options == CreationOptions.Direct) Indirect = false;
Create(relation.Host);
}

		public override bool Assign(global::WebAlvetor.ABCpdf13.Atoms.Atom atom, global::WebAlvetor.ABCpdf13.Objects.IndirectObject host)
		{
			return (base.Assign(atom, host) && Atom is global::WebAlvetor.ABCpdf13.Atoms.DictAtom);
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Adds N to whatever the base class requires.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {@"N"});
		}




		/// <summary>
		/// Same rule as the other GetEntryVersion: a base answer wins, and N, R and D otherwise map
		/// to PDF10.
		/// </summary>
		public override global::WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(string entry)
		{
			global::WebAlvetor.ABCpdf13.PDFVersion _v = base.GetEntryVersion(entry);
			
			if (_v != PDFVersion.None)
			    return _v;
		
			if (entry == @"N")
			    _v = PDFVersion.PDF10;
			if (entry == @"R")
			    _v = PDFVersion.PDF10;
			if (entry == @"D")
			    _v = PDFVersion.PDF10;

			return _v;
		}



public override void Validate(global::WebAlvetor.ABCpdf13.Elements.Validation validation)
{
try
{
if (!validation.Start(this)) return;
base.Validate(validation);
ValidationContext = validation;
validation.Start(@"N");
// The getter has already chosen the concrete wrapper, so Validate dispatches to either the form
// XObject or the dictionary validation.
global::WebAlvetor.ABCpdf13.Elements.Element valueN = this.EntryN;
if(valueN!=null && valueN!=null)
{
valueN.Validate(validation);
}
validation.Start(@"R");
global::WebAlvetor.ABCpdf13.Elements.Element valueR = this.EntryR;
if(valueR!=null && valueR!=null)
{
valueR.Validate(validation);
}
validation.Start(@"D");
global::WebAlvetor.ABCpdf13.Elements.Element valueD = this.EntryD;
if(valueD!=null && valueD!=null)
{
valueD.Validate(validation);
}
return;
}
catch(System.Exception e)
{
validation.ReportException(this, e);
return;
}
finally
{
ValidationContext = null;
validation.Finish(this);
}
}

public Element EntryN
{
get 
{ 
// The resolved value decides the wrapper: a dictionary with a Subtype or Type key (a form stream) is treated as a single form
// XObject, any other dictionary as a map of state names to form XObjects. A value that does not
// resolve to a dictionary gives null.
if (mEntryN == null)
{
// Host.Resolve follows an indirect reference so that the type test below sees the actual value.
global::WebAlvetor.ABCpdf13.Atoms.Atom aN = DictAtom[@"N", false];
global::WebAlvetor.ABCpdf13.Atoms.Atom aRN = Host.Resolve(aN);
// A null result is not cached. While N is missing or not a dictionary, every read repeats the
// lookup.
if (aRN == null || !(aRN is global::WebAlvetor.ABCpdf13.Atoms.DictAtom)) mEntryN = null;
else if (((global::WebAlvetor.ABCpdf13.Atoms.DictAtom)aRN).Contains(@"Subtype") || ((global::WebAlvetor.ABCpdf13.Atoms.DictAtom)aRN).Contains(@"Type")) mEntryN = GetElement<FormXObjectElement>(@"N", true, ElementFactories.AutodetectFactory);
else mEntryN = GetDictElement<FormXObjectElement>(@"N", true, ElementFactories.AutodetectFactory);
} return mEntryN;
}
set 
{ 
// The runtime type of value selects the store path. A form XObject is tested first, then a
// dictionary of them. Any other element is stored with autodetection, and null removes the entry
// by passing no factory.
if (value is FormXObjectElement) { mEntryN = SetElement<FormXObjectElement>(@"N", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value); return; }
if (value is DictElement<FormXObjectElement>) { mEntryN = SetDictElement<FormXObjectElement>(@"N", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value); return; }
if (value != null) { mEntryN = SetElement<Element>(@"N", true, ElementFactories.AutodetectFactory, value); return; }
mEntryN = SetElement<Element>(@"N", true, null, null);
}
}

public Element EntryR
{
get 
{ 
if (mEntryR == null)
{
// Same resolution and wrapper choice as EntryN, applied to the R key.
global::WebAlvetor.ABCpdf13.Atoms.Atom aN = DictAtom[@"R", false];
global::WebAlvetor.ABCpdf13.Atoms.Atom aRN = Host.Resolve(aN);
if (aRN == null || !(aRN is global::WebAlvetor.ABCpdf13.Atoms.DictAtom)) mEntryR = null;
else if (((global::WebAlvetor.ABCpdf13.Atoms.DictAtom)aRN).Contains(@"Subtype") || ((global::WebAlvetor.ABCpdf13.Atoms.DictAtom)aRN).Contains(@"Type")) mEntryR = GetElement<FormXObjectElement>(@"R", true, ElementFactories.AutodetectFactory);
else mEntryR = GetDictElement<FormXObjectElement>(@"R", true, ElementFactories.AutodetectFactory);
} return mEntryR;
}
set 
{ 
// Same dispatch as the EntryN setter, for R.
if (value is FormXObjectElement) { mEntryR = SetElement<FormXObjectElement>(@"R", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value); return; }
if (value is DictElement<FormXObjectElement>) { mEntryR = SetDictElement<FormXObjectElement>(@"R", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value); return; }
if (value != null) { mEntryR = SetElement<Element>(@"R", true, ElementFactories.AutodetectFactory, value); return; }
mEntryR = SetElement<Element>(@"R", true, null, null);
}
}

public Element EntryD
{
get 
{ 
if (mEntryD == null)
{
// Same resolution and wrapper choice as EntryN, applied to the D key.
global::WebAlvetor.ABCpdf13.Atoms.Atom aN = DictAtom[@"D", false];
global::WebAlvetor.ABCpdf13.Atoms.Atom aRN = Host.Resolve(aN);
if (aRN == null || !(aRN is global::WebAlvetor.ABCpdf13.Atoms.DictAtom)) mEntryD = null;
else if (((global::WebAlvetor.ABCpdf13.Atoms.DictAtom)aRN).Contains(@"Subtype") || ((global::WebAlvetor.ABCpdf13.Atoms.DictAtom)aRN).Contains(@"Type")) mEntryD = GetElement<FormXObjectElement>(@"D", true, ElementFactories.AutodetectFactory);
else mEntryD = GetDictElement<FormXObjectElement>(@"D", true, ElementFactories.AutodetectFactory);
} return mEntryD;
}
set 
{ 
// Same dispatch as the EntryN setter, for D.
if (value is FormXObjectElement) { mEntryD = SetElement<FormXObjectElement>(@"D", true, ElementFactories.AutodetectFactory, (FormXObjectElement)value); return; }
if (value is DictElement<FormXObjectElement>) { mEntryD = SetDictElement<FormXObjectElement>(@"D", true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value); return; }
if (value != null) { mEntryD = SetElement<Element>(@"D", true, ElementFactories.AutodetectFactory, value); return; }
mEntryD = SetElement<Element>(@"D", true, null, null);
}
}

		/// <summary>
		/// Drops all three cached wrappers so that N, R and D are detected again on the next read.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryN = null;

			mEntryR = null;

			mEntryD = null;

		}
	}
}
