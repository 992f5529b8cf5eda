using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// Wrapper for type 0 function elements, which use look-up tables.
	/// </summary>
	public class Type0FunctionElement : FunctionElement {

		/// <summary>
		/// Constructor for type 0 function elements.
		/// </summary>
		public Type0FunctionElement() {
			Indirect=true;
		}
		/// <summary>
		/// Constructor for type 0 function elements based on atom and host.
		/// </summary>
		/// <param name="atom">Atom to use as the base for the element.</param>
		/// <param name="host">Host indirect object.</param>
		public Type0FunctionElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom,host)) throw new ArgumentException(XStrings.Elements_ElementAssignmentInvalid);
		}
		/// <summary>
		/// Constructor for type 0 function elements based on another indirect object.
		/// </summary>
		/// <param name="obj">Indirect object.</param>
		public Type0FunctionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(XStrings.Elements_ElementAssignmentInvalid);
		}
		/// <summary>
		/// Constructor for type 0 function elements based on a relation, using the relation to determine the host object.
		/// </summary>
		/// <param name="relation">Relation to use as the base for the type 0 function element.</param>
		/// <param name="options">Creation options for the element (defaults to element decides).</param>
		public Type0FunctionElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			if (options==CreationOptions.Indirect) Indirect=true;
			if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		/// <summary>
		/// Create a new object and add it to a soup.
		/// </summary>
		/// <param name="host">Host indirect object.</param>
		protected override void Create(IndirectObject host) {
			// A sampled function keeps its table in the stream data, so it is always created as a
			// stream object, never as a plain dictionary.
			Assign(new StreamObject(host.Soup));
		}
		/// <summary>
		/// Assign an atom and indirect object based on this element.
		/// </summary>
		/// <param name="atom">Atom to assign.</param>
		/// <param name="host">Host indirect object.</param>
		/// <returns>True if assignment succeeds.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Assignment fails unless the object is a stream, so the constructors throw for a bare
			// dictionary.
			return base.Assign(atom,host) && Object is StreamObject;
		}
		/// <summary>
		/// Return a new element of the correct type with the same component indirect object as this one, or another specified object.
		/// </summary>
		/// <returns>New element.</returns>
		public override object Clone() {
			return Element.Clone<Type0FunctionElement>(this,Indirect);
		}
		/// <summary>
		/// Return a list of entries which must be present when a resource is added.
		/// </summary>
		/// <param name="entries">A list of entries, at this level and lower.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				PdfName.T_FunctionType,
				PdfName.T_Size,
				PdfName.T_BitsPerSample,
			});
		}
		/// <summary>
		/// Return the PDF version in which a dictionary entry first appeared.
		/// </summary>
		/// <param name="entry">Name of a dictionary entry.</param>
		/// <returns>PDF version associated with the entry.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v=base.GetEntryVersion(entry);
			if (v!=PDFVersion.PDF10) return v;
			// Entries such as Length or Filter belong to the stream dictionary, so its version for
			// the entry is checked before this type's own entries.
			StreamElement se=StreamElement;
			if (se!=null) {
				v=se.GetEntryVersion(entry);
				if (v!=PDFVersion.PDF10) return v;
			}
			switch (entry) {
				case PdfName.T_FunctionType:
					return PDFVersion.PDF10;
				case PdfName.T_Size:
					return PDFVersion.PDF10;
				case PdfName.T_BitsPerSample:
					return PDFVersion.PDF10;
				case PdfName.T_Order:
					return PDFVersion.PDF10;
				case PdfName.T_Encode:
					return PDFVersion.PDF10;
				case PdfName.T_Decode:
					return PDFVersion.PDF10;
			}
			return v;
		}
		/// <summary>
		/// Check for problems.
		/// </summary>
		/// <param name="validation">Validation context.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;
				#region Stream
				StreamElement stream=StreamElement;
				if (stream!=null) stream.Validate(validation);
				// A missing stream is reported as a missing required entry before any entry is
				// checked.
				if (stream==null) validation.ReportMissingRequiredEntry();
				#endregion
				#region FunctionType
				validation.Start(PdfName.T_FunctionType);
				int? functiontype=EntryFunctionType;
				if (functiontype==null) validation.ReportMissingRequiredEntry();
				// FunctionType must be exactly 0 for this wrapper; any other number is reported as
				// wrong.
				if (functiontype!=null && functiontype.GetValueOrDefault()!=0) validation.ReportIncorrectEntryValue(functiontype.ToString());
				#endregion
				#region Size
				validation.Start(PdfName.T_Size);
				IList<int> size=EntrySize;
				if (size==null) validation.ReportMissingRequiredEntry();
				if (size!=null) {
					int n=size.Count;
					try {
						mEntrySize.ValidationContext=ValidationContext;
						for (int i=0; i<n; i++) {
							int val=size[i];
							// Every dimension of Size must be at least 1; for example, [0 4]
							// reports 0. The count is not compared with the number of inputs.
							if (val<1) validation.ReportIncorrectEntryValue(val.ToString());
						}
					} finally {
						mEntrySize.ValidationContext=null;
					}
				}
				#endregion
				#region BitsPerSample
				validation.Start(PdfName.T_BitsPerSample);
				int? bitspersample=EntryBitsPerSample;
				if (bitspersample==null) validation.ReportMissingRequiredEntry();
				#endregion
				#region Order
				validation.Start(PdfName.T_Order);
				int? order=EntryOrder;
				// Order is optional: comparisons with a null int? are false, so a missing Order
				// raises nothing, while values outside 1 to 3 are reported. For example, 2 passes
				// and 4 is reported.
				if (order<1) validation.ReportIncorrectEntryValue(order.ToString());
				if (order>3) validation.ReportIncorrectEntryValue(order.ToString());
				#endregion
				#region Encode
				validation.Start(PdfName.T_Encode);
				IList<double> encode=EntryEncode;
				if (encode!=null) {
					int n=encode.Count;
					try {
						mEntryEncode.ValidationContext=ValidationContext;
						// Encode and Decode values are only read, to surface conversion errors;
						// their lengths and ranges are not checked.
						for (int i=0; i<n; i++) {
							double val=encode[i];
						}
					} finally {
						mEntryEncode.ValidationContext=null;
					}
				}
				#endregion
				#region Decode
				validation.Start(PdfName.T_Decode);
				IList<double> decode=EntryDecode;
				if (decode!=null) {
					int n=decode.Count;
					try {
						mEntryDecode.ValidationContext=ValidationContext;
						for (int i=0; i<n; i++) {
							double val=decode[i];
						}
					} finally {
						mEntryDecode.ValidationContext=null;
					}
				}
				#endregion
			} catch (Exception e) {
				validation.ReportException(this,e);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Stream.
		/// </summary>
		public StreamElement StreamElement {
			get {return GetStreamElement();}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntrySize;
		/// <summary>
		/// Entry: Size (List of Integers - Required).
		/// </summary>
		public IList<int> EntrySize {
			get {
				// Size is read as numbers and converted to int by the wrapper; the cache must be
				// dropped in ClearCache after the dictionary is edited.
				if (mEntrySize==null) mEntrySize=GetAtomicArrayElement<int>(PdfName.T_Size,false,AtomicTypes.Numbers);
				return mEntrySize;
			}
			set {mEntrySize=SetAtomicArrayElement<int>(PdfName.T_Size,AtomicTypes.Numbers,mEntrySize,value);}
		}
		/// <summary>
		/// Entry: BitsPerSample (Integer - Required).
		/// </summary>
		public int? EntryBitsPerSample {
			get {return GetNum(PdfName.T_BitsPerSample);}
			set {SetNum(PdfName.T_BitsPerSample,value);}
		}
		/// <summary>
		/// Entry: Order (Integer - Optional).
		/// </summary>
		public int? EntryOrder {
			get {return GetNum(PdfName.T_Order);}
			set {SetNum(PdfName.T_Order,value);}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryEncode;
		/// <summary>
		/// Entry: Encode (List of Numbers - Optional).
		/// </summary>
		public IList<double> EntryEncode {
			get {
				if (mEntryEncode==null) mEntryEncode=GetAtomicArrayElement<double>(PdfName.T_Encode,false,AtomicTypes.Numbers);
				return mEntryEncode;
			}
			set {mEntryEncode=SetAtomicArrayElement<double>(PdfName.T_Encode,AtomicTypes.Numbers,mEntryEncode,value);}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		/// <summary>
		/// Entry: Decode (List of Numbers - Optional).
		/// </summary>
		public IList<double> EntryDecode {
			get {
				if (mEntryDecode==null) mEntryDecode=GetAtomicArrayElement<double>(PdfName.T_Decode,false,AtomicTypes.Numbers);
				return mEntryDecode;
			}
			set {mEntryDecode=SetAtomicArrayElement<double>(PdfName.T_Decode,AtomicTypes.Numbers,mEntryDecode,value);}
		}
		/// <summary>
		/// Clear the cache.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntrySize=null;
			mEntryEncode=null;
			mEntryDecode=null;
		}
	}

}
