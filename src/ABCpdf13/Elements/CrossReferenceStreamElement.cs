/*
 * Wraps a PDF cross-reference stream dictionary, exposing its entries as typed properties and
 * checking them against the format's rules. The array and child-element entries are read lazily
 * through the base Element helpers and cached in protected fields. ClearCache drops those fields,
 * so the next read goes back to the underlying dictionary. Validate takes the entries in a fixed
 * order, calling validation.Start with each entry name before reporting on it, and recurses into
 * the stream, catalog, encryption and information elements. GetEntryVersion asks the base class
 * and then the stream element before falling back to its own table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class CrossReferenceStreamElement:Element {
		/// <summary>
		/// Cached wrapper for the Index array; null means not yet read or cleared by ClearCache,
		/// and the getter refills it on next access.
		/// </summary>
		[
			DebuggerBrowsable(DebuggerBrowsableState.Never)
		]
		protected AtomicArrayElement<int> mEntryIndex=null;
		[
			DebuggerBrowsable(DebuggerBrowsableState.Never)
		]
		protected AtomicArrayElement<int> mEntryW=null;
		[
			DebuggerBrowsable(DebuggerBrowsableState.Never)
		]
		protected CatalogElement mEntryRoot=null;
		[
			DebuggerBrowsable(DebuggerBrowsableState.Never)
		]
		protected EncryptionElement mEntryEncrypt=null;
		[
			DebuggerBrowsable(DebuggerBrowsableState.Never)
		]
		protected DocumentInformationElement mEntryInfo=null;
		[
			DebuggerBrowsable(DebuggerBrowsableState.Never)
		]
		protected AtomicArrayElement<string> mEntryID=null;

		public				CrossReferenceStreamElement() {
			// A new cross-reference stream is indirect by default; only the relation constructor
			// can switch it to direct, through CreationOptions.Direct.
			Indirect=true;
		}
		public				CrossReferenceStreamElement(Atom atom,IndirectObject host) : this() {
			// Assign fails for any atom that is not a dictionary, so such an atom makes this
			// constructor throw.
			if (!Assign(atom,host)) throw new ArgumentException(xc.j("xrefstream_atom_error"));
		}
		public				CrossReferenceStreamElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(xc.j("xrefstream_obj_error"));
		}
		public				CrossReferenceStreamElement(Element relation,CreationOptions options=CreationOptions.Default) : this() {
			// CreationOptions.Default keeps the indirect setting made by the parameterless
			// constructor.
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		protected override void	Create(IndirectObject host) {
			// Builds a fresh stream object in the host's soup and binds this element to it, so the
			// new element carries a stream and not a plain dictionary.
			Assign(new StreamObject(host.Soup));
		}

		public override bool	Assign(Atom atom,IndirectObject host) {
			// The base assignment runs first so that Atom is set before the dictionary check.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object	Clone() {
			return Clone<CrossReferenceStreamElement>(Indirect);
		}

		internal override void	GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"Type",
				"Size",
				"Prev",
				"W",
				"Root",
				"Encrypt",
				"ID",
			});
		}
		/// <summary>
		/// Lookup order is the base class, then the attached stream element, then this table;
		/// Unknown means none of the three knows the entry.
		/// </summary>
		public override PDFVersion	GetEntryVersion(string entry) {
			PDFVersion pv=base.GetEntryVersion(entry);
			if (pv!=PDFVersion.Unknown) return pv;
			StreamElement se=StreamElement;
			if (se!=null) {
				pv=se.GetEntryVersion(entry);
				if (pv!=PDFVersion.Unknown) return pv;
			}
			switch (entry) {
				case ("Type"):
					return PDFVersion.PDF10;
				case ("Size"):
					return PDFVersion.PDF10;
				case ("Index"):
					return PDFVersion.PDF10;
				case ("Prev"):
					return PDFVersion.PDF10;
				case ("W"):
					return PDFVersion.PDF10;
				case ("Root"):
					return PDFVersion.PDF10;
				case ("Encrypt"):
					return PDFVersion.PDF11;
				case ("Info"):
					return PDFVersion.PDF10;
				case ("ID"):
					return PDFVersion.PDF11;
			}
			return PDFVersion.Unknown;
		}
		public override void	Validate(Validation validation) {
			try {
				// If Start declines this element the method returns at once, but the finally block
				// still clears the context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context stays set while the entries and children are checked, so their
				// accessors can report against it.
				ValidationContext=validation;
				StreamElement se=StreamElement;
				if (se!=null) se.Validate(validation);
				if (se==null) validation.ReportMissingRequiredEntry();	//stream
				validation.Start("Type");
				if (EntryType==null) validation.ReportMissingRequiredEntry();
				// A null Type is reported only as missing; any name other than XRef is reported as
				// incorrect.
				if (EntryType!="XRef" && EntryType!=null) validation.ReportIncorrectEntryValue(EntryType);
				validation.Start("Size");
				int? size=EntrySize;
				if (size==null) validation.ReportMissingRequiredEntry();
				// A null size compares false here and so is reported only as missing; 0 or a
				// negative size is reported as incorrect.
				if (size<=0) validation.ReportIncorrectEntryValue(size.ToString());
				// Size must be a direct value, so a reference is reported even when the number it
				// yields is valid.
				if (GetEntryHasReferences("Size")) validation.ReportIncorrectEntryValue(size.ToString());
				validation.Start("Index");
				IList<int> index=EntryIndex;
				if (GetEntryHasReferences("Index")) validation.ReportIncorrectEntryValue(index.ToString());
				if (index!=null) {
					int count=index.Count;
					// Index holds start/count pairs, so an odd count is reported and count then
					// drops by one: 5 entries leave count 4, and the loop reads only the pairs at
					// 0 and 2.
					if (count%2!=0) validation.ReportIncorrectNumberOfEntries(count+1,count--);;
					try {
						mEntryIndex.ValidationContext=ValidationContext;
						// Starting at -1 lets the first subsection begin at object 0.
						int previous_end_object=-1;
						for (int i=0;i<count;i+=2) {
							int start_object=index[i];
							int size_objects=index[i+1];
							// Subsections must be non-negative and strictly ascending without
							// overlap; the first failure is reported once and the loop stops.
							if (start_object<0 || size_objects<0 || previous_end_object>=start_object) {
								validation.ReportIncorrectEntryValue(index.ToString());
								break;
							}
							// Empty subsections leave the end unchanged: for [0 3 3 0 3 2] the end
							// becomes 2, stays 2, and the start 3 is above 2, so the whole array
							// passes.
							if (size_objects>0) previous_end_object=start_object+size_objects-1;
						}
					} finally {
						mEntryIndex.ValidationContext=null;
					}
				}
				validation.Start("Prev");
				int? prev=EntryPrev;
				// Prev must be a direct value; no range is checked for it.
				if (GetEntryHasReferences("Prev")) validation.ReportIncorrectEntryValue(prev.ToString());
				validation.Start("W");
				IList<int> w=EntryW;
				if (w==null) validation.ReportMissingRequiredEntry();
				if (w!=null) {
					int count=w.Count;
					try {
						mEntryW.ValidationContext=ValidationContext;
						for (int i=0;i<count;i++) {
							int value=w[i];
							// Field widths may be zero but not negative; only the first negative
							// width is reported.
							if (value<0) {
								validation.ReportIncorrectEntryValue(value.ToString());
								break;
							}
						}
					} finally {
						mEntryW.ValidationContext=null;
					}
				}
				validation.Start("Root");
				CatalogElement root=EntryRoot;
				if (root==null) validation.ReportMissingRequiredEntry();
				if (root!=null) {
					// Root must be an indirect object; a direct catalog is reported but is still
					// validated.
					if (root.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					root.Validate(validation);
				}
				validation.Start("Encrypt");
				EncryptionElement encrypt=EntryEncrypt;
				if (encrypt!=null) encrypt.Validate(validation);
				validation.Start("Info");
				DocumentInformationElement info=EntryInfo;
				if (info!=null) {
					// Info follows the same indirect rule as Root but is optional, so a missing
					// Info is not reported.
					if (info.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					info.Validate(validation);
				}
				validation.Start("ID");
				IList<string> id=EntryID;
				if (id!=null) {
					int count=id.Count;
					// ID must hold exactly two strings; any other count is reported, and each item
					// is then read with the context attached.
					if (count!=2) validation.ReportIncorrectNumberOfEntries(2,count);
					try {
						mEntryID.ValidationContext=ValidationContext;
						for (int i=0;i<count;i++) {
							string value=id[i];
						}
					} finally {
						mEntryID.ValidationContext=null;
					}
				}
			} catch (Exception x) {
				// Any exception raised while checking is reported against this element instead of
				// escaping to the caller.
				validation.ReportException(this,x);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		
		public StreamElement	StreamElement {
			get {
				return GetStreamElement();
			}
		}
		public string	EntryType {
			get {
				return GetName("Type");
			}
			set {
				SetName("Type",value);
			}
		}
		public int?	EntrySize {
			get {
				return GetNum("Size");
			}
			set {
				SetNum("Size",value);
			}
		}
		public IList<int>	EntryIndex {
			get {
				// Index is read from the dictionary only on first access and cached until the
				// setter or ClearCache replaces it.
				if (mEntryIndex==null) mEntryIndex=GetAtomicArrayElement<int>("Index",false,AtomicTypes.Numbers);
				return mEntryIndex;
			}
			set {
				// The setter hands the current cached wrapper to the helper and caches whatever
				// wrapper comes back.
				mEntryIndex=SetAtomicArrayElement<int>("Index",AtomicTypes.Numbers,mEntryIndex,value);
			}
		}
		public int?	EntryPrev {
			get {
				return GetNum("Prev");
			}
			set {
				SetNum("Prev",value);
			}
		}
		public IList<int>	EntryW {
			get {
				if (mEntryW==null) mEntryW=GetAtomicArrayElement<int>("W",false,AtomicTypes.Numbers);
				return mEntryW;
			}
			set {
				mEntryW=SetAtomicArrayElement<int>("W",AtomicTypes.Numbers,mEntryW,value);
			}
		}
		public CatalogElement	EntryRoot {
			get {
				if (mEntryRoot==null) mEntryRoot=GetElement<CatalogElement>("Root",true);
				return mEntryRoot;
			}
			set {
				mEntryRoot=SetElement<CatalogElement>("Root",true,null,value);
			}
		}
		public EncryptionElement	EntryEncrypt {
			get {
				// Encrypt is built through EncryptionElementFromAtom, not by constructing a fixed
				// type.
				if (mEntryEncrypt==null) mEntryEncrypt=GetElement<EncryptionElement>("Encrypt",false,ElementFactories.EncryptionElementFromAtom);
				return mEntryEncrypt;
			}
			set {
				mEntryEncrypt=SetElement<EncryptionElement>("Encrypt",false,ElementFactories.EncryptionElementFromAtom,value);
			}
		}
		public DocumentInformationElement	EntryInfo {
			get {
				if (mEntryInfo==null) mEntryInfo=GetElement<DocumentInformationElement>("Info",true);
				return mEntryInfo;
			}
			set {
				mEntryInfo=SetElement<DocumentInformationElement>("Info",true,null,value);
			}
		}
		public IList<string>	EntryID {
			get {
				if (mEntryID==null) mEntryID=GetAtomicArrayElement<string>("ID",false,AtomicTypes.Strings);
				return mEntryID;
			}
			set {
				mEntryID=SetAtomicArrayElement<string>("ID",AtomicTypes.Strings,mEntryID,value);
			}
		}
		/// <summary>
		/// Resets every cached entry wrapper so that later reads rebuild them from the current
		/// dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryIndex=null;
			mEntryW=null;
			mEntryRoot=null;
			mEntryEncrypt=null;
			mEntryInfo=null;
			mEntryID=null;
		}
	}
}
