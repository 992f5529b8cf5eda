/*
 * Wraps a rich media execute action that names a target annotation TA, an optional target instance
 * TI and a command dictionary CMD. Getters cache each child element after the first load, and
 * ClearCache drops them all. Validate checks the action subtype S and requires TA and CMD. It
 * reports TA or TI when they are not indirect, then recurses into each child so the annotation,
 * instance and command are checked by their own rules.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class RichMediaExecuteActionElement : ActionElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaAnnotationElement mEntryTA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaInstanceElement mEntryTI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaCommandElement mEntryCMD;

		public RichMediaExecuteActionElement() : base()
		{
		}

		public RichMediaExecuteActionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		public RichMediaExecuteActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}

		public RichMediaExecuteActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// S, TA and CMD are appended to whatever the base action requires; TI is left out
			// because it is optional.
			entries.AddRange(new string[] { "S", "TA", "CMD" });
		}

		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch (entry)
			{
				case "S":
					return PDFVersion.PDF17Extension3;
				case "TA":
					return PDFVersion.PDF17Extension3;
				case "TI":
					return PDFVersion.PDF17Extension3;
				case "CMD":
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
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("S");
				string entry_S = EntryS;
				// A missing S is reported once here; the null check in the default branch keeps it
				// from being reported again as an incorrect value.
				if (entry_S == null)
					validation.ReportMissingRequiredEntry();
				switch (entry_S)
				{
					case "RichMediaExecute":
						break;
					default:
						if (entry_S != null)
							validation.ReportIncorrectEntryValue(entry_S);
						break;
				}

				validation.Start("TA");
				RichMediaAnnotationElement entry_TA = EntryTA;
				if (entry_TA == null)
					validation.ReportMissingRequiredEntry();
				if (entry_TA != null)
				{
					// A TA with no Ref is reported as not indirect, but validation of its contents
					// still continues.
					if (entry_TA.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entry_TA.Validate(validation);
				}

				validation.Start("TI");
				RichMediaInstanceElement entry_TI = EntryTI;
				if (entry_TI != null)
				{
					// TI gets the same indirect check as TA but is optional, so its absence is not
					// reported.
					if (entry_TI.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entry_TI.Validate(validation);
				}

				validation.Start("CMD");
				RichMediaCommandElement entry_CMD = EntryCMD;
				// CMD is required but is not checked for being indirect; when present, its own
				// Validate checks C and Type.
				if (entry_CMD == null)
					validation.ReportMissingRequiredEntry();
				if (entry_CMD != null)
					entry_CMD.Validate(validation);

			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Cleared after any exception has been reported, so the element holds no context
				// once validation ends, whichever path it took.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The rich media annotation to be executed or deactivated.
		/// If the reference is not indirect, the validation report will 
		/// trigger a violation.
		/// (Required)
		/// </summary>
		public RichMediaAnnotationElement EntryTA
		{
			get
			{
				if (mEntryTA == null)
					mEntryTA = GetElement<RichMediaAnnotationElement>("TA", true);
				return mEntryTA;
			}
			set { mEntryTA = SetElement<RichMediaAnnotationElement>("TA", true, null, value); }
		}

		/// <summary>
		/// The instance of the media object (in the parent annotation’s content dictionary)
		/// to be executed or deactivated. If the reference is not indirect, the validation report
		/// will trigger a violation.
		/// (Optional)
		/// </summary>
		public RichMediaInstanceElement EntryTI
		{
			get
			{
				if (mEntryTI == null)
					mEntryTI = GetElement<RichMediaInstanceElement>("TI", true);
				return mEntryTI;
			}
			set { mEntryTI = SetElement<RichMediaInstanceElement>("TI", true, null, value); }
		}

		/// <summary>
		/// The command to be executed.
		/// (Required)
		/// </summary>
		public RichMediaCommandElement EntryCMD
		{
			get
			{
				if (mEntryCMD == null)
					mEntryCMD = GetElement<RichMediaCommandElement>("CMD");
				return mEntryCMD;
			}
			set { mEntryCMD = SetElement<RichMediaCommandElement>("CMD", false, null, value); }
		}

		override public void ClearCache()
		{
			base.ClearCache();
			// Dropping all three caches forces the next getter to reload TA, TI and CMD from the
			// dictionary.
			mEntryTA = null;
			mEntryTI = null;
			mEntryCMD = null;
		}
	}
}
