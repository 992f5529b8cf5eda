/*
 * Wraps a PDF dictionary that links to other instances of the same class through parent, child and
 * next entries, and also carries an ID, a name, descriptive strings, an item element, an image and
 * a number array. Instances are indirect by default. Each linked element is resolved lazily by its
 * getter, cached in a field, and dropped again by ClearCache. Validate checks each entry in turn,
 * reporting missing or negative IDs and links that are not indirect objects, and it recurses into
 * every linked element with the same Validation. GetEntryVersion maps all recognized names to
 * PDF17Extension3.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class FolderElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement mEntryParent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement mEntryChild;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FolderElement mEntryNext;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionItemElement mEntryCI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntryThumb;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFree;

		public FolderElement()
		{
			// New instances start indirect. Only CreationOptions.Direct in the relation
			// constructor switches this off.
			Indirect = (true);
		}
		public FolderElement(Atom atom, IndirectObject host) 
			: this()
		{
			// Binding fails unless the base Assign succeeds and the atom is a DictAtom; the
			// failure throws.
			if (!Assign(atom, host))
				throw (new ArgumentException(am.bkh(-420744256)));
		}

		public FolderElement(IndirectObject obj) 
			: this()
		{
			if (!Assign(obj))
				throw (new ArgumentException(am.bkh(-420744436)));
		}

		public FolderElement(Element relation, CreationOptions options = CreationOptions.Default) 
			: this()
		{
			if ((options == CreationOptions.Indirect))
				Indirect = (true);
			if ((options == CreationOptions.Direct))
				Indirect = (false);
			// The dictionary is created in the relation's host, so the relation must be non-null.
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return ((base.Assign(atom, host) && (Atom is DictAtom)));
		}

		public override object Clone()
		{
			return Element.Clone<FolderElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The five required keys are the ones read by EntryID, EntryName, EntryParent,
			// EntryChild and EntryNext. Validate reports ID and Name as missing itself but simply
			// skips a null link.
			entries.AddRange(new string[5] {
				am.bkh(-420805436),
				am.bkh(-420805212),
				am.bkh(-420760770),
				am.bkh(-420796287),
				am.bkh(-420744381)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero base result takes precedence. Otherwise 0 is returned for null or
			// unmatched names.
			PDFVersion result = (base.GetEntryVersion(entry));
			if ((result != 0))
				return (result);
			if (entry != null)
			{
				// Length and then one character pick a single candidate key, so each name costs at
				// most one full string comparison. Lengths with no case, such as three, return 0.
				switch (entry.Length)
				{
					case 2:
						switch (entry[0])
						{
							case 'C':
								if (entry == am.bkh(-420796184))
									result = (PDFVersion.PDF17Extension3);
								break;
							case 'I':
								if (entry == am.bkh(-420805436))
									result = (PDFVersion.PDF17Extension3);
								break;
						}
						break;
					case 4:
						// Four-character names are split on their third character. For example, a
						// name whose third character is 'x' is compared only with the key that
						// EntryNext uses.
						switch (entry[2])
						{
							case 'e':
								if (entry == am.bkh(-420796163))
									result = (PDFVersion.PDF17Extension3);
								break;
							case 'm':
								if (entry == am.bkh(-420805212))
									result = (PDFVersion.PDF17Extension3);
								break;
							case 'p':
								if (entry == am.bkh(-420760090))
									result = (PDFVersion.PDF17Extension3);
								break;
							case 's':
								if (entry == am.bkh(-420745454))
									result = (PDFVersion.PDF17Extension3);
								break;
							case 'x':
								if (entry == am.bkh(-420744381))
									result = (PDFVersion.PDF17Extension3);
								break;
						}
						break;
					case 5:
						switch (entry[0])
						{
							case 'C':
								if (entry == am.bkh(-420796287))
									result = (PDFVersion.PDF17Extension3);
								break;
							case 'T':
								if (entry == am.bkh(-420796191))
									result = (PDFVersion.PDF17Extension3);
								break;
						}
						break;
					case 6:
						if (entry == am.bkh(-420760770))
							result = (PDFVersion.PDF17Extension3);
						break;
					case 7:
						if (entry == am.bkh(-420745468))
							result = (PDFVersion.PDF17Extension3);
						break;
					case 12:
						if (entry == am.bkh(-420745354))
							result = (PDFVersion.PDF17Extension3);
						break;
				}
			}
			return (result);
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still passes through finally, so Finish and the context reset
				// always happen.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				string type = EntryType;
				if (!(type == am.bkh(-420790698) || type == null))
					validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkh(-420805436));
				int? id = EntryID;
				if (!id.HasValue)
					validation.ReportMissingRequiredEntry();
				// The & operator also requires HasValue, so a missing ID, which reads as the
				// default 0, is reported only as missing above. An ID of -3 is reported as an
				// incorrect value "-3".
				if (id.GetValueOrDefault() < 0 & id.HasValue)
					validation.ReportIncorrectEntryValue(id.ToString());
				validation.Start(am.bkh(-420805212));
				string name = EntryName;
				if (name == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkh(-420760770));
				FolderElement parent = EntryParent;
				if (parent != null)
				{
					// Linked folders must be indirect. A link with no Ref is reported and then
					// still validated recursively with the same Validation.
					if ((parent.Ref == null) && (ValidationContext != null))
						ValidationContext.ReportNotIndirectObject();
					parent.Validate(validation);
				}
				validation.Start(am.bkh(-420796287));
				FolderElement child = EntryChild;
				if (child != null)
				{
					if ((child.Ref == null) && (ValidationContext != null))
						ValidationContext.ReportNotIndirectObject();
					child.Validate(validation);
				}
				validation.Start(am.bkh(-420744381));
				FolderElement next = EntryNext;
				if (next != null)
				{
					if ((next.Ref == null) && (ValidationContext != null))
						ValidationContext.ReportNotIndirectObject();
					next.Validate(validation);
				}
				validation.Start(am.bkh(-420796184));
				// The item element is validated without the Ref check that the folder links and
				// the image receive.
				CollectionItemElement collectionItem = EntryCI;
				if (collectionItem != null)
					collectionItem.Validate(validation);
				validation.Start(am.bkh(-420745454));
				// The text entries are only read, so any getter exception reaches ReportException.
				_ = EntryDesc;
				validation.Start(am.bkh(-420745354));
				_ = EntryCreationDate;
				validation.Start(am.bkh(-420745468));
				_ = EntryModDate;
				validation.Start(am.bkh(-420796191));
				ImageXObjectElement thumb = EntryThumb;
				if (thumb != null)
				{
					if ((thumb.Ref == null) && (ValidationContext != null))
						ValidationContext.ReportNotIndirectObject();
					thumb.Validate(validation);
				}
				validation.Start(am.bkh(-420796163));
				IList<double> free = EntryFree;
				if (free != null)
				{
					int count = free.Count;
					try
					{
						// free is the wrapper cached in mEntryFree, so the context set here is
						// always cleared in finally.
						mEntryFree.ValidationContext = (ValidationContext);
						for (int index = 0; index < count; index++)
						{
							_ = free[index];
						}
					}
					finally
					{
						mEntryFree.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException((Element)this, exception);
			}
			finally
			{
				// Clearing the context here keeps it from outliving this call, whether the call
				// returned early, completed or threw.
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
		public int? EntryID
		{
			get
			{
				return GetNum(am.bkh(-420805436));
			}
			set
			{
				SetNum(am.bkh(-420805436), value);
			}
		}
		public string EntryName
		{
			get
			{
				return GetString(am.bkh(-420805212));
			}
			set
			{
				SetString(am.bkh(-420805212), value);
			}
		}
		public FolderElement EntryParent
		{
			get
			{
				// Resolves the link on first access and caches it. The setter caches whatever
				// SetElement returns.
				if (mEntryParent == null)
					mEntryParent = (GetElement<FolderElement>(am.bkh(-420760770), true, null));
				return (mEntryParent);
			}
			set
			{
				mEntryParent = (SetElement<FolderElement>(am.bkh(-420760770), true, null, value));
			}
		}
		public FolderElement EntryChild
		{
			get
			{
				if (mEntryChild == null)
					mEntryChild = (GetElement<FolderElement>(am.bkh(-420796287), true, null));
				return (mEntryChild);
			}
			set
			{
				mEntryChild = (SetElement<FolderElement>(am.bkh(-420796287), true, null, value));
			}
		}
		public FolderElement EntryNext
		{
			get
			{
				if (mEntryNext == null)
					mEntryNext = (GetElement<FolderElement>(am.bkh(-420744381), true, null));
				return (mEntryNext);
			}
			set
			{
				mEntryNext = (SetElement<FolderElement>(am.bkh(-420744381), true, null, value));
			}
		}
		public CollectionItemElement EntryCI
		{
			get
			{
				if (mEntryCI == null)
					mEntryCI = (GetElement<CollectionItemElement>(am.bkh(-420796184), false, null));
				return (mEntryCI);
			}
			set
			{
				mEntryCI = (SetElement<CollectionItemElement>(am.bkh(-420796184), false, null, value));
			}
		}
		public string EntryDesc
		{
			get
			{
				return GetString(am.bkh(-420745454));
			}
			set
			{
				SetString(am.bkh(-420745454), value);
			}
		}
		public string EntryCreationDate
		{
			get
			{
				return GetString(am.bkh(-420745354));
			}
			set
			{
				SetString(am.bkh(-420745354), value);
			}
		}
		public string EntryModDate
		{
			get
			{
				return GetString(am.bkh(-420745468));
			}
			set
			{
				SetString(am.bkh(-420745468), value);
			}
		}
		public ImageXObjectElement EntryThumb
		{
			get
			{
				if (mEntryThumb == null)
					mEntryThumb = (GetElement<ImageXObjectElement>(am.bkh(-420796191), true, null));
				return (mEntryThumb);
			}
			set
			{
				mEntryThumb = (SetElement<ImageXObjectElement>(am.bkh(-420796191), true, null, value));
			}
		}
		public IList<double> EntryFree
		{
			get
			{
				if (mEntryFree == null)
					mEntryFree = (GetAtomicArrayElement<double>(am.bkh(-420796163), false, AtomicTypes.Numbers));
				return (mEntryFree);
			}
			set
			{
				mEntryFree = (SetAtomicArrayElement<double>(am.bkh(-420796163), AtomicTypes.Numbers, mEntryFree, value));
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Nulling every cached link and array forces the getters to re-resolve them from the
			// dictionary.
			mEntryParent = (null);
			mEntryChild = (null);
			mEntryNext = (null);
			mEntryCI = (null);
			mEntryThumb = (null);
			mEntryFree = (null);
		}
	}
}
