/*
 * Models a dictionary that ties marked content to a page, a form XObject stream and a stream
 * owner, with the type entry and EntryMCID listed as required. Reference entries are resolved
 * lazily and cached in protected fields, and ClearCache resets them so the next read resolves
 * again. Validate walks the entries in a fixed order. It reports a missing or unexpected type, a
 * missing EntryMCID, and page or stream references that are not indirect, and it validates the
 * page and stream recursively. The stream owner is only recorded as seen.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class MarkedContentReferenceElement : Element
	{
		public MarkedContentReferenceElement()
		{
		}
		public MarkedContentReferenceElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public MarkedContentReferenceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public MarkedContentReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<MarkedContentReferenceElement>(this, Indirect);
		}
		/// <summary>
		/// Adds the keys behind EntryType and EntryMCID to what the base class requires; Validate
		/// reports either one when it is absent.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkh(-420760090),
				am.bkh(-420798378)
			});
		}
		/// <summary>
		/// Every key this class knows maps to PDF10 once the base class returns zero; unknown keys
		/// fall through as zero.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pdfVersion = base.GetEntryVersion(entry);
			if (pdfVersion != 0)
			{
				return pdfVersion;
			}
			if (!(entry == am.bkh(-420760090)))
			{
				if (!(entry == am.bkh(-420798387)))
				{
					if (!(entry == am.bkh(-420798022)))
					{
						if (!(entry == am.bkh(-420798032)))
						{
							if (entry == am.bkh(-420798378))
							{
								pdfVersion = PDFVersion.PDF10;
							}
						}
						else
						{
							pdfVersion = PDFVersion.PDF10;
						}
					}
					else
					{
						pdfVersion = PDFVersion.PDF10;
					}
				}
				else
				{
					pdfVersion = PDFVersion.PDF10;
				}
			}
			else
			{
				pdfVersion = PDFVersion.PDF10;
			}
			return pdfVersion;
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
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string text = EntryType;
				if (text == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// A present type that differs from the single accepted name is reported with its
				// value; the null check keeps a missing type from being reported twice.
				if (text != am.bkh(-420794295) && text != null)
				{
					validation.ReportIncorrectEntryValue(text);
				}
				validation.Start(am.bkh(-420798387));
				PageObjectElement entryPg = EntryPg;
				if (entryPg != null)
				{
					// A page held directly in the dictionary has no Ref, so it is reported as not
					// indirect, yet it is still validated.
					if (entryPg.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryPg.Validate(validation);
				}
				validation.Start(am.bkh(-420798022));
				FormXObjectElement entryStm = EntryStm;
				if (entryStm != null)
				{
					if (entryStm.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryStm.Validate(validation);
				}
				validation.Start(am.bkh(-420798032));
				Element entryStmOwn = EntryStmOwn;
				// The owner element is not validated here; only its Ref is passed to Seen on the
				// validation context.
				if (entryStmOwn != null && ValidationContext != null)
				{
					ValidationContext.Seen(entryStmOwn.Ref);
				}
				validation.Start(am.bkh(-420798378));
				// Only presence is checked, so any integer, zero or negative included, passes.
				if (EntryMCID == null)
				{
					validation.ReportMissingRequiredEntry();
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType
		{
			get
			{
				return GetName(am.bkh(-420760090));
			}
			set
			{
				SetName(am.bkh(-420760090), value);
			}
		}
		/// <summary>
		/// The result is resolved once and cached in mEntryPg, but a null result is not cached, so
		/// an absent entry is looked up again on every read; the setter caches whatever SetElement
		/// returns.
		/// </summary>
		public PageObjectElement EntryPg
		{
			get
			{
				if (this.mEntryPg == null)
				{
					this.mEntryPg = GetElement<PageObjectElement>(am.bkh(-420798387), true, null);
				}
				return this.mEntryPg;
			}
			set
			{
				this.mEntryPg = SetElement<PageObjectElement>(am.bkh(-420798387), true, null, value);
			}
		}
		public FormXObjectElement EntryStm
		{
			get
			{
				if (this.mEntryStm == null)
				{
					this.mEntryStm = GetElement<FormXObjectElement>(am.bkh(-420798022), true, null);
				}
				return this.mEntryStm;
			}
			set
			{
				this.mEntryStm = SetElement<FormXObjectElement>(am.bkh(-420798022), true, null, value);
			}
		}
		/// <summary>
		/// Unlike EntryPg and EntryStm, this one is fetched and stored with the boolean flag false
		/// and is typed only as Element.
		/// </summary>
		public Element EntryStmOwn
		{
			get
			{
				if (this.mEntryStmOwn == null)
				{
					this.mEntryStmOwn = GetElement<Element>(am.bkh(-420798032), false, null);
				}
				return this.mEntryStmOwn;
			}
			set
			{
				this.mEntryStmOwn = SetElement<Element>(am.bkh(-420798032), false, null, value);
			}
		}
		public int? EntryMCID
		{
			get
			{
				return GetNum(am.bkh(-420798378));
			}
			set
			{
				SetNum(am.bkh(-420798378), value);
			}
		}
		/// <summary>
		/// Drops the three cached references so later reads resolve them again; EntryType and
		/// EntryMCID are read from the dictionary on each access and need no reset.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryPg = null;
			this.mEntryStm = null;
			this.mEntryStmOwn = null;
		}
		/// <summary>
		/// These stay null until the first read, and the setters overwrite them directly.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryStm;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryStmOwn;
	}
}
