/*
 * Wraps a PDF dictionary atom as an FDF template with a required named page reference (EntryTRef),
 * an optional field array (EntryFields) and an optional boolean (EntryRename). The two element
 * entries are looked up lazily and cached until ClearCache, while EntryRename goes through GetBool
 * and SetBool on every access. An FDFPageElement holds an array of these templates, and each
 * template points to one FDFNamedPageReferenceElement. Validate reports a missing EntryTRef and
 * recurses into it. It then validates each non-null field while the array holds this element's
 * context, and finally reads EntryRename.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class FDFTemplateElement: Element
	{
		#region FactoryCache

		static class FactoryCache
		{

			public static WebAlvetor.ABCpdf11.Elements.Element.Factory CachedFactory;
		}

		#endregion
		
		#region Construction

		public FDFTemplateElement()
		{ }

		public FDFTemplateElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			// Throws ArgumentException whenever Assign returns false, including for any atom that
			// is not a DictAtom.
			if (!this.Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}

		public FDFTemplateElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!this.Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}

		public FDFTemplateElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			// Default leaves Indirect unchanged. The dictionary is created in relation's host, so
			// relation must not be null.
			this.Create(relation.Host);
		}

		#endregion

		#region Core

		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			// Binding succeeds only when the base accepts the pair and the Atom is a DictAtom.
			return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom;
		}
		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone<FDFTemplateElement>(this, Indirect);
		}

		#endregion

		#region Construction

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the key read by EntryTRef is required; the fields and rename keys are optional.
			entries.AddRange(new string [] { am.bkh(-420792537) });
		}

		#endregion

		#region Entries

		/// <summary>
		/// The base class decides first. Only on PDFUnknown are the keys of EntryTRef, EntryFields
		/// and EntryRename mapped to PDF10, and every other key stays PDFUnknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.PDFUnknown) return ret;
			if (entry == am.bkh(-420792537))
			{
				ret = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420792778))
			{
				ret = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420792558))
			{
				ret = PDFVersion.PDF10;
			}
			return ret;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FDFNamedPageReferenceElement mEntryTRef;
		/// <summary>
		/// Uses a null factory. The cached reference is reused until ClearCache, and a null lookup
		/// is retried on the next get.
		/// </summary>
		public FDFNamedPageReferenceElement EntryTRef { get { if (this.mEntryTRef == null) this.mEntryTRef = this.GetElement<FDFNamedPageReferenceElement>(am.bkh(-420792537), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory)null); return this.mEntryTRef; } set { this.mEntryTRef = this.SetElement<FDFNamedPageReferenceElement>(am.bkh(-420792537), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory)null, value); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		/// <summary>
		/// Unlike EntryTemplates in FDFPageElement, this passes true as the first flag and
		/// FieldElementFromAtom as the factory. The setter caches whatever SetArrayElement returns.
		/// </summary>
		public ArrayElement<FieldElement> EntryFields { get { if (this.mEntryFields == null) this.mEntryFields = this.GetArrayElement<FieldElement>(am.bkh(-420792778), true, false, false, (WebAlvetor.ABCpdf11.Elements.Element.Factory)ElementFactories.FieldElementFromAtom); return this.mEntryFields; } set { this.mEntryFields = this.SetArrayElement<FieldElement>(am.bkh(-420792778), true, false, false, (WebAlvetor.ABCpdf11.Elements.Element.Factory)ElementFactories.FieldElementFromAtom, value); } }

		/// <summary>
		/// Not cached, so ClearCache has nothing to reset for this entry.
		/// </summary>
		public bool? EntryRename { get { return this.GetBool(am.bkh(-420792558)); } set { this.SetBool(am.bkh(-420792558), value); } }
		
		#endregion

		#region Validation

		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start returns at once, yet the finally block still clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				// Remaining normal validation
				base.Validate(validation);
				// Needed by various utility functions
				this.ValidationContext = validation;
				// Required entry EntryTRef
				validation.Start(am.bkh(-420792537));
                FDFNamedPageReferenceElement templateRef = this.EntryTRef;
				// A missing reference is reported. A present one is validated next, and that call
				// opens and finishes its own scope on the validation object.
				if (templateRef == null) validation.ReportMissingRequiredEntry();
				if (templateRef != null) templateRef.Validate(validation);
				// Optional entry EntryFields
				validation.Start(am.bkh(-420792778));
				ArrayElement<FieldElement> fields = this.EntryFields;
				if (fields != null)
				{
					// Count is read once before the loop, so only the items present now are
					// visited.
					int count = fields.Count;
					try
					{
						// mEntryFields is the object the getter just returned. It holds this
						// element's context only during the loop, and the inner finally clears it
						// even when a field throws.
						this.mEntryFields.ValidationContext = this.ValidationContext;
						for (int index = 0; index < count; ++index) { FieldElement field = fields[index];
							// Null slots are skipped without a report.
							if (field != null) field.Validate(validation); }
					}
					finally
					{
						this.mEntryFields.ValidationContext = null;
					}
				}
				// Optional entry EntryRename
				validation.Start(am.bkh(-420792558));
				// Reading the value is the only check made on this entry; an exception from the
				// read is caught below and reported against this element.
				_ = this.EntryRename;
			}
			catch (System.Exception ex)
			{
				// Exceptions are recorded against this element, and the finally block still resets
				// the context and calls Finish.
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
			// Both cached entries are dropped so the next gets reread them; EntryRename needs no
			// reset because it is never cached.
			this.mEntryTRef = null;
			this.mEntryFields = null;
		}
		
		#endregion
	}
}
