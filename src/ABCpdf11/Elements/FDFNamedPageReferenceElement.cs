/*
 * Wraps a PDF dictionary atom as an FDF named page reference, with a required string entry exposed
 * as EntryName and an optional file specification exposed as EntryF. Constructors either bind the
 * wrapper to an existing atom or indirect object, or create a new dictionary in another element's
 * host. Assign rejects anything that is not a DictAtom. EntryF is looked up lazily and cached in
 * mEntryF until ClearCache runs. Validate reports a missing EntryName and recurses into the file
 * specification, and its finally block always ends the validation scope.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class FDFNamedPageReferenceElement: Element
	{
		#region FactoryCache

		static class FactoryCache
		{
			public static WebAlvetor.ABCpdf11.Elements.Element.Factory CachedFactory;
		}

		#endregion
		
		#region Construction

		public FDFNamedPageReferenceElement()
		{ }

		/// <summary>
		/// Throws ArgumentException whenever Assign returns false, which includes any atom that is
		/// not a DictAtom.
		/// </summary>
		public FDFNamedPageReferenceElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			if (!this.Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}

		public FDFNamedPageReferenceElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!this.Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// With CreationOptions.Default, Indirect is left unchanged; only Indirect or Direct force
		/// it. The new dictionary is created in relation's host, so relation must not be null.
		/// </summary>
		public FDFNamedPageReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		#endregion

		#region Core

		/// <summary>
		/// Succeeds only when the base accepts the pair and the bound Atom is a DictAtom. A false
		/// result makes the atom/host constructor throw.
		/// </summary>
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom;
		}
		public override object Clone()
		{
			// Passes the current Indirect flag, so the copy keeps this element's direct or
			// indirect form.
			return WebAlvetor.ABCpdf11.Elements.Element.Clone<FDFNamedPageReferenceElement>(this, Indirect);
		}

		#endregion

		#region Construction

		/// <summary>
		/// Base keys come first, and then the key that EntryName reads is appended as this class's
		/// only required entry.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string [] { am.bkh(-420805212) });
		}

		#endregion

		#region Entries

		/// <summary>
		/// The base class answers first. Only when it returns PDFUnknown are the keys of EntryName
		/// and EntryF mapped to PDF10, and any other key stays PDFUnknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.PDFUnknown) return ret;
			if (entry == am.bkh(-420805212))
			{
				ret = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420757864))
			{
				ret = PDFVersion.PDF10;
			}
			return ret;
		}

		/// <summary>
		/// Read and written straight through on every access with no cache, so ClearCache has
		/// nothing to reset for it.
		/// </summary>
		public string EntryName { get { return this.GetString(am.bkh(-420805212)); } set { this.SetString(am.bkh(-420805212), value); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>
		/// The first get looks the entry up with the file specification factory and caches the
		/// result. A null result leaves mEntryF null, so later gets look again. The setter caches
		/// whatever SetElement returns.
		/// </summary>
		public FileSpecificationElement EntryF { get { if (this.mEntryF == null) this.mEntryF = this.GetElement<FileSpecificationElement>(am.bkh(-420757864), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory)ElementFactories.FileSpecificationFactory); return this.mEntryF; } set { this.mEntryF = this.SetElement<FileSpecificationElement>(am.bkh(-420757864), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory)ElementFactories.FileSpecificationFactory, value); } }
		
		#endregion

		#region Validation

		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start returns at once, but the finally block still clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				// Remaining normal validation
				base.Validate(validation);
				// Needed by various utility functions
				this.ValidationContext = validation;
				// Required entry EntryName
				validation.Start(am.bkh(-420805212));
				// Only absence is reported; the string's content is not checked here.
				if (this.EntryName == null) validation.ReportMissingRequiredEntry();
				// Optional entry EntryF
				validation.Start(am.bkh(-420757864));
				FileSpecificationElement fileSpec = this.EntryF;
				// EntryF is optional, so a null value is skipped without a report.
				if (fileSpec != null) fileSpec.Validate(validation);
			}
			catch (System.Exception ex)
			{
				// An exception from any check above is recorded against this element instead of
				// propagating to the caller.
				validation.ReportException(this, ex);
				return;
			}
			finally
			{
				// Important we don't pass any references around validation elements are mutable
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		#endregion

		#region Flush

		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached file specification makes the next EntryF get reread it from the
			// dictionary.
			this.mEntryF = null;
		}
		
		#endregion
	}
}
