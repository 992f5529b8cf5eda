/*
 * Wraps PDF media clip dictionaries as typed elements: a base clip with Type, S and N entries, a
 * data clip that requires S to be MCD, a section clip that requires S to be MCS, and two
 * standalone dictionaries holding the BU entry and the B and E offsets. The classes share one
 * pattern: constructors bind to an existing atom or create a new object, GetRequiredEntries and
 * GetEntryVersion extend the base lists, and properties read and write dictionary entries while
 * caching child elements in protected fields. Validate walks the entries in a fixed order and
 * reports bad or missing values. It holds the Validation in ValidationContext while running and
 * clears it in finally. ClearCache drops the cached children, so the next property read rebuilds
 * them from the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region MediaClipElement
	/// <summary>
	/// Base media clip dictionary; its Validate accepts S values MCD and MCS, and the two
	/// subclasses each narrow S to one of them.
	/// </summary>
	public class MediaClipElement : Element
	{
		#region Constructors
		public MediaClipElement() { }
		/// <summary>
		/// Binds to an existing atom inside its host; if Assign rejects the atom, for example
		/// because it is not a dictionary, the constructor throws rather than return an unbound
		/// element.
		/// </summary>
		public MediaClipElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(Local.GetElement_CouldBeCreatedFromAtom); }
		public MediaClipElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(Local.GetElement_CouldBeCreatedFromAtom); }
		/// <summary>
		/// Only the Indirect and Direct options force the Indirect flag before Create runs; any
		/// other option keeps the default flag, and Create receives the relation's Host.
		/// </summary>
		public MediaClipElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		#endregion
		
		/// <summary>
		/// The &amp;&amp; short-circuits, so the dictionary check runs on Atom only after
		/// base.Assign has succeeded and set it.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			{
				return base.Assign(atom, host) && Atom is DictAtom;
			}
		}
		
		#region Clone
		/// <summary>
		/// Clones as the same concrete type and carries over the current Indirect setting.
		/// </summary>
		public override object Clone() { return Clone<MediaClipElement>(this, Indirect); }
		#endregion
		
		#region GetRequiredEntries
		/// <summary>
		/// The base list is filled first and S is appended, so subclasses that call this get S from
		/// here plus their own entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{"S"});
		}
		#endregion
		#region GetEntryVersion
		
		/// <summary>
		/// A version known to the base wins; the switch applies only when the base returns Unknown,
		/// and unlisted names stay Unknown. Example: N gives PDF10 if the base does not know it,
		/// while an unlisted name such as X returns Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF10;
				case "S":
					return PDFVersion.PDF10;
				case "N":
					return PDFVersion.PDF10;
			}
			return ver;
		}
		
		#endregion

		#region Validate
		/// <summary>
		/// If Start returns false, the return inside try still runs the finally block, so
		/// Finish(this) is called and ValidationContext is reset on every path.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string type = EntryType;
				// Type is optional: a missing Type passes, and only a present value other than
				// MediaClip is reported.
				if (type != null && type != "MediaClip") validation.ReportIncorrectEntryValue(type);
				validation.Start("S");
				string s = EntryS;
				if (s == null) validation.ReportMissingRequiredEntry();
				// A missing S is reported only as missing; a present S must be MCD or MCS, so a
				// value such as MCX is reported as incorrect.
				if (s != null && s != "MCD" && s != "MCS") validation.ReportIncorrectEntryValue(s);
				validation.Start("N");
				string n = EntryN;
				
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		#region Properties
		
		/// <summary>
		/// Type and S are PDF names and N is a string, which is why they use GetName and GetString
		/// respectively.
		/// </summary>
		public string EntryType
		{
			get { { return GetName("Type"); } }
			set { { SetName("Type", value); } }
		}
		public string EntryS
		{
			get { { return GetName("S"); } }
			set { { SetName("S", value); } }
		}
		public string EntryN
		{
			get { { return GetString("N"); } }
			set { { SetString("N", value); } }
		}
		
		#endregion
		#region ClearCache
		/// <summary>
		/// The base clip caches no child elements, so only the inherited cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			{
				base.ClearCache();
			}
		}
		#endregion
	}
	#endregion
	#region MediaClipDataElement
	/// <summary>
	/// Data clip: D holds the media data, read as a file specification or a form XObject, and
	/// optional entries add content type, permissions, alternate text, players and the MH and BE
	/// dictionaries.
	/// </summary>
	public class MediaClipDataElement : MediaClipElement
	{
		#region Constructors
		public MediaClipDataElement() { }
		public MediaClipDataElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(Local.GetElement_CouldBeCreatedFromAtom); }
		public MediaClipDataElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(Local.GetElement_CouldBeCreatedFromAtom); }
		public MediaClipDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		#endregion
		#region Clone
		public override object Clone() { return Clone<MediaClipDataElement>(this, Indirect); }
		#endregion
		
		#region GetRequiredEntries
		/// <summary>
		/// Appends S and D after the base call, so both are listed as required for a data clip.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{"S", "D"});
		}
		#endregion
		#region GetEntryVersion
		
		/// <summary>
		/// Same precedence as the base: the local table covers only entries the base reports as
		/// Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF10;
				case "S":
					return PDFVersion.PDF10;
				case "D":
					return PDFVersion.PDF10;
				case "CT":
					return PDFVersion.PDF10;
				case "P":
					return PDFVersion.PDF10;
				case "Alt":
					return PDFVersion.PDF10;
				case "PL":
					return PDFVersion.PDF10;
				case "MH":
					return PDFVersion.PDF10;
				case "BE":
					return PDFVersion.PDF10;
			}
			return ver;
		}
		
		#endregion

		#region Validate
		/// <summary>
		/// base.Validate runs before ValidationContext is set here because the base's finally block
		/// resets it to null; setting it first would be undone.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string type = EntryType;
				if (type != null && type != "MediaClip") validation.ReportIncorrectEntryValue(type);
				validation.Start("S");
				string s = EntryS;
				if (s == null) validation.ReportMissingRequiredEntry();
				// Stricter than the base rule: only MCD passes here, so an S of MCS is reported as
				// incorrect for a data clip.
				if (s != null && s != "MCD") validation.ReportIncorrectEntryValue(s);
				validation.Start("D");
				Element d = EntryD;
				// D is validated as whichever element type the EntryD getter chose from the
				// resolved atom.
				if (d != null) d.Validate(validation);
				validation.Start("CT");
				string cT = EntryCT;
				
				validation.Start("P");
				MediaPermissionsElement p = EntryP;
				if (p != null) p.Validate(validation);
				validation.Start("Alt");
				// Alt is an array of strings; count is taken once, and each item is read while the
				// array's ValidationContext points at this element's context.
				IList<string> alt = EntryAlt;
				if (alt != null)
				{
					int count = alt.Count;
					try
					{
						mEntryAlt.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							string alt_i = alt[i];
						}
					}
					finally
					{
						// The finally clears the array's context even if reading an item throws,
						// so the array is never left holding this validation run.
						mEntryAlt.ValidationContext = null;
					}
				}
				validation.Start("PL");
				MediaPlayersElement pL = EntryPL;
				if (pL != null) pL.Validate(validation);
				validation.Start("MH");
				Element mH = EntryMH;
				if (mH != null) mH.Validate(validation);
				validation.Start("BE");
				Element bE = EntryBE;
				if (bE != null) bE.Validate(validation);
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		#region Properties
		/// <summary>
		/// Cache for D, typed as plain Element because D can be a file specification or a form
		/// XObject.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryD;
		public Element EntryD
		{
			get
			{
				// The cache is filled only when D resolves to something; an absent D leaves
				// mEntryD null, so each later read retries the lookup.
				if (mEntryD == null)
				{
					Atom da = DictAtom["D"];
					// Resolve turns an indirect reference into its target so that the type test
					// below sees the real value.
					Atom dh = Host.Resolve(da);
					if (dh != null)
					{
						// A string or a "D" dictionary without a stream Length key is read as a file
						// specification; any other resolved value, including a stream, is read as a
						// form XObject. The check runs on the resolved atom, so an indirect
						// reference is followed first.
						if (dh is WebAlvetor.ABCpdf14.Atoms.StringAtom || (dh is WebAlvetor.ABCpdf14.Atoms.DictAtom && ((WebAlvetor.ABCpdf14.Atoms.DictAtom)dh)["Length"] == null)) mEntryD = GetElement<FileSpecificationElement>("D", true, ElementFactories.FileSpecificationFactory);
						else mEntryD = GetElement<FormXObjectElement>("D", true, null);
					}
				}
				return mEntryD;
			}
			// The runtime type of value picks the call: a file specification uses its factory, a
			// form XObject uses no factory, any other element uses the autodetect factory, and
			// null goes through SetElement with false and no factory.
			set
			{
				{
					if (value is FileSpecificationElement)
					{
						mEntryD = SetElement<FileSpecificationElement>("D", true, ElementFactories.FileSpecificationFactory, value as FileSpecificationElement);
					}
					else if (value is FormXObjectElement)
					{
						mEntryD = SetElement<FormXObjectElement>("D", true, null, value as FormXObjectElement);
					}
					else if (value != null)
					{
						mEntryD = SetElement<Element>("D", true, ElementFactories.AutodetectFactory, value);
					}
					else
					{
						mEntryD = SetElement<Element>("D", false, null, null);
					}
				}
			}
		}
		/// <summary>
		/// CT is stored as a string entry, not as a name.
		/// </summary>
		public string EntryCT
		{
			get { { return GetString("CT"); } }
			set { { SetString("CT", value); } }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaPermissionsElement mEntryP;
		/// <summary>
		/// Permissions dictionary, loaded on first read and cached until ClearCache or a set
		/// replaces it.
		/// </summary>
		public MediaPermissionsElement EntryP
		{
			get
			{
				{
					if (mEntryP == null) mEntryP = GetElement<MediaPermissionsElement>("P", false, null);
				}
				return mEntryP;
			}
			set
			{
				{
					mEntryP = SetElement<MediaPermissionsElement>("P", false, null, value);
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryAlt;
		/// <summary>
		/// The getter builds a string-typed array view of Alt on first read; the setter passes the
		/// cached array along with the new values and keeps whatever SetAtomicArrayElement returns.
		/// </summary>
		public IList<string> EntryAlt
		{
			get
			{
				{
					if (mEntryAlt == null) mEntryAlt = GetAtomicArrayElement<string>("Alt", false, AtomicTypes.Strings);
				}
				return mEntryAlt;
			}
			set
			{
				{
					mEntryAlt = SetAtomicArrayElement<string>("Alt", AtomicTypes.Strings, mEntryAlt, value);
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaPlayersElement mEntryPL;
		/// <summary>
		/// Players dictionary, cached the same way as P.
		/// </summary>
		public MediaPlayersElement EntryPL
		{
			get
			{
				{
					if (mEntryPL == null) mEntryPL = GetElement<MediaPlayersElement>("PL", false, null);
				}
				return mEntryPL;
			}
			set
			{
				{
					mEntryPL = SetElement<MediaPlayersElement>("PL", false, null, value);
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryMH;
		/// <summary>
		/// MH and BE are read as plain Element, so their Validate runs whatever rules the concrete
		/// element type has.
		/// </summary>
		public Element EntryMH
		{
			get
			{
				{
					if (mEntryMH == null) mEntryMH = GetElement<Element>("MH", false, null);
				}
				return mEntryMH;
			}
			set
			{
				{
					mEntryMH = SetElement<Element>("MH", false, null, value);
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryBE;
		public Element EntryBE
		{
			get
			{
				{
					if (mEntryBE == null) mEntryBE = GetElement<Element>("BE", false, null);
				}
				return mEntryBE;
			}
			set
			{
				{
					mEntryBE = SetElement<Element>("BE", false, null, value);
				}
			}
		}
		
		#endregion
		#region ClearCache
		/// <summary>
		/// All six caches are cleared after the base cache, so no stale child survives a change to
		/// the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			{
				base.ClearCache();
				mEntryD = null;
				mEntryP = null;
				mEntryAlt = null;
				mEntryPL = null;
				mEntryMH = null;
				mEntryBE = null;
			}
		}
		#endregion
	}
	#endregion
	#region MediaClipDataMhBeElement
	/// <summary>
	/// Standalone dictionary with one string entry, BU; it does not derive from MediaClipElement,
	/// so none of the Type or S rules apply and no required entries are added.
	/// </summary>
	public class MediaClipDataMhBeElement : Element
	{
		#region Constructors
		public MediaClipDataMhBeElement() { }
		public MediaClipDataMhBeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(Local.GetElement_CouldBeCreatedFromAtom); }
		public MediaClipDataMhBeElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(Local.GetElement_CouldBeCreatedFromAtom); }
		public MediaClipDataMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		#endregion
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			{
				// Same binding rule as the clip classes: only a dictionary atom is accepted.
				return base.Assign(atom, host) && Atom is DictAtom;
			}
		}
		
		#region Clone
		public override object Clone() { return Clone<MediaClipDataMhBeElement>(this, Indirect); }
		#endregion
		#region GetEntryVersion
		
		/// <summary>
		/// Only BU is mapped here; everything else defers to the base or stays Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			switch (entry)
			{
				case "BU":
					return PDFVersion.PDF10;
			}
			return ver;
		}
		
		#endregion

		#region Validate
		/// <summary>
		/// Only BU is checked, by reading it through its getter while ValidationContext is set.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("BU");
				string bU = EntryBU;
				
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		#region Properties
		
		public string EntryBU
		{
			get { { return GetString("BU"); } }
			set { { SetString("BU", value); } }
		}
		
		#endregion
		#region ClearCache
		public override void ClearCache()
		{
			{
				base.ClearCache();
			}
		}
		#endregion
	}
	#endregion
	#region MediaClipSectionElement
	/// <summary>
	/// Section clip: D refers to another clip, so sections can nest, and S must be MCS.
	/// </summary>
	public class MediaClipSectionElement : MediaClipElement
	{
		#region Constructors
		public MediaClipSectionElement() { }
		public MediaClipSectionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(Local.GetElement_CouldBeCreatedFromAtom); }
		public MediaClipSectionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(Local.GetElement_CouldBeCreatedFromAtom); }
		public MediaClipSectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		#endregion
		#region Clone
		public override object Clone() { return Clone<MediaClipSectionElement>(this, Indirect); }
		#endregion
		
		#region GetRequiredEntries
		/// <summary>
		/// Appends S and D after the base call, so D is required for a section as well.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{"S", "D"});
		}
		#endregion
		#region GetEntryVersion
		
		/// <summary>
		/// Lists the section's own entries; CT, P and PL are not listed here, unlike the data clip.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF10;
				case "S":
					return PDFVersion.PDF10;
				case "D":
					return PDFVersion.PDF10;
				case "Alt":
					return PDFVersion.PDF10;
				case "MH":
					return PDFVersion.PDF10;
				case "BE":
					return PDFVersion.PDF10;
			}
			return ver;
		}
		
		#endregion

		#region Validate
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string type = EntryType;
				if (type != null && type != "MediaClip") validation.ReportIncorrectEntryValue(type);
				validation.Start("S");
				string s = EntryS;
				if (s == null) validation.ReportMissingRequiredEntry();
				// Only MCS passes here, so an S of MCD is reported as incorrect for a section.
				if (s != null && s != "MCS") validation.ReportIncorrectEntryValue(s);
				validation.Start("D");
				// Unlike the data clip, a section's "D" is read as another
				// MediaClipSectionElement, so sections can chain; validation recurses into it as a
				// section when it is one and as a data clip otherwise, and validation.Start(this)
				// decides whether an already visited element is entered again.
				MediaClipSectionElement d = EntryD;
				// D is required for a section, so an absent or unreadable D is reported as
				// missing.
				if (d == null) validation.ReportMissingRequiredEntry();
				// If FromAtom returns null for the D atom on the data clip path, the
				// null-conditional call skips validation without reporting anything.
				if (d != null && d.EntryS == "MCS") d.Validate(validation);
				else if (d != null) Element.FromAtom<MediaClipDataElement>(null, DictAtom["D"], Host, null)?.Validate(validation);
				validation.Start("Alt");
				IList<string> alt = EntryAlt;
				if (alt != null)
				{
					int count = alt.Count;
					try
					{
						mEntryAlt.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							string alt_i = alt[i];
						}
					}
					finally
					{
						mEntryAlt.ValidationContext = null;
					}
				}
				validation.Start("MH");
				Element mH = EntryMH;
				if (mH != null) mH.Validate(validation);
				validation.Start("BE");
				Element bE = EntryBE;
				if (bE != null) bE.Validate(validation);
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		#region Properties
		/// <summary>
		/// Cache for D typed as a section, so a data clip stored in D is still exposed through this
		/// property as MediaClipSectionElement.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaClipSectionElement mEntryD;
		public MediaClipSectionElement EntryD
		{
			get
			{
				{
					if (mEntryD == null) mEntryD = GetElement<MediaClipSectionElement>("D", false, null);
				}
				return mEntryD;
			}
			set
			{
				{
					mEntryD = SetElement<MediaClipSectionElement>("D", false, null, value);
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryAlt;
		/// <summary>
		/// Same lazy string-array handling of Alt as in the data clip.
		/// </summary>
		public IList<string> EntryAlt
		{
			get
			{
				{
					if (mEntryAlt == null) mEntryAlt = GetAtomicArrayElement<string>("Alt", false, AtomicTypes.Strings);
				}
				return mEntryAlt;
			}
			set
			{
				{
					mEntryAlt = SetAtomicArrayElement<string>("Alt", AtomicTypes.Strings, mEntryAlt, value);
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryMH;
		/// <summary>
		/// MH and BE are cached independently and validated with whatever rules their concrete
		/// types carry.
		/// </summary>
		public Element EntryMH
		{
			get
			{
				{
					if (mEntryMH == null) mEntryMH = GetElement<Element>("MH", false, null);
				}
				return mEntryMH;
			}
			set
			{
				{
					mEntryMH = SetElement<Element>("MH", false, null, value);
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryBE;
		public Element EntryBE
		{
			get
			{
				{
					if (mEntryBE == null) mEntryBE = GetElement<Element>("BE", false, null);
				}
				return mEntryBE;
			}
			set
			{
				{
					mEntryBE = SetElement<Element>("BE", false, null, value);
				}
			}
		}
		
		#endregion
		#region ClearCache
		/// <summary>
		/// Clears the four caches this class adds after the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			{
				base.ClearCache();
				mEntryD = null;
				mEntryAlt = null;
				mEntryMH = null;
				mEntryBE = null;
			}
		}
		#endregion
	}
	#endregion
	#region MediaClipSectionMhBeElement
	/// <summary>
	/// Standalone dictionary holding the B and E entries, each read as a media offset.
	/// </summary>
	public class MediaClipSectionMhBeElement : Element
	{
		#region Constructors
		public MediaClipSectionMhBeElement() { }
		public MediaClipSectionMhBeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(Local.GetElement_CouldBeCreatedFromAtom); }
		public MediaClipSectionMhBeElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(Local.GetElement_CouldBeCreatedFromAtom); }
		public MediaClipSectionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		#endregion
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			{
				// Accepts only dictionary atoms, after base binding succeeds.
				return base.Assign(atom, host) && Atom is DictAtom;
			}
		}
		
		#region Clone
		public override object Clone() { return Clone<MediaClipSectionMhBeElement>(this, Indirect); }
		#endregion
		#region GetEntryVersion
		
		/// <summary>
		/// Maps B and E; other names fall back to the base result or Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			switch (entry)
			{
				case "B":
					return PDFVersion.PDF10;
				case "E":
					return PDFVersion.PDF10;
			}
			return ver;
		}
		
		#endregion

		#region Validate
		/// <summary>
		/// B and E are both optional; each one is validated only when present.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("B");
				MediaOffsetElement b = EntryB;
				if (b != null) b.Validate(validation);
				validation.Start("E");
				MediaOffsetElement e = EntryE;
				if (e != null) e.Validate(validation);
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		#region Properties
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaOffsetElement mEntryB;
		public MediaOffsetElement EntryB
		{
			get
			{
				{
					// Unlike most getters in this document, B and E pass the autodetect factory
					// instead of null when building the offset element.
					if (mEntryB == null) mEntryB = GetElement<MediaOffsetElement>("B", false, ElementFactories.AutodetectFactory);
				}
				return mEntryB;
			}
			set
			{
				{
					mEntryB = SetElement<MediaOffsetElement>("B", false, ElementFactories.AutodetectFactory, value);
				}
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaOffsetElement mEntryE;
		public MediaOffsetElement EntryE
		{
			get
			{
				{
					if (mEntryE == null) mEntryE = GetElement<MediaOffsetElement>("E", false, ElementFactories.AutodetectFactory);
				}
				return mEntryE;
			}
			set
			{
				{
					mEntryE = SetElement<MediaOffsetElement>("E", false, ElementFactories.AutodetectFactory, value);
				}
			}
		}
		
		#endregion
		#region ClearCache
		/// <summary>
		/// Drops both cached offsets so the next read rebuilds them from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			{
				base.ClearCache();
				mEntryB = null;
				mEntryE = null;
			}
		}
		#endregion
	}
	#endregion
}
