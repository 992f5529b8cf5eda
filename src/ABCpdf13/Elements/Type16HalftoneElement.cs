/*
 * Wraps a type 16 halftone dictionary, giving typed access to its entries and a Validate pass that
 * reports missing or wrong values. Width, Height, Width2, Height2 and HalftoneName go straight to
 * the dictionary on every get or set. TransferFunction is built lazily and held in
 * mEntryTransferFunction until ClearCache or its setter replaces it. Validate must call Start for
 * each key before reporting, because reports apply to the key most recently started. The
 * required-entry list and version table add this type's keys to those from HalftoneElement.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class Type16HalftoneElement: HalftoneElement {
		public Type16HalftoneElement() {
		}
		public Type16HalftoneElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(StringRes.AtomAssignFailed);
			}
		}
		public Type16HalftoneElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(StringRes.IndirectObjectAssignFailed);
			}
		}
		/// <summary>
		/// Only the Indirect and Direct options touch Indirect. Default keeps the parameterless
		/// constructor's setting, and the new object is created in the same host as relation.
		/// </summary>
		public Type16HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options==CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override object Clone() {
			return Clone<Type16HalftoneElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The base list is filled first, and these three keys are then appended to it.
			entries.AddRange(new string[] { "HalftoneType", "Width", "Height" });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// A base-class answer other than 0 takes priority. Keys not matched below also return
			// 0.
			if (version != 0) {
				return version;
			}
			switch (entry) {
				case "Type": version = PDFVersion.PDF10; break;
				case "HalftoneType": version = PDFVersion.PDF10; break;
				case "HalftoneName": version = PDFVersion.PDF10; break;
				case "Width": version = PDFVersion.PDF10; break;
				case "Height": version = PDFVersion.PDF10; break;
				case "Width2": version = PDFVersion.PDF10; break;
				case "Height2": version = PDFVersion.PDF10; break;
				case "TransferFunction": version = PDFVersion.PDF10; break;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				// An early return still reaches finally, so each Start on this element is paired
				// with Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string typeValue = EntryType;
				// A missing Type is allowed; a present Type must be Halftone.
				if ((typeValue!="Halftone")&& (typeValue!=null)) validation.ReportIncorrectEntryValue(typeValue);
				validation.Start("HalftoneType");
				int? halftoneTypeNullable = EntryHalftoneType;
				if (!halftoneTypeNullable.HasValue) validation.ReportMissingRequiredEntry();
				// A missing value reports a missing entry, while a present value other than 16,
				// such as 10, is reported by its text.
				if (halftoneTypeNullable.HasValue&&halftoneTypeNullable.GetValueOrDefault()!=16) validation.ReportIncorrectEntryValue(halftoneTypeNullable.ToString());
				validation.Start("HalftoneName");
				string halftoneNameValue = EntryHalftoneName;
				validation.Start("Width");
				// Width and Height are the only size entries reported when missing; Width2 and
				// Height2 may be absent.
				if (!EntryWidth.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("Height");
				if (!EntryHeight.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("Width2");
				int? width2Nullable = EntryWidth2;
				validation.Start("Height2");
				int? height2Nullable = EntryHeight2;
				validation.Start("TransferFunction");
				Element transferFunctionElement = EntryTransferFunction;
				// A name here must be Identity. Every non-null TransferFunction, name or function,
				// is then passed to its own Validate.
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
				// ValidationContext is set only while this element is being validated, and it is
				// cleared even if an exception was reported.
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
		public int? EntryWidth {
			get {
				return GetNum("Width");
			} set {
				SetNum("Width",value);
			}
		}
		public int? EntryHeight {
			get {
				return GetNum("Height");
			} set {
				SetNum("Height",value);
			}
		}
		public int? EntryWidth2 {
			get {
				return GetNum("Width2");
			} set {
				SetNum("Width2",value);
			}
		}
		public int? EntryHeight2 {
			get {
				return GetNum("Height2");
			} set {
				SetNum("Height2",value);
			}
		}
		public Element EntryTransferFunction {
			get {
				if (mEntryTransferFunction==null) {
					Atom entryTransferFunctionAtom = DictAtom["TransferFunction"];
					// Resolution decides the kind of element, but a name is wrapped from the
					// unresolved atom. A non-name is read as a FunctionElement, with arrays built
					// by the autodetect factory.
					Atom entryTransferFunctionHost = Host.Resolve(entryTransferFunctionAtom);
					// An absent entry leaves the cache null, so the next get tries again.
					if (entryTransferFunctionHost != null) {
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
				// Order matters: a name atom is handled before the FunctionElement test, and
				// passing null clears the entry. Each branch caches what SetElement returns.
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
			// After this, the next EntryTransferFunction read reads the dictionary afresh instead
			// of returning the old element.
			mEntryTransferFunction = null;
		}
	}
}
