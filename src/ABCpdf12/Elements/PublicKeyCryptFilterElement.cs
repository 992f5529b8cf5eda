/*
 * Extends CryptFilterElement with a recipients string array and two more entries, each given a
 * version and checked by Validate. An instance either adopts an atom or indirect object, with the
 * constructor throwing ArgumentException when Assign fails, or it is created in a related
 * element's host. Validate checks the type name, requires the recipients array and reads each of
 * its items. The array wrapper is cached in mEntryRecipients until ClearCache.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	/************************************************************************/
	public class PublicKeyCryptFilterElement : CryptFilterElement
	{
		#region " Constructors "
		/********************************************************************/
		public PublicKeyCryptFilterElement() : base() { }
		/********************************************************************/
		public PublicKeyCryptFilterElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256)); }
		/********************************************************************/
		public PublicKeyCryptFilterElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436)); }
		/********************************************************************/
		public PublicKeyCryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default matches neither test and leaves Indirect unchanged before the object is
			// created in the related host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region " Public methods "
		/********************************************************************/
		public override object Clone() { return Element.Clone<PublicKeyCryptFilterElement>(this, Indirect); }
		#endregion
		#region " Internal "
		/********************************************************************/
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the recipients key is added to the base's required list.
			entries.AddRange(new string[]
			{ am.bkh(-420782909) });
		}
		/********************************************************************/
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			// Consulted only when the base returns Unknown; all three keys map to PDF10.
			if (entry == am.bkh(-420760090)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420782909)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420783056)) ret = PDFVersion.PDF10;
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
				validation.Start(am.bkh(-420760090));
				string type = EntryType;
				// The type may be absent; if present it must equal one fixed name.
				if (type != am.bkh(-420805526) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkh(-420782909));
				IList<string> recipients = EntryRecipients;
				// An absent array is reported as missing, and the item loop below is skipped.
				if (recipients == null) validation.ReportMissingRequiredEntry();
				if (recipients != null)
				{
					int num = recipients.Count;
					try
					{
						// recipients is what the getter returned, which is mEntryRecipients
						// itself, so the field is non-null here. Each item is read while the
						// wrapper holds the context, and finally clears it even if a read throws.
						mEntryRecipients.ValidationContext = ValidationContext;
						for (int i = 0; i < num; i++) { string recipient = recipients[i]; }
					}
					finally { mEntryRecipients.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420783056));
				bool? encryptMetadata = EntryEncryptMetadata;
			}
			catch (System.Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion
		#region " Entry accessors "
		/********************************************************************/
		public IList<string> EntryRecipients { get { if (mEntryRecipients == null) mEntryRecipients = GetAtomicArrayElement<string>(am.bkh(-420782909), true, AtomicTypes.Strings); return mEntryRecipients; } set { mEntryRecipients = SetAtomicArrayElement<string>(am.bkh(-420782909), AtomicTypes.Strings, mEntryRecipients, value); } }
		/********************************************************************/
		public bool? EntryEncryptMetadata { get { return GetBool(am.bkh(-420783056)); } set { SetBool(am.bkh(-420783056), value); } }
		/// <summary>
		/// Created on first read of EntryRecipients and replaced by its setter; ClearCache drops
		/// it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryRecipients;
		#endregion
		#region " Overrides "
		/********************************************************************/
		public override void ClearCache()
		{
			base.ClearCache();
			// The next EntryRecipients read rebuilds the wrapper from the dictionary.
			mEntryRecipients = null;
		}
		#endregion
	}
}
