/*
 * Extends the action element with a required S name, a required T entry that can take several
 * forms, and an optional boolean H. The EntryT getter resolves the stored atom and chooses a
 * wrapper by the atom's resolved kind: a plain element for a string, an array element for an
 * array, and an annotation element otherwise. The result is cached in mEntryT until ClearCache
 * runs. The setter tests the same kinds in a fixed order. Validate checks S against one fixed
 * name, validates T according to its form, and reads H.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements
{
	using am = AtomFactory;

	// Hide Action
	public class HideActionElement : ActionElement
	{
		// construction ---
		public HideActionElement()
			: base()
		{}

		public HideActionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}

		public HideActionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		public HideActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;

			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		// Element ---
		public override object Clone()
		{
			return Element.Clone<HideActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both S and T are listed as required, matching the two missing-entry checks that
			// Validate can reach.
			entries.AddRange(new []{ am.bkh(-420750033), am.bkh(-420746848) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10)
				return version;

			// A version above PDF10 from the base class is kept; the three listed keys and any
			// other key give PDF10.
			if (entry == am.bkh(-420750033))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420746848))
				version = PDFVersion.PDF10;
			else if (entry == am.bkh(-420745424))
				version = PDFVersion.PDF10;

			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false the early return still runs the finally block, so
				// Finish is called in every case.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;
			
				validation.Start(am.bkh(-420750033)); // S
				var sEntryS = EntryS;
				if (sEntryS != null)
				{
					// !REQUIRED
					if (sEntryS != am.bkh(-420744026))
						validation.ReportIncorrectEntryValue(sEntryS);
				}
				else
				{
					// Only an absent S is reported as missing; a present S with another value
					// takes the incorrect-value branch above.
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420746848)); // T
				Element oEntryT;
				{
					// Reading EntryT fills mEntryT, so the checks below work on the cached
					// element.
					oEntryT = EntryT;
				
					if (oEntryT != null && oEntryT.Atom is StringAtom)
					{
						var sText = ((StringAtom)oEntryT.Atom).Text;
					}
				
					// The test compares the open generic definition, so any ArrayElement<>
					// instance matches; each non-null item is then validated through
					// IList<Element>.
					if (oEntryT != null && oEntryT.GetType().IsGenericType && oEntryT.GetType().GetGenericTypeDefinition() == typeof (ArrayElement<>))
					{
						var itemAsList = (IList<Element>)(object)oEntryT;
						if (itemAsList != null)
						{
							int nCntList = itemAsList.Count;
							for (var i = 0; i < nCntList; i++)
							{
								var itemInList = itemAsList[i];
								if (itemInList != null)
									itemInList.Validate(validation);
							}
						}
					}
					// After any item checks, the T element itself is validated, whatever its form.
					if (oEntryT != null && oEntryT != null)
						oEntryT.Validate(validation);
				}

				validation.Start(am.bkh(-420745424)); // H
				var bEntryH = EntryH;
			}
			catch (Exception exception)
			{
				// Any exception from the T branches is reported against this element, and the
				// checks after it are skipped.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entries ---
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryT;
		public Element EntryT
		{
			get
			{
				if (mEntryT == null)
				{
					// The raw atom is kept apart from the resolved one: for a string target the
					// wrapper is built on atomEntry, so an indirect reference to a string stays a
					// reference inside the element.
					Atom atomEntry = DictAtom[am.bkh(-420746848)];
					Atom atomResolved = Host.Resolve(atomEntry);
					// When the entry is absent, resolving gives null and mEntryT stays null, so
					// the next read looks the entry up again.
					if (atomResolved != null)
					{
						if (atomResolved is StringAtom)
							mEntryT = new Element(atomEntry, Host);
						else if (atomResolved is ArrayAtom)
							mEntryT = GetArrayElement<Element>(am.bkh(-420746848), true, ElementFactories.AutodetectFactory);
						else
							mEntryT = GetElement<AnnotationElement>(am.bkh(-420746848), true, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryT;
			}
			set
			{
				// The tests run in this order: string atom, array element, annotation, any other
				// element, then null; an annotation that is also an array element would take the
				// array branch.
				if (value != null && value.Atom is StringAtom)
					mEntryT = SetElement<Element>(am.bkh(-420746848), default(bool), ElementFactories.AutodetectFactory, value);
				else if (value is ArrayElement<Element>)
					mEntryT = SetArrayElement<Element>(am.bkh(-420746848), true, default(bool), default(bool), ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else if (value is AnnotationElement)
					mEntryT = SetElement<AnnotationElement>(am.bkh(-420746848), true, ElementFactories.AutodetectFactory, value as AnnotationElement);
				else if (value != null)
					mEntryT = SetElement<Element>(am.bkh(-420746848), true, ElementFactories.AutodetectFactory, value);
				else
					mEntryT = SetElement<Element>(am.bkh(-420746848), false, null, null);
			}
		}

		public bool? EntryH
		{
			get { return GetBool(am.bkh(-420745424)); }
			set { SetBool(am.bkh(-420745424), value); }
		}

		// Element ---
		public override void ClearCache()
		{
			base.ClearCache();
		
			// Clearing mEntryT makes the next EntryT read pick the wrapper again from the current
			// atom.
			mEntryT = null;
		}
	}
}
