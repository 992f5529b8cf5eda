/*
 * Wraps a developer extensions dictionary, giving typed access to its Type, BaseVersion,
 * ExtensionLevel and URL entries. GetRequiredEntries, GetEntryVersion and Validate each consult
 * the base class first and then add this dictionary's own rules. Validate reports problems to the
 * Validation object rather than throwing them.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class DeveloperExtensionsElement : Element
	{
		public DeveloperExtensionsElement()
			: base()
		{
		}
		public DeveloperExtensionsElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("incompatible constructor arguments");
		}
		public DeveloperExtensionsElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("incompatible constructor argument");
		}
		public DeveloperExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom is accepted; anything else makes Assign fail and the
			// constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone<DeveloperExtensionsElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These are the two entries that Validate reports as missing when absent.
			entries.AddRange(new string[]{ kEntryBaseVersion, kEntryExtensionLevel });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version already known to the base class wins. For example, URL maps to PDF 2.0
			// only when the base returns Unknown, and unlisted entries stay Unknown.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown)
				return ver;
			if (entry == kEntryType)
				ver = PDFVersion.PDF10;
			else if (entry == kEntryBaseVersion)
				ver = PDFVersion.PDF10;
			else if (entry == kEntryExtensionLevel)
				ver = PDFVersion.PDF10;
			else if (entry == kEntryURL)
				ver = PDFVersion.PDF20;
			return ver;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(kEntryType);
				string type = EntryType;
				// An absent Type is accepted; only a present value other than the expected type
				// name is reported.
				if (type != kDeveloperExtensionsType && type != null)
					validation.ReportIncorrectEntryValue(type);

				validation.Start(kEntryBaseVersion);
				if (EntryBaseVersion == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(kEntryExtensionLevel);
				if (EntryExtensionLevel == null)
					validation.ReportMissingRequiredEntry();

				validation.Start(kEntryURL);
				string url = EntryURL;

				return;
			}
			catch (Exception x)
			{
				// Exceptions raised while reading entries are recorded against this element
				// instead of propagating, and finally still calls Finish.
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get { return GetName(kEntryType); }
			set { SetName(kEntryType, value); }
		}
		public string EntryBaseVersion
		{
			get { return GetName(kEntryBaseVersion); }
			set { SetName(kEntryBaseVersion, value); }
		}
		public int? EntryExtensionLevel
		{
			get { return GetNum(kEntryExtensionLevel); }
			set { SetNum(kEntryExtensionLevel, value); }
		}
		public string EntryURL
		{
			get { return GetString(kEntryURL); }
			set { SetString(kEntryURL, value); }
		}

		public override void ClearCache()
		{
			// No entries are cached here, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
