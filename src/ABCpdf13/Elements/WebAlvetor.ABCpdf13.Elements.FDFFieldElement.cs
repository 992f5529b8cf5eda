/*
 * Wraps a form-field record held in a dictionary atom and exposes each of its entries as a typed
 * property. Getters for object-valued entries read lazily and cache the wrapper in a protected
 * field. Setters write back through the base Set helpers and replace the cache, and ClearCache
 * drops every cache. Validate walks the entries in a fixed order, calling validation.Start with
 * each key before checking it so that any report is tied to that key, and it recurses into child
 * elements. GetEntryVersion supplies a PDF version per key when the base class returns default.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Assign rejects any atom that is not a DictAtom, so every successfully constructed instance
	/// sits on a dictionary that the Entry properties can index directly.
	/// </summary>
	public class FDFFieldElement : Element
	{
		/// <summary>
		/// These are cached wrappers for the object-valued entries. Each stays null until its
		/// getter first finds a value, and ClearCache resets all of them. The string and integer
		/// entries have no cache and go to the dictionary on every access.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryKids;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryV;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AppearanceElement mEntryAP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AppearanceElement mEntryAPRef;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected IconFitElement mEntryIF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryOpt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormFieldAdditionalActionsElement mEntryAA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRV;
		public FDFFieldElement()
		{
		}
		/// <summary>
		/// Throws ArgumentException when Assign fails, including when the atom is not a dictionary,
		/// so a caller never receives an unbound instance.
		/// </summary>
		public FDFFieldElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public FDFFieldElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		/// <summary>
		/// Default leaves Indirect unchanged, while Indirect or Direct force it before Create. The
		/// new object is created in relation's host, so relation must not be null.
		/// </summary>
		public FDFFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		/// <summary>
		/// The DictAtom test reads Atom only after base.Assign has run and succeeded, and the
		/// &amp;&amp; stops it from running on a failed bind.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Passes the current Indirect setting, so the copy keeps this element's direct or indirect
		/// form.
		/// </summary>
		public override object Clone()
		{
			return Clone<FDFFieldElement>(this, Indirect);
		}
		/// <summary>
		/// The entry added here is the one Validate reports as missing when absent.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange((IEnumerable<string>)new string[]
			{
				am.bkh(-420746848)
			});
		}
		/// <summary>
		/// The base class answers first, and this table applies only when the base returns default.
		/// A null entry returns that default unchanged. Keys are bucketed by length and then by one
		/// character before a full string comparison, so an unknown key falls through and returns
		/// default(PDFVersion). For example, a two-character key whose second character is 'V' is
		/// compared with one constant and yields PDF15 on a match.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != default(PDFVersion))
			{
				return entryVersion;
			}
			if (entry == null)
			{
				return entryVersion;
			}
			int num = entry.Length;
			switch (num)
			{
			case 4:
				switch (entry[0])
				{
				case 'C':
					if (entry == am.bkh(-420792405))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 'K':
					if (entry == am.bkh(-420772470))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 'S':
					if (entry == am.bkh(-420792388))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				}
				break;
			// For single-character keys the character is the whole key, so A, F, T and V return
			// PDF10 with no string comparison.
			case 1:
				switch (entry[0])
				{
				case 'A':
					entryVersion = PDFVersion.PDF10;
					break;
				case 'F':
					entryVersion = PDFVersion.PDF10;
					break;
				case 'T':
					entryVersion = PDFVersion.PDF10;
					break;
				case 'V':
					entryVersion = PDFVersion.PDF10;
					break;
				}
				break;
			// In this bucket the second character, not the first, selects which constant to
			// compare.
			case 2:
				switch (entry[1])
				{
				case 'A':
					if (entry == am.bkh(-420746463))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 'F':
					if (entry == am.bkh(-420743398))
					{
						entryVersion = PDFVersion.PDF13;
					}
					break;
				case 'P':
					if (entry == am.bkh(-420760789))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 'V':
					if (entry == am.bkh(-420792410))
					{
						entryVersion = PDFVersion.PDF15;
					}
					break;
				case 'f':
					if (entry == am.bkh(-420745576))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				}
				break;
			case 5:
				switch (entry[0])
				{
				case 'A':
					if (entry == am.bkh(-420792441))
					{
						entryVersion = PDFVersion.PDF13;
					}
					break;
				case 'C':
					if (entry == am.bkh(-420792437))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				case 'S':
					if (entry == am.bkh(-420792417))
					{
						entryVersion = PDFVersion.PDF10;
					}
					break;
				}
				break;
			case 3:
				if (entry == am.bkh(-420758183))
				{
					entryVersion = PDFVersion.PDF10;
				}
				break;
			}
			return entryVersion;
		}
		/// <summary>
		/// Returns early if validation.Start(this) declines the element, but the finally still runs
		/// on that path, so Finish is called whenever Validate is entered. An exception from any
		/// entry is reported against this element and ends checking of the remaining entries.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// The context is set before the children are visited so that it can be handed to
				// the child arrays below.
				ValidationContext = validation;
				validation.Start(am.bkh(-420772470));
				// Reading EntryKids fills mEntryKids, which is why the loop can set the context on
				// the field directly. The finally removes it even if a child throws.
				ArrayElement<FieldElement> entryKids = EntryKids;
				if (entryKids != null)
				{
					int count = entryKids.Count;
					try
					{
						mEntryKids.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							FieldElement fieldElement = entryKids[i];
							if (fieldElement != null)
							{
								fieldElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryKids.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420746848));
				if (EntryT == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420746856));
				Element entryV = EntryV;
				if (entryV != null && entryV.Atom is NameAtom)
				{
					_ = ((NameAtom)entryV.Atom).Text;
				}
				if (entryV != null && entryV.GetType().IsGenericType && entryV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					IList<string> list = (IList<string>)entryV;
					if (list != null)
					{
						int count2 = list.Count;
						for (int j = 0; j < count2; j++)
						{
							_ = list[j];
						}
					}
				}
				if (entryV != null && entryV != null)
				{
					entryV.Validate(validation);
				}
				// The six integer entries are only read under their own Start keys. Nothing
				// further is checked for them here.
				validation.Start(am.bkh(-420745576));
				_ = EntryFf;
				validation.Start(am.bkh(-420792417));
				_ = EntrySetFf;
				validation.Start(am.bkh(-420792437));
				_ = EntryClrFf;
				validation.Start(am.bkh(-420757864));
				_ = EntryF;
				validation.Start(am.bkh(-420792388));
				_ = EntrySetF;
				validation.Start(am.bkh(-420792405));
				_ = EntryClrF;
				validation.Start(am.bkh(-420760789));
				AppearanceElement entryAP = EntryAP;
				if (entryAP != null)
				{
					entryAP.Validate(validation);
				}
				validation.Start(am.bkh(-420792441));
				AppearanceElement entryAPRef = EntryAPRef;
				if (entryAPRef != null)
				{
					entryAPRef.Validate(validation);
				}
				validation.Start(am.bkh(-420743398));
				IconFitElement entryIF = EntryIF;
				if (entryIF != null)
				{
					entryIF.Validate(validation);
				}
				validation.Start(am.bkh(-420758183));
				ArrayElement<Element> entryOpt = EntryOpt;
				// The entry is optional, so an absent one is not reported.
				if (entryOpt != null)
				{
					int count3 = entryOpt.Count;
					try
					{
						mEntryOpt.ValidationContext = ValidationContext;
						for (int k = 0; k < count3; k++)
						{
							Element element = entryOpt[k];
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryOpt.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420750951));
				ActionElement entryA = EntryA;
				if (entryA != null)
				{
					entryA.Validate(validation);
				}
				validation.Start(am.bkh(-420746463));
				FormFieldAdditionalActionsElement entryAA = EntryAA;
				if (entryAA != null)
				{
					entryAA.Validate(validation);
				}
				validation.Start(am.bkh(-420792410));
				Element entryRV = EntryRV;
				if (entryRV != null && entryRV.Atom is StringAtom)
				{
					_ = ((StringAtom)entryRV.Atom).Text;
				}
				if (entryRV != null && entryRV != null)
				{
					entryRV.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Loads the array lazily, building each item through FieldElementFromAtom. The setter
		/// caches whatever SetArrayElement returns, not the value passed in.
		/// </summary>
		public ArrayElement<FieldElement> EntryKids
		{
			get
			{
				if (mEntryKids == null)
				{
					mEntryKids = GetArrayElement<FieldElement>(am.bkh(-420772470), true, false, false, new Element.Factory(ElementFactories.FieldElementFromAtom));
				}
				return mEntryKids;
			}
			set
			{
				mEntryKids = SetArrayElement<FieldElement>(am.bkh(-420772470), true, false, false, new Element.Factory(ElementFactories.FieldElementFromAtom), value);
			}
		}
		/// <summary>
		/// Has no cache: each read and write goes straight to the dictionary through GetString and
		/// SetString.
		/// </summary>
		public string EntryT
		{
			get
			{
				return GetString(am.bkh(-420746848));
			}
			set
			{
				SetString(am.bkh(-420746848), value);
			}
		}
		/// <summary>
		/// Picks a wrapper by the resolved type of the stored value. A name becomes a plain
		/// Element, and an array or a single string becomes a string list. A dictionary holding any
		/// of three marker keys becomes a SignatureElement, and any other value becomes a
		/// StreamElement. An absent key returns null.
		/// </summary>
		public Element EntryV
		{
			get
			{
				if (mEntryV == null)
				{
					// The type tests use the resolved atom, but the name case wraps the atom
					// exactly as it is stored in the dictionary.
					Atom atom = DictAtom[am.bkh(-420746856)];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null)
					{
						if (atom2 is NameAtom)
						{
							mEntryV = new Element(atom, Host);
						}
						else if (atom2 is ArrayAtom || atom2 is StringAtom)
						{
							mEntryV = GetAtomicArrayElement<string>(am.bkh(-420746856), true, AtomicTypes.Strings);
						}
						else if (atom2 is NullAtom)
						{
							mEntryV = null;
						}
						else if (atom2 is DictAtom && (((DictAtom)atom2)[am.bkh(-420743852)] != null || ((DictAtom)atom2)[am.bkh(-420792684)] != null || ((DictAtom)atom2)[am.bkh(-420792333)] != null))
						{
							mEntryV = GetElement<SignatureElement>(am.bkh(-420746856), false, (Element.Factory)null);
						}
						else
						{
							mEntryV = GetElement<StreamElement>(am.bkh(-420746856), false, (Element.Factory)null);
						}
					}
				}
				return mEntryV;
			}
			// The branches follow the same order as the getter, so a value whose atom is a name is
			// matched before any class test. A null value reaches the last branch, which passes
			// null to SetElement.
			set
			{
				if (value != null && value.Atom is NameAtom)
				{
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, new Element.Factory(ElementFactories.AutodetectFactory), value);
				}
				else if (value is AtomicArrayElement<string>)
				{
					mEntryV = SetAtomicArrayElement<string>(am.bkh(-420746856), AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value);
				}
				else if (value != null && value.Atom is NullAtom)
				{
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, (Element.Factory)null, value);
				}
				else if (value is SignatureElement)
				{
					mEntryV = SetElement<SignatureElement>(am.bkh(-420746856), false, (Element.Factory)null, value as SignatureElement);
				}
				else if (value is StreamElement)
				{
					mEntryV = SetElement<StreamElement>(am.bkh(-420746856), false, (Element.Factory)null, value as StreamElement);
				}
				else if (value != null)
				{
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, new Element.Factory(ElementFactories.AutodetectFactory), value);
				}
				else
				{
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, (Element.Factory)null, (Element)null);
				}
			}
		}
		/// <summary>
		/// This property and the five after it share one pattern: no cache, and GetNum and SetNum
		/// on their own keys.
		/// </summary>
		public int? EntryFf
		{
			get
			{
				return GetNum(am.bkh(-420745576));
			}
			set
			{
				SetNum(am.bkh(-420745576), value);
			}
		}
		public int? EntrySetFf
		{
			get
			{
				return GetNum(am.bkh(-420792417));
			}
			set
			{
				SetNum(am.bkh(-420792417), value);
			}
		}
		public int? EntryClrFf
		{
			get
			{
				return GetNum(am.bkh(-420792437));
			}
			set
			{
				SetNum(am.bkh(-420792437), value);
			}
		}
		public int? EntryF
		{
			get
			{
				return GetNum(am.bkh(-420757864));
			}
			set
			{
				SetNum(am.bkh(-420757864), value);
			}
		}
		public int? EntrySetF
		{
			get
			{
				return GetNum(am.bkh(-420792388));
			}
			set
			{
				SetNum(am.bkh(-420792388), value);
			}
		}
		public int? EntryClrF
		{
			get
			{
				return GetNum(am.bkh(-420792405));
			}
			set
			{
				SetNum(am.bkh(-420792405), value);
			}
		}
		/// <summary>
		/// Cached after the first read. The setter stores SetElement's return value, so the cache
		/// follows what was actually written.
		/// </summary>
		public AppearanceElement EntryAP
		{
			get
			{
				if (mEntryAP == null)
				{
					mEntryAP = GetElement<AppearanceElement>(am.bkh(-420760789), false, (Element.Factory)null);
				}
				return mEntryAP;
			}
			set
			{
				mEntryAP = SetElement<AppearanceElement>(am.bkh(-420760789), false, (Element.Factory)null, value);
			}
		}
		public AppearanceElement EntryAPRef
		{
			get
			{
				if (mEntryAPRef == null)
				{
					mEntryAPRef = GetElement<AppearanceElement>(am.bkh(-420792441), false, (Element.Factory)null);
				}
				return mEntryAPRef;
			}
			set
			{
				mEntryAPRef = SetElement<AppearanceElement>(am.bkh(-420792441), false, (Element.Factory)null, value);
			}
		}
		public IconFitElement EntryIF
		{
			get
			{
				if (mEntryIF == null)
				{
					mEntryIF = GetElement<IconFitElement>(am.bkh(-420743398), false, (Element.Factory)null);
				}
				return mEntryIF;
			}
			set
			{
				mEntryIF = SetElement<IconFitElement>(am.bkh(-420743398), false, (Element.Factory)null, value);
			}
		}
		/// <summary>
		/// Items are built by AutodetectFactory, so entries in one array can come back as different
		/// Element subclasses.
		/// </summary>
		public ArrayElement<Element> EntryOpt
		{
			get
			{
				if (mEntryOpt == null)
				{
					mEntryOpt = GetArrayElement<Element>(am.bkh(-420758183), false, false, false, new Element.Factory(ElementFactories.AutodetectFactory));
				}
				return mEntryOpt;
			}
			set
			{
				mEntryOpt = SetArrayElement<Element>(am.bkh(-420758183), false, false, false, new Element.Factory(ElementFactories.AutodetectFactory), value);
			}
		}
		public ActionElement EntryA
		{
			get
			{
				if (mEntryA == null)
				{
					mEntryA = GetElement<ActionElement>(am.bkh(-420750951), false, new Element.Factory(ElementFactories.AutodetectFactory));
				}
				return mEntryA;
			}
			set
			{
				mEntryA = SetElement<ActionElement>(am.bkh(-420750951), false, new Element.Factory(ElementFactories.AutodetectFactory), value);
			}
		}
		public FormFieldAdditionalActionsElement EntryAA
		{
			get
			{
				if (mEntryAA == null)
				{
					mEntryAA = GetElement<FormFieldAdditionalActionsElement>(am.bkh(-420746463), false, (Element.Factory)null);
				}
				return mEntryAA;
			}
			set
			{
				mEntryAA = SetElement<FormFieldAdditionalActionsElement>(am.bkh(-420746463), false, (Element.Factory)null, value);
			}
		}
		/// <summary>
		/// A string value is wrapped as a plain Element over the stored atom. Any other resolved
		/// value is read as a TextStreamElement, and an absent key leaves the cache null.
		/// </summary>
		public Element EntryRV
		{
			get
			{
				if (mEntryRV == null)
				{
					Atom atom = DictAtom[am.bkh(-420792410)];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null)
					{
						if (atom2 is StringAtom)
						{
							mEntryRV = new Element(atom, Host);
						}
						else
						{
							mEntryRV = GetElement<TextStreamElement>(am.bkh(-420792410), true, (Element.Factory)null);
						}
					}
				}
				return mEntryRV;
			}
			// String values are written with the flag false, while stream and other non-null
			// values use true, the same flag the getter passes for the stream form.
			set
			{
				if (value != null && value.Atom is StringAtom)
				{
					mEntryRV = SetElement<Element>(am.bkh(-420792410), false, new Element.Factory(ElementFactories.AutodetectFactory), value);
				}
				else if (value is TextStreamElement)
				{
					mEntryRV = SetElement<TextStreamElement>(am.bkh(-420792410), true, (Element.Factory)null, value as TextStreamElement);
				}
				else if (value != null)
				{
					mEntryRV = SetElement<Element>(am.bkh(-420792410), true, new Element.Factory(ElementFactories.AutodetectFactory), value);
				}
				else
				{
					mEntryRV = SetElement<Element>(am.bkh(-420792410), false, (Element.Factory)null, (Element)null);
				}
			}
		}
		/// <summary>
		/// Needed after the dictionary changes other than through these setters. Otherwise the
		/// cached getters keep returning the old wrappers.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryKids = null;
			mEntryV = null;
			mEntryAP = null;
			mEntryAPRef = null;
			mEntryIF = null;
			mEntryOpt = null;
			mEntryA = null;
			mEntryAA = null;
			mEntryRV = null;
		}
	}
}
