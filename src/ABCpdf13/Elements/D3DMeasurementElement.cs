#if ABCPDF

namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using Atoms;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Objects;

	public class D3DMeasurementElement : Element
	{
		// MARK: -
		// MARK: Lifecycle
		// MARK: -

		public D3DMeasurementElement()
		{
		}

		public D3DMeasurementElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public D3DMeasurementElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public D3DMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }

		// MARK: -
		// MARK: NSCopying

		public override Object Clone()
		{
			return Clone<D3DMeasurementElement>(this, Indirect);
		}

		// MARK: -
		// MARK: Required
		// MARK: -

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420772616) }); // Subtype

		}

		// MARK: -
		// MARK: Versioning
		// MARK: -

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Null) return version;
			if (entry == am.bkh(-420760090) // Type
				|| entry == am.bkh(-420772616) // Subtype
				|| entry == am.bkh(-420792152)) // TRL
				return PDFVersion.PDF17Extension3;
			return PDFVersion.Null;
		}

		// MARK: -
		// MARK: Validation
		// MARK: -

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				
				
				validation.Start(am.bkh(-420760090));
				// optional
				string type = EntryType;
				if (type != am.bkh(-420804909) && type != null) validation.ReportIncorrectEntryValue(type);


				validation.Start(am.bkh(-420772616));
				// required
				if (EntrySubtype == null) validation.ReportMissingRequiredEntry();


				validation.Start(am.bkh(-420792152));
				// optional
				_ = EntryTRL;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// MARK: -
		// MARK: Properties
		// MARK: -

		public string EntryType { get { return GetName(am.bkh(-420760090)/* Type */); } set { SetName(am.bkh(-420760090)/* Type */, value); } }
		public string EntrySubtype { get { return GetName(am.bkh(-420772616)/* Subtype */); } set { SetName(am.bkh(-420772616)/* Subtype */, value); } }
		public string EntryTRL { get { return GetString(am.bkh(-420792152)/* TRL */); } set { SetString(am.bkh(-420792152)/* TRL */, value); } }

		// MARK: -
		// MARK: Cache
		// MARK: -

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
#endif
