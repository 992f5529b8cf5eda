/*
 * Specializes the content-set dictionary for page sets, keeping the base arrays and adding two
 * optional string entries, EntryT and EntryTID. It adds no cached fields, so both strings are read
 * from the dictionary on every access and ClearCache only defers to the base class. Validate runs
 * the base content-set checks first and then narrows the accepted EntryS value.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class WebCapturePageSetElement : WebCaptureContentSetElement
	{
		public WebCapturePageSetElement()
		{
		}
		public WebCapturePageSetElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkh(-420744256));
			}
		}
		public WebCapturePageSetElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkh(-420744436));
			}
		}
		public WebCapturePageSetElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// This key is appended after the four that the base class adds.
			entries.AddRange(new string[1] { am.bkh(-420750033) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0)
			{
				return result;
			}
			// EntryS is already covered by the base override, so this branch decides the version
			// only for the two string keys.
			if (entry == am.bkh(-420750033) || entry == am.bkh(-420746848) || entry == am.bkh(-420789989))
			{
				result = PDFVersion.PDF10;
			}
			return result;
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
				base.ValidationContext = validation;
				validation.Start(am.bkh(-420750033));
				string entryS = EntryS;
				if (entryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// Beyond the base check on EntryS, only the single page-set name passes here, so a
				// value the base accepts can still be reported.
				if (!(entryS == am.bkh(-420793588)) && entryS != null)
				{
					validation.ReportIncorrectEntryValue(entryS);
				}
				validation.Start(am.bkh(-420746848));
				// Both strings are optional and only read, so a failed read is caught and reported
				// against this element.
				_ = EntryT;
				validation.Start(am.bkh(-420789989));
				_ = EntryTID;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				base.ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryT
		{
			get
			{
				return GetString(am.bkh(-420746848));
			}
			set
			{
				SetString(am.bkh(-420746848), value);
			}
		}
		public string EntryTID
		{
			get
			{
				return GetString(am.bkh(-420789989));
			}
			set
			{
				SetString(am.bkh(-420789989), value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
