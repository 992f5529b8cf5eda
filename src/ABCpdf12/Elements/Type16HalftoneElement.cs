/*
 * Wraps a PDF type 16 halftone dictionary and maps its entries to typed properties over the
 * dictionary atom. Instances are bound to an existing atom or indirect object, which throws if the
 * dictionary does not fit, or are created in the host of a related element. Validate reports each
 * missing or wrong entry to the supplied Validation instead of throwing. Width2 and Height2 are
 * optional companions to the required Width and Height. Only the transfer function is cached, and
 * ClearCache discards it so the dictionary is read again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	public class Type16HalftoneElement:HalftoneElement {
		/// <summary>
		/// Cached transfer function wrapper. It stays null when the entry is absent, so each get
		/// repeats the lookup in that case.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryTransferFunction;

		public Type16HalftoneElement() {
		}
		/// <summary>
		/// Fails with ArgumentException when Assign cannot bind the atom, so no half-bound instance
		/// is returned.
		/// </summary>
		public Type16HalftoneElement(Atom atom, IndirectObject host):this() {
			if (!Assign(atom,host))
				throw new ArgumentException(SR.GetString(SR.Exceptions_Format_DictionaryElementIncompatible));
		}
		public Type16HalftoneElement(IndirectObject obj):this() {
			if (!Assign(obj))
				throw new ArgumentException(SR.GetString(SR.Exceptions_Format_DictionaryElementIncompatible));
		}
		/// <summary>
		/// Default leaves indirectness as the parameterless constructor set it; only the explicit
		/// options change it. Only relation's host is used, to create the new dictionary.
		/// </summary>
		public Type16HalftoneElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override object Clone() {
			// Keeps the current direct or indirect form in the copy.
			return Element.Clone(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Width and Height are required here; Width2 and Height2 are not, so Validate never
			// reports them missing.
			entries.AddRange(new[] {"HalftoneType","Width","Height"});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class answers first. Its result is kept unless it is default, and names
			// unknown to both return default.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version!=default(PDFVersion))
				return version;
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
			string name;
			try {
				// An early return still runs finally, which clears ValidationContext and calls
				// Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Available to entry reads only between base validation and the finally block.
				ValidationContext = validation;
				validation.Start("Type");
				string type = EntryType;
				// Type may be absent, but if present it must be Halftone.
				if (type!="Halftone"&&type!=null)
					validation.ReportIncorrectEntryValue(type);
				validation.Start("HalftoneType");
				int? entryHalftoneType = EntryHalftoneType;
				if (entryHalftoneType==null)
					validation.ReportMissingRequiredEntry();
				// Example: a HalftoneType of 10 is reported as the incorrect value "10"; a missing
				// one only as missing.
				if (entryHalftoneType!=null&&entryHalftoneType!=16)
					validation.ReportIncorrectEntryValue(entryHalftoneType.ToString());
				validation.Start("HalftoneName");
				// HalftoneName, Width2 and Height2 are read without checks. A throw while reading
				// any of them ends validation through the catch.
				string entryHalftoneName = EntryHalftoneName;
				validation.Start("Width");
				int? entryWidth = EntryWidth;
				if (entryWidth==null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Height");
				int? entryHeight = EntryHeight;
				if (entryHeight==null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Width2");
				int? entryWidth2 = EntryWidth2;
				validation.Start("Height2");
				int? entryHeight2 = EntryHeight2;
				validation.Start("TransferFunction");
				Element transferFunction = EntryTransferFunction;
				// Only the name Default is allowed, and a null name text is skipped. The element
				// is then validated whatever its form.
				if (transferFunction!=null&&transferFunction.Atom is NameAtom) {
					name = ((NameAtom)transferFunction.Atom).Text;
					if (name!= "Default"&&name!=null)
						validation.ReportIncorrectEntryValue(name);
				}
				if (transferFunction!=null&&transferFunction!=null)
					transferFunction.Validate(validation);
			}
			catch (Exception e) {
				// Any exception becomes a report on this element, so the remaining entries go
				// unchecked but the caller sees no throw.
				validation.ReportException(this,e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryHalftoneName {
			get { return GetString("HalftoneName"); }
			set { SetString("HalftoneName",value); }
		}
		public int? EntryWidth {
			get { return GetNum("Width"); }
			set { SetNum("Width",value); }
		}
		public int? EntryHeight {
			get { return GetNum("Height"); }
			set { SetNum("Height",value); }
		}
		public int? EntryWidth2 {
			get { return GetNum("Width2"); }
			set { SetNum("Width2",value); }
		}
		public int? EntryHeight2 {
			get { return GetNum("Height2"); }
			set { SetNum("Height2",value); }
		}
		// When setting, if value is NameElement it must be a Default, otherwise use FunctionElement
		public Element EntryTransferFunction {
			get {
				// Resolves the raw atom through the host before testing its kind. A name stays a
				// plain Element over the unresolved atom; anything else is fetched as a
				// FunctionElement through the autodetecting factory.
				if (mEntryTransferFunction==null) {
					Atom atom = DictAtom["TransferFunction"];
					Atom atomResolved = Host.Resolve(atom);
					if (atomResolved!=null) {
						if (atomResolved is NameAtom)
							mEntryTransferFunction = new Element(atom,Host);
						else
							mEntryTransferFunction = GetElement<FunctionElement>("TransferFunction",false,ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTransferFunction;
			}
			set {
				// The branch order matters: a name atom is tested before the FunctionElement type,
				// other elements fall back to the autodetecting factory, and null removes the
				// entry. The cache holds SetElement's result.
				if (value!=null&&value.Atom is NameAtom)
					mEntryTransferFunction = SetElement<Element>("TransferFunction",false,ElementFactories.AutodetectFactory,value);
				else if (value is FunctionElement)
					mEntryTransferFunction = SetElement<FunctionElement>("TransferFunction",false,ElementFactories.AutodetectFactory,value as FunctionElement);
				else if (value!=null)
					mEntryTransferFunction = SetElement<Element>("TransferFunction",false,ElementFactories.AutodetectFactory,value);
				else
					mEntryTransferFunction = SetElement<Element>("TransferFunction",false,null,null);
			}
		}
		public override void ClearCache() {
			base.ClearCache();
			// After this, the next get rebuilds the transfer function from the dictionary.
			mEntryTransferFunction = null;
		}
	}
}
