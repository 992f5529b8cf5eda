/*
 * Wraps a PDF type 10 halftone dictionary and exposes its entries as typed properties that read
 * from and write to the underlying dictionary atom. An instance is either bound to an existing
 * atom or indirect object, with an exception if the dictionary does not fit, or created as a new
 * dictionary in the host of a related element. Validate checks each known entry in turn and
 * reports missing or wrong values to the Validation object instead of throwing. The transfer
 * function is the only entry cached here, and ClearCache drops it so the next read goes back to
 * the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	public class Type10HalftoneElement:HalftoneElement {
		/// <summary>
		/// Cache behind EntryTransferFunction. Null means either not yet read or absent from the
		/// dictionary, so an absent entry is looked up again on every get.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryTransferFunction;

		public Type10HalftoneElement() {
		}
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, so a constructor that completes
		/// always leaves the instance bound.
		/// </summary>
		public Type10HalftoneElement(Atom atom, IndirectObject host):this() {
			if (!Assign(atom,host))
				throw new ArgumentException(SR.GetString(SR.Exceptions_Format_DictionaryElementIncompatible));
		}
		public Type10HalftoneElement(IndirectObject obj):this() {
			if (!Assign(obj))
				throw new ArgumentException(SR.GetString(SR.Exceptions_Format_DictionaryElementIncompatible));
		}
		/// <summary>
		/// Only Indirect and Direct change the flag; Default keeps whatever the parameterless
		/// constructor left. The new dictionary is created in relation's host, which is the only
		/// use of relation, so a null relation throws NullReferenceException.
		/// </summary>
		public Type10HalftoneElement(Element relation,CreationOptions options=CreationOptions.Default):this() {
			if (options==CreationOptions.Indirect)
				Indirect = true;
			if (options==CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		public override object Clone() {
			// Passing the current Indirect flag makes the copy keep the same direct or indirect
			// form.
			return Element.Clone(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These names are appended after whatever the base class adds, so the base
			// requirements come first in the list.
			entries.AddRange(new[] {"HalftoneType","Xsquare","Ysquare"});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			// A non-default answer from the base class wins. Only entries the base leaves at
			// default are looked up here, and an unknown name returns default.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version!=default(PDFVersion))
				return version;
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
			string name;
			try {
				// Returning here still runs the finally block, so Finish is called for this
				// element whenever Start was.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Set only after base validation and cleared in finally, so that entry reads
				// during the checks below report into this validation.
				ValidationContext = validation;
				validation.Start("Type");
				string type = EntryType;
				// Type is optional: an absent value passes, and a present one must be Halftone.
				if (type!="Halftone"&&type!=null)
					validation.ReportIncorrectEntryValue(type);
				validation.Start("HalftoneType");
				int? entryHalftoneType = EntryHalftoneType;
				if (entryHalftoneType==null)
					validation.ReportMissingRequiredEntry();
				// Example: a HalftoneType of 6 is reported as the wrong value "6", while an absent
				// one is reported only as missing.
				if (entryHalftoneType!=null&&entryHalftoneType!=10)
					validation.ReportIncorrectEntryValue(entryHalftoneType.ToString());
				validation.Start("HalftoneName");
				// Read but not checked. A throw while reading it lands in the catch below.
				string entryHalftoneName = EntryHalftoneName;
				validation.Start("Xsquare");
				int? entryXsquare = EntryXsquare;
				if (entryXsquare==null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Ysquare");
				int? entryYsquare = EntryYsquare;
				if (entryYsquare==null)
					validation.ReportMissingRequiredEntry();
				validation.Start("TransferFunction");
				Element transferFunction = EntryTransferFunction;
				// A name is accepted only as Default, and a name with null text is skipped. Either
				// form, name or function, is then validated as an element.
				if (transferFunction!=null&&transferFunction.Atom is NameAtom) {
					name = ((NameAtom)transferFunction.Atom).Text;
					if (name!= "Default"&&name!=null)
						validation.ReportIncorrectEntryValue(name);
				}
				if (transferFunction!=null&&transferFunction!=null)
					transferFunction.Validate(validation);
			}
			catch (Exception e) {
				// Exceptions are reported against this element rather than rethrown, so one bad
				// entry stops the remaining checks but not the caller.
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
		public int? EntryXsquare {
			get { return GetNum("Xsquare"); }
			set { SetNum("Xsquare",value); }
		}
		public int? EntryYsquare {
			get { return GetNum("Ysquare"); }
			set { SetNum("Ysquare",value); }
		}
		// When setting, if value is NameElement it must be a Default, otherwise use FunctionElement
		public Element EntryTransferFunction {
			get {
				// Reads the raw atom and resolves it through the host. A name is wrapped as a
				// plain Element on the unresolved atom; anything else is fetched as a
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
				// Name atoms and other non-function elements go through the autodetecting factory,
				// a FunctionElement is stored as its own type, and null removes the entry. The
				// cache takes whatever SetElement returns.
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
			// Dropping the cached wrapper makes the next get rebuild it from the dictionary.
			mEntryTransferFunction = null;
		}
	}
}
