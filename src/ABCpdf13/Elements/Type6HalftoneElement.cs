/*
 * Wraps a type 6 halftone, whose Width and Height entries are required and whose TransferFunction
 * may be either a name or a function. The TransferFunction getter resolves the entry to choose
 * between the two forms. A name becomes a plain Element over the raw atom, and anything else
 * becomes a FunctionElement. Validate checks the fixed entries, accepts only Identity as a name,
 * and then validates the transfer function itself. The chosen element is cached until ClearCache
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class Type6HalftoneElement : HalftoneElement
	{
		/// <summary>
		/// Typed as Element so it can hold either the name wrapper or a FunctionElement.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;

		/// <summary>
		/// Indirect is not set here, so new instances keep the base default.
		/// </summary>
		public Type6HalftoneElement()
		{
		}
		public Type6HalftoneElement(Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(PDFKey);
		}
		public Type6HalftoneElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(PDFKey);
		}
		public Type6HalftoneElement(Element relation, Element.CreationOptions options = Element.CreationOptions.Default) : this()
		{
			if (options == Element.CreationOptions.Indirect) Indirect = true;
			if (options == Element.CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "HalftoneType", "Width", "Height" });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Undetermined) return version;
			switch (entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
				case "HalftoneType": version = PDFVersion.PDF10; break;
				case "HalftoneName": version = PDFVersion.PDF10; break;
				case "Width": version = PDFVersion.PDF10; break;
				case "Height": version = PDFVersion.PDF10; break;
				case "TransferFunction": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string entryType = EntryType;
				if (entryType != "Halftone" && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start("HalftoneType");
				int? entryHalftoneType = EntryHalftoneType;
				if (!entryHalftoneType.HasValue) validation.ReportMissingRequiredEntry();
				// A present HalftoneType other than 6, for example 5, is reported as "5".
				if (entryHalftoneType != null && entryHalftoneType != 6) validation.ReportIncorrectEntryValue(entryHalftoneType.ToString());

				validation.Start("HalftoneName");
				string entryHalftoneName = EntryHalftoneName;

				validation.Start("Width");
				if (!EntryWidth.HasValue) validation.ReportMissingRequiredEntry();

				validation.Start("Height");
				if (!EntryHeight.HasValue) validation.ReportMissingRequiredEntry();

				validation.Start("TransferFunction");
				Element entryTransferFunction = EntryTransferFunction;
				// Only name values are checked against the allowed set. Identity or a null text
				// passes, and any other name, for example Default, is reported with its text.
				if (entryTransferFunction != null && entryTransferFunction.Atom is NameAtom)
				{
					switch (((NameAtom)entryTransferFunction.Atom).Text)
					{
						case "Identity": case null: break;
						default: validation.ReportIncorrectEntryValue(((NameAtom)entryTransferFunction.Atom).Text); break;
					}
				}
				// Runs for both forms, so a name wrapper is validated just like a function.
				if (entryTransferFunction != null) entryTransferFunction.Validate(validation);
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
		public string EntryHalftoneName { get { return GetString("HalftoneName"); } set { SetString("HalftoneName", value); } }
		public int? EntryWidth { get { return GetNum("Width"); } set { SetNum("Width", value); } }
		public int? EntryHeight { get { return GetNum("Height"); } set { SetNum("Height", value); } }
		public Element EntryTransferFunction
		{
			get
			{
				if (mEntryTransferFunction == null)
				{
					Atom rawAtom = DictAtom["TransferFunction"];
					// The raw atom is kept for the name case, while the type test uses the
					// resolved atom. An indirect reference to a name is therefore still treated as
					// a name.
					Atom resolvedAtom = Host.Resolve(rawAtom);
					// If nothing resolves, the field stays null and the next read tries again.
					if (resolvedAtom != null)
					{
						if (resolvedAtom is NameAtom) mEntryTransferFunction = new Element(rawAtom, Host);
						else mEntryTransferFunction = GetElement<FunctionElement>("TransferFunction", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTransferFunction;
			}
			set
			{
				// A name-backed value is stored as a plain Element, and a FunctionElement goes
				// through the typed overload. Any other element uses the generic overload, and
				// null is passed with no factory.
				if (value != null && value.Atom is NameAtom) mEntryTransferFunction = SetElement("TransferFunction", false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement) mEntryTransferFunction = SetElement("TransferFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null) mEntryTransferFunction = SetElement("TransferFunction", false, ElementFactories.AutodetectFactory, value);
				else mEntryTransferFunction = SetElement<Element>("TransferFunction", false, null, null);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the cache makes the next read re-resolve TransferFunction, so it can switch
			// between the name and function forms.
			mEntryTransferFunction = null;
		}
	}
}
