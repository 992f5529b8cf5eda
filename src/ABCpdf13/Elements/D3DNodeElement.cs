#if ABCPDF

namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using Atoms;
	using WebAlvetor.ABCpdf13;
	using WebAlvetor.ABCpdf13.Objects;

	public class D3DNodeElement : Element
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaInstanceElement mEntryInstance;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryData;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RenderModeElement mEntryRM;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryM;

		// MARK: -
		// MARK: Lifecycle
		// MARK: -

		public D3DNodeElement()
		{
		}

		public D3DNodeElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public D3DNodeElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public D3DNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Clone<D3DNodeElement>(this, Indirect);
		}

		// MARK: -
		// MARK: Required
		// MARK: -

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420743424), am.bkh(-420792154) }); // N // Instance

		}

		// MARK: -
		// MARK: Versioning
		// MARK: -

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Null) return version;
			if (entry == am.bkh(-420792154) // Instance
				|| entry == am.bkh(-420792175) // Data
				|| entry == am.bkh(-420792180)) // RM
				return PDFVersion.PDF17Extension3;
			if (entry == am.bkh(-420760090) // Type
				|| entry == am.bkh(-420743424) // N
				|| entry == am.bkh(-420747089) // O
				|| entry == am.bkh(-420746856) // V
				|| entry == am.bkh(-420743540)) // M
				return PDFVersion.PDF10;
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
				string type = EntryType;
				if (type != am.bkh(-420792187) && type != null) validation.ReportIncorrectEntryValue(type);


				validation.Start(am.bkh(-420743424));
				if (EntryN == null) validation.ReportMissingRequiredEntry();


				validation.Start(am.bkh(-420792154));
				RichMediaInstanceElement element = EntryInstance;
				if (element != null)
				{
					if (element.Ref == null) if (ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					element.Validate(validation);
				}


				validation.Start(am.bkh(-420792175));
				Element element2 = EntryData;
				if (element2 != null) { if (element2.Atom is StringAtom) { _ = ((StringAtom)element2.Atom).Text; } }
				if (element2 != null) { element2.Validate(validation); }


				validation.Start(am.bkh(-420792180));
				RenderModeElement e_rm = EntryRM;
				if (e_rm != null) e_rm.Validate(validation);


				validation.Start(am.bkh(-420747089));
				double? value = EntryO;
				if (value < 0.0) validation.ReportIncorrectEntryValue(value.ToString());
				if (value > 1.0) validation.ReportIncorrectEntryValue(value.ToString());


				validation.Start(am.bkh(-420746856));
				_ = EntryV;


				validation.Start(am.bkh(-420743540));
				IList<double> array = EntryM;
				if (array != null)
				{
					int nc = array.Count;
					if (nc != 12) validation.ReportIncorrectNumberOfEntries(12, nc);
					try { mEntryM.ValidationContext = ValidationContext; for (int c = 0; c < nc; ++c) { var number = array[c]; } } finally { mEntryM.ValidationContext = null; }
				}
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
		public string EntryN { get { return GetString(am.bkh(-420743424)/* N */); } set { SetString(am.bkh(-420743424)/* N */, value); } }
		public RichMediaInstanceElement EntryInstance { get { if (mEntryInstance == null) mEntryInstance = GetElement<RichMediaInstanceElement>(am.bkh(-420792154)/* Instance */, true, null); return mEntryInstance; } set { mEntryInstance = SetElement(am.bkh(-420792154)/* Instance */, true, null, value); } }
		public Element EntryData
		{
			get
			{
				if (mEntryData == null)
				{
					Atom atom = DictAtom[am.bkh(-420792175)/* Data */];
					Atom resolved = Host.Resolve(atom);
					if (resolved != null)
					{
						if (resolved is StringAtom) mEntryData = new Element(atom, Host); else mEntryData = GetElement<StreamElement>(am.bkh(-420792175)/* Data */, true, null);
					}
				}
				return mEntryData;
			}
			set
			{
				if ((value != null) && (value.Atom != null) && (value.Atom is StringAtom)) mEntryData = SetElement(am.bkh(-420792175)/* Data */, false, ElementFactories.AutodetectFactory, value);else
				if ((value != null) && (value is StreamElement)) mEntryData = SetElement<StreamElement>(am.bkh(-420792175)/* Data */, true, null, value as StreamElement);else
				if (value != null) mEntryData = SetElement(am.bkh(-420792175)/* Data */, true, ElementFactories.AutodetectFactory, value);
				else mEntryData = SetElement<Element>(am.bkh(-420792175)/* Data */, false, null, null);
			}
		}

		public RenderModeElement EntryRM { get { if (mEntryRM == null) mEntryRM = GetElement<RenderModeElement>(am.bkh(-420792180)/* RM */, false, null); return mEntryRM; } set { mEntryRM = SetElement(am.bkh(-420792180)/* RM */, false, null, value); } }
		public double? EntryO { get { return GetReal(am.bkh(-420747089)/* O */); } set { SetReal(am.bkh(-420747089)/* O */, value); } }
		public bool? EntryV { get { return GetBool(am.bkh(-420746856)/* V */); } set { SetBool(am.bkh(-420746856)/* V */, value); } }
		public IList<double> EntryM { get { if (mEntryM == null) mEntryM = GetAtomicArrayElement<double>(am.bkh(-420743540)/* M */, false, AtomicTypes.Numbers); return mEntryM; } set { mEntryM = SetAtomicArrayElement(am.bkh(-420743540)/* M */, AtomicTypes.Numbers, mEntryM, value); } }

		// MARK: -
		// MARK: Cache
		// MARK: -

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryInstance = null;
			mEntryData = null;
			mEntryRM = null;
			mEntryM = null;
		}
	}
}
#endif
