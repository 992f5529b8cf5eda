/*
 * Wraps a dictionary that holds a required real number, EntryV, and an optional array of
 * WebCaptureCommandElement items, EntryC. The number is read from the dictionary on each access,
 * while the array is fetched once into a field and reused until ClearCache. Validate first checks
 * that the number is present and then validates each command in the array in turn.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class WebCaptureInformationElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<WebCaptureCommandElement> mEntryC;
		public WebCaptureInformationElement()
		{
		}
		public WebCaptureInformationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public WebCaptureInformationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public WebCaptureInformationElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (object)base.Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the EntryV key is required; the EntryC array may be absent.
			entries.AddRange(new string[1] { am.bkh(-420746856) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0)
			{
				return result;
			}
			// The EntryC key here is the same one that WebCaptureCommandSettingsElement maps to
			// PDF10 for its own EntryC.
			if (entry == am.bkh(-420746856) || entry == am.bkh(-420743548))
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
				base.Validate(validation);
				base.ValidationContext = validation;
				validation.Start(am.bkh(-420746856));
				// GetReal returns a nullable double, so an absent entry has no value and is
				// reported as missing.
				if (!EntryV.HasValue)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkh(-420743548));
				ArrayElement<WebCaptureCommandElement> entryC = EntryC;
				// An absent array raises no report, unlike the required arrays of the content-set
				// elements; when the array is present, each non-null command in it is validated.
				if (entryC != null)
				{
					int num = entryC.Count;
					try
					{
						// The field was filled by the EntryC get above; the finally block clears
						// its context even when a command throws.
						mEntryC.ValidationContext = base.ValidationContext;
						for (int i = 0; i < num; i++)
						{
							WebCaptureCommandElement webCaptureCommandElement = entryC[i];
							if (webCaptureCommandElement != null)
							{
								webCaptureCommandElement.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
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
		public double? EntryV
		{
			get
			{
				return GetReal(am.bkh(-420746856));
			}
			set
			{
				SetReal(am.bkh(-420746856), value);
			}
		}
		public ArrayElement<WebCaptureCommandElement> EntryC
		{
			get
			{
				if (mEntryC == null)
				{
					// Items are typed as WebCaptureCommandElement, and no factory is passed.
					mEntryC = GetArrayElement<WebCaptureCommandElement>(am.bkh(-420743548), true, false, false, null);
				}
				return mEntryC;
			}
			set
			{
				mEntryC = SetArrayElement(am.bkh(-420743548), true, false, false, null, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cache makes the next EntryC get reload the array from the dictionary.
			mEntryC = null;
		}
	}
}
