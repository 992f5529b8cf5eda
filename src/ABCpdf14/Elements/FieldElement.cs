/*
 * Gives typed access to a form field dictionary, with each entry read or written through
 * base-class Get/Set helpers keyed by the same strings. Entries that hold objects are resolved
 * lazily and cached in protected fields, and ClearCache drops those caches so the next read
 * rebuilds them. GetEntryVersion answers a key's PDFVersion by asking the base class first, then
 * the widget annotation, then its own table. Validate checks the entries in a fixed order, calls
 * validation.Start with each key before reading it, and recurses into the parent, the kids, the
 * value, the default value, the actions, the rich value and the options.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	using WebAlvetor.ABCpdf14.Internal;
	/// <summary>
	/// FieldElement object
	/// </summary>
	public class FieldElement : Element
	{
		/// <summary>
		/// FieldElement constructor
		/// </summary>
		public FieldElement() : base()
		{
			// Every constructor chains to this one, so each new field starts indirect; only the
			// relation constructor can change that afterwards.
			Indirect = true;
		}
		/// <summary>
		/// FieldElement constructor
		/// </summary>
		/// <param name="atom">Atom to assign to Element</param>
		/// <param name="host">Indirect object to assign Element</param>
		public FieldElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false for any atom that is not a dictionary (see the override below),
			// so the constructor throws rather than leave a field wrapping something else.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		/// <summary>
		/// FieldElement constructor
		/// </summary>
		/// <param name="obj">IndirectObject to assign Element</param>
		public FieldElement(IndirectObject obj)
			: this()
		{
			// Fails and throws ArgumentException whenever the base assignment from the indirect
			// object is refused.
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// FieldElement constructor
		/// </summary>
		/// <param name="relation">Relation to assign Element</param>
		/// <param name="options">Creation options</param>
		public FieldElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves the flag set by the parameterless constructor, so a Default-created
			// field is indirect, and only Direct makes it direct.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// relation must be non-null because its Host is dereferenced here.
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first, and the dictionary test is applied after it, so a
			// non-dictionary atom still goes through base.Assign before false is returned.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			// The copy keeps this element's current indirect setting.
			return Clone<FieldElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base keys come first, then the four keys read by EntryFT, EntryParent, EntryKids and
			// EntryDA.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkh(-420792858),
				am.bkh(-420760770),
				am.bkh(-420772470),
				am.bkh(-420792561)
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The first answer that is not Undefined wins, in this order: base class, widget
			// annotation, this table.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Undefined)
			{
				return result;
			}
			WidgetAnnotationElement widgetAnnotationElement = this.WidgetAnnotationElement;
			if (widgetAnnotationElement != null)
			{
				// When the field has a widget annotation, that widget's answer takes precedence
				// over the table below.
				result = widgetAnnotationElement.GetEntryVersion(entry);
				if (result != PDFVersion.Undefined)
				{
					return result;
				}
			}
			// A null entry skips the table and returns the base's Undefined.
			if (entry != null)
			{
				int length = entry.Length;
				// Keys are narrowed by length and one character before the full string comparison.
				// For example, "Q" has length 1 and first character 'Q', so it returns PDF10 with
				// no string comparison. A key that reaches no matching branch leaves result
				// Undefined.
				switch (length)
				{
				case 2:
					// Two-character keys split on their second character: 'A' is the EntryAA key
					// (PDF12) or the EntryDA key (PDF10), 'M' EntryTM (PDF13), 'S' EntryDS
					// (PDF15), 'T' EntryFT (PDF10), 'U' EntryTU (PDF13), 'V' EntryDV (PDF10) or
					// EntryRV (PDF15), and 'f' EntryFf (PDF10).
					switch (entry[1])
					{
					case 'A':
						if (entry == am.bkh(-420746463))
						{
							result = PDFVersion.PDF12;
						}
						else if (entry == am.bkh(-420792561))
						{
							result = PDFVersion.PDF10;
						}
						break;
					case 'M':
						if (entry == am.bkh(-420805063))
						{
							result = PDFVersion.PDF13;
						}
						break;
					case 'S':
						if (entry == am.bkh(-420791083))
						{
							result = PDFVersion.PDF15;
						}
						break;
					case 'T':
						if (entry == am.bkh(-420792858))
						{
							result = PDFVersion.PDF10;
						}
						break;
					case 'U':
						if (entry == am.bkh(-420791876))
						{
							result = PDFVersion.PDF13;
						}
						break;
					case 'V':
						if (entry == am.bkh(-420792278))
						{
							result = PDFVersion.PDF10;
						}
						else if (entry == am.bkh(-420792410))
						{
							result = PDFVersion.PDF15;
						}
						break;
					case 'f':
						if (entry == am.bkh(-420745576))
						{
							result = PDFVersion.PDF10;
						}
						break;
					}
					break;
				case 6:
					// Six-character keys split on their first character: the EntryMaxLen key and
					// the EntryParent key both map to PDF10.
					switch (entry[0])
					{
					case 'M':
						if (entry == am.bkh(-420792572))
						{
							result = PDFVersion.PDF10;
						}
						break;
					case 'P':
						if (entry == am.bkh(-420760770))
						{
							result = PDFVersion.PDF10;
						}
						break;
					}
					break;
				case 1:
					// Single-letter keys are matched on the character alone, so any of Q, T or V
					// returns PDF10.
					switch (entry[0])
					{
					case 'Q':
					case 'T':
					case 'V':
						result = PDFVersion.PDF10;
						break;
					}
					break;
				case 4:
					// The four-character case is the EntryKids key (PDF10), and the
					// three-character case below is the EntryOpt key (PDF14).
					if (entry == am.bkh(-420772470))
					{
						result = PDFVersion.PDF10;
					}
					break;
				case 3:
					if (entry == am.bkh(-420758183))
					{
						result = PDFVersion.PDF14;
					}
					break;
				}
			}
			return result;
		}
		public override void Validate(Validation validation)
		{
			// An exception thrown while reading or checking any entry is passed to ReportException
			// and not rethrown. The finally block always clears the context and calls Finish, even
			// when Start declines and the method returns early.
			try
			{
				// When Start returns false, nothing is checked, but the finally block still calls
				// Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// The context holds only for this element's checks and is reset to null in
				// finally.
				base.ValidationContext = validation;
				WidgetAnnotationElement widgetElement = this.WidgetAnnotationElement;
				if (widgetElement != null)
				{
					// The widget annotation is validated before any of the field's own entries.
					widgetElement.Validate(validation);
				}
				validation.Start(am.bkh(-420792858));
				string entryFT = this.EntryFT;
				// FT must be absent or one of four names; any other value is reported as
				// incorrect.
				if (!(entryFT == am.bkh(-420792876)) && !(entryFT == am.bkh(-420792865)) && !(entryFT == am.bkh(-420792894)) && !(entryFT == am.bkh(-420794285)) && entryFT != null)
				{
					validation.ReportIncorrectEntryValue(entryFT);
				}
				validation.Start(am.bkh(-420760770));
				// The parent and each kid are validated recursively through the same Validation
				// object.
				FieldElement entryParent = this.EntryParent;
				if (entryParent != null)
				{
					entryParent.Validate(validation);
				}
				validation.Start(am.bkh(-420772470));
				// Reading EntryKids is what fills mEntryKids, and the lines below dereference that
				// cached field, so this read must come first.
				ArrayElement<FieldElement> entryKids = this.EntryKids;
				if (entryKids != null)
				{
					int num = entryKids.Count;
					try
					{
						// The kids array carries this element's context only while its items are
						// validated; finally clears it even if an item throws.
						this.mEntryKids.ValidationContext = base.ValidationContext;
						for (int i = 0; i < num; i++)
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
						this.mEntryKids.ValidationContext = null;
					}
				}
				// T, TU, TM and Ff are only read here, with no value checks.
				validation.Start(am.bkh(-420746848));
				string entryT = this.EntryT;
				validation.Start(am.bkh(-420791876));
				string entryTU = this.EntryTU;
				validation.Start(am.bkh(-420805063));
				string entryTM = this.EntryTM;
				validation.Start(am.bkh(-420745576));
				int? entryFf = this.EntryFf;
				validation.Start(am.bkh(-420746856));
				// The getter decides the wrapper: a name Element, an AtomicArrayElement<string>, a
				// SignatureElement or a StreamElement. Validate is called on whichever one was
				// built.
				Element entryV = this.EntryV;
				if (entryV != null && entryV.Atom is NameAtom)
				{
					string text = ((NameAtom)entryV.Atom).Text;
				}
				if (entryV != null && entryV.GetType().IsGenericType && entryV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					IList<string> values = (IList<string>)entryV;
					if (values != null)
					{
						int count = values.Count;
						for (int i = 0; i < count; i++)
						{
							string value = values[i];
						}
					}
				}
				if (entryV != null && entryV != null)
				{
					entryV.Validate(validation);
				}
				validation.Start(am.bkh(-420792278));
				// DV is read and validated the same way as V.
				Element entryDV = this.EntryDV;
				if (entryDV != null && entryDV.Atom is NameAtom)
				{
					string defaultName = ((NameAtom)entryDV.Atom).Text;
				}
				if (entryDV != null && entryDV.GetType().IsGenericType && entryDV.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
				{
					IList<string> defaultValues = (IList<string>)entryDV;
					if (defaultValues != null)
					{
						int count = defaultValues.Count;
						for (int i = 0; i < count; i++)
						{
							string value = defaultValues[i];
						}
					}
				}
				if (entryDV != null && entryDV != null)
				{
					entryDV.Validate(validation);
				}
				validation.Start(am.bkh(-420746463));
				// Reading EntryAA also replaces the actions element's SomeEntriesOK set when a
				// widget or owner exists, before that element validates.
				FormFieldAdditionalActionsElement entryAA = this.EntryAA;
				if (entryAA != null)
				{
					entryAA.Validate(validation);
				}
				validation.Start(am.bkh(-420792561));
				// DA is only read.
				string defaultAppearance = this.EntryDA;
				validation.Start(am.bkh(-420792463));
				int? entryQ = this.EntryQ;
				// Q must be absent or between 0 and 2. For example, Q = 3 passes this test and
				// fails the next, so "3" is reported once. A null Q fails both tests through its
				// != null operand.
				if (((entryQ.GetValueOrDefault() < 0) & (entryQ != null)))
				{
					validation.ReportIncorrectEntryValue(entryQ.ToString());
				}
				if (((entryQ.GetValueOrDefault() > 2) & (entryQ != null)))
				{
					validation.ReportIncorrectEntryValue(entryQ.ToString());
				}
				validation.Start(am.bkh(-420791083));
				string defaultStyle = this.EntryDS;
				validation.Start(am.bkh(-420792410));
				// RV is either a plain Element over a string or a TextStreamElement, as chosen by
				// its getter.
				Element entryRV = this.EntryRV;
				if (entryRV != null && entryRV.Atom is StringAtom)
				{
					string richValue = ((StringAtom)entryRV.Atom).Text;
				}
				if (entryRV != null && entryRV != null)
				{
					entryRV.Validate(validation);
				}
				validation.Start(am.bkh(-420758183));
				// Opt depends on its getter in the same way as Kids: the read fills mEntryOpt,
				// which the loop then uses.
				ArrayElement<Element> entryOpt = this.EntryOpt;
				if (entryOpt != null)
				{
					int count = entryOpt.Count;
					try
					{
						this.mEntryOpt.ValidationContext = base.ValidationContext;
						for (int i = 0; i < count; i++)
						{
							Element element = entryOpt[i];
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryOpt.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420792572));
				// MaxLen is only read.
				int? entryMaxLen = this.EntryMaxLen;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				base.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Extension located in field's widget element
		/// </summary>
		public WidgetAnnotationElement WidgetAnnotationElement
		{
			get
			{
				// The widget is fetched through GetWidgetElement on each access; this class does
				// not cache it.
				return GetWidgetElement();
			}
		}
		/// <summary>
		/// FT entry for FieldElement object
		/// </summary>
		public string EntryFT
		{
			get
			{
				return GetName(am.bkh(-420792858));
			}
			set
			{
				SetName(am.bkh(-420792858), value);
			}
		}
		/// <summary>
		/// Parent entry for FieldElement object
		/// </summary>
		public FieldElement EntryParent
		{
			get
			{
				// The result is built lazily and cached until ClearCache runs. If GetElement
				// returns null, the lookup repeats on the next read.
				if (mEntryParent == null)
				{
					mEntryParent = GetElement<FieldElement>(am.bkh(-420760770), false, ElementFactories.FieldElementFromAtom);
				}
				return mEntryParent;
			}
			set
			{
				// The setter stores whatever SetElement returns, so the cache matches what was
				// written.
				mEntryParent = SetElement<FieldElement>(am.bkh(-420760770), false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		/// <summary>
		/// Kids entry for FieldElement object
		/// </summary>
		public ArrayElement<FieldElement> EntryKids
		{
			get
			{
				if (mEntryKids == null)
				{
					// FieldElementFromAtom wraps each item as a FieldElement, which the recursive
					// Validate relies on.
					mEntryKids = GetArrayElement<FieldElement>(am.bkh(-420772470), true, false, false, ElementFactories.FieldElementFromAtom);
				}
				return mEntryKids;
			}
			set
			{
				mEntryKids = SetArrayElement<FieldElement>(am.bkh(-420772470), true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		/// <summary>
		/// T entry for FieldElement object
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
		/// TU entry for FieldElement object
		/// </summary>
		public string EntryTU
		{
			get
			{
				return GetString(am.bkh(-420791876));
			}
			set
			{
				SetString(am.bkh(-420791876), value);
			}
		}
		/// <summary>
		/// TM entry for FieldElement object
		/// </summary>
		public string EntryTM
		{
			get
			{
				return GetString(am.bkh(-420805063));
			}
			set
			{
				SetString(am.bkh(-420805063), value);
			}
		}
		/// <summary>
		/// Ff entry for FieldElement object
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
		/// <summary>
		/// V entry for FieldElement object
		/// </summary>
		public Element EntryV
		{
			get
			{
				// The atom is resolved through Host, and its resolved type selects the wrapper;
				// the branch order below decides ties.
				if(mEntryV == null)
				{
					Atom atom = DictAtom[am.bkh(-420746856)];
					Atom resolved = Host.Resolve(atom);
					if(resolved != null)
					{
						if(resolved is NameAtom)
						{
							// A name is wrapped using the original, unresolved atom rather than
							// the resolved one.
							mEntryV = new Element(atom, Host);
						}
						else if(resolved is ArrayAtom || resolved is StringAtom)
						{
							// A single string and an array are both exposed as a list of strings.
							mEntryV = GetAtomicArrayElement<string>(am.bkh(-420746856), true, AtomicTypes.Strings);
						}
						else if(resolved is NullAtom)
						{
							// A null atom yields null and nothing is cached, so resolution repeats
							// on every read.
							mEntryV = null;
						}
						else if(resolved is DictAtom && ((((DictAtom)resolved)[am.bkh(-420743852)] != null) || (((DictAtom)resolved)[am.bkh(-420792684)] != null) || (((DictAtom)resolved)[am.bkh(-420792333)] != null)))
						{
							// A dictionary containing any of three specific keys becomes a
							// SignatureElement. Any other resolved value, including other
							// dictionaries, becomes a StreamElement.
							mEntryV = GetElement<SignatureElement>(am.bkh(-420746856), false, null);
						}
						else
						{
							mEntryV = GetElement<StreamElement>(am.bkh(-420746856), false, null);
						}
					}
				}
				return mEntryV;
			}
			set
			{
				// Values are tested in this order: name atom, string list, null atom, signature,
				// stream, any other element, then null. Each branch stores what its Set call
				// returns as the new cache.
				if(value != null && value.Atom is NameAtom)
				{
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, ElementFactories.AutodetectFactory, value);
				}
				else if(value is AtomicArrayElement<string>)
				{
					mEntryV = SetAtomicArrayElement<string>(am.bkh(-420746856), AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value);
				}
				else if(value != null && value.Atom is NullAtom)
				{
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, null, value);
				}
				else if(value is SignatureElement)
				{
					mEntryV = SetElement<SignatureElement>(am.bkh(-420746856), false, null, value as SignatureElement);
				}
				else if(value is StreamElement)
				{
					mEntryV = SetElement<StreamElement>(am.bkh(-420746856), false, null, value as StreamElement);
				}
				else if(value != null)
				{
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					// A null value passes null to SetElement and caches whatever SetElement
					// returns.
					mEntryV = SetElement<Element>(am.bkh(-420746856), false, null, null);
				}
			}
		}
		/// <summary>
		/// DV entry for FieldElement object
		/// </summary>
		public Element EntryDV
		{
			get
			{
				// This follows the same dispatch as EntryV, applied to the DV key.
				if(mEntryDV == null)
				{
					Atom atom = DictAtom[am.bkh(-420792278)];
					Atom resolved = Host.Resolve(atom);
					if(resolved != null)
					{
						if(resolved is NameAtom)
						{
							mEntryDV = new Element(atom, Host);
						}
						else if(resolved is ArrayAtom || resolved is StringAtom)
						{
							mEntryDV = GetAtomicArrayElement<string>(am.bkh(-420792278), true, AtomicTypes.Strings);
						}
						else if(resolved is NullAtom)
						{
							mEntryDV = null;
						}
						else if(resolved is DictAtom && ((((DictAtom)resolved)[am.bkh(-420743852)] != null) || (((DictAtom)resolved)[am.bkh(-420792684)] != null) || (((DictAtom)resolved)[am.bkh(-420792333)] != null)))
						{
							mEntryDV = GetElement<SignatureElement>(am.bkh(-420792278), false, null);
						}
						else
						{
							mEntryDV = GetElement<StreamElement>(am.bkh(-420792278), false, null);
						}
					}
				}
				return mEntryDV;
			}
			set
			{
				if(value != null && value.Atom is NameAtom)
				{
					mEntryDV = SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value);
				}
				else if(value is AtomicArrayElement<string>)
				{
					mEntryDV = SetAtomicArrayElement<string>(am.bkh(-420792278), AtomicTypes.Strings, value as AtomicArrayElement<string>, (IList<string>)value);
				}
				else if(value != null && value.Atom is NullAtom)
				{
					mEntryDV = SetElement<Element>(am.bkh(-420792278), false, null, value);
				}
				else if(value is SignatureElement)
				{
					mEntryDV = SetElement<SignatureElement>(am.bkh(-420792278), false, null, value as SignatureElement);
				}
				else if(value is StreamElement)
				{
					mEntryDV = SetElement<StreamElement>(am.bkh(-420792278), false, null, value as StreamElement);
				}
				else if(value != null)
				{
					mEntryDV = SetElement<Element>(am.bkh(-420792278), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryDV = SetElement<Element>(am.bkh(-420792278), false, null, null);
				}
			}
		}
		/// <summary>
		/// AA entry for FieldElement object
		/// </summary>
		public FormFieldAdditionalActionsElement EntryAA
		{
			get
			{
				if(mEntryAA == null)
				{
					mEntryAA = GetElement<FormFieldAdditionalActionsElement>(am.bkh(-420746463), false, null);
				}
				FormFieldAdditionalActionsElement formFieldAdditionalActionsElement = mEntryAA;
				if(formFieldAdditionalActionsElement != null)
				{
					// Each read with a widget or owner replaces SomeEntriesOK with a fresh set of
					// ten keys. Without either, any earlier set is left as it was.
					if(WidgetAnnotationElement != null || Owner != null)
					{
						formFieldAdditionalActionsElement.SomeEntriesOK = new HashSet<string>(new string[]
						{
							am.bkh(-420743893),
							am.bkh(-420743901),
							am.bkh(-420743909),
							am.bkh(-420743917),
							am.bkh(-420743711),
							am.bkh(-420743714),
							am.bkh(-420743721),
							am.bkh(-420743732),
							am.bkh(-420743739),
							am.bkh(-420743886)
						});
					}
				}
				return formFieldAdditionalActionsElement;
			}
			set
			{
				mEntryAA = SetElement<FormFieldAdditionalActionsElement>(am.bkh(-420746463), false, null, value);
			}
		}
		/// <summary>
		/// DA entry for FieldElement object
		/// </summary>
		public string EntryDA
		{
			get
			{
				return GetString(am.bkh(-420792561));
			}
			set
			{
				SetString(am.bkh(-420792561), value);
			}
		}
		/// <summary>
		/// Q entry for FieldElement object
		/// </summary>
		public int? EntryQ
		{
			get
			{
				// Validate accepts only 0, 1 or 2 here.
				return GetNum(am.bkh(-420792463));
			}
			set
			{
				SetNum(am.bkh(-420792463), value);
			}
		}
		/// <summary>
		/// DS entry for FieldElement object
		/// </summary>
		public string EntryDS
		{
			get
			{
				return GetString(am.bkh(-420791083));
			}
			set
			{
				SetString(am.bkh(-420791083), value);
			}
		}
		/// <summary>
		/// RV entry for FieldElement object
		/// </summary>
		public Element EntryRV
		{
			get
			{
				// A string atom becomes a plain Element over the unresolved atom; any other
				// non-null resolved value becomes a TextStreamElement.
				if(mEntryRV == null)
				{
					Atom atom = DictAtom[am.bkh(-420792410)];
					Atom resolved = Host.Resolve(atom);
					if(resolved != null)
					{
						if(resolved is StringAtom)
						{
							mEntryRV = new Element(atom, Host);
						}
						else
						{
							mEntryRV = GetElement<TextStreamElement>(am.bkh(-420792410), true, null);
						}
					}
				}
				return mEntryRV;
			}
			set
			{
				// A string atom is written with the second argument false, while TextStreamElement
				// and other non-null values pass true; null clears the entry through SetElement.
				if(value != null && value.Atom is StringAtom)
				{
					mEntryRV = SetElement<Element>(am.bkh(-420792410), false, ElementFactories.AutodetectFactory, value);
				}
				else if(value is TextStreamElement)
				{
					mEntryRV = SetElement<TextStreamElement>(am.bkh(-420792410), true, null, value as TextStreamElement);
				}
				else if(value != null)
				{
					mEntryRV = SetElement<Element>(am.bkh(-420792410), true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryRV = SetElement<Element>(am.bkh(-420792410), false, null, null);
				}
			}
		}
		/// <summary>
		/// Opt entry for FieldElement object
		/// </summary>
		public ArrayElement<Element> EntryOpt
		{
			get
			{
				if(mEntryOpt == null)
				{
					// Unlike Kids, Opt items get no factory, so they stay generic Elements.
					mEntryOpt = GetArrayElement<Element>(am.bkh(-420758183), false, false, false, null);
				}
				return mEntryOpt;
			}
			set
			{
				mEntryOpt = SetArrayElement<Element>(am.bkh(-420758183), false, false, false, null, value);
			}
		}
		/// <summary>
		/// MaxLen entry for FieldElement object
		/// </summary>
		public int? EntryMaxLen
		{
			get
			{
				return GetNum(am.bkh(-420792572));
			}
			set
			{
				SetNum(am.bkh(-420792572), value);
			}
		}
		/// <summary>
		/// Clear cached entries in this element
		/// </summary>
		public override void ClearCache()
		{
			// Every cached wrapper is reset, so the next read of each property rebuilds it from
			// the dictionary. Scalar entries are never cached and need no reset.
			base.ClearCache();
			mEntryParent = null;
			mEntryKids = null;
			mEntryV = null;
			mEntryDV = null;
			mEntryAA = null;
			mEntryRV = null;
			mEntryOpt = null;
		}
		
		/// <summary>
		/// Caches are filled by the getters and setters above. Validate reads mEntryKids and
		/// mEntryOpt directly, and only after the matching getters have filled them. All of these
		/// fields are hidden from the debugger view.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FieldElement mEntryParent;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryKids;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryV;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDV;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormFieldAdditionalActionsElement mEntryAA;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryRV;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryOpt;
	
	}

}
