/*
 * Wraps a PDF dictionary holding two optional entries, EntryG and EntryC, each of which may be any
 * kind of element. Both entries are read lazily from the dictionary and cached in fields until
 * ClearCache drops them. Validate runs the base checks and then validates the two entries in a
 * fixed order. GetEntryVersion gives the version for these two keys when the base class has none.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class WebCaptureCommandSettingsElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryG;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryC;
		public WebCaptureCommandSettingsElement()
		{
		}
		public WebCaptureCommandSettingsElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public WebCaptureCommandSettingsElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public WebCaptureCommandSettingsElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// CreationOptions.Default matches neither branch and leaves Indirect at its initial
			// value; the new dictionary is then created in the same host as relation.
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
			// Base assignment must succeed and the resulting atom must be a dictionary; any other
			// atom returns false, which the atom and indirect-object constructors turn into an
			// ArgumentException.
			return base.Assign(atom, host) && (object)base.Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// A nonzero version from the base class wins; otherwise only the two keys of this
			// class map to PDF10, and any other key returns 0.
			if (result != 0)
			{
				return result;
			}
			if (entry == am.bkh(-420764192) || entry == am.bkh(-420743548))
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines the object the method returns early, but the finally block
				// still clears the context and calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				base.ValidationContext = validation;
				// ReportMissingRequiredEntry and similar calls take no key, so this Start names
				// the entry that the following checks report against.
				validation.Start(am.bkh(-420764192));
				Element entryG = EntryG;
				if (entryG != null)
				{
					entryG.Validate(validation);
				}
				validation.Start(am.bkh(-420743548));
				Element entryC = EntryC;
				if (entryC != null)
				{
					entryC.Validate(validation);
				}
				return;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
				return;
			}
			finally
			{
				base.ValidationContext = null;
				validation.Finish(this);
			}
		}
		public Element EntryG
		{
			get
			{
				if (mEntryG == null)
				{
					// A lookup happens only while the cache is null, so an absent entry is looked
					// up again on each get; AnyEntryOK is set on every returned element, whether
					// it was just fetched or cached.
					mEntryG = GetElement<Element>(am.bkh(-420764192), false, null);
				}
				Element element = mEntryG;
				if (element != null)
				{
					element.AnyEntryOK = true;
				}
				return element;
			}
			set
			{
				mEntryG = SetElement<Element>(am.bkh(-420764192), false, null, value);
			}
		}
		public Element EntryC
		{
			get
			{
				if (mEntryC == null)
				{
					mEntryC = GetElement<Element>(am.bkh(-420743548), false, null);
				}
				Element element = mEntryC;
				if (element != null)
				{
					element.AnyEntryOK = true;
				}
				return element;
			}
			set
			{
				mEntryC = SetElement<Element>(am.bkh(-420743548), false, null, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached elements makes the next EntryG or EntryC get re-read the
			// dictionary.
			mEntryG = null;
			mEntryC = null;
		}
	}
}
