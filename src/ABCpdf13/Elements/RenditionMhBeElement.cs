/*
 * Wraps a dictionary that holds one nested MediaCriteriaElement entry, read lazily through EntryC
 * and cached until ClearCache. Validate checks only that nested entry, and GetEntryVersion reports
 * PDF10 for its key.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class RenditionMhBeElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MediaCriteriaElement mEntryC;

		public RenditionMhBeElement()
		{
		}

		public RenditionMhBeElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		public RenditionMhBeElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		public RenditionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default)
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

		/// <summary>
		/// Rejects any atom that is not a dictionary once the base assignment has run.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// A nonzero version from the base wins. Otherwise the one known key maps to PDF10 and
		/// other keys keep the base's zero result.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != 0)
			{
				return entryVersion;
			}
			if (entry == am.bkh(-420743548))
			{
				return PDFVersion.PDF10;
			}
			return entryVersion;
		}

		/// <summary>
		/// Only EntryC is checked, and only when present. Exceptions are reported, and Finish runs
		/// in the finally block on every path.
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
				ValidationContext = validation;
				validation.Start(am.bkh(-420743548));
				MediaCriteriaElement entryC = EntryC;
				entryC?.Validate(validation);
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public MediaCriteriaElement EntryC
		{
			get
			{
				// A missing entry leaves the cache null, so each get retries the lookup until a
				// value appears.
				if (mEntryC == null)
				{
					mEntryC = GetElement<MediaCriteriaElement>(am.bkh(-420743548));
				}
				return mEntryC;
			}
			set
			{
				mEntryC = SetElement<MediaCriteriaElement>(am.bkh(-420743548), required: false, null, value);
			}
		}

		/// <summary>
		/// Resets the cached EntryC so the next get rereads it.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryC = null;
		}
	}
}
