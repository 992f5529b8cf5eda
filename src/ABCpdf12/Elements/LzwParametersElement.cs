/*
 * Wraps a parameter dictionary with five nullable integer entries, each read and written directly
 * on the dictionary with no caching. Validate checks each value against its allowed set or range,
 * and skips the check when the entry is absent. GetEntryVersion gives two of the keys a version
 * that depends on their current values rather than a fixed one.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class LzwParametersElement : ParameterElement
	{
		public LzwParametersElement() : base() {}
		public LzwParametersElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		public LzwParametersElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public LzwParametersElement(Element relation, Element.CreationOptions options = CreationOptions.Default) : this() { 
			if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Element.Clone<LzwParametersElement>(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.None) return ver;
			if (entry == am.bkh(-420796246)) ver = PDFVersion.PDF10;
			else if (entry == am.bkh(-420745269)) ver = ((EntryColors ?? 0) <= 4 ? PDFVersion.PDF10 : PDFVersion.PDF13);
			else if (entry == am.bkh(-420763143)) ver = ((EntryBitsPerComponent ?? 0) < 16 ? PDFVersion.PDF10 : PDFVersion.PDF15);
			else if (entry == am.bkh(-420745737)) ver = PDFVersion.PDF10;
			else if (entry == am.bkh(-420798454)) ver = PDFVersion.PDF10;
			return ver;
		}
		public override void Validate(Element.Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420796246));{
					var value = EntryPredictor;
					if (value != null)
					{
						// Accepted predictors are 1, 2 and 10 through 15, so 3 or 0 is reported as
						// incorrect. An absent predictor skips the check.
						switch (value ?? default(int))
						{
							case 1: 
							case 2:
							case 10:
							case 11:
							case 12:
							case 13:
							case 14:
							case 15:
								break;
							default:
								validation.ReportIncorrectEntryValue(value.ToString());
								break;
						}
					}
				}
				validation.Start(am.bkh(-420745269));{
					var value = EntryColors;
					// An absent Colors makes the lifted comparison false and passes. Zero or a
					// negative value is reported.
					if (value < 1) validation.ReportIncorrectEntryValue(value.ToString());
				}
				validation.Start(am.bkh(-420763143));{
					var value = EntryBitsPerComponent;
					if (value != null)
					{
						switch (value ?? default(int))
						{
							case 1: 
							case 2:
							case 4:
							case 8:
							case 16:
								if ((EntryPredictor ?? default(int)) > 1) break;
								validation.ReportIncorrectEntryValue(value.ToString());
								break;
							default:
								validation.ReportIncorrectEntryValue(value.ToString());
								break;
						}
					}
				}
				validation.Start(am.bkh(-420745737));{
					var value = EntryColumns;
					// An absent value passes and zero is accepted; only negative values are
					// reported.
					if (value < 0) validation.ReportIncorrectEntryValue(value.ToString());
				}
				validation.Start(am.bkh(-420798454));{
					var value = EntryEarlyChange;
					// Only 0 and 1 are accepted. An absent value passes because both lifted
					// comparisons are false.
					if (value < 0 || value > 1) validation.ReportIncorrectEntryValue(value.ToString());
				}
			}
			catch(Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// Predictor int
		public int? EntryPredictor 
		{ 
			get { return GetNum(am.bkh(-420796246)); }
			set { SetNum(am.bkh(-420796246), value); } 
		}
		// Colors int
		public int? EntryColors 
		{ 
			get { return GetNum(am.bkh(-420745269)); }
			set { SetNum(am.bkh(-420745269), value); } 
		}
		// BitsPerComponent int
		public int? EntryBitsPerComponent 
		{ 
			get { return GetNum(am.bkh(-420763143)); }
			set { SetNum(am.bkh(-420763143), value); } 
		}
		// Columns int
		public int? EntryColumns 
		{ 
			get { return GetNum(am.bkh(-420745737)); }
			set { SetNum(am.bkh(-420745737), value); } 
		}
		// EarlyChange int
		public int? EntryEarlyChange 
		{ 
			get { return GetNum(am.bkh(-420798454)); }
			set { SetNum(am.bkh(-420798454), value); } 
		}
		public override void ClearCache()
		{
			// This class keeps no cached fields of its own, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
