/*
 * Wraps a dictionary atom as a typed element with a type name, an optional page entry and a
 * required object entry. It is built or loaded through the constructors and Assign, which accept
 * only a DictAtom. The EntryPg and EntryObj getters load their child elements on first use and
 * keep them in fields until ClearCache. Validate walks the entries in a fixed order and reports
 * problems to the Validation object instead of throwing, and GetEntryVersion tells which PDF
 * version each entry needs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class ObjectReferenceElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryObj;

		#region Construction

		public ObjectReferenceElement()
		{
		}

		public ObjectReferenceElement(Atom atom, IndirectObject host) :
		this()
		{
			// Construction fails with ArgumentException whenever Assign returns false, for example
			// when base.Assign succeeds but the atom is not a DictAtom.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public ObjectReferenceElement(IndirectObject obj) :
		this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public ObjectReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) :
		this()
		{
			// Default leaves Indirect as the parameterless constructor left it. Create then works
			// on relation.Host, so a null relation throws before anything is built.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both conditions must hold: the base assignment runs first, and the result is
			// rejected when the atom it stored is not a dictionary.
			return
				base.Assign(atom, host) &&
				Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<ObjectReferenceElement>(this, Indirect);
		}
		#endregion

		#region Required Entries
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the keys read by EntryType and EntryObj to what the base requires. The EntryPg
			// key is not listed, which matches Validate: it reports nothing when that entry is
			// absent.
			entries.AddRange(new[] {
				am.bkh(-420760090),
				am.bkh(-420796923)
			});
		}
		#endregion

        #region Customization
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A base answer above PDF10 wins. Otherwise each key listed here, like any unlisted
            // key, yields PDF10.
            if (version != PDFVersion.PDF10) return version;
            if (entry == am.bkh(-420760090))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420798387))
                return PDFVersion.PDF10;
            if (entry == am.bkh(-420796923))
                return PDFVersion.PDF10;
            return version;
        }
        #endregion

		#region Validation
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element the method returns at once, yet the finally
				// block still clears ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate, so the base checks run without this element's context
				// while the nested checks below use it. An exception at any step skips every later
				// step and is reported by the catch.
				ValidationContext = validation;
				
				// Type
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				if (entryType == null)
					validation.ReportMissingRequiredEntry();
				if (entryType != am.bkh(-420790398) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
				
				// Pg
				validation.Start(am.bkh(-420798387));
				PageObjectElement entryPg = EntryPg;
				if (entryPg != null)
				{
					// A page with no Ref is reported as not indirect, then still validated
					// recursively with the same Validation object.
					if (entryPg.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entryPg.Validate(validation);
				}
				
				// Obj
				validation.Start(am.bkh(-420796923));
				Element entryObj = EntryObj;
				if (entryObj == null)
					validation.ReportMissingRequiredEntry();
				// The target is not validated here; only its Ref is recorded through Seen.
				if (entryObj != null && ValidationContext != null)
					ValidationContext.Seen(entryObj.Ref);
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// Cleared on every exit path, including after a caught exception, so the element
				// keeps no Validation between runs.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Element Entries
		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
		}
		public PageObjectElement EntryPg
		{
			get
			{
				// Loaded once and cached; while the field stays null, for instance when GetElement
				// returned null, each get calls GetElement again.
				if (mEntryPg == null) mEntryPg = GetElement<PageObjectElement>(am.bkh(-420798387), true, null);
				return mEntryPg;
			}
			// The setter replaces the cache with what SetElement returns, so the next get does not
			// reread the dictionary.
			set { mEntryPg = SetElement(am.bkh(-420798387), true, null, value); }
		}
		public Element EntryObj
		{
			get
			{
				if (mEntryObj == null) mEntryObj = GetElement<Element>(am.bkh(-420796923), false, null);
				return mEntryObj;
			}
			set { mEntryObj = SetElement(am.bkh(-420796923), false, null, value); }
		}
		#endregion
		
        #region Housekeeping
        public override void ClearCache()
        {
            base.ClearCache();
			// Dropping the cached children makes the next EntryPg or EntryObj get reload from the
			// underlying dictionary.
			mEntryPg = null;
			mEntryObj = null;
        }
        #endregion
	}
}
