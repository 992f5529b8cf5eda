/*
 * Wraps PDF dictionary and stream objects in typed elements. Each class pairs an Atom with its
 * host IndirectObject, and most reject an atom of the wrong kind in Assign. Entries are read and
 * written through typed properties. Object-valued entries are cached in protected fields on first
 * read and dropped by the setter or ClearCache. Validate checks the entries in a fixed order and
 * reports missing, mistyped or out-of-set values to the Validation passed in. GetRequiredEntries
 * and GetEntryVersion add this class's keys and versions on top of what the base class returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
/// <summary>
/// Dictionary-backed element whose Assign accepts only a DictAtom. EntryCS is cached in mEntryCS,
/// while the name and boolean entries are read fresh on each access.
/// </summary>
public class GroupAttributesElement: Element
{
	public GroupAttributesElement() { }
	/// <summary>
	/// Throws ArgumentException whenever Assign returns false, which includes an atom that is not a
	/// DictAtom, so a constructed instance always holds a dictionary.
	/// </summary>
	public GroupAttributesElement(Atom atom, IndirectObject host): this() {
		if(!Assign(atom, host)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {71, 114, 111, 117, 112, 32, 97, 116, 116, 114, 105, 98, 117, 116, 101, 115, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 41));
	}
	/// <summary>
	/// Same contract as the atom constructor, applied to a whole indirect object.
	/// </summary>
	public GroupAttributesElement(IndirectObject obj): this() {
		if(!Assign(obj)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {71, 114, 111, 117, 112, 32, 97, 116, 116, 114, 105, 98, 117, 116, 101, 115, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 41));
	}
	/// <summary>
	/// Default leaves Indirect at whatever the parameterless constructor set; only Indirect and
	/// Direct override it. The relation supplies nothing but its Host, and a null relation throws
	/// when Host is read.
	/// </summary>
	public GroupAttributesElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		if(options==CreationOptions.Indirect) Indirect = true;
		if(options==CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	
	public override bool Assign(Atom atom, IndirectObject host) {
		// base.Assign runs first and the DictAtom test is applied to the Atom it leaves behind, so
		// a non-dictionary atom makes the whole call return false.
		return base.Assign(atom, host) && Atom is DictAtom;
	}
	public override object Clone() { return Element.Clone<GroupAttributesElement>(this, Indirect); }
	
	[ System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never) ]
	protected ColorSpaceElement mEntryCS;
	
	internal override void GetRequiredEntries(List<string> entries) {
		// The base class's required keys come first, and this class appends its two keys after
		// them.
		base.GetRequiredEntries(entries);
		entries.AddRange(new string[] {Encoding.UTF8.GetString(new byte[] {83}, 0, 1), Encoding.UTF8.GetString(new byte[] {67, 83}, 0, 2)});
	}
	
	public override PDFVersion GetEntryVersion(string entry) {
		// The base class answers first. Only keys it reports as Unknown fall through to this
		// class's list, and any key not listed here stays Unknown.
		PDFVersion result = base.GetEntryVersion(entry);
		if(result!=PDFVersion.Unknown) return result;
		if(entry==Encoding.UTF8.GetString(new byte[] {84, 121, 112, 101}, 0, 4)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {83}, 0, 1)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {67, 83}, 0, 2)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {73}, 0, 1)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {75}, 0, 1)) return PDFVersion.PDF10;
		return PDFVersion.Unknown;
	}

	public override void Validate(Validation validation) {
		try {
			// When Start declines the element the method returns at once, yet the finally block
			// still runs. Finish is therefore called on every path and ValidationContext is always
			// reset.
			if(!validation.Start(this)) return;
			base.Validate(validation);
			// Set after base validation so that nested getters and array wrappers can report into
			// this run; the finally block clears it again.
			ValidationContext = validation;
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {84, 121, 112, 101}, 0, 4));
			{
				var val = EntryType;
				// An absent value is accepted; only a present name that differs from the expected
				// one is reported.
				if(val!=Encoding.UTF8.GetString(new byte[] {71, 114, 111, 117, 112}, 0, 5)) if(val!=null) validation.ReportIncorrectEntryValue(val);
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {83}, 0, 1));
			{
				var val = EntryS;
				// A required entry that is absent is reported once as missing. The mismatch test
				// below skips null, so the same entry is never reported twice.
				if(val==null) validation.ReportMissingRequiredEntry();
				if(val!=Encoding.UTF8.GetString(new byte[] {84, 114, 97, 110, 115, 112, 97, 114, 101, 110, 99, 121}, 0, 12)) if(val!=null) validation.ReportIncorrectEntryValue(val);
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {67, 83}, 0, 2));
			{
				var val = EntryCS;
				// The color space runs its own Validate, nested inside this element's run.
				if(val!=null) val.Validate(validation);
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {73}, 0, 1));
			{
				// Reading the value is the only check made. An exception thrown by the getter
				// lands in the catch below and is reported against this element.
				var val = EntryI;
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {75}, 0, 1));
			{
				var val = EntryK;
			}
			
		} catch(Exception e) {
			// Exceptions are reported rather than rethrown. One malformed entry therefore skips
			// the remaining checks for this element but does not abort the caller's run.
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	// /Name,/PDF 1.0:Group
	public string EntryType
	{
		get { return GetName(Encoding.UTF8.GetString(new byte[] {84, 121, 112, 101}, 0, 4)); }
		set {SetName(Encoding.UTF8.GetString(new byte[] {84, 121, 112, 101}, 0, 4), value);}
	}
	// /Required,/Name,/PDF 1.0:Transparency
	public string EntryS
	{
		get { return GetName(Encoding.UTF8.GetString(new byte[] {83}, 0, 1)); }
		set {SetName(Encoding.UTF8.GetString(new byte[] {83}, 0, 1), value);}
	}
	// /PDF 1.0:ColorSpace
	public ColorSpaceElement EntryCS
	{
		get {
			// Read once and cached. A null result is not cached, so an absent entry is looked up
			// again on each access until it appears or is set.
			if(mEntryCS==null) mEntryCS = GetElement<ColorSpaceElement>(Encoding.UTF8.GetString(new byte[] {67, 83}, 0, 2), false, ElementFactories.ColorSpaceFactory);
			return mEntryCS;
		}
		// The cache takes whatever SetElement returns, keeping mEntryCS in step with the written
		// entry.
		set { mEntryCS = SetElement(Encoding.UTF8.GetString(new byte[] {67, 83}, 0, 2), false, ElementFactories.ColorSpaceFactory, value); }
	}
	// /PDF 1.0:Boolean
	public bool? EntryI
	{
		get { return GetBool(Encoding.UTF8.GetString(new byte[] {73}, 0, 1)); }
		set {SetBool(Encoding.UTF8.GetString(new byte[] {73}, 0, 1), value);}
	}
	// /PDF 1.0:Boolean
	public bool? EntryK
	{
		get { return GetBool(Encoding.UTF8.GetString(new byte[] {75}, 0, 1)); }
		set {SetBool(Encoding.UTF8.GetString(new byte[] {75}, 0, 1), value);}
	}
	
	
	public override void ClearCache() {
		// Dropping mEntryCS makes the next EntryCS read rebuild from the dictionary; besides the
		// setter, this is the only way the cached wrapper is replaced.
		base.ClearCache();
		 mEntryCS = null;
	}
}

/// <summary>
/// Dictionary-backed element with no cached fields. Its one required entry is the integer behind
/// EntryHalftoneType.
/// </summary>
public class HalftoneElement: Element
{
	public HalftoneElement() { }
	public HalftoneElement(Atom atom, IndirectObject host): this() {
		if(!Assign(atom, host)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {72, 97, 108, 102, 116, 111, 110, 101, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 33));
	}
	public HalftoneElement(IndirectObject obj): this() {
		if(!Assign(obj)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {72, 97, 108, 102, 116, 111, 110, 101, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 33));
	}
	public HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		if(options==CreationOptions.Indirect) Indirect = true;
		if(options==CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	
	public override bool Assign(Atom atom, IndirectObject host) {
		return base.Assign(atom, host) && Atom is DictAtom;
	}
	public override object Clone() { return Element.Clone<HalftoneElement>(this, Indirect); }
	
	
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// Registers the key behind EntryHalftoneType as required, matching the missing-value check
		// in Validate.
		entries.AddRange(new string[] {Encoding.UTF8.GetString(new byte[] {72, 97, 108, 102, 116, 111, 110, 101, 84, 121, 112, 101}, 0, 12)});
	}
	
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		if(result!=PDFVersion.Unknown) return result;
		if(entry==Encoding.UTF8.GetString(new byte[] {84, 121, 112, 101}, 0, 4)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {72, 97, 108, 102, 116, 111, 110, 101, 84, 121, 112, 101}, 0, 12)) return PDFVersion.PDF10;
		return PDFVersion.Unknown;
	}

	public override void Validate(Validation validation) {
		try {
			if(!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {84, 121, 112, 101}, 0, 4));
			{
				var val = EntryType;
				// As with the other name checks, an absent value passes and only a differing
				// present name is reported.
				if(val!=Encoding.UTF8.GetString(new byte[] {72, 97, 108, 102, 116, 111, 110, 101}, 0, 8)) if(val!=null) validation.ReportIncorrectEntryValue(val);
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {72, 97, 108, 102, 116, 111, 110, 101, 84, 121, 112, 101}, 0, 12));
			{
				var val = EntryHalftoneType;
				// Only presence is checked; any integer value passes.
				if(!val.HasValue) validation.ReportMissingRequiredEntry();				
			}
			
		} catch(Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	// /Name,/PDF 1.0:Halftone
	public string EntryType
	{
		get { return GetName(Encoding.UTF8.GetString(new byte[] {84, 121, 112, 101}, 0, 4)); }
		set {SetName(Encoding.UTF8.GetString(new byte[] {84, 121, 112, 101}, 0, 4), value);}
	}
	// /Required,/PDF 1.0:Integer
	public int? EntryHalftoneType
	{
		get { return GetNum(Encoding.UTF8.GetString(new byte[] {72, 97, 108, 102, 116, 111, 110, 101, 84, 121, 112, 101}, 0, 12)); }
		set {SetNum(Encoding.UTF8.GetString(new byte[] {72, 97, 108, 102, 116, 111, 110, 101, 84, 121, 112, 101}, 0, 12), value);}
	}
	
	
	
	public override void ClearCache() {
		// There is nothing cached at this level, so only the base cache is cleared.
		base.ClearCache();
		 
	}
}

/// <summary>
/// Action element whose EntryT may hold a string, an array or any other object. The getter chooses
/// the wrapper from the resolved atom, and Assign is inherited from ActionElement.
/// </summary>
public class HideActionElement: ActionElement
{
	public HideActionElement() { }
	public HideActionElement(Atom atom, IndirectObject host): this() {
		if(!Assign(atom, host)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {72, 105, 100, 101, 65, 99, 116, 105, 111, 110, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 35));
	}
	public HideActionElement(IndirectObject obj): this() {
		if(!Assign(obj)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {72, 105, 100, 101, 65, 99, 116, 105, 111, 110, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 35));
	}
	public HideActionElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		if(options==CreationOptions.Indirect) Indirect = true;
		if(options==CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	public override object Clone() { return Element.Clone<HideActionElement>(this, Indirect); }
	
	[ System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never) ]
	protected Element mEntryT;
	
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// Two keys are appended after the base class's required entries.
		entries.AddRange(new string[] {Encoding.UTF8.GetString(new byte[] {83}, 0, 1), Encoding.UTF8.GetString(new byte[] {84}, 0, 1)});
	}
	
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		if(result!=PDFVersion.Unknown) return result;
		if(entry==Encoding.UTF8.GetString(new byte[] {83}, 0, 1)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {84}, 0, 1)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {72}, 0, 1)) return PDFVersion.PDF10;
		return PDFVersion.Unknown;
	}

	public override void Validate(Validation validation) {
		try {
			if(!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {83}, 0, 1));
			{
				var val = EntryS;
				if(val==null) validation.ReportMissingRequiredEntry();
				// Same required-then-match pattern: absence is reported as missing, and a present
				// mismatch is reported as incorrect.
				if(val!=Encoding.UTF8.GetString(new byte[] {72, 105, 100, 101}, 0, 4)) if(val!=null) validation.ReportIncorrectEntryValue(val);
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {84}, 0, 1));
			{
				var val = EntryT;
				if(val!=null && val.Atom is StringAtom) {var field = ((StringAtom)val.Atom).Text;};
				// When the value is a generic ArrayElement, each non-null item is validated first,
				// and the line after this block then validates the value itself.
				if(val!=null && val.GetType().IsGenericType && val.GetType().GetGenericTypeDefinition()==typeof(ArrayElement<>)) {
					var arr = (IList<Element>)val;
					if(arr!=null) for(int i=0, c=arr.Count; i<c; i++){Element item=arr[i]; if(item!=null){item.Validate(validation);}}
				}
				if(val!=null) {val.Validate(validation);}
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {72}, 0, 1));
			{
				var val = EntryH;
			}
			
		} catch(Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	// /Required,/PDF 1.0
	public Element EntryT
	{
		get {
			if(mEntryT == null) {
				// Takes the raw dictionary value, which may be a reference, and resolves it
				// through Host before choosing a wrapper. The string branch wraps the unresolved
				// obj rather than the resolved atom.
				var obj = DictAtom[Encoding.UTF8.GetString(new byte[] {84}, 0, 1)];
				// An absent or unresolvable entry leaves mEntryT null, so the property returns
				// null and tries again on the next read.
				var atom = Host.Resolve(obj); if(atom!=null) {
				// Example: a string yields a plain Element, an array yields an ArrayElement of
				// autodetected items, and any other atom is wrapped as an AnnotationElement.
				if(atom is StringAtom) {
					mEntryT = new Element(obj, Host);
				} else if(atom is ArrayAtom) {
					mEntryT = GetArrayElement<Element>(Encoding.UTF8.GetString(new byte[] {84}, 0, 1), true, false, false, ElementFactories.AutodetectFactory);
				} else {
					mEntryT = GetElement<AnnotationElement>(Encoding.UTF8.GetString(new byte[] {84}, 0, 1), true, ElementFactories.AutodetectFactory);
				}
				}
			}
			return mEntryT;
		}
		set {
			// A value whose atom is a string is stored as is, without the array wrapping used for
			// array values.
			if(value!=null && value.Atom is StringAtom) {
			mEntryT = SetElement(Encoding.UTF8.GetString(new byte[] {84}, 0, 1), false, ElementFactories.AutodetectFactory, value);
			} else
			if(value is ArrayElement<Element>) {
			mEntryT = SetArrayElement(Encoding.UTF8.GetString(new byte[] {84}, 0, 1), true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
			} else
			if(value is AnnotationElement) {
			// The AnnotationElement branch also mirrors the getter's flag, so a written annotation
			// is read back through the same path.
			mEntryT = SetElement<AnnotationElement>(Encoding.UTF8.GetString(new byte[] {84}, 0, 1), true, ElementFactories.AutodetectFactory, value as AnnotationElement);
			} else
			if(value!=null) {
			mEntryT = SetElement(Encoding.UTF8.GetString(new byte[] {84}, 0, 1), true, ElementFactories.AutodetectFactory, value);
			} else {
			// Null is passed to SetElement with no factory and no value, and mEntryT takes
			// whatever that call returns.
			mEntryT = SetElement<Element>(Encoding.UTF8.GetString(new byte[] {84}, 0, 1), false, null, null);
			}
		}
	}
	// /Boolean
	public bool? EntryH
	{
		get { return GetBool(Encoding.UTF8.GetString(new byte[] {72}, 0, 1)); }
		set {SetBool(Encoding.UTF8.GetString(new byte[] {72}, 0, 1), value);}
	}
	
	public override void ClearCache() {
		// Clears mEntryT so that the next EntryT read inspects the entry's atom again and may pick
		// a different wrapper.
		base.ClearCache();
		 mEntryT = null;
	}
}

/// <summary>
/// Color space element whose only entry is the profile stream, reached by position rather than by
/// key. It inherits Assign from ColorSpaceElement and keeps no cache.
/// </summary>
public class ICCBasedColorSpaceElement: ColorSpaceElement
{
	public ICCBasedColorSpaceElement() { }
	public ICCBasedColorSpaceElement(Atom atom, IndirectObject host): this() {
		if(!Assign(atom, host)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {73, 67, 67, 66, 97, 115, 101, 100, 67, 111, 108, 111, 114, 83, 112, 97, 99, 101, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 43));
	}
	public ICCBasedColorSpaceElement(IndirectObject obj): this() {
		if(!Assign(obj)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {73, 67, 67, 66, 97, 115, 101, 100, 67, 111, 108, 111, 114, 83, 112, 97, 99, 101, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 43));
	}
	public ICCBasedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		if(options==CreationOptions.Indirect) Indirect = true;
		if(options==CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		if(result!=PDFVersion.Unknown) return result;
		// Any entry the base does not recognise is dated PDF13, so this override never returns
		// Unknown.
		return PDFVersion.PDF13;
	}

	public override void Validate(Validation validation) {
		try {
			if(!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {65, 116, 116, 114, 105, 98, 117, 116, 101, 115}, 0, 10));
			{
				var val = EntryAttributes;
				// The profile stream is required: a null value is reported as missing, and a
				// present one is validated in turn.
				if(val==null) validation.ReportMissingRequiredEntry();
				if(val!=null) val.Validate(validation);
			}
			
		} catch(Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	
	public ICCProfileStreamElement EntryAttributes
	{
		// Position 1 is read with no factory. The value is fetched anew on every access because
		// there is no cache field.
		get { return GetElement<ICCProfileStreamElement>(1, true, null); }
		set { SetElement(1, true, null, value); }
	}
}

public partial class ICCProfileStreamElement: Element
{
	/// <summary>
	/// Starts as indirect, so the Default creation option keeps the element indirect; only
	/// CreationOptions.Direct turns this off.
	/// </summary>
	public ICCProfileStreamElement() { Indirect = true; }
	public ICCProfileStreamElement(Atom atom, IndirectObject host): this() {
		if(!Assign(atom, host)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {73, 67, 67, 80, 114, 111, 102, 105, 108, 101, 83, 116, 114, 101, 97, 109, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 41));
	}
	public ICCProfileStreamElement(IndirectObject obj): this() {
		if(!Assign(obj)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {73, 67, 67, 80, 114, 111, 102, 105, 108, 101, 83, 116, 114, 101, 97, 109, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 41));
	}
	public ICCProfileStreamElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		if(options==CreationOptions.Indirect) Indirect = true;
		if(options==CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	/// <summary>
	/// Always creates a new StreamObject in the host's Soup and assigns it, which satisfies the
	/// StreamObject check in Assign.
	/// </summary>
	protected override void Create(IndirectObject host) { Assign(new StreamObject(host.Soup)); }
	
	public override bool Assign(Atom atom, IndirectObject host) {
		// Rejects any result whose Object is not a StreamObject, so an instance is always
		// stream-backed.
		return base.Assign(atom, host) && Object is StreamObject;
	}
	public override object Clone() { return Element.Clone<ICCProfileStreamElement>(this, Indirect); }
	
	[ System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never) ]
	protected ColorSpaceElement mEntryAlternate;
	[ System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never) ]
	protected AtomicArrayElement<double> mEntryRange;
	
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// A single key is appended after the base class's required entries.
		entries.AddRange(new string[] {Encoding.UTF8.GetString(new byte[] {78}, 0, 1)});
	}
	
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		if(result!=PDFVersion.Unknown) return result;
		// The stream's own entries are consulted after the base class but before this dictionary's
		// keys. A key known to both therefore takes the stream's version.
		var val = StreamElement;
		if(val!=null) {
			result = val.GetEntryVersion(entry);
			if(result!=PDFVersion.Unknown) return result;
		}
		if(entry==Encoding.UTF8.GetString(new byte[] {78}, 0, 1)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {65, 108, 116, 101, 114, 110, 97, 116, 101}, 0, 9)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {82, 97, 110, 103, 101}, 0, 5)) return PDFVersion.PDF10;
		// This key is dated PDF14, while the other keys in this list date from PDF10.
		if(entry==Encoding.UTF8.GetString(new byte[] {77, 101, 116, 97, 100, 97, 116, 97}, 0, 8)) return PDFVersion.PDF14;
		return PDFVersion.Unknown;
	}

	public override void Validate(Validation validation) {
		try {
			if(!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			
			var stream = StreamElement;
			if(stream!=null) stream.Validate(validation);
			// A missing stream is reported before any key is started; a present stream is
			// validated first.
			if(stream==null) validation.ReportMissingRequiredEntry();
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {78}, 0, 1));
			{
				var val = EntryN;
				// Only presence is checked; any integer value passes.
				if(!val.HasValue) validation.ReportMissingRequiredEntry();
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {65, 108, 116, 101, 114, 110, 97, 116, 101}, 0, 9));
			{
				var val = EntryAlternate;
				if(val!=null) val.Validate(validation);
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {82, 97, 110, 103, 101}, 0, 5));
			{
				var val = EntryRange;
				if(val!=null) {
					 // Each item is read and cast to double while mEntryRange carries this run's
					 // ValidationContext, so conversion problems reach this run. The finally block
					 // clears the context even if a read throws, and no item count is enforced.
					 var count=val.Count; try{mEntryRange.ValidationContext = ValidationContext; for(int i=0; i<count; i++){double item = (double)val[i]; }} finally {mEntryRange.ValidationContext = null;}
				}
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {77, 101, 116, 97, 100, 97, 116, 97}, 0, 8));
			{
				var val = EntryMetadata;
				if(val!=null) {
					// Metadata must be an indirect object. A value with no Ref is reported but is
					// still validated.
					if(val.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					val.Validate(validation);
				}
			}
		} catch(Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	
	public StreamElement StreamElement { get {
		// Not cached: GetStreamElement is called on every access.
		return GetStreamElement();
	}}
	// /Required,/PDF 1.0:Integer
	public int? EntryN
	{
		get { return GetNum(Encoding.UTF8.GetString(new byte[] {78}, 0, 1)); }
		set {SetNum(Encoding.UTF8.GetString(new byte[] {78}, 0, 1), value);}
	}
	// /PDF 1.0:ColorSpace
	public ColorSpaceElement EntryAlternate
	{
		get {
			if(mEntryAlternate==null) mEntryAlternate = GetElement<ColorSpaceElement>(Encoding.UTF8.GetString(new byte[] {65, 108, 116, 101, 114, 110, 97, 116, 101}, 0, 9), false, ElementFactories.ColorSpaceFactory);
			return mEntryAlternate;
		}
		set { mEntryAlternate = SetElement(Encoding.UTF8.GetString(new byte[] {65, 108, 116, 101, 114, 110, 97, 116, 101}, 0, 9), false, ElementFactories.ColorSpaceFactory, value); }
	}
	// /PDF 1.0:Number.Array
	public IList<double> EntryRange
	{
		get {
			// Cached after the first successful read. The numbers are read through
			// AtomicTypes.Numbers, and a null result is retried on the next access.
			if(mEntryRange==null) mEntryRange = GetAtomicArrayElement<double>(Encoding.UTF8.GetString(new byte[] {82, 97, 110, 103, 101}, 0, 5), false, AtomicTypes.Numbers);
			return mEntryRange;
		}
		// The current mEntryRange is handed to SetAtomicArrayElement together with the new values,
		// and the returned wrapper replaces the cache.
		set { mEntryRange = SetAtomicArrayElement(Encoding.UTF8.GetString(new byte[] {82, 97, 110, 103, 101}, 0, 5), AtomicTypes.Numbers, mEntryRange, value); }
	}
	
	public override void ClearCache() {
		// Both cached wrappers are dropped, so EntryAlternate and EntryRange re-read the stream
		// dictionary on their next access.
		base.ClearCache();
		 mEntryAlternate = null;
		 mEntryRange = null;
	}	
}

/// <summary>
/// Dictionary-backed element with two name entries limited to fixed sets, a numeric array that must
/// hold exactly two items, and an unchecked boolean.
/// </summary>
public class IconFitElement: Element
{
	public IconFitElement() { }
	public IconFitElement(Atom atom, IndirectObject host): this() {
		if(!Assign(atom, host)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {73, 99, 111, 110, 70, 105, 116, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 32));
	}
	public IconFitElement(IndirectObject obj): this() {
		if(!Assign(obj)) throw new ArgumentException(Encoding.UTF8.GetString(new byte[] {73, 99, 111, 110, 70, 105, 116, 32, 101, 108, 101, 109, 101, 110, 116, 32, 99, 114, 101, 97, 116, 105, 111, 110, 32, 102, 97, 105, 108, 101, 100, 46 }, 0, 32));
	}
	public IconFitElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		if(options==CreationOptions.Indirect) Indirect = true;
		if(options==CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	
	public override bool Assign(Atom atom, IndirectObject host) {
		return base.Assign(atom, host) && Atom is DictAtom;
	}
	public override object Clone() { return Element.Clone<IconFitElement>(this, Indirect); }
	
	[ System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never) ]
	protected AtomicArrayElement<double> mEntryA;

	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion result = base.GetEntryVersion(entry);
		if(result!=PDFVersion.Unknown) return result;
		if(entry==Encoding.UTF8.GetString(new byte[] {83, 87}, 0, 2)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {83}, 0, 1)) return PDFVersion.PDF10;
		if(entry==Encoding.UTF8.GetString(new byte[] {65}, 0, 1)) return PDFVersion.PDF10;
		// The key behind EntryFB dates from PDF15; the other keys here date from PDF10.
		if(entry==Encoding.UTF8.GetString(new byte[] {70, 66}, 0, 2)) return PDFVersion.PDF15;
		return PDFVersion.Unknown;
	}

	public override void Validate(Validation validation) {
		try {
			if(!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {83, 87}, 0, 2));
			{
				var val = EntrySW;
				// The nested ifs act as an allow-list of four names. A value equal to any of them,
				// or null, passes; anything else is reported.
				if(val!=Encoding.UTF8.GetString(new byte[] {65}, 0, 1)) if(val!=Encoding.UTF8.GetString(new byte[] {78, 101, 118, 101, 114}, 0, 5)) if(val!=Encoding.UTF8.GetString(new byte[] {83}, 0, 1)) if(val!=Encoding.UTF8.GetString(new byte[] {78}, 0, 1)) if(val!=null) validation.ReportIncorrectEntryValue(val);
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {83}, 0, 1));
			{
				var val = EntryS;
				// Here only two names are allowed, and null passes as before.
				if(val!=Encoding.UTF8.GetString(new byte[] {65}, 0, 1)) if(val!=Encoding.UTF8.GetString(new byte[] {80}, 0, 1)) if(val!=null) validation.ReportIncorrectEntryValue(val);
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {65}, 0, 1));
			{
				int i;
				var val = EntryA;
				if(val!=null) {
					 // Example: a three-number array reports ReportIncorrectNumberOfEntries(2, 3)
					 // and still reads all three items under mEntryA's context. An absent array is
					 // not reported.
					 int count=val.Count; if(count!=2) validation.ReportIncorrectNumberOfEntries(2, count); try{mEntryA.ValidationContext = ValidationContext; for(i=0; i<count; i++){double item = (double)val[i]; }} finally {mEntryA.ValidationContext = null;}
				}
			}
			
			validation.Start(Encoding.UTF8.GetString(new byte[] {70, 66}, 0, 2));
			{
				// The boolean is only read, so only an exception from the getter would produce a
				// report.
				var val = EntryFB;
			}
			
		} catch(Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	// /Name,/PDF 1.0
	public string EntrySW
	{
		get { return GetName(Encoding.UTF8.GetString(new byte[] {83, 87}, 0, 2)); }
		set {SetName(Encoding.UTF8.GetString(new byte[] {83, 87}, 0, 2), value);}
	}
	// /Name:=(A,P),/PDF 1.0
	public string EntryS
	{
		get { return GetName(Encoding.UTF8.GetString(new byte[] {83}, 0, 1)); }
		set {SetName(Encoding.UTF8.GetString(new byte[] {83}, 0, 1), value);}
	}
	// /PDF 1.0:Number.Array,/Count:2
	public IList<double> EntryA
	{
		get {
			if(mEntryA==null) mEntryA = GetAtomicArrayElement<double>(Encoding.UTF8.GetString(new byte[] {65}, 0, 1), false, AtomicTypes.Numbers);
			return mEntryA;
		}
		// The existing wrapper is passed in with the new values, and the cache keeps whatever
		// SetAtomicArrayElement returns.
		set { mEntryA = SetAtomicArrayElement(Encoding.UTF8.GetString(new byte[] {65}, 0, 1), AtomicTypes.Numbers, mEntryA, value); }
	}
	// /PDF 1.5:Boolean
	public bool? EntryFB
	{
		get { return GetBool(Encoding.UTF8.GetString(new byte[] {70, 66}, 0, 2)); }
		set {SetBool(Encoding.UTF8.GetString(new byte[] {70, 66}, 0, 2), value);}
	}
	
	public override void ClearCache() {
		base.ClearCache();
		 // Dropping mEntryA makes the next EntryA read rebuild the array from the dictionary.
		 mEntryA = null;
	}
}
}
