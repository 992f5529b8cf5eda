/*
 * Wraps a PDF dictionary atom as a typed element and checks five of its entries. A constructor
 * either binds an existing atom or indirect object, throwing ArgumentException when binding fails,
 * or creates a new object in the host of a related element. Validate visits the entries in a fixed
 * order and calls validation.Start before each, so that later reports refer to that entry. It
 * keeps the validation in ValidationContext until its finally block clears it. ClearCache drops
 * the cached colour-space element, so the next read rebuilds it from the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	using am = AtomFactory;

	// Group Attributes Dictionary
	public class GroupAttributesElement : Element
	{
		// construction ---
		public GroupAttributesElement()
			: base()
		{}

		public GroupAttributesElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails when the base binding fails or when the bound atom is not a dictionary,
			// so any other atom makes this constructor throw.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		public GroupAttributesElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
	}

		/// <summary>
		/// With CreationOptions.Default neither branch runs, and Indirect keeps the value set by
		/// the base constructor; relation must be non-null because its Host is dereferenced.
		/// </summary>
		public GroupAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		// Element ---
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits, so the dictionary test runs only after the base binding
			// succeeded.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<GroupAttributesElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The one required key is the same key that Validate checks as S and reports as
			// missing when it is absent.
			entries.AddRange(new []{ am.bkh(-420750033) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version above PDF10 from the base class is returned unchanged; every listed key
			// also maps to PDF10, and so does an unlisted key.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
				return version;

			if (entry == am.bkh(-420760090))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420750033))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420770952))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420743416))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420755886))
				version = PDFVersion.PDF10;

			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false the method returns at once, but the finally block still
				// clears ValidationContext and calls Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;
			
				validation.Start(am.bkh(-420760090)); // Type
				var sEntryType = EntryType;
				if (sEntryType != null)
				{
					if (sEntryType != am.bkh(-420790510))
						validation.ReportIncorrectEntryValue(sEntryType);
				}

				// A present S must equal one fixed name, and any other value is reported as
				// incorrect; an absent S is reported as a missing required entry instead.
				validation.Start(am.bkh(-420750033)); // S
				var sEntryS = EntryS; // !REQUIRED
				if (sEntryS != null)
				{
					// !REQUIRED
					if (sEntryS != am.bkh(-420793547))
						validation.ReportIncorrectEntryValue(sEntryS);
				}
				else
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420770952)); // CS
				var oEntryCS = EntryCS;
				if (oEntryCS != null)
				{
					// The colour space runs its own checks within the same validation, while CS is
					// the current entry.
					oEntryCS.Validate(validation);
				}

				validation.Start(am.bkh(-420743416)); // I
				var bEntryI = EntryI;

				validation.Start(am.bkh(-420755886)); // K
				var bEntryK = EntryK;
			}
			catch (Exception exception)
			{
				// An exception skips the remaining entries and is reported against this element
				// instead of being thrown to the caller.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entries ---
		public string EntryType
		{
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}

		public string EntryS
		{
			get { return GetName(am.bkh(-420750033)); }
			set { SetName(am.bkh(-420750033), value); }
		}

		// Element
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryCS;
		public ColorSpaceElement EntryCS
		{
			get
			{
				// The colour space is built through ColorSpaceFactory on first read and cached; a
				// null result is not cached, so the lookup runs again on the next read.
				if (mEntryCS == null)
				    mEntryCS = GetElement<ColorSpaceElement>(am.bkh(-420770952), default(bool), ElementFactories.ColorSpaceFactory);
				return mEntryCS;
			}
			// The element returned by SetElement becomes the cached value, so the getter returns
			// it without another lookup.
			set { mEntryCS = SetElement<ColorSpaceElement>(am.bkh(-420770952), default(bool), ElementFactories.ColorSpaceFactory, value); }
		}

		public bool? EntryI
		{
			get { return GetBool(am.bkh(-420743416)); }
			set { SetBool(am.bkh(-420743416), value); }
		}

		public bool? EntryK
		{
			get { return GetBool(am.bkh(-420755886)); }
			set { SetBool(am.bkh(-420755886), value); }
		}

		// Element ---
		public override void ClearCache()
		{
			base.ClearCache();
		
			// Clearing the field makes the next EntryCS read rebuild the element from the
			// dictionary.
			mEntryCS = null;
		}
	}
}
