/*
 * Wraps a link annotation dictionary, exposing its entries as typed properties that read from and
 * write to the underlying dictionary atom. Element-valued entries are fetched on first read
 * through GetElement, kept in the protected m-fields, and dropped again by ClearCache. The name
 * entry goes straight to the dictionary on every access. Validate walks each entry in turn,
 * reporting problems to the shared Validation object. GetEntryVersion maps each key this class
 * knows to a PDF version once the base class has none for it.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class LinkAnnotationElement : AnnotationElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryDest;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected UriActionElement mEntryPA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryQuadPoints;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BorderStyleElement mEntryBS;
		/// <summary>
		/// New instances default to indirect objects. The relation constructor below overrides this
		/// only for the Direct or Indirect options, so Default keeps it.
		/// </summary>
		public LinkAnnotationElement() : base() { Indirect = true; }
		/// <summary>
		/// Throws ArgumentException when Assign returns false, so the caller never receives an
		/// instance that failed to bind to the atom.
		/// </summary>
		public LinkAnnotationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
		public LinkAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public LinkAnnotationElement(Element relation, Element.CreationOptions options = CreationOptions.Default) : this() { 
			if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Element.Clone<LinkAnnotationElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds this class's one required key after the base class's required keys, so callers
			// see both sets in one list.
			entries.AddRange(new string[] { am.bkh(-420772616) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base class entries take priority. Only when the base returns None are this class's
			// keys checked, and an unknown key falls through as None.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.None) return ver;
			if (entry == am.bkh(-420772616)) ver = PDFVersion.PDF10;
			else if (entry == am.bkh(-420750951)) ver = PDFVersion.PDF11;
			else if (entry == am.bkh(-420798415)) ver = PDFVersion.PDF10;
			else if (entry == am.bkh(-420745424)) ver = PDFVersion.PDF12;
			else if (entry == am.bkh(-420798420)) ver = PDFVersion.PDF13;
			else if (entry == am.bkh(-420798427)) ver = PDFVersion.PDF16;
			else if (entry == am.bkh(-420745682)) ver = PDFVersion.PDF16;
			return ver;
		}
		public override void Validate(Element.Validation validation)
		{
			try
			{
				// A false Start ends validation early. The finally block still clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so the checks below, including the QuadPoints array
				// reads, run with this context. It is reset in finally.
				ValidationContext = validation;
				validation.Start(am.bkh(-420772616));{
					var subtype = EntrySubtype;
					{
						// A missing value and a wrong value are reported separately: null gives a
						// missing-entry report, and any string other than the one allowed name
						// gives an incorrect-value report.
						if (subtype == null)
						{
							validation.ReportMissingRequiredEntry();
						}
						if (!(subtype == am.bkh(-420761918)) && subtype != null)
						{
							validation.ReportIncorrectEntryValue(subtype);
						}
					}
				}
				validation.Start(am.bkh(-420750951));{
					var value = EntryA;
					if (value != null) value.Validate(validation);
				}
				validation.Start(am.bkh(-420798415));{
					var value = EntryDest;
					if (value != null && (value.Atom is NameAtom))
					{
						var name = ((NameAtom)value.Atom).Text;
					}
					if (value != null && (value.Atom is StringAtom))
					{
						var text = ((StringAtom)value.Atom).Text;
					}
					if (value != null && value != null)
					{
						value.Validate(validation);
					}
				}
				validation.Start(am.bkh(-420745424));{
					var value = EntryH;
					// Null is allowed; any value outside the four accepted names is reported as
					// incorrect.
					if (!(value == am.bkh(-420743424)) && !(value == am.bkh(-420743416)) && !(value == am.bkh(-420747089)) && !(value == am.bkh(-420773322)) && value != null)
					{
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(am.bkh(-420798420));{
					var value = EntryPA;
					if (value != null) value.Validate(validation);
				}
				validation.Start(am.bkh(-420798427));{
					var value = EntryQuadPoints;
					if (value != null)
					{
						var count = value.Count;
						// The cached array is non-null here because reading EntryQuadPoints just
						// filled it. The context is attached only while its items are read and is
						// detached in finally even if a read throws.
						mEntryQuadPoints.ValidationContext = ValidationContext;
						try
						{
							for (var i = 0; i < count; ++i)
							{
								var item_ = value[i];
							}
						}
						finally
						{
							mEntryQuadPoints.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkh(-420745682));{
					var value = EntryBS;
					if (value != null) value.Validate(validation);
				}
			}
			catch(Exception exception)
			{
				// Exceptions raised while checking entries are reported against this element
				// instead of propagating to the caller.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// A action
		public ActionElement EntryA 
		{
			get
			{
				// The first read fetches and caches the element. A missing entry leaves the cache
				// null, so later reads look it up again.
				if (mEntryA == null) mEntryA = GetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory);
				return mEntryA;
			}
			set 
			{ 
				mEntryA = SetElement<ActionElement>(am.bkh(-420750951), false, ElementFactories.AutodetectFactory, value); 
			}
		}
		// Dest destination
		public Element EntryDest 
		{
			get
			{
				if (mEntryDest == null)
				{
					// Resolve is used only for the type test. The wrapper built for a name or
					// string keeps the original atom rather than the resolved one.
					var atom = DictAtom[am.bkh(-420798415)];
					var realized = Host.Resolve(atom);
					if (realized != null)
					{
						// Name and string values are wrapped as a plain Element. Any other
						// resolved value goes through the factory as a DestinationElement.
						if (realized is NameAtom) mEntryDest = new Element(atom, Host); 
						else if (realized is StringAtom) mEntryDest = new Element(atom, Host); 
						else mEntryDest = GetElement<DestinationElement>(am.bkh(-420798415), false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryDest;
			}
			set
			{
				// Names and strings are stored as plain elements and DestinationElement values
				// keep their type. Null removes the entry by passing neither a factory nor a
				// value.
				if (value != null && value.Atom is NameAtom) mEntryDest = SetElement<Element>(am.bkh(-420798415), false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom) mEntryDest = SetElement<Element>(am.bkh(-420798415), false, ElementFactories.AutodetectFactory, value);
				else if (value is DestinationElement) mEntryDest = SetElement<DestinationElement>(am.bkh(-420798415), false, ElementFactories.AutodetectFactory, value as DestinationElement);
				else if (value != null) mEntryDest = SetElement<Element>(am.bkh(-420798415), false, ElementFactories.AutodetectFactory, value);
				else mEntryDest = SetElement<Element>(am.bkh(-420798415), false, null, null);
			}
		}
		// H name
		public string EntryH 
		{ 
			// Not cached: each get and set goes straight to the dictionary, so ClearCache has
			// nothing to reset for it.
			get { return GetName(am.bkh(-420745424)); }
			set { SetName(am.bkh(-420745424), value); } 
		}
		// PA uriAction
		public UriActionElement EntryPA 
		{
			get
			{
				if (mEntryPA == null) mEntryPA = GetElement<UriActionElement>(am.bkh(-420798420), false, null);
				return mEntryPA;
			}
			set 
			{ 
				mEntryPA = SetElement<UriActionElement>(am.bkh(-420798420), false, null, value); 
			}
		}
		// QuadPoints numbers
		public IList<double> EntryQuadPoints 
		{
			get
			{
				if (mEntryQuadPoints == null) mEntryQuadPoints = GetAtomicArrayElement<double>(am.bkh(-420798427), false, AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			set 
			{ 
				// Passes the current cached array along with the new list, and keeps whatever
				// array comes back as the new cache.
				mEntryQuadPoints = SetAtomicArrayElement<double>(am.bkh(-420798427), AtomicTypes.Numbers, mEntryQuadPoints, value); 
			}
		}
		// BS borderStyle
		public BorderStyleElement EntryBS 
		{
			get
			{
				if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(am.bkh(-420745682), false, null);
				return mEntryBS;
			}
			set 
			{ 
				mEntryBS = SetElement<BorderStyleElement>(am.bkh(-420745682), false, null, value); 
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping every cached wrapper makes the next property read fetch again from the
			// dictionary instead of returning a stale object.
			mEntryA = null;
			mEntryDest = null;
			mEntryPA = null;
			mEntryQuadPoints = null;
			mEntryBS = null;
		}
	}
}
