/*
 * Wraps a PDF dictionary atom as a typed element with two entries: a string read through EntryName
 * and a file specification element read lazily through EntryF. The constructors either bind to an
 * existing atom or indirect object, throwing ArgumentException when the atom is not a dictionary,
 * or create a new dictionary in the host of a related element. GetRequiredEntries and
 * GetEntryVersion report which key must be present and which keys belong to PDF 1.0. Validate
 * walks both entries, reporting the string entry if absent and handing the file specification to
 * its own validation.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	public class FDFNamedPageReferenceElement : Element
	{
		#region construction
		public FDFNamedPageReferenceElement()
		{
		}
		/// <summary>
		/// Binding goes through the Assign override, so an atom that is not a DictAtom makes this
		/// constructor throw instead of leaving a half-bound element.
		/// </summary>
		public FDFNamedPageReferenceElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public FDFNamedPageReferenceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		/// <summary>
		/// With Default, Indirect keeps whatever value the base class gives it; only the explicit
		/// Indirect or Direct options change it, and they must be set before Create runs in the
		/// related element's host.
		/// </summary>
		public FDFNamedPageReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// The DictAtom check is made only after base.Assign succeeds, because &amp;&amp;
		/// short-circuits.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		#endregion
		#region required
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the key behind EntryName is listed; the key behind EntryF stays optional, and
			// Validate never reports it missing.
			entries.AddRange(new []
			{
				am.bkh(-420805212),
			});
		}
		/// <summary>
		/// A version already known to the base class wins; otherwise both keys of this element map
		/// to PDF 1.0, and any other key falls through with PDFVersion.None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			if (entry == am.bkh(-420805212)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420757864)) return PDFVersion.PDF10;
			return version;
		}
		#endregion
		#region validation
		/// <summary>
		/// When validation.Start declines this element, the early return still runs the finally
		/// block. Finish is therefore called and ValidationContext cleared on every path, including
		/// exceptions, which are reported rather than rethrown.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				// base
				base.Validate(validation);
				// validation
				ValidationContext = validation;
				// Name
				validation.Start(am.bkh(-420805212));
				if (EntryName == null) validation.ReportMissingRequiredEntry();
				// F
				validation.Start(am.bkh(-420757864));
				FileSpecificationElement entryF = EntryF;
				if (entryF != null) entryF.Validate(validation);
				return;
			}
			catch (Exception ex){ validation.ReportException(this, ex); }
			finally
			{
				// cleanup
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region entries
		public string EntryName
		{
			get { return GetString(am.bkh(-420805212)); }
			set { SetString(am.bkh(-420805212), value); }
		}
		public FileSpecificationElement EntryF
		{
			get
			{
				// The wrapper is cached in mEntryF after the first read; a null result is not
				// cached, so a missing entry is looked up again on every access.
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set { mEntryF = SetElement(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value); }
		}
		#endregion
		#region caching
		/// <summary>
		/// Drops the cached file specification so the next EntryF read rebuilds it from the
		/// dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
		}
		#endregion
		#region fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryF;
		#endregion
	}
}
