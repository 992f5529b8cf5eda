/*
 * Specializes the content-set dictionary for image sets by adding a required numeric array,
 * EntryR, and a narrower rule for EntryS. Validation runs all the base content-set checks first
 * and then its own. EntryR is cached in a field, like the base arrays, until ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class WebCaptureImageSetElement : WebCaptureContentSetElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryR;
		public WebCaptureImageSetElement()
		{
		}
		public WebCaptureImageSetElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public WebCaptureImageSetElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public WebCaptureImageSetElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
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
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These keys are appended after the four that the base class adds.
			entries.AddRange(new string[2] { am.bkh(-420750033), am.bkh(-420750981) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0)
			{
				return result;
			}
			if (entry == am.bkh(-420750033) || entry == am.bkh(-420750981))
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				// The base pass already checks EntryS against its two allowed names; this pass
				// then reports any value other than the single image-set name, so a value the base
				// accepts can still be reported here.
				base.Validate(validation);
				base.ValidationContext = validation;
				validation.Start(am.bkh(-420750033));
				string entryS = EntryS;
				if (entryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (!(entryS == am.bkh(-420793478)) && entryS != null)
				{
					validation.ReportIncorrectEntryValue(entryS);
				}
				validation.Start(am.bkh(-420750981));
				IList<int> entryR = EntryR;
				if (entryR == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryR != null)
				{
					int num = entryR.Count;
					try
					{
						mEntryR.ValidationContext = base.ValidationContext;
						for (int i = 0; i < num; i++)
						{
							// Each number is read and discarded only so that a failed read throws
							// inside the try and gets reported.
							_ = entryR[i];
						}
					}
					finally
					{
						mEntryR.ValidationContext = null;
					}
				}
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
		public IList<int> EntryR
		{
			get
			{
				if (mEntryR == null)
				{
					// The entry is read as an atomic array of numbers exposed as ints, and the
					// result is cached until ClearCache.
					mEntryR = GetAtomicArrayElement<int>(am.bkh(-420750981), true, AtomicTypes.Numbers);
				}
				return mEntryR;
			}
			set
			{
				// The current cached array is passed in along with the new value, and the returned
				// array becomes the new cache.
				mEntryR = SetAtomicArrayElement(am.bkh(-420750981), AtomicTypes.Numbers, mEntryR, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// base.ClearCache resets the inherited arrays; this line then drops the cached EntryR.
			mEntryR = null;
		}
	}
}
