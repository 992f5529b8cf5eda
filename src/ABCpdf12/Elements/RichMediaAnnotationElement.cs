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
	/// A rich media annotation (for Flash and other media).
	/// </summary>
	public class RichMediaAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// The settings of the rich media annotation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaSettingsElement mEntryRichMediaSettings;

		/// <summary>
		/// This entry is required.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaContentElement mEntryRichMediaContent;

		/// <summary>
		/// Defaults to being indirect.
		/// </summary>
		public RichMediaAnnotationElement()
		{
			// Set in the parameterless constructor so that every other constructor, which chains
			// to it, starts out indirect unless options later override it.
			Indirect = true;
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="atom">Must be a DictAtom, or an exception will be thrown.</param>
		/// <param name="host">The parent IndirectObject.</param>
		public RichMediaAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign failing means the atom could not be bound as this element, and the
			// constructor throws rather than leave a half-built instance.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Internal.am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Creates a new instance of the element with the specified data.
		/// </summary>
		/// <param name="obj">The IndirectObject must have an element value.</param>
		public RichMediaAnnotationElement(IndirectObject obj) : this()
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
		public RichMediaAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves the indirect setting from the parameterless constructor untouched;
			// only an explicit Indirect or Direct option changes it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The element is created in the document that hosts the relation, so the relation must
			// already have a host.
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
            // These two keys are added on top of the required entries of the base annotation, so
            // the base list is kept.
            entries.AddRange(new string[] { Internal.am.bkh(-420772616), Internal.am.bkh(-420794297) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			// A version above 1.0 from the base class wins; only entries the base treats as 1.0
			// are raised here.
			if (res != PDFVersion.PDF10) return res;

			if (entry == Internal.am.bkh(-420772616))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420794123))
			{
				res = PDFVersion.PDF17Extension3;
			}
			else if (entry == Internal.am.bkh(-420794297))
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
				// Start returns false when this element should not be validated again, and the
				// finally block still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so the nested checks below report against this
				// element, and cleared in finally even when an exception is caught.
				ValidationContext = validation;

                validation.Start(Internal.am.bkh(-420772616));
                string etEntrySubtype;
                // A missing subtype is reported as missing only, since the value check below skips
                // null.
                if ((etEntrySubtype = EntrySubtype) == null) validation.ReportMissingRequiredEntry();
                if (!(etEntrySubtype == Internal.am.bkh(-420793740)) && etEntrySubtype != null) validation.ReportIncorrectEntryValue(etEntrySubtype);

                validation.Start(Internal.am.bkh(-420794123));
                RichMediaSettingsElement etEntryRichMediaSettings = EntryRichMediaSettings;
				if (etEntryRichMediaSettings != null)
				{
					etEntryRichMediaSettings.Validate(validation);
				}

                validation.Start(Internal.am.bkh(-420794297));
                RichMediaContentElement etEntryRichMediaContent = EntryRichMediaContent;
				// The content entry is required, so its absence is reported, while the settings
				// entry above may be absent without any report.
				if (etEntryRichMediaContent == null) validation.ReportMissingRequiredEntry();
				if (etEntryRichMediaContent != null)
				{
					etEntryRichMediaContent.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// Exceptions from nested validation are reported against this element instead of
				// stopping validation of the whole document.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The settings of the rich media annotation.
		/// </summary>
		public RichMediaSettingsElement EntryRichMediaSettings
		{
			get
			{
				if (mEntryRichMediaSettings == null)
				{
					// The value is cached after the first read; ClearCache must reset it, or a
					// stale element is returned after the dictionary changes.
					mEntryRichMediaSettings = (RichMediaSettingsElement)GetElement<RichMediaSettingsElement>(Internal.am.bkh(-420794123), false);
				}

				return mEntryRichMediaSettings;
			}
			set
			{
				// The cache is replaced with the value SetElement returns, so it matches what is
				// stored in the dictionary.
				mEntryRichMediaSettings = (RichMediaSettingsElement)SetElement<RichMediaSettingsElement>(Internal.am.bkh(-420794123), false, value);
			}
		}

		/// <summary>
		/// This entry is required.
		/// </summary>
		public RichMediaContentElement EntryRichMediaContent
		{
			get
			{
				if (mEntryRichMediaContent == null)
				{
					mEntryRichMediaContent = (RichMediaContentElement)GetElement<RichMediaContentElement>(Internal.am.bkh(-420794297), false);
				}

				return mEntryRichMediaContent;
			}
			set
			{
				mEntryRichMediaContent = (RichMediaContentElement)SetElement<RichMediaContentElement>(Internal.am.bkh(-420794297), false, value);
			}
		}

		/// <summary>
		/// Clears any cached subelements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Every cached subelement has to be reset here, or a later read returns an element
			// bound to old data.
			mEntryRichMediaSettings = null;
			mEntryRichMediaContent = null;
		}
	}

}
