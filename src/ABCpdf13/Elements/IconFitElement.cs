/*
 * Wraps an icon-fit dictionary with two name entries, a numeric array A and a boolean FB. Validate
 * checks SW against four allowed names and S against two allowed names. It checks that A has
 * exactly two items and reads FB. A is cached as an atomic array, and during validation that array
 * has this validation set as its context. GetEntryVersion dates FB at PDF 1.5 and the other listed
 * keys at PDF 1.0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	using am = AtomFactory;

	// Icon Fit Dictionary
	public class IconFitElement : Element
	{
		// construction ---
		public IconFitElement()
			: base()
		{}

		public IconFitElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		public IconFitElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		public IconFitElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			// Only a successful base binding to a dictionary atom is accepted, so the constructors
			// throw for any other atom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<IconFitElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
				return version;

			// The key checked under FB gives PDF15 when the base class returned PDF10; the other
			// three keys, and any unlisted key, give PDF10.
			if (entry == am.bkh(-420795088))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420750033))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420750951))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420795095))
				version = PDFVersion.PDF15;

			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;
			
				validation.Start(am.bkh(-420795088)); // SW
				var sEntrySW = EntrySW;
				if (sEntrySW != null)
				{
					// SW may be absent; when present, any name other than the four allowed ones is
					// reported as incorrect.
					if (sEntrySW != am.bkh(-420750951) && sEntrySW != am.bkh(-420754515) && sEntrySW != am.bkh(-420750033) && sEntrySW != am.bkh(-420743424))
						validation.ReportIncorrectEntryValue(sEntrySW);
				}

				validation.Start(am.bkh(-420750033)); // S
				var sEntryS = EntryS;
				if (sEntryS != null)
				{
					// S is checked the same way, against two allowed names.
					if (sEntryS != am.bkh(-420750951) && sEntryS != am.bkh(-420773322))
						validation.ReportIncorrectEntryValue(sEntryS);
				}

				validation.Start(am.bkh(-420750951)); // A
				var nEntryA = EntryA;
				if (nEntryA != null)
				{
					int nCnt = nEntryA.Count;
					// A must hold exactly two numbers: a three-item array reports the expected
					// count 2 against the actual count 3, and the loop then still reads all three
					// items.
					if (nCnt != 2)
						validation.ReportIncorrectNumberOfEntries(2, nCnt);
				
					try
					{
						// mEntryA is the same array that EntryA returned, so its items are read
						// with this validation as its context, and the finally block resets that
						// context.
						mEntryA.ValidationContext = ValidationContext;
						for (var i = 0; i < nCnt; i++)
						{
							var r1 = nEntryA[i];
						}
					}
					finally
					{
						mEntryA.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420795095)); // FB
				var bEntryFB = EntryFB;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entries ---
		public string EntrySW
		{
			get { return GetName(am.bkh(-420795088)); }
			set { SetName(am.bkh(-420795088), value); }
		}

		public string EntryS
		{
			get { return GetName(am.bkh(-420750033)); }
			set { SetName(am.bkh(-420750033), value); }
		}

		// A
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA;
		public IList<double> EntryA
		
		{
			get
			{
				// A null result is not cached, so an absent A entry is looked up again on each
				// read.
				if (mEntryA == null)
					mEntryA = GetAtomicArrayElement<double>(am.bkh(-420750951), default(bool), AtomicTypes.Numbers);
				return mEntryA;
			}
			set { mEntryA = SetAtomicArrayElement<double>(am.bkh(-420750951), AtomicTypes.Numbers, mEntryA, value); }
		}

		public bool? EntryFB
		{
			get { return GetBool(am.bkh(-420795095)); }
			set { SetBool(am.bkh(-420795095), value); }
		}

		// Element ---
		public override void ClearCache()
		{
			base.ClearCache();
		
			// Resetting mEntryA makes the next EntryA read rebuild the array from the dictionary.
			mEntryA = null;
		}
	}
}
