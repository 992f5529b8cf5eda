/*
 * Wraps a widget annotation dictionary as a typed element on top of AnnotationElement, exposing
 * its entries as properties that read and write the underlying dictionary by key. Sub-dictionary
 * entries are wrapped lazily and cached in the m-prefixed fields until ClearCache drops them.
 * GetEntryVersion and Validate both ask the base class first, then the FieldElement that
 * GetFieldElement returns, and only then apply the widget's own per-key rules.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class WidgetAnnotationElement : AnnotationElement
	{
		public WidgetAnnotationElement()
		{
			// New widgets default to indirect objects; the relation constructor can change this
			// through its options before Create runs.
			Indirect = true;
		}
		public WidgetAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign refuses atoms the element cannot wrap; the constructor turns that into an
			// ArgumentException instead of leaving a half-built element.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public WidgetAnnotationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public WidgetAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// CreationOptions.Default changes nothing, so the indirect setting from the
			// parameterless constructor stays in force.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The new object is created in the same host as the related element.
			Create(relation.Host);
		}
		public override object Clone()
		{
			// The clone keeps the same direct or indirect form as this element.
			return Clone<WidgetAnnotationElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These three keys are the ones read by EntryParent and EntryPMD and the first key
			// Validate checks; they are added after the base class's required keys.
			entries.AddRange(new string[]
			{
				am.bkh(-420772616),
				am.bkh(-420760770),
				am.bkh(-420789999)
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// PDF10 acts as the "nothing stricter" answer: any other value from the base class or
			// the field is returned at once, and only PDF10 falls through to the widget's own
			// table.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
			{
				return version;
			}
			FieldElement fieldElement = FieldElement;
			if (fieldElement != null)
			{
				version = fieldElement.GetEntryVersion(entry);
				if (version != PDFVersion.PDF10)
				{
					return version;
				}
			}
			// Keys are sorted by length and then by first character before an exact compare; for
			// example the one-letter key 'A' gives PDF11, and a two-letter key starting with 'B'
			// gives PDF12 only when it equals EntryBS's key. Unmatched or null keys keep PDF10.
			if (entry != null)
			{
				int length = entry.Length;
				switch (length)
				{
				case 1:
					switch (entry[0])
					{
					case 'A':
						version = PDFVersion.PDF11;
						break;
					case 'H':
						version = PDFVersion.PDF10;
						break;
					}
					break;
				case 2:
					{
						char c = entry[0];
						if (c == 'A')
						{
							if (entry == am.bkh(-420746463))
							{
								version = PDFVersion.PDF12;
							}
						}
						else if (c == 'B')
						{
							if (entry == am.bkh(-420745682))
							{
								version = PDFVersion.PDF12;
							}
						}
						else if (c == 'M')
						{
							if (entry == am.bkh(-420785959))
							{
								version = PDFVersion.PDF10;
							}
						}
						break;
					}
				// The three-letter key is EntryPMD's key, the only one in this table that needs
				// the PDF17 extension level 3.
				case 3:
					if (entry == am.bkh(-420789999))
					{
						version = PDFVersion.PDF17Extension3;
					}
					break;
				case 6:
					if (entry == am.bkh(-420760770))
					{
						version = PDFVersion.PDF10;
					}
					break;
				case 7:
					if (entry == am.bkh(-420772616))
					{
						version = PDFVersion.PDF10;
					}
					break;
				}
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element, the return still runs the finally block, so
				// ValidationContext is reset and Finish is called on every path.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// ValidationContext is set only after the base check, and the Parent check below
				// relies on it.
				ValidationContext = validation;
				FieldElement fieldElement = FieldElement;
				if (fieldElement != null)
				{
					// The linked field is validated with the same Validation instance, so its
					// reports are gathered together with the widget's.
					fieldElement.Validate(validation);
				}
				validation.Start(am.bkh(-420772616));
				string entrySubtype = EntrySubtype;
				// A null value is reported only as missing, and a present value other than the
				// single allowed name only as incorrect, so one entry never produces both reports.
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (!(entrySubtype == am.bkh(-420761948)) && entrySubtype != null)
				{
					validation.ReportIncorrectEntryValue(entrySubtype);
				}
				validation.Start(am.bkh(-420745424));
				string entryH = EntryH;
				// Five names are accepted and absence is allowed too; any other value is reported
				// as incorrect.
				if (!(entryH == am.bkh(-420743424)) && !(entryH == am.bkh(-420743416)) && !(entryH == am.bkh(-420747089)) && !(entryH == am.bkh(-420773322)) && !(entryH == am.bkh(-420746848)) && entryH != null)
				{
					validation.ReportIncorrectEntryValue(entryH);
				}
				validation.Start(am.bkh(-420785959));
				AppearanceCharacteristicsElement entryMK = EntryMK;
				if (entryMK != null)
				{
					entryMK.Validate(validation);
				}
				validation.Start(am.bkh(-420750951));
				ActionElement entryA = EntryA;
				if (entryA != null)
				{
					entryA.Validate(validation);
				}
				validation.Start(am.bkh(-420746463));
				AnnotationAdditionalActionsElement entryAA = EntryAA;
				if (entryAA != null)
				{
					entryAA.Validate(validation);
				}
				validation.Start(am.bkh(-420745682));
				BorderStyleElement entryBS = EntryBS;
				if (entryBS != null)
				{
					entryBS.Validate(validation);
				}
				validation.Start(am.bkh(-420760770));
				FieldElement entryParent = EntryParent;
				if (entryParent != null)
				{
					// Parent must be an indirect object: a Parent without a Ref is reported, but
					// it is still validated as a field afterwards.
					if (entryParent.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryParent.Validate(validation);
				}
				validation.Start(am.bkh(-420789999));
				PaperMetaDataGenerationParametersElement entryPMD = EntryPMD;
				if (entryPMD != null)
				{
					entryPMD.Validate(validation);
				}
			}
			catch (Exception exc)
			{
				// Exceptions thrown while reading or checking entries are recorded against this
				// element instead of reaching the caller.
				validation.ReportException(this, exc);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public FieldElement FieldElement
		{
			get
			{
				return GetFieldElement();
			}
		}
		public string EntryH
		{
			get
			{
				return GetName(am.bkh(-420745424));
			}
			set
			{
				SetName(am.bkh(-420745424), value);
			}
		}
		public AppearanceCharacteristicsElement EntryMK
		{
			get
			{
				// Only a non-null wrapper is cached, so an absent entry is looked up again on each
				// get.
				if (mEntryMK == null)
				{
					mEntryMK = GetElement<AppearanceCharacteristicsElement>(am.bkh(-420785959), false, (Element.Factory)null);
				}
				return mEntryMK;
			}
			set
			{
				// The setter caches what SetElement returns, so the next get hands back that
				// wrapper without rereading the dictionary.
				mEntryMK = SetElement<AppearanceCharacteristicsElement>(am.bkh(-420785959), false, (Element.Factory)null, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AppearanceCharacteristicsElement mEntryMK;
		public ActionElement EntryA
		{
			get
			{
				if (mEntryA == null)
				{
					mEntryA = GetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			set
			{
				mEntryA = SetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		public AnnotationAdditionalActionsElement EntryAA
		{
			get
			{
				if (mEntryAA == null)
				{
					mEntryAA = GetElement<AnnotationAdditionalActionsElement>(am.bkh(-420746463), false, (Element.Factory)null);
				}
				AnnotationAdditionalActionsElement entryAA = mEntryAA;
				if (entryAA != null)
				{
					// When the widget has a field or an Owner, the wrapper gets a fresh set of
					// four allowed keys on every get, replacing any set it had before.
					if (FieldElement != null || Owner != null)
					{
						entryAA.SomeEntriesOK = new HashSet<string>(new string[]
						{
							am.bkh(-420755886),
							am.bkh(-420757864),
							am.bkh(-420746856),
							am.bkh(-420743548)
						});
					}
				}
				return entryAA;
			}
			set
			{
				mEntryAA = SetElement<AnnotationAdditionalActionsElement>(am.bkh(-420746463), false, (Element.Factory)null, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationAdditionalActionsElement mEntryAA;
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS == null)
				{
					mEntryBS = GetElement<BorderStyleElement>(am.bkh(-420745682), false, (Element.Factory)null);
				}
				return mEntryBS;
			}
			set
			{
				mEntryBS = SetElement<BorderStyleElement>(am.bkh(-420745682), false, (Element.Factory)null, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		public FieldElement EntryParent
		{
			get
			{
				if (mEntryParent == null)
				{
					// Unlike the other entries, Parent is built through FieldElementFromAtom, so
					// the value is read as a FieldElement.
					mEntryParent = GetElement<FieldElement>(am.bkh(-420760770), true, ElementFactories.FieldElementFromAtom);
				}
				return mEntryParent;
			}
			set
			{
				mEntryParent = SetElement<FieldElement>(am.bkh(-420760770), true, ElementFactories.FieldElementFromAtom, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FieldElement mEntryParent;
		public PaperMetaDataGenerationParametersElement EntryPMD
		{
			get
			{
				if (mEntryPMD == null)
				{
					mEntryPMD = GetElement<PaperMetaDataGenerationParametersElement>(am.bkh(-420789999), false, (Element.Factory)null);
				}
				return mEntryPMD;
			}
			set
			{
				mEntryPMD = SetElement<PaperMetaDataGenerationParametersElement>(am.bkh(-420789999), false, (Element.Factory)null, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PaperMetaDataGenerationParametersElement mEntryPMD;
		public override void ClearCache()
		{
			// Dropping every cached wrapper makes the next get of each property read the
			// dictionary again, which matters after the underlying atoms change.
			base.ClearCache();
			mEntryMK = null;
			mEntryA = null;
			mEntryAA = null;
			mEntryBS = null;
			mEntryParent = null;
			mEntryPMD = null;
		}
	}
}
