/*
 * Wraps a type 10 halftone dictionary, exposing its entries as typed properties and checking them
 * against the PDF rules. HalftoneName, Xsquare and Ysquare read and write the dictionary directly
 * on each access. TransferFunction is built once and cached in mEntryTransferFunction until
 * ClearCache or its setter replaces it. Validate walks the keys in a fixed order, calling Start on
 * the Validation object for each key before reporting against it. GetRequiredEntries and
 * GetEntryVersion extend the base halftone answers with this dictionary's keys.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class Type10HalftoneElement : HalftoneElement {
		public Type10HalftoneElement() {
		}
		public Type10HalftoneElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(StringRes.AtomAssignFailed);
			}
		}
		public Type10HalftoneElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(StringRes.IndirectObjectAssignFailed);
			}
		}
		/// <summary>
		/// With Default, Indirect keeps the value left by the parameterless constructor. Only the
		/// explicit Indirect or Direct option changes it before Create builds the object in
		/// relation's host.
		/// </summary>
		public Type10HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options==CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override object Clone() {
			return Clone<Type10HalftoneElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "HalftoneType", "Xsquare", "Ysquare" });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero base answer wins. Otherwise the keys below map to PDF 1.0, and any other
			// key stays 0.
			if (version != 0) {
				return version;
			}
			switch (entry) {
				case "Type": version = PDFVersion.PDF10; break;
				case "HalftoneType": version = PDFVersion.PDF10; break;
				case "HalftoneName": version = PDFVersion.PDF10; break;
				case "Xsquare": version = PDFVersion.PDF10; break;
				case "Ysquare": version = PDFVersion.PDF10; break;
				case "TransferFunction": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is called even when Start
				// refuses the element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string typeValue = EntryType;
				// Type is optional: null passes, and any value other than Halftone is reported.
				if ((typeValue!="Halftone")&& (typeValue!=null)) validation.ReportIncorrectEntryValue(typeValue);
				validation.Start("HalftoneType");
				int? halftoneTypeNullable = EntryHalftoneType;
				if (!halftoneTypeNullable.HasValue) validation.ReportMissingRequiredEntry();
				// A missing HalftoneType and a wrong one are reported separately. For example, a
				// stored 16 is reported as the text 16.
				if (halftoneTypeNullable.HasValue&&halftoneTypeNullable.GetValueOrDefault()!=10) validation.ReportIncorrectEntryValue(halftoneTypeNullable.ToString());
				validation.Start("HalftoneName");
				string halftoneNameValue = EntryHalftoneName;
				validation.Start("Xsquare");
				if (!EntryXsquare.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("Ysquare");
				if (!EntryYsquare.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("TransferFunction");
				Element transferFunctionElement = EntryTransferFunction;
				// When TransferFunction is a name, only Identity is accepted. A function object is
				// checked by its own Validate below.
				if (transferFunctionElement!=null&&transferFunctionElement.Atom is NameAtom) {
					string transferFunctionValue = ((NameAtom) transferFunctionElement.Atom).Text;
					if ((transferFunctionValue!="Identity")&& (transferFunctionValue!=null)) validation.ReportIncorrectEntryValue(transferFunctionValue);
				}
				if (transferFunctionElement!=null) transferFunctionElement.Validate(validation);
			}
			catch (Exception ex) {
				validation.ReportException(this,ex);
			}
			finally {
				// This runs both after success and after a reported exception, so the context is
				// cleared before the call ends.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;
		public string EntryHalftoneName {
			get {
				return GetString("HalftoneName");
			} set {
				SetString("HalftoneName",value);
			}
		}
		public int? EntryXsquare {
			get {
				return GetNum("Xsquare");
			} set {
				SetNum("Xsquare",value);
			}
		}
		public int? EntryYsquare {
			get {
				return GetNum("Ysquare");
			} set {
				SetNum("Ysquare",value);
			}
		}
		public Element EntryTransferFunction {
			get {
				// If the entry is absent it resolves to null and the cache stays empty, so later
				// reads look up the dictionary again.
				if (mEntryTransferFunction==null) {
					Atom entryTransferFunctionAtom = DictAtom["TransferFunction"];
					Atom entryTransferFunctionHost = Host.Resolve(entryTransferFunctionAtom);
					if (entryTransferFunctionHost != null) {
						// The test uses the resolved atom, but the Element wraps the original atom
						// as stored in the dictionary.
						if (entryTransferFunctionHost is NameAtom) {
							mEntryTransferFunction = new Element(entryTransferFunctionAtom,Host);
						}
						else {
							mEntryTransferFunction = GetElement<FunctionElement>("TransferFunction", arrays:ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryTransferFunction;
			} set {
				// The name check comes first, so a name is never stored as a function. A
				// FunctionElement is kept typed, any other element goes through the autodetect
				// factory, and null removes the entry.
				if (value!=null && value.Atom is NameAtom) {
					mEntryTransferFunction = SetElement<Element>("TransferFunction", arrays: ElementFactories.AutodetectFactory, value: value);
				}
				else if (value is FunctionElement) {
					mEntryTransferFunction = SetElement<FunctionElement>("TransferFunction", arrays: ElementFactories.AutodetectFactory, value: value as FunctionElement);
				}
				else if (value != null) {
					mEntryTransferFunction = SetElement<Element>("TransferFunction", value: value, arrays: ElementFactories.AutodetectFactory);
				}
				else {
					mEntryTransferFunction = SetElement<Element>("TransferFunction", value: null);
				}
			}
		}
		public override void ClearCache() {
			base.ClearCache();
			// Clearing the field makes the next EntryTransferFunction read rebuild the element
			// from the dictionary.
			mEntryTransferFunction = null;
		}
	}
}
