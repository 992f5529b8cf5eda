/*
 * Wraps a Type 1 font dictionary: typed properties read and write its entries, and Validate checks
 * them in a fixed order against the PDF rules. Name and number entries go straight to the
 * dictionary on each access. Widths, FontDescriptor, Encoding and ToUnicode are built lazily and
 * cached in their m-prefixed fields until ClearCache or their setters replace them. Validate
 * relies on that caching, for example using mEntryWidths right after reading EntryWidths. New
 * fonts are indirect objects unless the Direct creation option is given.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	public class Type1FontElement : FontElement {
		public Type1FontElement() {
			// Every constructor chains here, so fonts start indirect. The relation constructor can
			// still turn this off with CreationOptions.Direct.
			Indirect = true;
		}
		public Type1FontElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(StringRes.AtomAssignFailed);
			}
		}
		public Type1FontElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(StringRes.IndirectObjectAssignFailed);
			}
		}
		public Type1FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options==CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override object Clone() {
			return Clone<Type1FontElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The base class fills the list first, and these keys are appended after its entries.
			entries.AddRange(new string[] { "Type", "Subtype", "Name", "BaseFont", "FirstChar", "LastChar", "Widths", "FontDescriptor" });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) {
				return version;
			}
			switch (entry) {
				case "Type": version = PDFVersion.PDF10; break;
				case "Subtype": version = PDFVersion.PDF10; break;
				// Name combines the PDF 1.0 flag with the obsolescent and deprecated flags in one
				// value.
				case "Name": version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated; break;
				case "BaseFont": version = PDFVersion.PDF10; break;
				case "FirstChar": version = PDFVersion.PDF10; break;
				case "LastChar": version = PDFVersion.PDF10; break;
				case "Widths": version = PDFVersion.PDF10; break;
				case "FontDescriptor": version = PDFVersion.PDF10; break;
				case "Encoding": version = PDFVersion.PDF10; break;
				case "ToUnicode": version = PDFVersion.PDF12; break;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				// If Start refuses this element, the return still passes through finally, which
				// calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				// The braces only scope the locals. Unlike the halftone dictionaries, Type is
				// required here and must be Font.
				validation.Start("Type"); {
					string typeValue = EntryType;
					if (typeValue == null) validation.ReportMissingRequiredEntry();
					if ((typeValue!="Font")&& (typeValue!=null)) validation.ReportIncorrectEntryValue(typeValue);
					validation.Start("Subtype"); {
						string subtypeValue = EntrySubtype;
						if (subtypeValue == null) validation.ReportMissingRequiredEntry();
						// Both Type1 and MMType1 are accepted as subtypes; a missing subtype is
						// reported separately.
						if ((subtypeValue!="Type1")&& (subtypeValue!="MMType1")&& (subtypeValue!=null)) validation.ReportIncorrectEntryValue(subtypeValue);
						validation.Start("Name");
						string nameValue = EntryName;
						validation.Start("BaseFont");
						string aliasValue = EntryBaseFont;
						if (aliasValue == null) validation.ReportMissingRequiredEntry();
						// This becomes true only for the twelve Courier, Helvetica and Times names
						// below. It suppresses the missing-entry reports for FirstChar, LastChar,
						// Widths and FontDescriptor.
						bool isLimitedEncoding = false;
						if (aliasValue!=null) {
							switch (aliasValue) {
								case "Courier":
								case "Courier-Bold":
								case "Courier-BoldOblique":
								case "Courier-Oblique":
								case "Helvetica":
								case "Helvetica-Bold":
								case "Helvetica-BoldOblique":
								case "Helvetica-Oblique":
								case "Times-Bold":
								case "Times-BoldItalic":
								case "Times-Italic":
								case "Times-Roman":
									isLimitedEncoding = true;
									break;
							}
						}
						validation.Start("FirstChar");
						// For example, BaseFont Helvetica with no FirstChar passes, while BaseFont
						// Arial with no FirstChar is reported missing.
						if (!EntryFirstChar.HasValue&&!isLimitedEncoding) validation.ReportMissingRequiredEntry();
						validation.Start("LastChar");
						if (!EntryLastChar.HasValue&&!isLimitedEncoding) validation.ReportMissingRequiredEntry();
						validation.Start("Widths");
						IList<double> widthsValue = EntryWidths;
						if ((widthsValue==null) && (!isLimitedEncoding)) validation.ReportMissingRequiredEntry();
						if (widthsValue!=null) {
							int widthsCount = widthsValue.Count;
							try {
								// mEntryWidths is the object EntryWidths just returned, so it is
								// non-null here. Its context is cleared in finally even if reading
								// an element throws.
								mEntryWidths.ValidationContext = this.ValidationContext;
								for (int widthsIndex = 0;widthsIndex<widthsCount;widthsIndex++) {
									double widthsToken = widthsValue[widthsIndex];
								}
							}
							finally {
								mEntryWidths.ValidationContext = null;
							}
						}
						validation.Start("FontDescriptor");
						FontDescriptorElement fontDescriptorElement = EntryFontDescriptor;
						if (fontDescriptorElement==null && !isLimitedEncoding) validation.ReportMissingRequiredEntry();
						if (fontDescriptorElement!=null) {
							// A descriptor stored directly, without a reference, is reported as
							// not indirect, yet it is still validated below.
							if ((fontDescriptorElement.Ref==null)&&(ValidationContext!=null)) ValidationContext.ReportNotIndirectObject();
							fontDescriptorElement.Validate(validation);
						}
						validation.Start("Encoding");
						Element encodingElement = EntryEncoding;
						// A name encoding must be MacRomanEncoding, MacExpertEncoding or
						// WinAnsiEncoding. An encoding dictionary is checked by its own Validate.
						if (encodingElement!=null&&encodingElement.Atom is NameAtom) {
							string encodingValue = ((NameAtom) encodingElement.Atom).Text;
							if ((encodingValue!="MacRomanEncoding")&& (encodingValue!="MacExpertEncoding")&& (encodingValue!="WinAnsiEncoding")&& (encodingValue!=null)) validation.ReportIncorrectEntryValue(encodingValue);
						}
						if (encodingElement!=null) encodingElement.Validate(validation);
						validation.Start("ToUnicode");
						StreamElement toUnicodeElement = EntryToUnicode;
						if (toUnicodeElement!=null) {
							// ToUnicode gets the same treatment as FontDescriptor: it is reported
							// if held directly and then validated.
							if ((toUnicodeElement.Ref==null)&&(ValidationContext!=null)) ValidationContext.ReportNotIndirectObject();
							toUnicodeElement.Validate(validation);
						}
					}
				}
			}
			catch (Exception ex) {
				validation.ReportException(this,ex);
			}
			finally {
				// Cleared last so that nested reports above, such as ReportNotIndirectObject, have
				// a context during the whole pass.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWidths;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryEncoding;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode;
		public string EntrySubtype {
			get {
				return GetName("Subtype");
			} set {
				SetName("Subtype",value);
			}
		}
		public string EntryName {
			get {
				return GetName("Name");
			} set {
				SetName("Name",value);
			}
		}
		public string EntryBaseFont {
			get {
				return GetName("BaseFont");
			} set {
				SetName("BaseFont",value);
			}
		}
		public int? EntryFirstChar {
			get {
				return GetNum("FirstChar");
			} set {
				SetNum("FirstChar",value);
			}
		}
		public int? EntryLastChar {
			get {
				return GetNum("LastChar");
			} set {
				SetNum("LastChar",value);
			}
		}
		public IList<double> EntryWidths {
			get {
				if (mEntryWidths==null) {
					// The array is read with only numeric atoms allowed. If the result is null,
					// the field stays null and the next read tries again.
					mEntryWidths = GetAtomicArrayElement<double>("Widths", isArray: false, atomicTypes:AtomicTypes.Numbers);
				}
				return mEntryWidths;
			} set {
				// The current wrapper is handed to SetAtomicArrayElement, and its return value
				// becomes the new cached wrapper.
				mEntryWidths = SetAtomicArrayElement<double>("Widths",atomicTypes: AtomicTypes.Numbers, elements: mEntryWidths, value: value);
			}
		}
		public FontDescriptorElement EntryFontDescriptor {
			get {
				if (mEntryFontDescriptor==null) {
					mEntryFontDescriptor = GetElement<FontDescriptorElement>("FontDescriptor", true);
				}
				return mEntryFontDescriptor;
			} set {
				mEntryFontDescriptor = SetElement<FontDescriptorElement>("FontDescriptor", true, value: value);
			}
		}
		public Element EntryEncoding {
			get {
				if (mEntryEncoding==null) {
					Atom entryEncodingAtom = DictAtom["Encoding"];
					Atom entryEncodingHost = Host.Resolve(entryEncodingAtom);
					if (entryEncodingHost != null) {
						// A name is wrapped as a plain Element around the original atom. Anything
						// else is read as an EncodingElement, without the autodetect factory used
						// for TransferFunction.
						if (entryEncodingHost is NameAtom) {
							mEntryEncoding = new Element(entryEncodingAtom,Host);
						}
						else {
							mEntryEncoding = GetElement<EncodingElement>("Encoding");
						}
					}
				}
				return mEntryEncoding;
			} set {
				// The name test runs before the EncodingElement test. Other elements go through
				// the autodetect factory, and null removes the entry.
				if (value!=null && value.Atom is NameAtom) {
					mEntryEncoding = SetElement<Element>("Encoding", arrays: ElementFactories.AutodetectFactory, value: value);
				}
				else if (value is EncodingElement) {
					mEntryEncoding = SetElement<EncodingElement>("Encoding", value: value as EncodingElement);
				}
				else if (value != null) {
					mEntryEncoding = SetElement<Element>("Encoding", value: value, arrays: ElementFactories.AutodetectFactory);
				}
				else {
					mEntryEncoding = SetElement<Element>("Encoding", value: null);
				}
			}
		}
		public StreamElement EntryToUnicode {
			get {
				if (mEntryToUnicode==null) {
					mEntryToUnicode = GetElement<StreamElement>("ToUnicode", true);
				}
				return mEntryToUnicode;
			} set {
				mEntryToUnicode = SetElement<StreamElement>("ToUnicode", true, value: value);
			}
		}
		public override void ClearCache() {
			base.ClearCache();
			// All four cached wrappers are dropped, so the next reads rebuild them from the
			// dictionary. The other properties keep no cache.
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryEncoding = null;
			mEntryToUnicode = null;
		}
	}
}
