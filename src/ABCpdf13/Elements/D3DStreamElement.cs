/*
 * Wraps a stream object as a typed element: construction either creates a new StreamObject or
 * binds an existing one. Each dictionary entry gets a property that either reads the value
 * straight from the dictionary or builds a child element once and caches it in a protected field.
 * GetEntryVersion and Validate walk the same set of keys. Validate sets ValidationContext for the
 * length of a run so that child checks can report against it, and it resets it afterwards.
 * ClearCache drops every cached child so the next property read rebuilds it from the current
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class D3DStreamElement : Element
	{
		#region ctor

		/// <summary>
		/// Stream elements are indirect by default; the relation constructor below keeps this
		/// unless the options say Direct.
		/// </summary>
		public D3DStreamElement() {Indirect = true;}
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, which the override below does for
		/// anything not backed by a StreamObject.
		/// </summary>
		public D3DStreamElement(Atom atom, IndirectObject host) : this() {if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));}
		public D3DStreamElement(IndirectObject obj) : this() {if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));}
		/// <summary>
		/// Options other than Indirect or Direct leave Indirect as the default constructor set it,
		/// so Default yields an indirect stream created in the relation's host.
		/// </summary>
		public D3DStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region internal methods

		/// <summary>
		/// A fresh StreamObject is made in the host's soup and bound to this element.
		/// </summary>
		protected override void Create(IndirectObject host) {Assign(new StreamObject(host.Soup));}
		/// <summary>
		/// Succeeds only if the base binding works and the bound object is a StreamObject.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {return base.Assign(atom, host) && Object is StreamObject;}
		public override object Clone() {return Element.Clone(this, Indirect);}
		/// <summary>
		/// The two keys added here are the same ones read by EntrySubtype and EntryColorSpace.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries) {base.GetRequiredEntries(entries); entries.AddRange(new[] {am.bkh(-420772616), am.bkh(-420759576)});}
		/// <summary>
		/// Lookup order is the base class, then the wrapped stream element, then the local table. A
		/// key unknown to all three falls through and returns Unknown, since ver is Unknown at that
		/// point. For example, the key read by EntryAN maps to PDF17, and the other seven keys here
		/// map to PDF10.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			var ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			var streamElement = StreamElement;
			if (streamElement != null)
			{
				ver = streamElement.GetEntryVersion(entry);
				if (ver != PDFVersion.Unknown) return ver;
			}
			if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420772616)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792259)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792278)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420760626)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792296)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420792285)) return PDFVersion.PDF17;
			if (entry == am.bkh(-420759576)) return PDFVersion.PDF10;
			return ver;
		}
		public override void Validate(Validation validation)
		{
			try
			{ 
				// If Start declines the element, the return still runs the finally block, so
				// Finish is called in every case.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				var streamElement = StreamElement;
				if (streamElement != null) {streamElement.Validate(validation);}
				// A missing stream element is reported as a missing required entry rather than
				// skipped.
				if (streamElement == null) validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420760090));
				String tempString = EntryType;
				// An absent Type is accepted; only a present value other than the single allowed
				// name is reported.
				if (tempString != am.bkh(-420804686) && tempString != null) validation.ReportIncorrectEntryValue(tempString);
				validation.Start(am.bkh(-420772616));
				String text0;
				// Subtype is required and must be one of two names; a missing value is reported
				// once, and the null then passes the second check.
				if ((text0 = EntrySubtype) == null) validation.ReportMissingRequiredEntry();
				if (text0 != am.bkh(-420792308) && text0 != am.bkh(-420792198) && text0 != null) validation.ReportIncorrectEntryValue(text0);
				validation.Start(am.bkh(-420792259));
				var entryVA = EntryVA;
				if (entryVA != null)
				{
					var count = entryVA.Count;
					// mEntryVA is the same object the EntryVA getter just cached. Its
					// ValidationContext is set only while its items are checked and is cleared in
					// finally even if an item throws. Null items are skipped.
					var i = 0; try { mEntryVA.ValidationContext = ValidationContext; for (i = 0; i < count; i++)
					{
						var element = entryVA[i];
						if (element != null)
						{element.Validate(validation);}
					} } finally { mEntryVA.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420792278));
				var entryDV = EntryDV;
				if (entryDV != null && entryDV.Atom is NumAtom) {var num0 = ((NumAtom)entryDV.Atom).Num;}
				// Of the three atom kinds that EntryDV wraps directly, only names are checked,
				// against a set of three allowed values.
				if (entryDV != null && entryDV.Atom is NameAtom)
				{
					var text1 = ((NameAtom)entryDV.Atom).Text;
					if (text1 != am.bkh(-420757864) && text1 != am.bkh(-420805267) && text1 != am.bkh(-420743909) && text1 != null) validation.ReportIncorrectEntryValue(text1);
				}
				if (entryDV != null && entryDV.Atom is StringAtom) {var text2 = ((StringAtom)entryDV.Atom).Text;}
				if (entryDV != null) {entryDV.Validate(validation);}
				validation.Start(am.bkh(-420760626));
				var entryResources = EntryResources;
				if (entryResources != null) {entryResources.Validate(validation);}
				validation.Start(am.bkh(-420792296));
				var entryOnInstantiate = EntryOnInstantiate;
				if (entryOnInstantiate != null)
				{
					// This entry must be an indirect reference; a direct stream is reported but
					// still validated.
					if (entryOnInstantiate.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryOnInstantiate.Validate(validation);
				}
				validation.Start(am.bkh(-420792285));
				var entryAN = EntryAN;
				if (entryAN != null) {entryAN.Validate(validation);}
				validation.Start(am.bkh(-420759576));
				var entryColorSpace = EntryColorSpace;
				if (entryColorSpace != null) {entryColorSpace.Validate(validation);}
			}
			catch (Exception ex) {validation.ReportException(this, ex);}
			finally {ValidationContext = null; validation.Finish(this);}
		}

		#endregion

		#region protected fields

		/// <summary>
		/// Cached child wrappers, filled lazily by the matching properties and cleared by
		/// ClearCache; a null means the entry has not been read yet or is absent.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<D3DViewElement> mEntryVA = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryDV = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NameTreeNodeElement<Element> mEntryResources = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryOnInstantiate = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected D3DAnimationStyleElement mEntryAN = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ColorSpaceElement mEntryColorSpace = null;

		#endregion

		#region public properties

		public StreamElement StreamElement {get {return GetStreamElement();}}
		public String EntryType {get {return GetName(am.bkh(-420760090));} set {SetName(am.bkh(-420760090), value);}}
		public String EntrySubtype {get {return GetName(am.bkh(-420772616));} set {SetName(am.bkh(-420772616), value);}}
		/// <summary>
		/// The getter reads the array once and caches it; the setter stores the returned wrapper so
		/// later reads see the written value.
		/// </summary>
		public ArrayElement<D3DViewElement> EntryVA {get {if (mEntryVA == null) mEntryVA = GetArrayElement<D3DViewElement>(am.bkh(-420792259), false, false, false, null); return mEntryVA;} set {mEntryVA = SetArrayElement<D3DViewElement>(am.bkh(-420792259), false, false, false, null, value);}}
		/// <summary>
		/// The getter resolves the raw atom first. A number, name or string is wrapped as a plain
		/// Element over the unresolved atom, and any other object is read as a D3DViewElement. When
		/// the key is absent nothing is cached, so each read looks again. The setter picks the
		/// factory by the value's own atom type and uses none only for D3DViewElement values and
		/// for null.
		/// </summary>
		public Element EntryDV {get {if (mEntryDV == null) {var atom0 = DictAtom[am.bkh(-420792278)]; var atom1 = Host.Resolve(atom0); if (atom1 != null) {if (atom1 is NumAtom) mEntryDV = new Element(atom0, Host); else	if (atom1 is NameAtom) mEntryDV = new Element(atom0, Host); else	if (atom1 is StringAtom) mEntryDV = new Element(atom0, Host); else	mEntryDV = GetElement<D3DViewElement>(am.bkh(-420792278), false, null);}} return mEntryDV;} set {if (value != null && value.Atom is NumAtom) mEntryDV = SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value); else if (value != null && value.Atom is NameAtom) mEntryDV = SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value); else if (value != null && value.Atom is StringAtom) mEntryDV = SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value); else if (value is D3DViewElement) mEntryDV = SetElement<D3DViewElement>(am.bkh(-420792278), false, null, value as D3DViewElement); else if (value != null) mEntryDV = SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value); else mEntryDV = SetElement<Element>(am.bkh(-420792278), false, null, null);}}
		/// <summary>
		/// The node's ElementFactory is set to null once, right after the first load from the
		/// dictionary; a node stored through the setter is not changed.
		/// </summary>
		public NameTreeNodeElement<Element> EntryResources {get {if (mEntryResources == null) {mEntryResources = GetElement<NameTreeNodeElement<Element>>(am.bkh(-420760626), false, null); if (mEntryResources != null) {mEntryResources.ElementFactory = null;}} return mEntryResources;} set {mEntryResources = SetElement<NameTreeNodeElement<Element>>(am.bkh(-420760626), false, null, value);}}
		/// <summary>
		/// This is the only entry here read and written with true as the second argument; Validate
		/// likewise requires it to be an indirect reference.
		/// </summary>
		public StreamElement EntryOnInstantiate {get {if (mEntryOnInstantiate == null) mEntryOnInstantiate = GetElement<StreamElement>(am.bkh(-420792296), true, null); return mEntryOnInstantiate;} set {mEntryOnInstantiate = SetElement<StreamElement>(am.bkh(-420792296), true, null, value);}}
		public D3DAnimationStyleElement EntryAN {get {if (mEntryAN == null) mEntryAN = GetElement<D3DAnimationStyleElement>(am.bkh(-420792285), false, null); return mEntryAN;} set {mEntryAN = SetElement<D3DAnimationStyleElement>(am.bkh(-420792285), false, null, value);}}
		/// <summary>
		/// Both directions use ColorSpaceFactory, unlike the other child entries, which pass no
		/// factory.
		/// </summary>
		public ColorSpaceElement EntryColorSpace {get {if (mEntryColorSpace == null) mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory); return mEntryColorSpace;} set {mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkh(-420759576), false, ElementFactories.ColorSpaceFactory, value);}}

		#endregion

		#region public methods

		/// <summary>
		/// Call this after the underlying dictionary changes by other means; otherwise the
		/// properties keep returning the previously cached wrappers.
		/// </summary>
		public override void ClearCache()
		{
		base.ClearCache();
		mEntryVA = null;
		mEntryDV = null;
		mEntryResources = null;
		mEntryOnInstantiate = null;
		mEntryAN = null;
		mEntryColorSpace = null;
		}

		#endregion
	}
}
