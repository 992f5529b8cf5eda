using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A list of commands to be sent to a rich media instance.
	/// </summary>
	public class RichMediaExecuteActionElement : ActionElement
	{
		/// <summary>
		/// A target annotation whose content is associated with a
		/// rich media instance that will receive the command.
		/// This value is required.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaAnnotationElement mEntryTA;

		/// <summary>
		/// A rich media instance on which to execute the commands.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaInstanceElement mEntryTI;

		/// <summary>
		/// A single command to be sent to the instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaCommandElement mEntryCMD;


		/// <summary>
		/// This element keeps the Indirect default of the base action.
		/// </summary>
		public RichMediaExecuteActionElement()
		{
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="atom">Must be a DictAtom, or an exception will be thrown.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public RichMediaExecuteActionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Internal.am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="obj">The IndirectObject must have an element value.</param>
		public RichMediaExecuteActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Internal.am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Creates a new instance of the element in the document of the specified relation.
		/// </summary>
		/// <param name="relation">Creation relation.</param>
		/// <param name="options">Creation options.</param>
		public RichMediaExecuteActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones an existing element into a new instance.
		/// </summary>
		/// <returns>A clone of the element instance.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
            base.GetRequiredEntries(entries);
            // Three entries are required on top of the base action requirements; the instance
            // entry is left optional.
            entries.AddRange(new string[] { Internal.am.bkh(-420750033), Internal.am.bkh(-420793170), Internal.am.bkh(-420782182) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			// A later version from the base action takes priority over the extension version
			// below.
			if (res != PDFVersion.PDF10 && res != PDFVersion.None) return res;

			if (entry == Internal.am.bkh(-420750033))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420793170))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420749256))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420782182))
			{
				res = PDFVersion.PDF17Extension3;
			}

			return res;
		}

		/// <summary>
		/// Validates PDF data.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

                validation.Start(Internal.am.bkh(-420750033));
                string etEntryS;
                if ((etEntryS = EntryS) == null) validation.ReportMissingRequiredEntry();
                // A missing value is reported once, as missing; only a present value that does not
                // match is reported as incorrect.
                if (!(etEntryS == Internal.am.bkh(-420743764)) && etEntryS != null) validation.ReportIncorrectEntryValue(etEntryS);

                validation.Start(Internal.am.bkh(-420793170));
                RichMediaAnnotationElement etEntryTA = EntryTA;
				if (etEntryTA == null) validation.ReportMissingRequiredEntry();
				if (etEntryTA != null)
				{
					// The target annotation should be an indirect object, so a direct one, with no
					// Ref, is reported but still validated.
					if (etEntryTA.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					etEntryTA.Validate(validation);
				}

                validation.Start(Internal.am.bkh(-420749256));
                RichMediaInstanceElement etEntryTI = EntryTI;
				if (etEntryTI != null)
				{
					// The instance is optional, but when present it must be indirect too.
					if (etEntryTI.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					etEntryTI.Validate(validation);
				}

                validation.Start(Internal.am.bkh(-420782182));
                RichMediaCommandElement etEntryCMD = EntryCMD;
				// The command is required, but unlike the target annotation it is not required to
				// be indirect.
				if (etEntryCMD == null) validation.ReportMissingRequiredEntry();
				if (etEntryCMD != null)
				{
					etEntryCMD.Validate(validation);
				}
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

		/// <summary>
		/// A target annotation whose content is associated with a
		/// rich media instance that will receive the command.
		/// This value is required.
		/// </summary>
		public RichMediaAnnotationElement EntryTA
		{
			get
			{
				if (mEntryTA == null)
				{
					// The true argument here, unlike the command getter, goes with the check above
					// that the target is an indirect object.
					mEntryTA = (RichMediaAnnotationElement)GetElement<RichMediaAnnotationElement>(Internal.am.bkh(-420793170), true);
				}

				return mEntryTA;
			}
			set
			{
				mEntryTA = (RichMediaAnnotationElement)SetElement<RichMediaAnnotationElement>(Internal.am.bkh(-420793170), true, value);
			}
		}

		/// <summary>
		/// A rich media instance on which to execute the commands.
		/// </summary>
		public RichMediaInstanceElement EntryTI
		{
			get
			{
				if (mEntryTI == null)
				{
					mEntryTI = (RichMediaInstanceElement)GetElement<RichMediaInstanceElement>(Internal.am.bkh(-420749256), true);
				}

				return mEntryTI;
			}
			set
			{
				mEntryTI = (RichMediaInstanceElement)SetElement<RichMediaInstanceElement>(Internal.am.bkh(-420749256), true, value);
			}
		}

		/// <summary>
		/// A single command to be sent to the instance.
		/// </summary>
		public RichMediaCommandElement EntryCMD
		{
			get
			{
				if (mEntryCMD == null)
				{
					// The command is read with false, matching the absence of an indirect check
					// for it in Validate.
					mEntryCMD = (RichMediaCommandElement)GetElement<RichMediaCommandElement>(Internal.am.bkh(-420782182), false);
				}

				return mEntryCMD;
			}
			set
			{
				mEntryCMD = (RichMediaCommandElement)SetElement<RichMediaCommandElement>(Internal.am.bkh(-420782182), false, value);
			}
		}

		/// <summary>
		/// Clears any cached subelements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// All three cached references are reset so that later reads reflect the current
			// dictionary.
			mEntryTA = null;
			mEntryTI = null;
			mEntryCMD = null;
		}
	}

}
