/*
 * Extends EncryptionElement with a recipients string array and an integer entry, which
 * GetRequiredEntries lists as required and GetEntryVersion gives versions. An instance comes from
 * an existing atom or indirect object, with the constructor throwing ArgumentException when Assign
 * rejects it, or is created in a related element's host. Validate reads each recipient while the
 * array wrapper is bound to the current validation, and it reports the integer entry when absent.
 * The wrapper stays cached until ClearCache.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	/************************************************************************/
	public class PublicKeyEncryptionElement : EncryptionElement
	{
		#region " Constructors "
		/********************************************************************/
		public PublicKeyEncryptionElement() : base() { }
		/********************************************************************/
		public PublicKeyEncryptionElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256)); }
		/********************************************************************/
		public PublicKeyEncryptionElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436)); }
		/********************************************************************/
		public PublicKeyEncryptionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region " Public methods "
		/********************************************************************/
		public override object Clone() { return Element.Clone<PublicKeyEncryptionElement>(this, Indirect); }
		#endregion
		#region " Internal "
		/********************************************************************/
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Two keys are appended after the base's required list.
			entries.AddRange(new string[]
			{ am.bkh(-420782909), am.bkh(-420773322) });
		}
		/********************************************************************/
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			// Base versions take precedence; recipients map to PDF13, the integer entry to PDF10,
			// and anything else stays Unknown.
			if (entry == am.bkh(-420782909)) ret = PDFVersion.PDF13;
			else if (entry == am.bkh(-420773322)) ret = PDFVersion.PDF10;
			return ret;
		}
		#endregion
		#region " Validation "
		/********************************************************************/
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420782909));
				int i;
				IList<string> recipients = EntryRecipients;
				// Only a present array is walked; an absent one raises no report here.
				if (recipients != null)
				{
					int num = recipients.Count;
					try
					{
						// The field is the same list as recipients, so it is non-null here.
						// finally unbinds the context even when reading an item throws.
						mEntryRecipients.ValidationContext = ValidationContext;
						for (i = 0; i < num; i++) { string recipient = recipients[i]; }
					}
					finally { mEntryRecipients.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420773322));
				int? p = EntryP;
				// Null means the entry is absent and is reported as a missing required entry; any
				// integer value passes.
				if (p == null) validation.ReportMissingRequiredEntry();
			}
			catch (System.Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		#region " Entry accessors "
		/********************************************************************/
		public IList<string> EntryRecipients { get { if (mEntryRecipients == null) mEntryRecipients = GetAtomicArrayElement<string>(am.bkh(-420782909), false, AtomicTypes.Strings); return mEntryRecipients; } set { mEntryRecipients = SetAtomicArrayElement<string>(am.bkh(-420782909), AtomicTypes.Strings, mEntryRecipients, value); } }
		/********************************************************************/
		public int? EntryP { get { return GetNum(am.bkh(-420773322)); } set { SetNum(am.bkh(-420773322), value); } }
		/// <summary>
		/// Cached wrapper behind EntryRecipients; ClearCache drops it so the next read rebuilds it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryRecipients;
		#endregion
		#region " Overrides "
		/********************************************************************/
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryRecipients = null;
		}
		#endregion
	}
}
