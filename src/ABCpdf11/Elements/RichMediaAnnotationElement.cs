/*
 * Wraps a PDF rich media annotation dictionary, giving typed access to its RichMediaSettings and
 * RichMediaContent entries and checking them. Each entry getter loads its child element on first
 * use and keeps it in a protected field. The setters write through and refresh that field, and
 * ClearCache empties the fields so the next read loads them again. Validate walks the entries in
 * order and hands each child element to its own Validate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class RichMediaAnnotationElement : AnnotationElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaSettingsElement mEntryRichMediaSettings;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaContentElement mEntryRichMediaContent;

		public RichMediaAnnotationElement() : base()
		{
			// New rich media annotations default to being indirect objects; the relation
			// constructor below changes this only for the Indirect or Direct options.
			Indirect = true;
		}

		public RichMediaAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		public RichMediaAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		public RichMediaAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		override public object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "Subtype", "RichMediaContent" });
		}

		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Entries known to the base class keep the base version; only when it returns None are
			// this class's own entries looked up, and an unknown name such as Foo still returns
			// None.
			if (version != PDFVersion.None)
				return version;
			switch (entry)
			{
				case "Subtype":
					return PDFVersion.PDF17Extension3;
				case "RichMediaSettings":
					return PDFVersion.PDF17Extension3;
				case "RichMediaContent":
					return PDFVersion.PDF17Extension3;
				default:
					break;
			}
			return PDFVersion.None;
		}

		override public void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext is cleared.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Subtype");
				string entry_Subtype = EntrySubtype;
				if (entry_Subtype == null)
					validation.ReportMissingRequiredEntry();
				// A null Subtype was already reported as missing above, so the default branch
				// skips null to avoid a second report; a value such as Link is reported as
				// incorrect.
				switch (entry_Subtype)
				{
					case "RichMedia":
						break;
					default:
						if (entry_Subtype != null)
							validation.ReportIncorrectEntryValue(entry_Subtype);
						break;
				}

				validation.Start("RichMediaSettings");
				RichMediaSettingsElement entry_RichMediaSettings = EntryRichMediaSettings;
				if (entry_RichMediaSettings != null)
					entry_RichMediaSettings.Validate(validation);

				// RichMediaContent is required: when absent it is reported missing, otherwise its
				// own Validate runs.
				validation.Start("RichMediaContent");
				RichMediaContentElement entry_RichMediaContent = EntryRichMediaContent;
				if (entry_RichMediaContent == null)
					validation.ReportMissingRequiredEntry();
				if (entry_RichMediaContent != null)
					entry_RichMediaContent.Validate(validation);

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

		public RichMediaSettingsElement EntryRichMediaSettings
		{
			get
			{
				if (mEntryRichMediaSettings == null)
					mEntryRichMediaSettings = GetElement<RichMediaSettingsElement>("RichMediaSettings");
				return mEntryRichMediaSettings;
			}
			set { mEntryRichMediaSettings = SetElement<RichMediaSettingsElement>("RichMediaSettings", false, null, value); }
		}

		public RichMediaContentElement EntryRichMediaContent
		{
			get
			{
				if (mEntryRichMediaContent == null)
					mEntryRichMediaContent = GetElement<RichMediaContentElement>("RichMediaContent");
				return mEntryRichMediaContent;
			}
			set { mEntryRichMediaContent = SetElement<RichMediaContentElement>("RichMediaContent", false, null, value); }
		}

		override public void ClearCache()
		{
			base.ClearCache();
			mEntryRichMediaSettings = null;
			mEntryRichMediaContent = null;
		}
	}
}
