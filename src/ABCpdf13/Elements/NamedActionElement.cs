/*
 * Wraps an action dictionary that requires two entries. One entry must equal a single fixed name,
 * and the other, exposed as EntryN, must be one of four fixed names. Validate checks both entries
 * and reports missing or unexpected values, while constructors, Clone and version lookup follow
 * the same pattern as the other element classes.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class NamedActionElement : ActionElement
	{
		public NamedActionElement()
		{
		}

		public NamedActionElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			// Construction fails with ArgumentException when the atom cannot be assigned.
			if (!Assign(atom, host)) throw new System.ArgumentException("atom");
		}

		public NamedActionElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException("obj");
		}

		public NamedActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Unlike some other elements, the parameterless constructor leaves Indirect untouched,
			// so CreationOptions.Default keeps whatever the base class sets.
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Element.Clone<NamedActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These two keys are added after the base's required entries, so validation treats
			// both as mandatory.
			entries.AddRange(new [] {cq.from(K.h9), cq.from(K.fg)});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
				if (entry == cq.from(K.h9)) return PDFVersion.PDF10;
				else if (entry == cq.from(K.fg)) return PDFVersion.PDF10;
			return v;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// The finally block still clears the context and calls Finish when Start declines.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(cq.from(K.h9));
				string entryS = EntryS;
				// A null value is reported as missing only. The != null tests keep it from also
				// being reported as an incorrect value.
				if (entryS == null) validation.ReportMissingRequiredEntry();
				if (entryS != cq.from(K.hc) && entryS != null) validation.ReportIncorrectEntryValue(entryS);
				validation.Start(cq.from(K.fg));
				string entryN = EntryN;
				if (entryN == null) validation.ReportMissingRequiredEntry();
				// Any non-null value outside the four accepted names is reported as incorrect.
				if (entryN != cq.from(K.f9) && entryN != cq.from(K.g0) && entryN != cq.from(K.g9) && entryN != cq.from(K.h0) && entryN != null) validation.ReportIncorrectEntryValue(entryN);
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

		// type=Name, required=true, enum=NamedActionTypes
		public string EntryN
		{
			get { return GetName(cq.from(K.fg)); }
			set { SetName(cq.from(K.fg), value); }
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
