/*
 * Wraps a type 4 function that lives in a PDF stream object. The constructors either wrap an
 * existing atom or indirect object, throwing ArgumentException when Assign rejects it, or create a
 * fresh stream in the relation's host soup. Validation checks the stream, then checks that
 * FunctionType is present and equals 4.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class Type4FunctionElement : FunctionElement
	{
		public Type4FunctionElement()
		{
			// New instances default to indirect, and the relation constructor changes this only
			// for an explicit Indirect or Direct option.
			Indirect = true;
		}
		public Type4FunctionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(PDFKey);
		}
		public Type4FunctionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(PDFKey);
		}
		public Type4FunctionElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this()
		{
			if (options == Element.CreationOptions.Indirect) Indirect = true;
			if (options == Element.CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Rejects any object that is not a stream, so the atom-and-host constructor throws for
			// a plain dictionary.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "FunctionType" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Finds the version in three steps: the base class, then the stream's own entries,
			// then the local table, where only FunctionType maps to PDF 1.0. Any other key stays
			// Undetermined.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undetermined) return version;
			StreamElement streamElement = StreamElement;
			if (streamElement != null)
			{
				version = streamElement.GetEntryVersion(entry);
				if (version != PDFVersion.Undetermined) return version;
			}
			if (entry == "FunctionType") version = PDFVersion.PDF10;
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext is cleared on every path.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				StreamElement streamElement = StreamElement;
				if (streamElement != null) streamElement.Validate(validation);
				if (streamElement == null) validation.ReportMissingRequiredEntry();
				validation.Start("FunctionType");
				int? entryFunctionType = EntryFunctionType;
				if (!entryFunctionType.HasValue) validation.ReportMissingRequiredEntry();
				// A present value other than 4, say 0, is reported with its text "0". A missing
				// value was already reported on the line above.
				if (entryFunctionType != null && entryFunctionType != 4) validation.ReportIncorrectEntryValue(entryFunctionType.ToString());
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
		public StreamElement StreamElement { get { return GetStreamElement(); } }
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
