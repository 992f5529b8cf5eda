/*
 * Wraps an annotation dictionary as a MarkupAnnotationElement and exposes each entry as a typed
 * property that reads and writes the underlying object through the base class's Get and Set
 * helpers. Array and dictionary entries are loaded once and kept in the protected fields. Scalar
 * entries are read afresh on every access. ClearCache drops the kept wrappers so the next access
 * reloads them. GetRequiredEntries and GetEntryVersion tell the base class which entries this
 * subtype requires and which PDF version each belongs to. Validate walks the entries in turn and
 * reports problems to the supplied Validation.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class LineAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// These fields cache the wrappers for the array and dictionary entries. Each is filled
		/// lazily by its Entry property, replaced by that property's setter and reset to null by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryL;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryLE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCO = null;
		/// <summary>
		/// New instances default to indirect. Only the Element-based constructor can change that,
		/// and only when it is given an explicit Direct option.
		/// </summary>
		public LineAnnotationElement()
		{
			Indirect = true;
		}
		/// <summary>
		/// If Assign rejects the atom, the constructor throws ArgumentException rather than leaving
		/// an unbound element.
		/// </summary>
		public LineAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		public LineAnnotationElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// With CreationOptions.Default neither branch runs, so the indirect default set by this()
		/// stands. The new object is created in relation's host.
		/// </summary>
		public LineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Passes this element's Indirect setting to the shared Element.Clone helper.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<LineAnnotationElement>(this, Indirect);
		}
		/// <summary>
		/// Appends three keys to the base list: the one Validate checks for the subtype, the one
		/// EntryL uses and the one EntryLL uses.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new String[] {
			am.bkh(-420772616),
			am.bkh(-420805267),
			am.bkh(-420798323)});
		}
		/// <summary>
		/// A key the base class already knows keeps the base answer.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.Unknown)
				return ret;
			PDFVersion version;
			// Otherwise the version follows the property that uses the key: subtype, EntryL and
			// EntryBS give PDF10; EntryIC gives PDF14; EntryLL, EntryLLE, EntryCap and EntryIT
			// give PDF16; EntryLLO, EntryCP, EntryMeasure and EntryCO give PDF17. EntryLE alone is
			// not fixed: its version is computed from the current EntryLE value by
			// AnnotationElement.GetLineEndingVersion, given PDF14. An unmatched key returns ret,
			// which is Unknown at that point.
			if(entry == am.bkh(-420772616))
				version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420805267))
				version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420745682))
				version = PDFVersion.PDF10;
			else if(entry == am.bkh(-420795856))
				version = version = AnnotationElement.GetLineEndingVersion(EntryLE, PDFVersion.PDF14);
			else if(entry == am.bkh(-420745689))
				version = PDFVersion.PDF14;
			else if(entry == am.bkh(-420798323))
				version = PDFVersion.PDF16;
			else if(entry == am.bkh(-420798221))
				version = PDFVersion.PDF16;
			else if(entry == am.bkh(-420798231))
				version = PDFVersion.PDF16;
			else if(entry == am.bkh(-420746532))
				version = PDFVersion.PDF16;
			else if(entry == am.bkh(-420798233))
				version = PDFVersion.PDF17;
			else if(entry == am.bkh(-420798214))
				version = PDFVersion.PDF17;
			else if(entry == am.bkh(-420795654))
				version = PDFVersion.PDF17;
			else if(entry == am.bkh(-420791823))
				version = PDFVersion.PDF17;
			else
				version = ret;
			return version;
		}
		/// <summary>
		/// The try/finally clears ValidationContext and calls Finish(this) on every path, including
		/// the early return when Start(this) refuses the element.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				// This context is set for the rest of the checks, and the array blocks below copy
				// it onto the cached arrays.
				ValidationContext = validation;
				// Each Start call names the entry that the following Report calls are about,
				// because those calls take no key. A missing subtype is reported as missing, and
				// any value other than the expected one is reported as incorrect, never both.
				validation.Start(am.bkh(-420772616));
				String EntryS = EntrySubtype;
				if(EntryS == null)
					validation.ReportMissingRequiredEntry();
				if(EntryS != am.bkh(-420793812) && EntryS != null)
					validation.ReportIncorrectEntryValue(EntryS);
				validation.Start(am.bkh(-420805267));
				// Reading through the property also fills mEntryL, which the try block relies on
				// being non-null. A count other than 4, such as 3 or 5, is reported, but the items
				// are still read.
				IList<double> EntryL = this.EntryL;
				if(EntryL == null)
					validation.ReportMissingRequiredEntry();
				if(EntryL != null)
				{
					int	LCount = EntryL.Count;
					if(LCount != 4)
						validation.ReportIncorrectNumberOfEntries(4, LCount);
					// The finally resets the array's context even if reading an item throws, so
					// the array does not keep pointing at this validation afterwards.
					try
					{
						mEntryL.ValidationContext = ValidationContext;
						for(int LIndex = 0; LIndex < LCount; LIndex++)
						{
							double n = EntryL[LIndex];
						}
					}
					finally
					{
						mEntryL.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420745682));
				// BS is optional: an absent entry is skipped, and a present one validates itself
				// against the same Validation.
				BorderStyleElement EntryBS = this.EntryBS;
				if(EntryBS != null)
					EntryBS.Validate(validation);
				validation.Start(am.bkh(-420795856));
				// This entry is optional, but when present it must hold exactly 2 names, each one
				// of the ten accepted values.
				IList<String> EntryLE = this.EntryLE;
				if(EntryLE != null)
				{
					int	LECount = EntryLE.Count;
					if(LECount != 2)
						validation.ReportIncorrectNumberOfEntries(2, LECount);
					try
					{
						mEntryLE.ValidationContext = ValidationContext;
						for(int LEIndex = 0; LEIndex < LECount; LEIndex++)
						{
							String le = EntryLE[LEIndex];
							// A matching name moves on to the next item. Null items also pass, so
							// only non-null names outside this set are reported.
							if(le == am.bkh(-420795784)
								|| le == am.bkh(-420795798)
								|| le == am.bkh(-420795814)
								|| le == am.bkh(-420795833)
								|| le == am.bkh(-420795468)
								|| le == am.bkh(-420793436)
								|| le == am.bkh(-420745707)
								|| le == am.bkh(-420746559)
								|| le == am.bkh(-420795832)
								|| le == am.bkh(-420795493))
								continue;
							if(le != null)
								validation.ReportIncorrectEntryValue(le);
						}
					}
					finally
					{
						mEntryLE.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420745689));
				// Each component must lie in the closed range 0 to 1. For example, 0.0 and 1.0
				// pass, while -0.1 or 1.5 are each reported once with their own value. The number
				// of components is not checked.
				IList<double> EntryIC = this.EntryIC;
				if(EntryIC != null)
				{
					int ICCount = EntryIC.Count;
					try
					{
						mEntryIC.ValidationContext = ValidationContext;
						for(int ICIndex = 0; ICIndex < ICCount; ICIndex++)
						{
							double ic = EntryIC[ICIndex];
							if(ic < 0.0)
								validation.ReportIncorrectEntryValue(ic.ToString());
							if(ic > 1.0)
								validation.ReportIncorrectEntryValue(ic.ToString());
						}
					}
					finally
					{
						mEntryIC.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420798323));
				double? EntryLL = this.EntryLL;
				// An absent entry is not reported, and any value is accepted: a negative length
				// only turns the leader lines the other way.
				validation.Start(am.bkh(-420798221));
				double? EntryLLE = this.EntryLLE;
				// Zero is allowed here, as above, and only negative values are reported.
				if(EntryLLE < 0.0)
					validation.ReportIncorrectEntryValue(EntryLLE.ToString());
				validation.Start(am.bkh(-420798231));
				bool? EntryCap = this.EntryCap;
				validation.Start(am.bkh(-420746532));
				// EntryIT passes when it is absent or equal to either of two names. Any other
				// value is reported as it stands.
				String EntryIT = this.EntryIT;
				if(EntryIT != am.bkh(-420798243) && EntryIT != am.bkh(-420798259) && EntryIT != null)
					validation.ReportIncorrectEntryValue(EntryIT);
				validation.Start(am.bkh(-420798233));
				// When the value is null, the lifted comparison is false, so an absent entry
				// passes and only a present negative value, such as -2, is reported.
				double? EntryLLO = this.EntryLLO;
				if(EntryLLO < 0.0)
					validation.ReportIncorrectEntryValue(EntryLLO.ToString());
				validation.Start(am.bkh(-420798214));
				// As with EntryIT, only null or one of two names passes.
				String EntryCP = this.EntryCP;
				if(EntryCP != am.bkh(-420747046) && EntryCP != am.bkh(-420741820) && EntryCP != null)
					validation.ReportIncorrectEntryValue(EntryCP);
				validation.Start(am.bkh(-420795654));
				// EntryMeasure is optional; when present, the MeasureElement validates itself.
				MeasureElement EntryMeasure = this.EntryMeasure;
				if(EntryMeasure != null)
					EntryMeasure.Validate(validation);
				validation.Start(am.bkh(-420791823));
				// CO items are read under the array's context, with no count or range check.
				IList<double> EntryCO = this.EntryCO;
				if(EntryCO != null)
				{
					int COCount = EntryCO.Count;
					try
					{
						mEntryCO.ValidationContext = ValidationContext;
						for(int COIndex = 0; COIndex < COCount; COIndex++)
						{
							double co = EntryCO[COIndex];
						}
					}
					finally
					{
						mEntryCO.ValidationContext = null;
					}
				}
			}
			catch(Exception ex)
			{
				// An exception from any entry ends the remaining checks and is recorded against
				// this element instead of escaping Validate.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Runs on every exit, so the element never keeps the context after validation
				// ends.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// The first get fetches the array as numbers and caches it. The setter stores whatever
		/// SetAtomicArrayElement returns, so the cache follows the new value.
		/// </summary>
		public IList<double> EntryL
		{
			get
			{
				if(mEntryL == null)
				mEntryL = GetAtomicArrayElement<double>(am.bkh(-420805267), false, AtomicTypes.Numbers);
				return mEntryL;
			}

			set
			{
				mEntryL = SetAtomicArrayElement<double>(am.bkh(-420805267), AtomicTypes.Numbers, mEntryL, value);
			}
		}
		/// <summary>
		/// Fetched with no factory, unlike EntryMeasure, which passes MeasureElementFactory on both
		/// get and set.
		/// </summary>
		public BorderStyleElement EntryBS
		{
			get
			{
				if(mEntryBS == null)
				mEntryBS = GetElement<BorderStyleElement>(am.bkh(-420745682), false, null);
				return mEntryBS;
			}

			set
			{
				mEntryBS = SetElement<BorderStyleElement>(am.bkh(-420745682), false, null, value);
			}
		}
		/// <summary>
		/// Read as an array of names rather than numbers, which is the form the Validate loop
		/// compares.
		/// </summary>
		public IList<String> EntryLE
		{
			get
			{
				if(mEntryLE == null)
					mEntryLE = GetAtomicArrayElement<String>(am.bkh(-420795856), false, AtomicTypes.Names);
				return mEntryLE;
			}

			set
			{
				mEntryLE = SetAtomicArrayElement<String>(am.bkh(-420795856), AtomicTypes.Names, mEntryLE, value);
			}
		}
		public IList<double> EntryIC
		{
			get
			{
				if(mEntryIC == null)
				mEntryIC = GetAtomicArrayElement<double>(am.bkh(-420745689), false, AtomicTypes.Numbers);
				return mEntryIC;
			}

			set
			{
				mEntryIC = SetAtomicArrayElement<double>(am.bkh(-420745689), AtomicTypes.Numbers, mEntryIC, value);
			}
		}
		/// <summary>
		/// Scalar entries like this one have no cache field: every get reads the underlying value
		/// again, and every set writes straight through.
		/// </summary>
		public Double? EntryLL
		{
			get
			{
				return GetReal(am.bkh(-420798323));
			}

			set
			{
				SetReal(am.bkh(-420798323), value);
			}
		}
		public Double? EntryLLE
		{
			get
			{
				return GetReal(am.bkh(-420798221));
			}

			set
			{
				SetReal(am.bkh(-420798221), value);
			}
		}
		public bool? EntryCap
		{
			get
			{
				return GetBool(am.bkh(-420798231));
			}

			set
			{
				SetBool(am.bkh(-420798231), value);
			}
		}
		/// <summary>
		/// Overrides the base EntryIT and reads and writes the key passed here as a name.
		/// </summary>
		public override String EntryIT
		{
			get
			{
				return GetName(am.bkh(-420746532));
			}

			set
			{
				SetName(am.bkh(-420746532), value);
			}
		}
		public Double? EntryLLO
		{
			get
			{
				return GetReal(am.bkh(-420798233));
			}

			set
			{
				SetReal(am.bkh(-420798233), value);
			}
		}
		public String EntryCP
		{
			get
			{
				return GetName(am.bkh(-420798214));
			}

			set
			{
				SetName(am.bkh(-420798214), value);
			}
		}
		public MeasureElement EntryMeasure
		{
			get
			{
				if(mEntryMeasure == null)
				mEntryMeasure = GetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory);
				return mEntryMeasure;
			}

			set
			{
				mEntryMeasure = SetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory, value);
			}
		}
		public IList<double> EntryCO
		{
			get
			{
				if(mEntryCO == null)
				mEntryCO = GetAtomicArrayElement<double>(am.bkh(-420791823), false, AtomicTypes.Numbers);
				return mEntryCO;
			}

			set
			{
				mEntryCO = SetAtomicArrayElement<double>(am.bkh(-420791823), AtomicTypes.Numbers, mEntryCO, value);
			}
		}
		/// <summary>
		/// After the base cache is cleared, every cached wrapper is dropped so the next property
		/// access reloads it. Scalar properties are unaffected because they are never cached.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryL = null;
			mEntryBS = null;
			mEntryLE = null;
			mEntryIC = null;
			mEntryMeasure = null;
			mEntryCO = null;
		}
		private static class FactoryCache
		{
			public static Element.Factory Factory;

		}
	}
}
