/*
 * Wraps three PDF dictionaries for 3D content as typed elements over a dictionary atom: a 3D
 * annotation, its external data dictionary, and a 3D background. Each class reads its entries
 * through Entry properties. Object-valued entries are built once and cached in a protected field,
 * while simple values are read straight from the dictionary. Setters write through SetElement and
 * similar helpers, which update both the dictionary and the cache, and ClearCache drops the cached
 * wrappers. Validate walks the entries in a fixed order under validation.Start, checks fixed name
 * values and hands child elements to their own Validate.
 */
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using  System.Collections.Generic;
using  System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Wraps the annotation dictionary whose Subtype must be 3D, with object entries such as 3DD,
	/// 3DV and 3DA cached after their first read.
	/// </summary>
	public class D3DAnnotationElement: AnnotationElement
	{
		/// <summary>
		/// Typed as Element because the getter may store either a D3DReferenceElement or a
		/// D3DStreamElement here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntry3DD;
		/// <summary>
		/// Holds either a plain Element around a number, name or string, or a D3DViewElement for a
		/// dictionary value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntry3DV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected D3DActivationElement mEntry3DA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RectangleElement mEntry3DB;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected D3DUnitsElement mEntry3DU;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryGEO;
		public D3DAnnotationElement()
		{
			// This class defaults to indirect; only an explicit CreationOptions.Direct passed to
			// the relation constructor makes a new instance direct.
			Indirect = true;
		}
		public D3DAnnotationElement(Atom atom, IndirectObject host): this()
		{
			// Assign returns false for an atom or host this class cannot wrap, and the constructor
			// turns that into an ArgumentException.
			if (!Assign(atom, host)) throw new System.ArgumentException("Cannot create Element with incompatible atom or host object.");
		}
		public D3DAnnotationElement(IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("Cannot create Element with incompatible indirect object.");
		}
		public D3DAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// CreationOptions.Default changes nothing, so the value set by the parameterless
			// constructor stays in force.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Only relation's Host is used, so the new dictionary is created in the same document
			// but is not attached to relation.
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Appends to the base class list, so callers see the inherited required entries plus
			// Subtype and 3DD.
			entries.AddRange(new string[] {"Subtype", "3DD"});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A later version from the base class always wins. Only when the base reports PDF10
			// does the table below apply; for example, "3DU" then yields PDF17Extension3 and "GEO"
			// yields PDF20. Unknown entries keep the base value.
			if (version != PDFVersion.PDF10) return version;
			switch (entry)
			{
				case "Subtype": return PDFVersion.PDF10;
				case "3DD": return PDFVersion.PDF10;
				case "3DV": return PDFVersion.PDF10;
				case "3DA": return PDFVersion.PDF10;
				case "3DI": return PDFVersion.PDF10;
				case "3DB": return PDFVersion.PDF10;
				case "3DU": return PDFVersion.PDF17Extension3;
				case "GEO": return PDFVersion.PDF20;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// The early return still passes through the finally block, so Finish is called and
				// ValidationContext is cleared.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so that report calls made while walking this
				// dictionary's entries use this validation. The finally block resets it to null.
				ValidationContext = validation;
				validation.Start("Subtype");
				{
					string Subtype = EntrySubtype;
					// A missing Subtype gets only the missing-entry report, because the
					// incorrect-value branch requires a non-null value.
					if (Subtype == null) validation.ReportMissingRequiredEntry();
					if (Subtype == "3D") { }
					else if (Subtype != null) validation.ReportIncorrectEntryValue(Subtype);
				}
				validation.Start("3DD");
				{
					Element _3DD = Entry3DD;
					if (_3DD != null) _3DD.Validate(validation);
				}
				validation.Start("3DV");
				{
					Element _3DV = Entry3DV;
					// Number and string values are accepted without further checks. A name is
					// rejected unless it is U, RO or PO. Every value, whatever its type, is then
					// passed to its own Validate.
					if (_3DV != null && _3DV.Atom as NumAtom != null) { double _3DVd = (_3DV.Atom as NumAtom).Num; }
					if (_3DV != null && _3DV.Atom as NameAtom != null) { string _3DVn = (_3DV.Atom as NameAtom).Text;
						if (_3DVn == "U") { }
						else if (_3DVn == "RO") { }
						else if (_3DVn == "PO") { }
						else if (_3DVn != null) validation.ReportIncorrectEntryValue(_3DVn); }
					if (_3DV != null && _3DV.Atom as StringAtom != null) { string _3DVs = (_3DV.Atom as StringAtom).Text; }
					if (_3DV != null) _3DV.Validate(validation);
				}
				validation.Start("3DA");
				{
					D3DActivationElement _3DA = Entry3DA;
					if (_3DA != null) _3DA.Validate(validation);
				}
				validation.Start("3DI");
				{
					bool? _3DI = Entry3DI;
				}
				validation.Start("3DB");
				{
					RectangleElement _3DB = Entry3DB;
					if (_3DB != null) _3DB.Validate(validation);
				}
				validation.Start("3DU");
				{
					D3DUnitsElement _3DU = Entry3DU;
					if (_3DU != null) _3DU.Validate(validation);
				}
				validation.Start("GEO");
				{
					Element GEO = EntryGEO;
					if (GEO != null) GEO.Validate(validation);
				}
			}
			catch (System.Exception e) { validation.ReportException(this, e); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// The entry is resolved through Host, so an indirect reference is followed before its type
		/// is tested. If nothing resolves, the field stays null and the dictionary is read again on
		/// the next call.
		/// </summary>
		public Element Entry3DD
		{
			get
			{
				if (mEntry3DD == null)
				{
					Atom entry = DictAtom["3DD"];
					Atom resolved = Host.Resolve(entry);
					if (resolved != null)
					{
						// A dictionary without a DefaultView key is wrapped as a
						// D3DReferenceElement. Anything else that resolved is wrapped as a
						// D3DStreamElement.
						if (resolved as DictAtom != null && (resolved as DictAtom)["DefaultView"] == null) mEntry3DD = GetElement<D3DReferenceElement>("3DD", false); else mEntry3DD = GetElement<D3DStreamElement>("3DD", false);
					}
				}
				return mEntry3DD;
			}
			set
			{
				// The SetElement type is chosen from the runtime type of value. Other non-null
				// elements go through AutodetectFactory, and null is passed on as the new value of
				// the entry.
				if (value as D3DReferenceElement != null) mEntry3DD = SetElement<D3DReferenceElement>("3DD", false, null, value as D3DReferenceElement);
				else if (value as D3DStreamElement != null) mEntry3DD = SetElement<D3DStreamElement>("3DD", false, null, value as D3DStreamElement);
				else if (value != null) mEntry3DD = SetElement<Element>("3DD", false, ElementFactories.AutodetectFactory, value);
				else mEntry3DD = SetElement<Element>("3DD", false, null, null);
			}
		}
		public Element Entry3DV
		{
			get
			{
				if (mEntry3DV == null)
				{
					Atom entry = DictAtom["3DV"];
					Atom resolved = Host.Resolve(entry);
					if (resolved != null)
					{
						// The unresolved entry is wrapped, so an indirect number, name or string
						// keeps its reference. Any other resolved value is read as a
						// D3DViewElement.
						if (resolved as NumAtom != null) mEntry3DV = new Element(entry, Host);
						else if (resolved as NameAtom != null) mEntry3DV = new Element(entry, Host);
						else if (resolved as StringAtom != null) mEntry3DV = new Element(entry, Host);
						else mEntry3DV = GetElement<D3DViewElement>("3DV", false);
					}
				}
				return mEntry3DV;
			}
			set
			{
				// The atom-type tests come before the D3DViewElement test, so a value whose atom
				// is a number, name or string is always stored through AutodetectFactory.
				if (value != null && value.Atom as NumAtom != null) mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom as NameAtom != null) mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom as StringAtom != null) mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
				else if (value as D3DViewElement != null) mEntry3DV = SetElement<D3DViewElement>("3DV", false, null, value as D3DViewElement);
				else if (value != null) mEntry3DV = SetElement<Element>("3DV", false, ElementFactories.AutodetectFactory, value);
				else mEntry3DV = SetElement<Element>("3DV", false, null, null);
			}
		}
		public D3DActivationElement Entry3DA
		{
			get
			{
				if (mEntry3DA == null)
				{
					mEntry3DA = GetElement<D3DActivationElement>("3DA", false);
				}
				return mEntry3DA;
			}
			set { mEntry3DA = SetElement<D3DActivationElement>("3DA", false, null, value); }
		}
		public bool? Entry3DI
		{
			// Not cached, so every read goes back to the dictionary.
			get { return GetBool("3DI"); }
			set { SetBool("3DI", value); }
		}
		public RectangleElement Entry3DB
		{
			get
			{
				if (mEntry3DB == null)
				{
					mEntry3DB = GetElement<RectangleElement>("3DB", false);
				}
				return mEntry3DB;
			}
			set { mEntry3DB = SetElement<RectangleElement>("3DB", false, null, value); }
		}
		public D3DUnitsElement Entry3DU
		{
			get
			{
				if (mEntry3DU == null)
				{
					mEntry3DU = GetElement<D3DUnitsElement>("3DU", false);
				}
				return mEntry3DU;
			}
			set { mEntry3DU = SetElement<D3DUnitsElement>("3DU", false, null, value); }
		}
		public Element EntryGEO
		{
			get
			{
				if (mEntryGEO == null)
				{
					mEntryGEO = GetElement<Element>("GEO", false);
				}
				return mEntryGEO;
			}
			set { mEntryGEO = SetElement<Element>("GEO", false, null, value); }
		}
		/// <summary>
		/// After the wrappers are cleared, the next getter call rebuilds each one from the current
		/// dictionary contents.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntry3DD = null;
			mEntry3DV = null;
			mEntry3DA = null;
			mEntry3DB = null;
			mEntry3DU = null;
			mEntryGEO = null;
		}
	}
	/// <summary>
	/// Wraps the external data dictionary for a 3D annotation. It links to the annotation through
	/// 3DA and to a view through 3DV.
	/// </summary>
	public class D3DAnnotationExternalDataElement: ExternalDataElement
	{
		/// <summary>
		/// Holds either a plain Element around a string, or a D3DAnnotationElement for any other
		/// resolved value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntry3DA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected D3DViewElement mEntry3DV;
		/// <summary>
		/// Unlike the annotation class, this constructor leaves Indirect at the base class default.
		/// </summary>
		public D3DAnnotationExternalDataElement()
		{
		}
		public D3DAnnotationExternalDataElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException("Cannot create Element with incompatible atom or host object.");
		}
		public D3DAnnotationExternalDataElement(IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("Cannot create Element with incompatible indirect object.");
		}
		public D3DAnnotationExternalDataElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype, 3DA and 3DV are added on top of the base class's required entries.
			entries.AddRange(new string[] {"Subtype", "3DA", "3DV"});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10) return version;
			switch (entry)
			{
				case "Subtype": return PDFVersion.PDF10;
				case "3DA": return PDFVersion.PDF10;
				case "3DV": return PDFVersion.PDF10;
				case "MD5": return PDFVersion.PDF10;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Subtype");
				{
					string Subtype = EntrySubtype;
					if (Subtype == null) validation.ReportMissingRequiredEntry();
					// The external data subtype must be the name 3DM, not 3D as on the annotation
					// itself.
					if (Subtype == "3DM") { }
					else if (Subtype != null) validation.ReportIncorrectEntryValue(Subtype);
				}
				validation.Start("3DA");
				{
					Element _3DA = Entry3DA;
					// A string value is accepted without checks. Whatever type the value has, it
					// is then passed to its own Validate.
					if (_3DA != null && _3DA.Atom as StringAtom != null) { string _3DAs = (_3DA.Atom as StringAtom).Text; }
					if (_3DA != null) _3DA.Validate(validation);
				}
				validation.Start("3DV");
				{
					D3DViewElement _3DV = Entry3DV;
					// A missing 3DV is reported here, and an existing one is validated in turn.
					if (_3DV == null) validation.ReportMissingRequiredEntry();
					if (_3DV != null) _3DV.Validate(validation);
				}
				validation.Start("MD5");
				{
					// MD5 is only read, and any string value is accepted.
					string MD5 = EntryMD5;
				}
			}
			catch (System.Exception e) { validation.ReportException(this, e); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public Element Entry3DA
		{
			get
			{
				if (mEntry3DA == null)
				{
					// The entry is resolved through Host. A string is wrapped from the unresolved
					// entry, and any other resolved value becomes a D3DAnnotationElement.
					Atom entry = DictAtom["3DA"];
					Atom resolved = Host.Resolve(entry);
					if (resolved != null)
					{
						if (resolved as StringAtom != null) mEntry3DA = new Element(entry, Host);
						else mEntry3DA = GetElement<D3DAnnotationElement>("3DA", false);
					}
				}
				return mEntry3DA;
			}
			set
			{
				// A string atom is tested first. A D3DAnnotationElement is stored as that type,
				// other elements go through AutodetectFactory, and null is passed on as the new
				// value.
				if (value != null && value.Atom as StringAtom != null) mEntry3DA = SetElement<Element>("3DA", false, ElementFactories.AutodetectFactory, value);
				else if (value as D3DAnnotationElement != null) mEntry3DA = SetElement<D3DAnnotationElement>("3DA", false, null, value as D3DAnnotationElement);
				else if (value != null) mEntry3DA = SetElement<Element>("3DA", false, ElementFactories.AutodetectFactory, value);
				else mEntry3DA = SetElement<Element>("3DA", false, null, null);
			}
		}
		public D3DViewElement Entry3DV
		{
			get
			{
				if (mEntry3DV == null)
				{
					mEntry3DV = GetElement<D3DViewElement>("3DV", false);
				}
				return mEntry3DV;
			}
			set { mEntry3DV = SetElement<D3DViewElement>("3DV", false, null, value); }
		}
		public string EntryMD5
		{
			get { return GetString("MD5"); }
			set { SetString("MD5", value); }
		}
		public override void ClearCache()
		{
			base.ClearCache();
			mEntry3DA = null;
			mEntry3DV = null;
		}
	}
	/// <summary>
	/// Wraps a background dictionary whose Type, Subtype and CS are each checked against a single
	/// allowed name when present.
	/// </summary>
	public class D3DBackgroundElement: Element
	{
		/// <summary>
		/// Cache for the C number array, filled by the EntryC getter.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryC;
		public D3DBackgroundElement()
		{
		}
		public D3DBackgroundElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException("Cannot create Element with incompatible atom or host object.");
		}
		public D3DBackgroundElement(IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("Cannot create Element with incompatible indirect object.");
		}
		public D3DBackgroundElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Adds one rule to the base Assign: only a dictionary atom is accepted. The
			// constructors therefore throw for any other atom.
			if (!base.Assign(atom, host)) return false;
			if (Atom as DictAtom != null) return true;
			return false;
		}
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10) return version;
			switch (entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "CS": return PDFVersion.PDF10;
				case "C": return PDFVersion.PDF10;
				case "EA": return PDFVersion.PDF10;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				{
					string Type = EntryType;
					// Type is optional: only a present value other than 3DBG is reported. Subtype
					// and CS below follow the same pattern with SOLID and DeviceRGB.
					if (Type == "3DBG") { }
					else if (Type != null) validation.ReportIncorrectEntryValue(Type);
				}
				validation.Start("Subtype");
				{
					string Subtype = EntrySubtype;
					if (Subtype == "SOLID") { }
					else if (Subtype != null) validation.ReportIncorrectEntryValue(Subtype);
				}
				validation.Start("CS");
				{
					string CS = EntryCS;
					if (CS == "DeviceRGB") { }
					else if (CS != null) validation.ReportIncorrectEntryValue(CS);
				}
				validation.Start("C");
				{
					// When C is not null, the getter has just stored it in mEntryC, so setting
					// mEntryC.ValidationContext below cannot hit a null field.
					IList<double> C = EntryC;
					if (C != null)
					{
						int Cn = C.Count;
						try
						{
							// Each item is read while the array carries this validation, which
							// gives it a context for reporting bad items. The finally block clears
							// the context even if a read throws. The number of items is not
							// checked.
							mEntryC.ValidationContext = ValidationContext;
							for (int Ci = 0; Ci < Cn; Ci++) { double Citem = C[Ci]; }
						}
						finally { mEntryC.ValidationContext = null; }
					}
				}
				validation.Start("EA");
				{
					bool? EA = EntryEA;
				}
			}
			catch (System.Exception e) { validation.ReportException(this, e); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}
		public string EntryCS
		{
			get { return GetName("CS"); }
			set { SetName("CS", value); }
		}
		public IList<double> EntryC
		{
			get
			{
				if (mEntryC == null)
				{
					// Reads C as an array of numbers. The field is left null if there is no such
					// array, so the next call tries again.
					mEntryC = GetAtomicArrayElement<double>("C", false, AtomicTypes.Numbers);
				}
				return mEntryC;
			}
			// The current cached array is passed in along with the new values, and the result
			// becomes the new cache.
			set { mEntryC = SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, mEntryC, value); }
		}
		public bool? EntryEA
		{
			get { return GetBool("EA"); }
			set { SetBool("EA", value); }
		}
		/// <summary>
		/// Clears the cached C array so the next EntryC read rebuilds it from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryC = null;
		}
	}
}
