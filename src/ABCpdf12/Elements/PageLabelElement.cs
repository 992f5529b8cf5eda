using System;

#pragma warning disable 0419 // Ambiguous reference in cref attribute

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Typed view of a page label dictionary, giving the numbering style, prefix and start value
	/// for a range of pages.
	/// </summary>
	public class PageLabelElement : Element
	{
		#region Constructors
		public PageLabelElement() : base() {}
			
		/// <summary>
		/// Throws ArgumentException when the atom cannot be assigned or is not a dictionary.
		/// </summary>
		public PageLabelElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException("atom"); }
		public PageLabelElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException("atom"); }
		public PageLabelElement(Element relation, CreationOptions options = CreationOptions.Default) : base()
		{
			// Default leaves Indirect untouched, so only an explicit Indirect or Direct option
			// changes it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}

		public override System.Object Clone()
		{
			return Clone<PageLabelElement>(this, Indirect);
		}

		/// <summary>
		/// Retrieves the PDF version a given entry was introduced.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// A version known to the base class takes precedence; every key defined here dates
			// from PDF 1.0.
			if (v != PDFVersion.Unspecified) return v;
			switch (entry)
			{
				case Names.Type: return PDFVersion.PDF10;
				case Names.S: return PDFVersion.PDF10;
				case Names.P: return PDFVersion.PDF10;
				case Names.St: return PDFVersion.PDF10;
			}
			return PDFVersion.Unspecified;
		}
		#endregion
		#region Validation
		/// <summary>
		/// Validates the entries of this element.
		/// </summary>
		/// <param name="validation"></param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Names.Type);
				var entryType = EntryType;
				// A missing Type is allowed; only a present value other than PageLabel is
				// reported.
				if (entryType != Names.PageLabel && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(Names.S);
				var entryS = EntryS;
				// S must be absent or one of the five numbering style names; any other name is
				// reported, but reading carries on.
				if (entryS != Names.FormatD && entryS != Names.FormatLa && entryS != Names.FormatRa && entryS != Names.FormatLr && entryS != Names.FormatRr && entryS != null) validation.ReportIncorrectEntryValue(entryS);
				validation.Start(Names.P);
				// P and St are only read, so an unreadable value surfaces through the exception
				// handler below.
				_ = EntryP;
				validation.Start(Names.St);
				_ = EntrySt;
			}
			catch (Exception e)
			{
				// An exception is reported against this element rather than thrown, so validation
				// of the rest of the document goes on.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries Getters and Setters
		/// <summary>
		/// Specifies the type of the PDF object that this dictionary describes; if present, shall be Page Label for a page label dictionary.
		/// </summary>
		public String EntryType
		{
			get { return GetName(Names.Type);  }
			set { SetName(Names.Type, value); }
		}

		/// <summary>
		/// The numbering style that shall be used for the numeric portion of each page label. If the value of this entry is not one of the valid page label numbering styles, no leading number shall be used to form the page label; however, a page prefix shall still be used. If no value is specified, no numeric portion shall be used to construct the page label.
		/// </summary>
		public String EntryS
		{
			get { return GetName(Names.S);  }
			set { SetName(Names.S, value); }
		}

		/// <summary>
		/// A text string that shall be used as prefix for the numeric portion of the corresponding page label; this string shall be a parameter of the numbering style specified by the S entry. If the value of the S dictionary member is not specified, this parameter shall denote a sole base label for every page (e.g., a base label of "A" denotes that every page in this range is labeled with the letter "A"). If this member is not included, the prefix is assumed to be the empty string.
		/// </summary>
		public String EntryP
		{
			get { return GetString(Names.P);  }
			set { SetString(Names.P, value); }
		}

		/// <summary>
		/// The value of the numeric portion for the first page label in the range. The PDF format supports only integers (i.e., non-negative decimal numbers) as starting value. If this entry is absent, its value shall be assumed to be 1.
		/// </summary>
		public Int32? EntrySt
		{
			// Null means the entry is absent.
			get { return GetNum(Names.St);  }
			set { SetNum(Names.St, value); }
		}

		#endregion
		/// <summary>
		/// Clears cached entry value.
		/// </summary>
		public override void ClearCache()
		{
			// This type has no cached entries of its own, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
