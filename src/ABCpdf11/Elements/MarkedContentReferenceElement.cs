/*
 * Wraps a PDF dictionary for a marked content reference and checks it against its required and
 * optional keys. The constructors either bind to an existing atom or object, throwing when it is
 * not a dictionary, or create a new one in the host of a related element. Validate walks Type, Pg,
 * Stm, StmOwn and MCID in turn, reporting problems through the shared Validation object. The
 * element-valued entries are resolved lazily and cached in fields that ClearCache drops, while
 * Type and MCID are read from the dictionary on each access.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Dictionary structure representing marked content reference.
	/// </summary>
	public class MarkedContentReferenceElement : Element
	{
		#region Constructors

		/// <summary>
		/// Create a default Dict.
		/// </summary>
		public MarkedContentReferenceElement() : base() { }

		/// <summary>
		/// Constructs an element using a valid Atom and Host.
		/// </summary>
		/// <param name="atom">Atom containing Ref.</param>
		/// <param name="host">Owner of the Atom.</param>
		public MarkedContentReferenceElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false for any atom that is not a dictionary, so a wrong atom type
			// fails construction here.
			if (!Assign(atom, host))
				throw(new System.ArgumentException(Errors.InvalidAtomType));
		}

		/// <summary>
		/// Constructs an element using an IndirectObject.
		/// </summary>
		/// <param name="obj">An IndirectObject.</param>
		public MarkedContentReferenceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw(new System.ArgumentException(Errors.InvalidAtomType));
		}

		/// <summary>
		/// Constructs a new element using another element for context.
		/// </summary>
		/// <param name="relation">Source element.</param>
		/// <param name="options">Creation options.</param>
		public MarkedContentReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default matches neither test and leaves Indirect as the default
			// constructor set it; Indirect is settled before Create runs.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Clone

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first, so the result is false even after a successful base
			// assign when the atom is not a DictAtom.
			return base.Assign(atom, host) && (this.Atom is DictAtom);
		}

		public override object Clone()
		{
			return Element.Clone<MarkedContentReferenceElement>(this, Indirect);
		}

		#endregion

		#region Validate

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only Type and MCID are required; Pg, Stm and StmOwn are optional and are not added.
			entries.AddRange(new string[] { DictNames.Type, DictNames.MCID });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion verOK = base.GetEntryVersion(entry);
			// A version known to the base class wins; only entries it leaves unspecified fall
			// through to this switch, and unlisted keys stay PDFUnpecified.
			if (verOK != PDFVersion.PDFUnpecified) return verOK;
			switch (entry)
			{
				case DictNames.Type: verOK = PDFVersion.PDF10; break;
				case DictNames.Pg: verOK = PDFVersion.PDF10; break;
				case DictNames.Stm: verOK = PDFVersion.PDF10; break;
				case DictNames.StmOwn: verOK = PDFVersion.PDF10; break;
				case DictNames.MCID: verOK = PDFVersion.PDF10; break;
			}
			return verOK;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element, the early return still passes through the
				// finally block, so Finish is called.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// Set so that the indirect-object checks below report against this validation run.
				this.ValidationContext = validation;
				validation.Start(DictNames.Type);
				if (EntryType == null)
					validation.ReportMissingRequiredEntry(); // required
				// A missing Type was reported above, and the null test in the default case keeps
				// it from being reported twice; any name other than MCR is reported as incorrect.
				switch (EntryType)
				{
					case EntryNames.MCR: break; // required
					default:
						if (EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
						break;
				}

				validation.Start(DictNames.Pg);
				PageObjectElement entryPg = EntryPg;
				if (entryPg != null)
				{
					// A null Ref means the page dictionary is stored inline rather than as an
					// indirect object.
					if (entryPg.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
					entryPg.Validate(validation); // optional
				}

				validation.Start(DictNames.Stm);
				FormXObjectElement entryStm = EntryStm;
				if (entryStm != null)
				{
					if (entryStm.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
					entryStm.Validate(validation); // optional
				}

				validation.Start(DictNames.StmOwn);
				Element entryStmOwn = EntryStmOwn;
				// StmOwn is only recorded as seen by its reference, not validated recursively.
				if (entryStmOwn != null && this.ValidationContext != null) this.ValidationContext.Seen(entryStmOwn.Ref); // optional

				validation.Start(DictNames.MCID);
				if (EntryMCID == null)
					validation.ReportMissingRequiredEntry(); // required
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Cleared in finally so an exception does not leave this element holding the
				// validation context.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryStm;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryStmOwn;

		/// <summary>
		/// The type of the dictionary; MCR for a marked content reference.
		/// </summary>
		public string EntryType
		{
			get { return GetName(DictNames.Type); }
			set { SetName(DictNames.Type, value); }
		}

		/// <summary>
		/// The page marked content belongs to.
		/// </summary>
		public PageObjectElement EntryPg
		{
			get
			{
				// An absent entry yields null, so the lookup is repeated on every get until a
				// value exists.
				if (this.mEntryPg == null)
				{
					this.mEntryPg = GetElement<PageObjectElement>(DictNames.Pg, true);
				}
				return this.mEntryPg;
			}
			set
			{
				// The setter keeps the cache equal to the element written into the dictionary.
				this.mEntryPg = SetElement<PageObjectElement>(DictNames.Pg, true, null, value);
			}
		}

		/// <summary>
		/// The XObject marked content belongs to.
		/// </summary>
		public FormXObjectElement EntryStm
		{
			get
			{
				if (this.mEntryStm == null)
				{
					this.mEntryStm = GetElement<FormXObjectElement>(DictNames.Stm, true);
				}
				return this.mEntryStm;
			}
			set
			{
				this.mEntryStm = SetElement<FormXObjectElement>(DictNames.Stm, true, null, value);
			}
		}

		/// <summary>
		/// The object owning marked content belongs to.
		/// </summary>
		public Element EntryStmOwn
		{
			get
			{
				if (this.mEntryStmOwn == null)
				{
					this.mEntryStmOwn = GetElement<Element>(DictNames.StmOwn, false);
				}
				return this.mEntryStmOwn;
			}
			set
			{
				this.mEntryStmOwn = SetElement<Element>(DictNames.StmOwn, false, null, value);
			}
		}

		/// <summary>
		/// Page marked content identifier.
		/// </summary>
		public int? EntryMCID
		{
			get { return GetNum(DictNames.MCID); }
			set { SetNum(DictNames.MCID, value); }
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrappers makes the next get re-read Pg, Stm and StmOwn from the
			// dictionary.
			this.mEntryPg = null;
			this.mEntryStm = null;
			this.mEntryStmOwn = null;
		}

		#endregion
	}
}
