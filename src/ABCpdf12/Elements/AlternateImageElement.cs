/*
 * Wraps a dictionary atom that holds a required image XObject, an optional boolean and an optional
 * content group. Construction follows the same pattern as the other element classes: wrap an
 * existing atom or object, or create a new dictionary in a related element's host. The two element
 * entries are read lazily into cached fields that ClearCache drops. Validate checks the image and
 * the content group by delegating to their own Validate methods.
 */
using ns2;
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class AlternateImageElement : Element
	{
		/// <summary>
		/// Caches for EntryImage and EntryOC; a null field makes the getter read the entry again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntryImage;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentGroupElement mEntryOC;

		public AlternateImageElement()
		{
		}

		public AlternateImageElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		public AlternateImageElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		public AlternateImageElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				base.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				base.Indirect = false;
			}
			Create(relation.Host);
		}

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			if (base.Assign(atom, host))
			{
				return base.Atom is DictAtom;
			}
			return false;
		}

		public override object Clone()
		{
			return Element.Clone(this, base.Indirect);
		}

		/// <summary>
		/// The key used by EntryImage is listed as required, matching the required flag its getter
		/// and setter pass.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[1] { am.bkh(-420743785) });
		}

		/// <summary>
		/// Keys of EntryImage and EntryDefaultForPrinting give PDF10 and the EntryOC key gives
		/// PDF15, unless the base already returned a non-default version.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != default(PDFVersion))
			{
				return entryVersion;
			}
			if (entry == am.bkh(-420743785) || entry == am.bkh(-420743805))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420743704))
			{
				return PDFVersion.PDF15;
			}
			return entryVersion;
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
				validation.Start(am.bkh(-420743785));
				ImageXObjectElement entryImage = EntryImage;
				if (entryImage == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryImage != null)
				{
					// The image must be stored by reference. A direct dictionary is reported as
					// not indirect but is still validated.
					if (entryImage.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryImage.Validate(validation);
				}
				validation.Start(am.bkh(-420743805));
				bool? entryDefaultForPrinting = EntryDefaultForPrinting;
				validation.Start(am.bkh(-420743704));
				OptionalContentGroupElement entryOC = EntryOC;
				if (entryOC != null)
				{
					entryOC.Validate(validation);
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

		public ImageXObjectElement EntryImage
		{
			get
			{
				if (mEntryImage == null)
				{
					mEntryImage = GetElement<ImageXObjectElement>(am.bkh(-420743785), true, null);
				}
				return mEntryImage;
			}
			set
			{
				// The cache is refreshed from SetElement's return value.
				mEntryImage = SetElement(am.bkh(-420743785), required: true, null, value);
			}
		}

		public bool? EntryDefaultForPrinting
		{
			get
			{
				return GetBool(am.bkh(-420743805));
			}
			set
			{
				SetBool(am.bkh(-420743805), value);
			}
		}

		public OptionalContentGroupElement EntryOC
		{
			get
			{
				if (mEntryOC == null)
				{
					mEntryOC = GetElement<OptionalContentGroupElement>(am.bkh(-420743704), false, null);
				}
				return mEntryOC;
			}
			set
			{
				mEntryOC = SetElement(am.bkh(-420743704), required: false, null, value);
			}
		}

		/// <summary>
		/// Dropping both caches makes the next getter calls re-read the entries from the
		/// dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryImage = null;
			mEntryOC = null;
		}
	}
}
