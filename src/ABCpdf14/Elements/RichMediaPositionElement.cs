namespace WebAlvetor.ABCpdf14.Elements
{
	using System;

	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	/// <summary>
	/// The RichMediaPosition class represents PDF richmediaposition.
	/// </summary>
	/// <preliminary/>
	public class RichMediaPositionElement : Element
	{
		/// <summary>
		/// Create a new PDF RichMediaPosition.
		/// </summary>
		public RichMediaPositionElement() : base()
		{
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaPositionElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			// Throws unless the atom is a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(KnownXrefIndex.Frac(-420744256));
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaPositionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(KnownXrefIndex.Frac(-420744436));
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public RichMediaPositionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct option changes the flag.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, IndirectObject host)
		{
			// A dictionary is required for the name and real accessors below.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override object Clone() { return Element.Clone<RichMediaPositionElement>(this, Indirect); }

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// The base version wins when it is not Any.
			if (result != PDFVersion.Any) return result;
			// Type, HAlign, VAlign, HOffset and VOffset all need PDF 1.7 extension level 3.
			if (entry == KnownXrefIndex.Frac(-420760090)) result = PDFVersion.PDF17Extension3;
			else if (entry == KnownXrefIndex.Frac(-420782313) ||
					 entry == KnownXrefIndex.Frac(-420782336) ||
					 entry == KnownXrefIndex.Frac(-420782211) ||
					 entry == KnownXrefIndex.Frac(-420782225)) result = PDFVersion.PDF17Extension3;
			return result;
		}
		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, the early return still runs Finish through the finally
				// block.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(KnownXrefIndex.Frac(-420760090));
				string type = EntryType;
				if (type != KnownXrefIndex.Frac(-420794147) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(KnownXrefIndex.Frac(-420782313));
				string halign = EntryHAlign;
				// HAlign and VAlign share the same three allowed names. A missing entry is
				// accepted.
				if (halign != KnownXrefIndex.Frac(-420782247) && halign != KnownXrefIndex.Frac(-420782252) &&
					halign != KnownXrefIndex.Frac(-420782271) && halign != null) validation.ReportIncorrectEntryValue(halign);
				validation.Start(KnownXrefIndex.Frac(-420782336));
				string valign = EntryVAlign;
				if (valign != KnownXrefIndex.Frac(-420782247) && valign != KnownXrefIndex.Frac(-420782252) &&
					valign != KnownXrefIndex.Frac(-420782271) && valign != null) validation.ReportIncorrectEntryValue(valign);
				validation.Start(KnownXrefIndex.Frac(-420782211));
				double? hoffset = EntryHOffset;
				// On a double? the comparison is false for null, so an absent offset is not
				// reported. Zero and negative values are reported: 0 and -1.5 are rejected, and
				// 0.1 passes.
				if (hoffset <= 0) validation.ReportIncorrectEntryValue(hoffset.ToString());
				validation.Start(KnownXrefIndex.Frac(-420782225));
				double? voffset = EntryVOffset;
				// A missing VOffset passes and a value outside -50 to 50 is reported.
				if (voffset < -50 || voffset > 50) validation.ReportIncorrectEntryValue(voffset.ToString());
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Gets or sets the <code>Type</code> entry.
		/// </summary>
		public string EntryType
		{
			get { return GetName(KnownXrefIndex.Frac(-420760090)); }
			set { SetName(KnownXrefIndex.Frac(-420760090), value); }
		}

		/// <summary>
		/// Gets or sets the <code>HAlign</code> entry.
		/// </summary>
		public string EntryHAlign
		{
			get { return GetName(KnownXrefIndex.Frac(-420782313)); }
			set { SetName(KnownXrefIndex.Frac(-420782313), value); }
		}

		/// <summary>
		/// Gets or sets the <code>VAlign</code> entry.
		/// </summary>
		public string EntryVAlign
		{
			get { return GetName(KnownXrefIndex.Frac(-420782336)); }
			set { SetName(KnownXrefIndex.Frac(-420782336), value); }
		}

		/// <summary>
		/// Gets or sets the <code>HOffset</code> entry.
		/// </summary>
		public double? EntryHOffset
		{
			get { return GetReal(KnownXrefIndex.Frac(-420782211)); }
			set { SetReal(KnownXrefIndex.Frac(-420782211), value); }
		}

		/// <summary>
		/// Gets or sets the <code>VOffset</code> entry.
		/// </summary>
		public double? EntryVOffset
		{
			get { return GetReal(KnownXrefIndex.Frac(-420782225)); }
			set { SetReal(KnownXrefIndex.Frac(-420782225), value); }
		}

		/// <summary>
		/// Supports the infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public override void ClearCache()
		{
			// There are no cached child elements here, since every entry is read directly from the
			// dictionary.
			base.ClearCache();
		}
	}
}
